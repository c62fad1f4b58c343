/*
 * Location picker view; it announces itself in Awake so the control can bind the GPS list, and on
 * confirm it sends the list's selected index.
 */
using UnityEngine;

public class FriendsBlogGPSView : BaseView {
    [SerializeField] private UIBaseDataView m_GPSDataView;
    [SerializeField] private PopupClose m_PopupClose;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGGPS_VIEW_OPEN, this); 
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGGPS_VIEW_CLOSE);
    }

    public void InitGPSDataView(GPSDataCollection dataCollection)
    {
        m_GPSDataView.DataCollection = dataCollection;
    }

    void OnGPSConfirmClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_GPS_CONFIRM_CLICK, m_GPSDataView.SelectIndex);
    }

    public void OnCloseView()
    {
        m_PopupClose.Close();
    }
}
