// Stand-in for NGUI (TweenColor): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>Changes the colour of the widget on the same object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	Color color
	{
		get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget != null ? mWidget.color : Color.white; }
		set { if (mWidget == null) mWidget = GetComponent<UIWidget>(); if (mWidget != null) mWidget.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { color = from * (1f - factor) + to * factor; }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		comp.FinishIfInstant();
		return comp;
	}
}
