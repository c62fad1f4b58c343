/*
 * Unity view for the seven-day gift list. It binds a UIDataView to the gift collection and turns
 * cell clicks into game events that SevenDayGiftControl handles. Awake subscribes to ItemClicked
 * before announcing itself with the open event, and OnDestroy sends the close event before
 * unsubscribing.
 */
using UnityEngine;

public class SevenDayGiftView : BaseView {
    
    [SerializeField]private UIDataView m_DataViewGiftList;
    [SerializeField]private GameObject m_PanelReward;

    public SevenDayGiftView() {
    }

    void Awake() {        
        m_DataViewGiftList.ItemClicked += OnDataListCellClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_VIEW_OPEN, this);
    }

    void OnDestroy() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_VIEW_CLOSE);
        m_DataViewGiftList.ItemClicked -= OnDataListCellClick;
    }

    public void SetListData(SevenDayGiftCollection giftCollection){
        // Assigns the collection object that SevenDayGiftData owns, so the list and the data layer
        // share the same entries.
        m_DataViewGiftList.DataCollection = giftCollection;
    }

    public void ShowPanelReward (){
        // Only activates the panel object; nothing here fills its contents.
        m_PanelReward.SetActive (true);
    }

    /// <summary>
    /// The message names the button pressed inside the cell. The dataIndex, not the cellIndex, is
    /// forwarded, so handlers receive the data key. "Item1" to "Item4" map to slots 0 to 3, and
    /// unknown messages do nothing.
    /// </summary>
    private void OnDataListCellClick(int cellIndex, int dataIndex, string message){
        switch(message){
            case "Sign":Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_SIGN_CLICK, dataIndex); break;
            case "Resign":Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_RESIGN_CLICK, dataIndex); break;
            case "Item1":Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, dataIndex, 0); break;
            case "Item2":Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, dataIndex, 1); break;
            case "Item3":Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, dataIndex, 2); break;
            case "Item4":Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, dataIndex, 3); break;
        }
    }
}
