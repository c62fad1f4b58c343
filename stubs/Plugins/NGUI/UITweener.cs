// Stand-in for NGUI (UITweener): plain, keeps what the game sets; nothing is drawn.
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Moves a value from its start to its end over duration seconds on the frame loop, then turns
/// itself off and calls onFinished and onFinishedOnce (which is then cleared).
/// </summary>
public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public float duration = 1f;
	public float delay = 0f;
	public int tweenGroup = 0;
	public OnFinished onFinished;
	public OnFinished onFinishedOnce;

	float mFactor = 0f;
	float mSign = 1f;
	float mDelayLeft;
	bool mStarted;
	Transform mTrans;

	protected Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>Progress from 0 (start) to 1 (end).</summary>
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	public Direction direction { get { return mSign < 0f ? Direction.Reverse : Direction.Forward; } }

	protected virtual void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			return;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mSign;
		bool finished = mSign > 0f ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, finished);
		if (finished) Finish();
	}

	void Finish()
	{
		enabled = false;
		if (onFinished != null) onFinished(this);
		OnFinished once = onFinishedOnce;
		onFinishedOnce = null;
		if (once != null) once(this);
	}

	/// <summary>Applies the tween at factor (0..1) after the easing method.</summary>
	void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(val, isFinished);
	}

	/// <summary>Plays from where it stands towards the end (forward) or the start.</summary>
	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction, and waits the delay again.</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Plays back towards the start if it has moved, else forward.</summary>
	public void Toggle()
	{
		mSign = mFactor > 0f ? -1f : 1f;
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>The T tween on go (added if missing), reset to play forward over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}

	/// <summary>A tween begun with no duration is at its end at once.</summary>
	protected void FinishIfInstant()
	{
		if (duration > 0f) return;
		mFactor = 1f;
		Sample(1f, true);
		Finish();
	}
}
