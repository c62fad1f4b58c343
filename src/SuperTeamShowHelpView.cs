/*
 * Help view: binds the shared help data collection to its list, forwards row clicks as events, and
 * announces opening and closing through the game event system that the control listens to.
 */
using UnityEngine;

public class SuperTeamShowHelpView : BaseView
{

    [SerializeField]
    private UIDataView m_dataview;
    [SerializeField]
    private UILabel m_leftTime;

    void Awake()
    {
        m_dataview.DataCollection = DataShortcut.M_SuperTeamShowHelpData.GetData();
        m_dataview.ItemClicked += ItemClick;
        // Passes itself along with the open event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWHELP_VIEW_OPEN, this);
    }

    private void ItemClick(int index, int cellindex, string msg)
    {
        // Sends only the row index; the cell index and message are dropped.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWHELP_GOHELP_CLICK, index);
    }

    public void SetLeftTime(string str)
    {
        m_leftTime.text = str;
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWHELP_VIEW_CLOSE);
    }

    private void CloseView()
    {
        GetComponent<PopupClose>().Close();
    }
}
