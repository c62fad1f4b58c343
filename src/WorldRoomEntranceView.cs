/*
 * Shows the world room channel list and passes clicks on as events. Awake binds the view to the
 * controller through the open event, and OnDestroy raises the close event. The controller hands it
 * the cell collection through OnRefreshDataView.
 */
using UnityEngine;
/// <summary>
/// 派对房列表界面
/// </summary>
public class WorldRoomEntranceView : BaseView {
    
    [SerializeField]
    private UIBaseDataView m_DataView;

    void Awake()
    {
        m_DataView.ItemClicked += OnItemClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOMENTRANCE_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_DataView.ItemClicked -= OnItemClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOMENTRANCE_VIEW_CLOSE);
    }

    private void OnItemClick(int cellIndex, int dataIndex, string message)
    {
        // Only cellIndex is passed on; the controller treats it as a position in the data list.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOMENTRANCE_ENTER_CELL_CLICK, cellIndex);
    }

    public void OnRefreshDataView(WorldRoomEntranceCellCollection cell)
    {
        m_DataView.DataCollection = cell;
    }

    private void OpenEnterRoomObj()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ENTERROOM_VIEW_CREATE, EnterRoomType.RoomId, State.StateWorldRoom);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ENTER_ROOM_PWD_OPEN);
    }

}
