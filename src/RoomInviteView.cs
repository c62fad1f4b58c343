/*
 * Presents the invite panel, sliding it in or out with a position tween, and forwards button
 * presses and tween completion to the controller as game events.
 */
using UnityEngine;

public class RoomInviteView : BaseView
{
    [SerializeField]
    private TweenPosition m_TweenPosition;

    [SerializeField]
    private UILabel m_RoomContent;
    [SerializeField]
    private UILabel m_ServerName;
    [SerializeField]
    private UILabel m_InvitedName;

    [SerializeField]
    private UISlider m_Slider;

    private bool m_TweenPos = false;               //false:收起 true:打开
    private void Awake()
    {
        // Announces itself to the controller, then reparents under the object tagged Prompt with
        // zeroed local position and unit scale.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOMINVITE_VIEW_OPEN, this);
        var panel = GameObject.FindWithTag("Prompt");
        TransCache.parent = panel.transform;       
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;
    }
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOMINVITE_VIEW_CLOSE);
    }
    //================Show=================
    public void RefreshInviteContent(string nickname, string content, string serverName)
    {
        // Remembers the direction so that PositionFinished can report whether the panel ended open
        // or closed.
        m_TweenPos = true;
        m_TweenPosition.Play(m_TweenPos);
        m_InvitedName.text = nickname;
        m_RoomContent.text = content;

        m_ServerName.text = serverName;
    }

    //===============Button Reponse====================
    void OnConfirmClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOMINVITE_CONFIRM_CLICK);
    }
    void OnCancelClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOMINVITE_REDUSE_CLICK);
    }
    //===================Self Defined Method==========
    public void OnViewClose()
    {
        m_TweenPos = false;
        m_TweenPosition.Play(m_TweenPos);
    }
    public void RefreshLeftTime(float value)
    {
        // Expects the remaining-time fraction from the controller, which is at most 1 and falls
        // toward 0.
        m_Slider.sliderValue = value;
    }
    void PositionFinished()
    {
        // Reports false after a close, which leads the controller to destroy this panel.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOMINVITE_TWEEN_POS_FINISHED, m_TweenPos);
    }
}
