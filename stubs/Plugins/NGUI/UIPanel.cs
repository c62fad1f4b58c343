// Stand-in for NGUI (UIPanel): plain, keeps what the game sets; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public delegate void OnClipRangeChange(Vector4 clipRange);

	/// <summary>Called with the new clip range whenever it changes.</summary>
	public OnClipRangeChange onClipRangeChange;

	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	List<UIWidget> mWidgets = new List<UIWidget>();
	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

	/// <summary>Clip rectangle in the panel's space: centre x, y and width, height.</summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set
		{
			if (mClipRange == value) return;
			mClipRange = value;
			if (onClipRangeChange != null) onClipRangeChange(value);
		}
	}

	internal void AddWidget(UIWidget w) { if (w != null && !mWidgets.Contains(w)) mWidgets.Add(w); }
	public void RemoveWidget(UIWidget w) { mWidgets.Remove(w); }

	/// <summary>Nothing is drawn: there is no geometry to rebuild.</summary>
	public void Refresh() { }

	/// <summary>The panel on t or the nearest of its parents.</summary>
	public static UIPanel Find(Transform t)
	{
		return t == null ? null : NGUITools.FindInParents<UIPanel>(t.gameObject);
	}

	/// <summary>Whether the widgets under t overlap the clip rectangle (always, without clipping).</summary>
	public bool IsVisible(Transform t)
	{
		if (mClipping == UIDrawCall.Clipping.None || t == null) return true;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, t);
		float hw = mClipRange.z * 0.5f, hh = mClipRange.w * 0.5f;
		return b.max.x >= mClipRange.x - hw && b.min.x <= mClipRange.x + hw
			&& b.max.y >= mClipRange.y - hh && b.min.y <= mClipRange.y + hh;
	}

	/// <summary>Offset that brings the rectangle (min, max) in the panel's space within the clip rectangle.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		float hw = mClipRange.z * 0.5f, hh = mClipRange.w * 0.5f;
		Vector2 minArea = new Vector2(mClipRange.x - hw, mClipRange.y - hh);
		Vector2 maxArea = new Vector2(mClipRange.x + hw, mClipRange.y + hh);
		return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
	}
}
