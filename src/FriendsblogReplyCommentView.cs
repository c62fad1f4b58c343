/*
 * Reply input view that announces itself with the open event after base Awake and announces the
 * close after base OnDestroy. A send click becomes the general send-dynamic event carrying this
 * view and the input text, so the control can match the sender.
 */
using UnityEngine;

public class FriendsblogReplyCommentView : FriendsBlogSendDynamicBaseView
{
    protected override void Awake()
    {
        base.Awake();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREPLYCOMMENT_VIEW_OPEN, this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREPLYCOMMENT_VIEW_CLOSE);
    }

    protected override void OnSendDynamicClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_CLICK, this, m_Input.text);
    }
}
