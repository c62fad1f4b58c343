// Stand-in for NGUI (UICheckbox): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// A checkbox, or one of a group of radio buttons under radioButtonRoot. A click toggles it; a
/// change of state calls onStateChange and sends functionName to eventReceiver (its own object
/// when none is set).
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public bool startsChecked = true;
	public bool startsTween = false;
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted = false;
	bool mEnabled = true;

	/// <summary>Before Start this reports startsChecked; in a group a checked box can't be unchecked unless optionCanBeNone.</summary>
	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
	}

	/// <summary>Whether a click reaches the box.</summary>
	public bool isEnabled { get { return mEnabled; } set { mEnabled = value; } }

	/// <summary>Sets the state quietly: no group update, callback or message.</summary>
	public void SetState(bool state)
	{
		mChecked = state;
		if (!mStarted) startsChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
	}

	void Awake()
	{
		if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;
	}

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled && mEnabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mChecked == state) return;

		if (radioButtonRoot != null && state)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		}
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		if (onStateChange != null) onStateChange(mChecked);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}
