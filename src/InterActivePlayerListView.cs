/*
 * Hosts the player list's data view. Awake subscribes to row clicks and fires the open event, and
 * OnDestroy undoes both. A click forwards only the row's data index, which the controller uses to
 * look up the PlayerInfo.
 */
using UnityEngine;

public class InterActivePlayerListView : BaseView
{
    [SerializeField]
    private UIExtendDataView m_DataView;
    [SerializeField]
    private PopupClose m_PopupClose;

    private void Awake()
    {
        m_DataView.ItemClicked += OnItemClicked;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVEPLAYERLIST_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        m_DataView.ItemClicked -= OnItemClicked;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVEPLAYERLIST_VIEW_CLOSE);
    }

    private void OnItemClicked(int cellIndext, int dataIndex, string message)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVEPLAYERLIST_ON_TRACKBTN_CLICK, dataIndex);
    }

    public void SetDataCollection(PlayerInfoDataCollection data)
    {
        m_DataView.DataCollection = data;
    }

    /// <summary>
    /// The controller calls this when a find-path click arrives.
    /// </summary>
    public void Close()
    {
        m_PopupClose.Close();
    }
}
