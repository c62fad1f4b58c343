// Stand-in for NGUI (UIButtonTween): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// Plays the tweens of tweenGroup on tweenTarget (its own object when none is set) and calls
/// onFinished as each of them ends.
/// </summary>
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public bool resetOnPlay = false;
	public UITweener.OnFinished onFinished;

	UITweener[] mTweens;

	/// <summary>Whether any tween it played is still running.</summary>
	public bool isPlaying
	{
		get
		{
			if (mTweens == null) return false;
			foreach (UITweener tw in mTweens) if (tw != null && tw.enabled) return true;
			return false;
		}
	}

	void OnClick() { if (enabled) Play(true); }

	public void Play(bool forward)
	{
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		if (!NGUITools.GetActive(go)) return;
		mTweens = go.GetComponents<UITweener>();
		foreach (UITweener tw in mTweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			tw.Play(forward);
			if (resetOnPlay) tw.Reset();
			tw.onFinishedOnce -= OnTweenFinished;
			tw.onFinishedOnce += OnTweenFinished;
		}
	}

	void OnTweenFinished(UITweener tween)
	{
		if (onFinished != null) onFinished(tween);
	}
}
