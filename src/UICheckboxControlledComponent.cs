using UnityEngine;

/// <summary>
/// Convenience script that ties the activation of a specified behavior script or game object to whether a checkbox is checked or not.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Checkbox Controlled Component")]
public class UICheckboxControlledComponent : MonoBehaviour
{
	public MonoBehaviour target;
	public bool inverse = false;
	public bool hide    = false;
	bool mUsingDelegates = false;

	void Start ()
	{
		UICheckbox cb = GetComponent<UICheckbox>();
		if (cb != null)
		{
			mUsingDelegates = true;
			cb.onStateChange += OnActivateDelegate;
		}
	}

	void OnActivateDelegate(bool isActive)
	{
		if (enabled && target != null)
		{
			if (hide)
			{
				bool hidden = inverse ? !isActive : isActive;
				// Converting the bool gives 1 or 0, so hidden = true fades the target to full
				// alpha and enables its collider.
				float alpha = System.Convert.ToInt32 (hidden);
				TweenAlpha.Begin (target.gameObject, 0.2f, alpha);
				if (target.GetComponent<Collider>() != null)
					target.GetComponent<Collider>().enabled = hidden;
			}
			else
			{
				target.enabled = inverse ? !isActive : isActive;
			}
		}
	}

	/// <summary>
	/// Fall back in case the delegates don't work.
	/// </summary>

	void OnActivate (bool isActive) { if (!mUsingDelegates) OnActivateDelegate(isActive); }
}
