// Stand-in for NGUI (TweenAlpha): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>Fades the widget on the same object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;

	float alpha
	{
		get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget != null ? mWidget.alpha : 1f; }
		set { if (mWidget == null) mWidget = GetComponent<UIWidget>(); if (mWidget != null) mWidget.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = from * (1f - factor) + to * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		comp.FinishIfInstant();
		return comp;
	}

	/// <summary>Fades go from one alpha to another after delay seconds, calling onFinished at the end.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float from, float to, float delay, OnFinished onFinished)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = from;
		comp.to = to;
		comp.delay = delay;
		comp.onFinished = onFinished;
		comp.alpha = from;
		return comp;
	}
}
