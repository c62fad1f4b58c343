// Stand-in for NGUI (UIDraggablePanel): plain, keeps what the game sets; nothing is drawn.
using System;
using UnityEngine;

/// <summary>
/// Scrolls the content of the panel on its object: a drag moves the object by the delta along
/// the axes that scale allows and moves the clip rectangle the other way, so the content slides
/// under the clip. Releasing it pulls the content back within the clip and calls onDragFinished.
/// </summary>
public class UIDraggablePanel : IgnoreTimeScale
{
	public delegate void OnDragFinished();

	public Vector3 scale = Vector3.one;
	public float momentumAmount = 35f;
	public bool disableDragIfFit = false;
	public Vector3 currentMomentum = Vector3.zero;

	/// <summary>Called with the offset that would bring the content back within the clip, after each drag.</summary>
	public Func<Vector3, bool> onDrag;
	public OnDragFinished onDragFinished;

	/// <summary>Called with the horizontal scroll amount (0: left end, 1: right end) when the content moves.</summary>
	public Action<float> onHorizontalScrollChange;

	/// <summary>False makes bounds measure the content again.</summary>
	public bool calculatedBounds = false;

	UIPanel mPanel;
	Bounds mBounds;
	bool mPressed;
	Vector2 mLastDelta;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	/// <summary>Bounds of the content in the panel's space.</summary>
	public Bounds bounds
	{
		get
		{
			if (!calculatedBounds)
			{
				calculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	bool shouldMove
	{
		get
		{
			if (!disableDragIfFit) return true;
			Vector4 clip = panel.clipRange;
			Bounds b = bounds;
			return (scale.x != 0f && b.size.x > clip.z) || (scale.y != 0f && b.size.y > clip.w);
		}
	}

	/// <summary>Moves the content by relative, keeping the clip rectangle where it is on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			panel.clipRange = new Vector4(cr.x - relative.x, cr.y - relative.y, cr.z, cr.w);
		}
		if (relative.x != 0f && onHorizontalScrollChange != null && panel != null)
		{
			Bounds b = bounds;
			Vector4 cr = panel.clipRange;
			float room = b.size.x - cr.z;
			onHorizontalScrollChange(room > 0f ? Mathf.Clamp01((cr.x - cr.z * 0.5f - b.min.x) / room) : 0f);
		}
	}

	/// <summary>Brings the rectangle of b back within the clip, at once or with a spring; false if it is within.</summary>
	public bool RestrictWithinBounds(Bounds b, bool instant)
	{
		if (panel == null) return false;
		Vector3 offset = panel.CalculateConstrainOffset(b.min, b.max);
		offset = new Vector3(offset.x * (scale.x != 0f ? 1f : 0f), offset.y * (scale.y != 0f ? 1f : 0f), 0f);
		if (offset.magnitude <= 0.001f) return false;
		if (instant)
		{
			DisableSpring();
			MoveRelative(offset);
		}
		else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
		return true;
	}

	/// <summary>Stops the spring that is moving the panel; the flag's meaning is not shown by the callers and changes nothing here.</summary>
	public void DisableSpring(bool flag = false)
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>Forgets the last drag's direction and momentum.</summary>
	public void ResetMoveFlag()
	{
		mLastDelta = Vector2.zero;
		currentMomentum = Vector3.zero;
	}

	/// <summary>Whether the last drag moved the content to the left.</summary>
	public bool IsDragLeft() { return mLastDelta.x < 0f; }

	/// <summary>Puts the content's top-left corner at the clip's top-left corner.</summary>
	public void ResetPosition()
	{
		calculatedBounds = false;
		if (panel == null) return;
		DisableSpring();
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		float x = scale.x != 0f ? (cr.x - cr.z * 0.5f) - b.min.x : 0f;
		float y = scale.y != 0f ? (cr.y + cr.w * 0.5f) - b.max.y : 0f;
		MoveRelative(new Vector3(x, y, 0f));
	}

	public void Press(bool pressed)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		if (pressed)
		{
			mPressed = true;
			calculatedBounds = false;
			DisableSpring();
			return;
		}
		if (!mPressed) return;
		mPressed = false;
		RestrictWithinBounds(bounds, false);
		if (onDragFinished != null) onDragFinished();
	}

	public void Drag(Vector2 delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || !shouldMove) return;
		mLastDelta = delta;
		Vector3 offset = Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale);
		currentMomentum = offset;
		MoveRelative(offset);
		if (onDrag != null && panel != null)
		{
			Bounds b = bounds;
			onDrag(panel.CalculateConstrainOffset(b.min, b.max));
		}
	}

	public void Scroll(float delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || !shouldMove) return;
		DisableSpring();
		MoveRelative(Vector3.Scale(new Vector3(delta, delta, 0f), scale));
	}
}
