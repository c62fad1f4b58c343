/*
 * Acts as a radio-style checkbox: boxes that share a radioButtonRoot form a group, and checking
 * one unchecks the others in that group. Set applies each state change. It fades the check sprite,
 * plays the animation and tweens, and reports the new state through onStateChange and SendMessage.
 * A box's position in the group is its index in GetComponentsInChildren order under the root,
 * inactive boxes included, and selectIndex records it. Start and a one-time pass in Update pick
 * the initial selection. Assigning textValue relabels the group's boxes, hides the surplus ones
 * and checks the last visible one.
 */
using System;
using UnityEngine;
using AnimationOrTween;

[AddComponentMenu("NGUI/Interaction/CheckboxCartItemSP")]
public class UICheckboxCartItemSP : UICheckbox
{
	static public UICheckboxCartItemSP current;
    public UISprite checkSprite;
	public Animation checkAnimation;
	public UITweener[] checkTweens;
	public UITweener  tweenTarget;
	public bool   startsChecked = true;
	public bool   startsTween   = false;
    public Transform radioButtonRoot;
	public bool   optionCanBeNone = false;
	public bool   uncheckDisable  = false;
	public bool   includeParent   = false;
	public GameObject eventReceiver;
	public string     functionName = "OnActivate";
	public OnStateChange onStateChange;

	public delegate void OnStateChange (bool state);

	[HideInInspector][SerializeField] bool option = false;

	bool mStarted = false;
	bool mChecked = true;
	Transform mTrans;
	UITweener mTweener;

	public bool          isChecked
	{
        // Before Start has run, the inspector value startsChecked is reported, because mChecked is
        // not yet meaningful.
        get { return mStarted ? mChecked : startsChecked; }
		set
		{
            // Inside a group, unchecking is ignored once started unless optionCanBeNone is set.
            // Clicking the selected box therefore cannot leave the group empty.
            if (radioButtonRoot == null || value || optionCanBeNone || !mStarted)
				Set(value);
		}
	}

	// 职业皮肤单列信息
	public GameObject background;
	public bool isHideBackgroundInCheck = false;
	// 皮肤细分
	// 上一次选中的index，-1为全部未选中，0-n为选中的，n为总数
	public int selectIndex = 0;
	public int isSelectItem = 0;
	public bool isSelectItemInit = false;
	// 用来修改文本的组件
	public UILabel textLabel;
	// 定义组件的文本
	System.Collections.Generic.List<string> mTextValue = new System.Collections.Generic.List<string>();
	public System.Collections.Generic.List<string> textValue
	{
		get { return mTextValue; }
		set
		{
			if (value == null)
			{
				return;
			}
			if (isHideBackgroundInCheck == true)
			{
				if (mTextValue.Count == value.Count)
				{
					return;
				}
				mTextValue = value;
				// A list whose count equals the current count is ignored. Otherwise it is spread
				// over every box under the root, in hierarchy order.
				var listCheck = radioButtonRoot.GetComponentsInChildren<UICheckboxCartItemSP>(true);
				int real_number = Math.Min(mTextValue.Count, listCheck.Length);
				for (var i = 0; i < listCheck.Length; ++i)
				{
					if (i < mTextValue.Count)
					{
						listCheck[i].gameObject.SetActive(true);
						listCheck[i].textLabel.text = mTextValue[i];
						listCheck[i].startsChecked = false;
					}
				}
				for (var i = real_number; i < listCheck.Length; ++i)
				{
					listCheck[i].gameObject.SetActive(false);
				}
				// Example: 3 strings and 5 boxes give boxes 0 to 2 labelled and shown, boxes 3 and
				// 4 hidden, and box 2 checked. Surplus strings beyond the box count are not used.
				if (real_number - 1 > -1)
				{
					listCheck[real_number - 1].startsChecked = true;
					listCheck[real_number - 1].Set(true);
				}
			}
		}
	}


	void Awake ()
	{
		mTrans = transform;
        if (checkSprite != null)
            checkSprite.alpha = startsChecked ? 1f : 0f;

		// A serialized legacy flag: when set, the parent becomes the group root and the flag is
		// cleared.
		if (option)
		{
			option = false;
			if (radioButtonRoot == null)
			    radioButtonRoot = mTrans.parent;
		}
	}

	void Update()
	{
		if (uncheckDisable && (mTweener != null) && !mTweener.enabled && checkSprite.alpha == 0f)
		{
			checkSprite.gameObject.SetActive(false);
			mTweener = null;
		}
		// 下面复写之前的
		if (isSelectItem == 1 && !isSelectItemInit)
		{
			mStarted = true;
			isSelectItemInit = true;
			var check = radioButtonRoot.GetComponentsInChildren<UICheckboxCartItemSP>(true);
			for (int i = 0, f = check.Length; i < f; ++i)
			{
				UICheckboxCartItemSP c = check[i];
				if (c == this && c.radioButtonRoot == radioButtonRoot)
				{
					if (i == 0)
					{
						mChecked = false;
						startsChecked = true;
					}
					else
					{
						mChecked = true;
						startsChecked = false;
					}
					break;
				}
			}
			Set(startsChecked);
		}
		// Runs once, on the first frame with a group root, and applies selectIndex. The index
		// counts inactive boxes too.
		if (isSelectItemInit == false)
		{
			mStarted = true;
			if (!radioButtonRoot)
            {
                return;
            }
			isSelectItemInit = true;
			var check = radioButtonRoot.GetComponentsInChildren<UICheckboxCartItemSP>(true);
			
			for (int i = 0, f = check.Length; i < f; ++i)
			{
				UICheckboxCartItemSP c = check[i];

				if (c == this && c.radioButtonRoot == radioButtonRoot)
				{
					if (i == selectIndex)
					{
						mChecked = false;
						startsChecked = true;
					}
					else
					{
						mChecked = true;
						startsChecked = false;
					}
					break;
				}
			}
			Set(startsChecked);
		}
	}
	
	void Start ()
	{
		if (eventReceiver == null)
            eventReceiver = gameObject;
		// Inverting mChecked makes the Set call below count as a change, so the initial state runs
		// the full visual and callback path.
		mChecked = !startsChecked;
		mStarted = true;
		if (isSelectItem == 1)
		{
			// Marking init done keeps Update from redoing the selection on the first frame.
			isSelectItemInit = true;
			var check = radioButtonRoot.GetComponentsInChildren<UICheckboxCartItemSP>(true);
			for (int i = 0, f = check.Length; i < f; ++i)
			{
				UICheckboxCartItemSP c = check[i];
				if (c == this && c.radioButtonRoot == radioButtonRoot)
				{
					if (i == 0)
					{
						mChecked = true;
						startsChecked = false;

						mChecked = false;
						startsChecked = true;
					}
					else
					{
						mChecked = true;
						startsChecked = false;
					}
					break;
				}
			}
		}
		Set(startsChecked);
	}

	void OnClick ()
	{
		if (enabled)
			isChecked = !isChecked || !mStarted;
	}

	void Set (bool state)
	{
		
		if (!mStarted)
		{
				// Before start, the state is applied silently, with no events and no sibling
				// updates.
				if (tweenTarget != null && mChecked != state)
					tweenTarget.Play(state);
				mChecked = state;
				startsChecked = state;
				if (checkSprite != null)
					checkSprite.alpha = state ? 1f : 0f;
		}
		else if (mChecked != state)
		{
				

			if (radioButtonRoot != null && state)
			{
				// The true flag includes inactive boxes, so hidden boxes still count toward
				// selectIndex and still get unchecked.
				var monos = radioButtonRoot.GetComponentsInChildren<UICheckboxCartItemSP>(true);

				for (int i = 0,f = monos.Length; i < f; ++i)
				{
					UICheckboxCartItemSP cb = monos[i];

					if (cb != this && cb.radioButtonRoot == radioButtonRoot)
						cb.Set(false);
					if (cb == this && cb.radioButtonRoot == radioButtonRoot)
					{
						selectIndex = i;
					}
				}
			}
			mChecked = state;
			if (checkSprite != null)
			{
				var color = checkSprite.color;
                color.a = mChecked ? 1f : 0f;
				if (uncheckDisable)
					checkSprite.gameObject.SetActive (true);
				// The fade is kept in mTweener so that Update can deactivate the sprite once a
				// fade to zero alpha finishes, when uncheckDisable is set.
				mTweener = TweenColor.Begin (checkSprite.gameObject, 0.2f, color);
			}

			
			//   监听勾选按钮回调
			if (onStateChange != null) { 
    			onStateChange(mChecked);
    		}

			if (includeParent)
			{
			    SendMessageUpwards(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
            else if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				// current is set only on this path, not when the message goes upwards.
				current = this;
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}

			if (checkAnimation != null)
				ActiveAnimation.Play (checkAnimation, state ? Direction.Forward : Direction.Reverse);
			if (startsTween)
				foreach (var t in checkTweens)
					t.Play (state);
			// When startsTween begins false, the first state change skips checkTweens and every
			// later change plays them.
			startsTween = true;
			
		}
	}
}
