/*
 * Confirmation dialog showing a message and count; confirm goes to AutoSpeakersView on the
 * grandparent.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class AutoSpeakersConfirmDialog : ForwardDataBehaviour
{
	public UILabel txtContent;
	public UILabel txtCount;
	public UICheckbox cbDisplay;

	// Use this for initialization
	void Awake()
	{

	}
	
	public override void ForwardData(string what)
	{
		// Expects "text``count", e.g. "hi``12"; input without the separator has no second element.
		string[] arrString = Regex.Split(what, "``", RegexOptions.IgnoreCase);

		txtContent.text = arrString[0];
		txtCount.text = arrString[1];
	}

	void OnConfirmClick()
	{
		AutoSpeakersView asv = transform.parent.parent.GetComponent<AutoSpeakersView>();
		asv.OnConfirmClick();
	}
}
