using UnityEngine;

/// <summary>
/// Convenience script that ties the activation of the specified object to whether the checkbox is checked or not.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Checkbox Controlled Object")]
public class UICheckboxControlledObject : MonoBehaviour
{
	public GameObject target;
	public bool inverse = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	void OnEnable ()
	{
		UICheckbox chk = GetComponent<UICheckbox>();

		if (chk != null)
		{
			if (eventReceiver == null || string.IsNullOrEmpty(functionName))
			{
				// If we don't have a valid event target for this checkbox, update the controlled object immediately.
				OnActivate(chk.isChecked);
			}
		}
	}

	/// <summary>
	/// The target follows the inverted state, but the receiver gets the original isActive.
	/// </summary>
	void OnActivate (bool isActive)
	{
		if (target != null && enabled)
		{
			NGUITools.SetActive(target, inverse ? !isActive : isActive);

			// Refresh the panel
			UIPanel panel = NGUITools.FindInParents<UIPanel>(target);
			if (panel != null) panel.Refresh();
		}

		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, isActive, SendMessageOptions.DontRequireReceiver);
		}
	}
}
