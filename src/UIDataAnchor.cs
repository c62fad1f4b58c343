/*
 * Re-stretches the serialized sliced sprite around this transform each time the owning UIDataCell
 * reports ElementChanged. It uses the sprite's own padding when autoPadding is on and the sprite
 * exists, and the serialized border otherwise.
 */
using System;
using UnityEngine;

public class UIDataAnchor : MonoBehaviour
{
	[SerializeField]
	private UIDataCell dataCell;
	[SerializeField]
	private UISlicedSprite container;
	[SerializeField]
	private Vector4 border;
	[SerializeField]
	private bool autoPadding = true;
	[SerializeField]
	private bool makePixelPerfect = true;
	private Transform cacheTransform;
	private void Awake()
	{
		// Without a container, nothing subscribes, so the handler never runs.
		if (this.container == null)
		{
			return;
		}
		if (this.dataCell == null)
		{
			this.dataCell = NGUITools.FindInParents<UIDataCell>(base.gameObject);
		}
		if (this.dataCell != null)
		{
			this.dataCell.ElementChanged = (Action)Delegate.Combine(this.dataCell.ElementChanged, new Action(this.HandleElementChanged));
		}
		this.cacheTransform = base.transform;
	}
	private void HandleElementChanged()
	{
		// Containers that are disabled, fully transparent or scaled to zero on either axis are
		// left as they are.
		if (this.container == null || !this.container.enabled || this.container.alpha == 0f || this.container.cachedTransform.lossyScale.x == 0f || this.container.cachedTransform.lossyScale.y == 0f)
		{
			return;
		}
		UIAtlas.Sprite sprite = this.container.sprite;
		Vector4 border = (this.autoPadding && sprite != null) ? sprite.padding : this.border;
		UIMath.StretchSprite(this.container, this.cacheTransform, border, this.makePixelPerfect);
	}
}
