/*
 * Displays one planet's channels in a data view, together with the player's current channel name
 * and a page number, where each page is a planet. It announces its own creation and destruction as
 * open and close events and turns list clicks into channel-click events. The left and right
 * buttons move the page within 1 to m_PageMax and then raise a planet-switch event.
 */
using UnityEngine;


public class ChannelView : BaseView
{
    #region INNER_DATA

    [SerializeField]
    UIDataView m_DataView;
    [SerializeField]
    UILabel m_CurChannelName;
    [SerializeField]
    UILabel m_PageLabel;

    /// <summary>
    /// Planet count, set by GetPageNum. It stays 0 until that call.
    /// </summary>
    int m_PageMax;
    int m_PageCur = 1;
    public int M_PageCur {
        get {
            return m_PageCur;
        }
    }
    #endregion INNER_DATA

    #region BRIDGE

    void Awake() {
        // Passes itself as the event argument, so handlers of CHANNEL_VIEW_OPEN receive this view.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHANNEL_VIEW_OPEN, this);
        m_DataView.ItemClicked += ItemClicked;
        m_DataView.DataCollection = DataShortcut.M_ChannelData.GetChannelDataCollection();
    }

    void OnDestroy() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHANNEL_VIEW_CLOSE);
        m_DataView.ItemClicked -= ItemClicked;
    }

    public void OnRefreshDataView(ChannelDataCollection data) {
        m_DataView.DataCollection = data;
    }

    public void OnRefreshChannelName() {
        m_CurChannelName.text = DataShortcut.M_ChannelData.GetMyChannelName();
    }

    #endregion BRIDGE

    #region OnClicked

    void ItemClicked(int cellIndex, int dataIndex, string message) {
        // Only the data index is forwarded. It indexes the current planet's channel list.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHANNEL_VIEW_CHANNEL_CLICK, dataIndex);
    }

    void OnRightBtnClicked() {
        // Pages stay within 1..m_PageMax, so a click at either end changes nothing.
        if (m_PageCur == m_PageMax) {
            return;
        }
        ++m_PageCur;
        // ViewReset runs before the switch event, which then moves the shared collection to the
        // new planet.
        m_DataView.ViewReset();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHANNEL_VIEW_PLANET_SWITCH, m_PageCur);
    }

    void OnLeftBtnClicked() {
        if (m_PageCur == 1) {
            return;
        }
        --m_PageCur;
        m_DataView.ViewReset();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHANNEL_VIEW_PLANET_SWITCH, m_PageCur);
    }

    public void ChangePageLabel(int pageNum) {
        m_PageLabel.text = pageNum.ToString();
    }

    /// <summary>
    /// Reads the planet count at call time, so it reflects only the planets stored by then.
    /// </summary>
    public void GetPageNum() {
        ChannelDataCollection tmpCDC = DataShortcut.M_ChannelData.GetChannelDataCollection();
        m_PageMax = tmpCDC.PlanetNum;
    }

    #endregion OnClicked
}
