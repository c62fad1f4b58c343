/*
 * Announces its own creation and destruction on the event bus, and sends the typed text and
 * checkbox state with this view when the send button is pressed.
 */
using UnityEngine;

public class FriendsBlogCommentView : FriendsBlogSendDynamicBaseView
{
    protected override void Awake()
    {
        base.Awake();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENT_VIEW_OPEN, new object[] { this });
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENT_VIEW_CLOSE);
    }

    protected override void OnSendDynamicClick()
    {
        // The handler receives the view, the raw input text and the checkbox state, in that order,
        // as one payload array.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_CLICK, new object[] {this, m_Input.text, m_Check.isChecked });        
    }
}
