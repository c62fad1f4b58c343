/*
 * Label dialog that shows the forwarded string unchanged in txtContent.
 */
using UnityEngine;

public class AutoSpeakersPromptDialog : ForwardDataBehaviour
{
	public UILabel txtContent;

	// Use this for initialization
	void Awake()
	{

	}
	
	public override void ForwardData(string what)
	{
		txtContent.text = what;
	}
}
