/*
 * Controls the world room list view. OnInit builds the default channel cells in the shared
 * WorldRoomEntranceData. View init binds those cells to the view and calls
 * WorldRoomMsg.OnGetCellListReq. Clicking an open cell asks to enter that cell's mode as a fast
 * world room, and the refresh event re-sorts the list.
 */
using UnityEngine;

/// <summary>
/// 派对房间列表界面
/// </summary>
public class WorldRoomEntranceControl : BaseViewControl<WorldRoomEntranceView> {
    WorldRoomEntranceView viewComponent { get { return acn; } }


    /// <summary>
    /// Read from DataShortcut when the controller is constructed, and kept from then on.
    /// </summary>
    private WorldRoomEntranceData m_Data = DataShortcut.M_WorldRoomEntranceData;


	#region constructor
    public WorldRoomEntranceControl() {
		
	}
	#endregion
	
	#region implement abstract function in baseclass
	protected override void OnInit() {

        m_Data.Init();
	}
	
    protected override void AddEvent() {
		AddCreateViewEvent(GameEvent.WORLDROOMENTRANCE_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.WORLDROOMENTRANCE_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.WORLDROOMENTRANCE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.WORLDROOMENTRANCE_ENTER_CELL_CLICK, OnEnterCellClick);
        AddSingleViewEvent(GameEvent.WORLDROOMENTRANCE_REFRESH_LIST, OnRefreshList);
    }

	protected override void OnCreateView(params object[] objs) {
	}
	
    protected override void OnInitView(params object[] objs) {
        if (viewComponent != null)
        {
            viewComponent.OnRefreshDataView(m_Data.GetCellData());

            //for test
            Singleton<LogManager>.instance.DebugLogError("Enter room");
            WorldRoomMsg.OnGetCellListReq();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("WorldRoomEntrance View Missing!");
        }
    }

    private void OnEnterCellClick(params object[] objs) {
        
        // objs[0] is the position of the clicked cell in the current list order, which Sort can
        // change. The mode is read from that same position. Closed cells do nothing.
        if (m_Data.GetCellData().GetDataValueAt((int)objs[0]).M_IsOpen)
        {
            SceneEnterParams param = new SceneEnterParams();
            param.FastWorldRoom((byte)m_Data.GetModeByIndex((int)objs[0]));
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateWorldRoom, param);
        }
    }

    protected override void OnUpdate() {
    }
    #endregion

    private void OnRefreshList(params object[] objs)
    {
        m_Data.RefreshList();
    }

    /// <summary>
    /// 重置界面
    /// </summary>
    public override void Reset()
    {
        
    }
}
