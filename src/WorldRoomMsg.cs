/// <summary>
/// Requests and replies of the world (cross-server) dance room. Entering, leaving and the room
/// list use NEW_SCENE_BASE, play in the room NEW_SCENE_BASE_TRANSFER. The room itself is read as
/// RoomMessage reads a dance room, into the same DataShortcut.M_RoomData, and the same ROOM_*
/// events are raised.
/// </summary>
public class WorldRoomMsg
{
    const int SCENE = (int)Major.NEW_SCENE_BASE;
    const int TRANSFER = (int)Major.NEW_SCENE_BASE_TRANSFER;

    static void Send(NEW_SCENE_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(SCENE, (int)minor, args);
    }

    static void Send(NEW_SCENE_BASE_TRANSFER minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(TRANSFER, (int)minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    #region 进出房间
    public static void SendCreateReq(byte mode, string pwd)
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_DANCE_ROOM_CREATE_REQ, (byte)NEW_SCENE_ENUM.INTER_SERVER_DANCE, mode, pwd);
    }

    public static void OnAddRoomReq(int roomId, string pwd)
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_DANCE_ROOM_ADD_REQ, (byte)NEW_SCENE_ENUM.INTER_SERVER_DANCE, roomId, pwd);
    }

    public static void SendQuickAddWorldRoomReq(byte mode)
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_DAMCE_QUICK_ADD_REQ, (byte)NEW_SCENE_ENUM.INTER_SERVER_DANCE, mode);
    }

    public static void LeaveWorldRoomReq()
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_DANCE_ROOM_LEAVE_REQ, (byte)NEW_SCENE_ENUM.INTER_SERVER_DANCE);
    }

    public static void sendAllInfoReq()
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_GETALLINFO_REQ);
    }

    /// <summary> The mode list that the entrance shows. </summary>
    public static void OnGetCellListReq()
    {
        Send(NEW_SCENE_BASE.NEW_SCENE_DAMCE_MODE_LIST_REQ);
    }

    /// <summary> Read by WorldRoomEntranceMsg; the entrance list then refreshes. </summary>
    public static void OnGetCellListAck(Message msg)
    {
        WorldRoomEntranceMsg.OnGetCellListAck(msg);
        Trigger(GameEvent.WORLDROOMENTRANCE_REFRESH_LIST);
    }

    public static void OnCreateRoomRoomAck(Message msg)
    {
        OnEnterAck(msg);
    }

    public static void OnQuickAddRoomAck(Message msg)
    {
        OnEnterAck(msg);
    }

    public static void OnAddRoomAck(Message msg)
    {
        OnEnterAck(msg);
    }

    /// <summary>
    /// int result; on 0 the server id and the room as RoomMessage.PopRoomInfo reads it. The scene
    /// switch goes on with the result.
    /// </summary>
    static void OnEnterAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            PopWorldRoom(msg);
        }
        Trigger(GameEvent.ROOM_GOTO_ACK, result);
    }

    static void PopWorldRoom(Message msg)
    {
        int serverId = 0;
        msg.Pop(ref serverId);
        DataShortcut.M_RoomData.setServerId(serverId);
        RoomMessage.PopRoomInfo(msg, ChaseRoomType.WorldRoom);
    }

    public static void onAllInfoAck(Message msg)
    {
        msg.Clear();
        PopWorldRoom(msg);
        Trigger(GameEvent.ROOM_ALLINFO_ACK);
    }

    /// <summary> int result of the own leave. </summary>
    public static void OnLeaveWorldRoomAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.ROOM_OUTOF_ACK, result);
    }

    /// <summary> slot, ready flag, then the user as RoomMessage.PopRoomUser reads it. </summary>
    public static void OnPlayerEnterNTF(Message msg)
    {
        RoomMessage.RM_INTO_BROADCAST_ACK(msg);
    }

    /// <summary> slot, new level. </summary>
    public static void OnPlayerLevelNTF(Message msg)
    {
        RoomMessage.RM_LEVEL_UP_INFO_ACK(msg);
    }

    /// <summary> sender slot, target slot, item code: a present given in the room. </summary>
    public static void OnUseItemBrd(Message msg)
    {
        msg.Clear();
        byte sendSlot = 0, targetSlot = 0;
        int itemCode = 0;
        msg.Pop(ref sendSlot).Pop(ref targetSlot).Pop(ref itemCode);
        Trigger(GameEvent.SEND_PRESENT_BROADCAST, sendSlot, targetSlot, itemCode);
    }
    #endregion

    #region 房间设置
    public static void SelectMapREQ(int sceneID, byte randFlag)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_SELMAP_REQ, sceneID, randFlag);
    }

    public static void SelectModeREQ(byte mode)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_SELMODE_REQ, mode);
    }

    public static void SelectMusicREQ(uint songID, byte randFlag)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_SELMUSIC_REQ, songID, randFlag);
    }

    public static void sendStartGame()
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_START_REQ);
    }

    public static void OnReadyReq()
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_READY_REQ);
    }

    public static void IntoRevertModeREQ()
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_INTO_REVERTMODE_REQ);
    }

    public static void ChangeRevertModeREQ(int diff)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_CHANGE_REVERTMODE_REQ, (byte)diff);
    }

    public static void OnChangeTeamREQ(int curTeam)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_CHANGE_TEAM_REQ, (byte)curTeam);
    }

    public static void OnSlotCtrlReq(int serverId, int roomNum, int uid, byte slot, byte slotEvent)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_SLOTCTRL_REQ, serverId, roomNum, uid, slot, slotEvent);
    }

    public static void OnChangeStateReq(int serverId, int roomNum, int uid)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_CHANGE_STATE_REQ, serverId, roomNum, uid);
    }

    public static void OnChangeMasterReq(int serverId, int roomNum, int uid, byte slot)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_DANCE_ROOM_CHANGE_MASTER_REQ, serverId, roomNum, uid, slot);
    }

    public static void SelectMapACK(Message msg)
    {
        RoomMessage.GX_SELMAP_ACK(msg);
    }

    public static void SelectModeACK(Message msg)
    {
        RoomMessage.GX_SELMODE_ACK(msg);
    }

    public static void SelectMusicACK(Message msg)
    {
        RoomMessage.GX_SELMUSIC_ACK(msg);
    }

    public static void onStartGameAck(Message msg)
    {
        RoomMessage.MSG_GX_START_ACK(msg);
    }

    public static void OnSlotCtrlAck(Message msg)
    {
        RoomMessage.RM_SLOTCTRL_ACK(msg);
    }

    public static void OnChangeStateAck(Message msg)
    {
        RoomMessage.RM_CHANGE_STATE_ACK(msg);
    }

    public static void OnRmChangeMasterAck(Message msg)
    {
        RoomMessage.OnRmChangeMasterAck(msg);
    }

    public static void OnChangeTeamACK(Message msg)
    {
        RoomMessage.DW_CHANGE_TEAM_ACK(msg);
    }

    /// <summary> int result of a password change, as a rename of the room. </summary>
    public static void RePasswordACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.ROOM_XG_ROOM_RENAME_ACK, result);
    }
    #endregion
}
