/*
 * A password popup view that registers itself on Awake. On confirm it sends the input text to its
 * controller, then closes through PopupClose.
 */
using UnityEngine;

public class BaseRoomPwdView : BaseView
{
    [SerializeField]
    UIInput m_BaseRoomPwInput;
    [SerializeField]
    PopupClose m_PopupClose;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BASEROOMPWD_VIEW_OPEN, this);
    }
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BASEROOMPWD_VIEW_CLOSE);
    }
	
    void OnBaseRoomConfirmClick()
    {
        // The raw input text is passed unchecked, so an empty password is sent as it is.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BASEROOMPWD_CONFIRM_CLICK, m_BaseRoomPwInput.text);
        m_PopupClose.Close();
    }

}
