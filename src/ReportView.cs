/*
 * Report confirmation popup. Like the other views, it announces Awake and OnDestroy as open and
 * close events, shows the nickname the controller passes in, turns a report click into a confirm
 * event and closes through its PopupClose component.
 */
using UnityEngine;

public class ReportView : BaseView
{
    [SerializeField]
    private UILabel m_ReportNickname;

    [SerializeField]
    private PopupClose m_PopupClose;

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_VIEW_CLOSE);
    }

    public void RefreshReportNickname(string nickname)
    {
        m_ReportNickname.text = nickname;
    }

    private void OnReportClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_CONFIRM_CLICK);
    }

    public void OnCloseView()
    {
        m_PopupClose.Close();
    }
}
