// Stand-in for NGUI (UIScrollBar): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>A scroll bar: setting its value (0..1) calls onChange.</summary>
public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;

	[SerializeField] float mScroll = 0f;

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mScroll == val) return;
			mScroll = val;
			if (onChange != null) onChange(this);
		}
	}
}
