/*
 * Unity view for the music-share popup. Awake subscribes to list clicks and announces the view
 * through the OPEN event so its control can bind data; OnDestroy undoes both and sends CLOSE.
 */
using UnityEngine;

public class FriendsBlogMusicShareView : BaseView {
    [SerializeField]
    private UIBaseDataView m_DataView;
    [SerializeField]
    private PopupClose m_PopupClose;

    private void Awake() {
        m_DataView.ItemClicked += this.ItemClicked;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGMUSICSHARE_VIEW_OPEN, new object[] { this });
    }

    private void OnDestroy() {
        m_DataView.ItemClicked -= this.ItemClicked;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGMUSICSHARE_VIEW_CLOSE);
    }

    public void InitDataView(MusicPlayDataCollection dataCollection) { m_DataView.DataCollection = dataCollection; }
    /// <summary>
    /// Forwards the clicked item's data index, not its cell index, and then closes the popup.
    /// </summary>
    private void ItemClicked(int cellIndex, int dataIndex, string msg) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGMUSICSHARE_ITEM_CLICK, new object[] { dataIndex });
        m_PopupClose.Close();
    }
}
