/*
 * Apply dialog view for a ranked family. It reports its own opening and closing on the event bus
 * and lets the controller replace the body text once the notice arrives.
 */
using UnityEngine;

public class FamilyRankApplyView : FamilyIniviteBaseView
{
	private void Awake()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYRANKAPPLY_VIEW_OPEN, this);
	}
	
	private void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYRANKAPPLY_VIEW_CLOSE);
	}

	public override void SetContent (string content)
	{
		m_Content.text = content;
	}
}
