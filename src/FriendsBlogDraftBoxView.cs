/*
 * Shows the draft list and sends the user's actions to the control as game events. On Start it
 * subscribes to item clicks and raises the open event with itself, so the control can bind data to
 * it. Destroy undoes both.
 */
using UnityEngine;

public class FriendsBlogDraftBoxView : BaseView {
    [SerializeField] private UIBaseDataView m_DataView;
    [SerializeField] private PopupClose m_PopupClose;

    void Start()
    {
        m_DataView.ItemClicked += ItemClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGDRAFTBOX_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_DataView.ItemClicked -= ItemClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGDRAFTBOX_VIEW_CLOSE);
    }

    public void InitDataView(FriendsBlogDraftBoxDataCollection dataCollection)
    {
        m_DataView.DataCollection = dataCollection;
    }

    /// <summary>
    /// A click whose message is "DelBtn" deletes the draft; any other click opens it. Both pass
    /// dataIndex, not cellIndex, because the handlers index the data collection.
    /// </summary>
    void ItemClick(int cellIndex, int dataIndex, string msg)
    {
        if (msg == "DelBtn")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGDRAFTBOX_DEL_CLICK, dataIndex);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGDRAFTBOX_ITEM_CLICK, dataIndex);
        }
    }

    void OnEditClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGDRAFTBOX_EDIT_CLICK);
    }

    void OnSaveClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGDRAFTBOX_SAVE_CLICK);
    }

    /// <summary>
    /// Closing goes through the popup closer, which leads to OnDestroy and the close event.
    /// </summary>
    public void OnCloseView()
    {
        m_PopupClose.Close();
    }
}
