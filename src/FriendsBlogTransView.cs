/*
 * View half of the repost dialog: it announces its own lifetime through open and close events, the
 * open event carrying the view itself, and its send button forwards the view, the input text and
 * the sync checkbox state.
 */
using UnityEngine;

public class FriendsBlogTransView : FriendsBlogSendDynamicBaseView {

	protected override void Awake()
	{
		base.Awake();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
									.TriggerEvent(GameEvent.FRIENDSBLOGTRANS_VIEW_OPEN, this);
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
									.TriggerEvent(GameEvent.FRIENDSBLOGTRANS_VIEW_CLOSE);
	}
	
    protected override void OnSendDynamicClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
                                   .TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_CLICK, this, m_Input.text, m_Check.isChecked);
    }
}
