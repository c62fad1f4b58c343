/// <summary>
/// Decodes the server's room-list messages into DataShortcut.M_RoomListData and sends the outgoing
/// requests shown. Rooms from the full-list message accumulate, and only a message whose byNum is
/// zero sorts the list and raises LOBBY_ROOM_LIST_ACK. The status, user-count and remove messages
/// each edit one room by number and then raise the same event. The create message does the same,
/// but it returns without an event for a room that is already known. LobbyControl answers that
/// event by committing the collection changes. Each handler pops fields in the exact order they sit
/// in the message.
/// </summary>
public class RoomListMessage
{
	public RoomListMessage()
	{}

	public static void OnRoomAllInfoReq()
	{
		Singleton<ClientSocket>.instance.SendMessage(700, 2, new object[0]);
	}

	public static void OnRoomStatusUpdateReq()
	{}

	public static void OnRoomCreateReq()
	{}

	public static void MSG_ROOMALLINFO_ACK(Message msg)
	{
		Singleton<LogManager>.instance.DebugLog("获取所有的房间信息");

        msg.Clear();
        int nRoomNum = 0;
        byte byNum = 0;
        byte byRoomExist = 0;
        byte byRoomState = 0;
        string strRoomName = string.Empty;
        byte byPlayerCnt = 0;
        byte byWatchCnt = 0;
        byte byhasLock = 0;
        byte byMode = 0;
        byte byRoomType = 0;
        byte bVIPRoomLevel = 0;
        byte byVIPNew = 0;
        byte byLianAiLoseRight = 1;

        int nCurMarryNum = 0;		// 当前恋爱第几对
        string strMarryName = string.Empty;
        string strChaseName = string.Empty;

        byte byNewRoom = 0;
        int headframe = 0;
        string photo = string.Empty;

        // nRoomNum gives how many room records follow; byNum is checked after the loop.
        msg.Pop(ref nRoomNum).Pop(ref byNum);

        for (int i = 0; i < nRoomNum; i++) {
            RoomInfo info = new RoomInfo();
            // Each record holds 16 fields. The first byte is stored as the room number,
            // byLianAiLoseRight fills the byVIPNew slot, and the two name strings are read only to
            // move past them.
            msg.Pop(ref byRoomExist).Pop(ref byRoomState).Pop(ref strRoomName).Pop(ref byPlayerCnt).Pop(ref byWatchCnt).Pop(ref byhasLock).Pop(ref byMode).Pop(ref byRoomType).Pop(ref bVIPRoomLevel).Pop(ref byLianAiLoseRight).Pop(ref nCurMarryNum).Pop(ref strMarryName).Pop(ref strChaseName).Pop(ref byNewRoom).Pop(ref photo).Pop(ref headframe);
            DataShortcut.M_RoomListData.AddRoomInfo(byRoomExist, byRoomState, strRoomName, byPlayerCnt, byWatchCnt, byhasLock, byMode, byRoomType, bVIPRoomLevel, byLianAiLoseRight, nCurMarryNum, byNewRoom, photo, headframe);
        }

        // Sorting and notifying happen only when byNum is zero; with any other value the rooms are
        // added but the lobby is not told.
        if (byNum == 0) {
            DataShortcut.M_RoomListData.Sort();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_ROOM_LIST_ACK);

            ChaseRoomData chaseRoomData = DataShortcut.M_ChaseRoomData;
        }
	}

	public static void MSG_ROOM_STATUS_UPDATE_ACK(Message msg)
	{
        Singleton<LogManager>.instance.DebugLog("XG_ROOMSTATE_ACK");
        int headframe = 0;
        string photo = string.Empty;

        msg.Clear();
        byte byRoomNum = 0;
        byte byRoomState = 0;
        string strRoomName = string.Empty;
        byte byPlayerCnt = 0;
        byte byWatchCnt = 0;
        byte byhasLock = 0;
        byte byMode = 0;
        byte byRoomType = 0;
        byte bVIPRoomLevel = 0;
        byte byVIPNew = 0;
        byte byLianAiLoseRight = 1;

        int nCurMarryNum = 0;		// 当前恋爱人数
        string strMarryName = string.Empty;
        string strChaseName = string.Empty;
        
        // This message carries no name strings or new-room flag, so its field list is shorter than
        // the create message's; byLianAiLoseRight again fills byVIPNew.
        msg.Pop(ref byRoomNum).Pop(ref byRoomState).Pop(ref strRoomName);
        msg.Pop(ref byPlayerCnt).Pop(ref byWatchCnt).Pop(ref byhasLock).Pop(ref byMode).Pop(ref byRoomType)
            .Pop(ref bVIPRoomLevel).Pop(ref byLianAiLoseRight).Pop(ref nCurMarryNum).Pop(ref photo).Pop(ref headframe);

        RoomInfo info = DataShortcut.M_RoomListData.GetRoomInfoByNum(byRoomNum);
        bool bIsResort = true;
        // A re-sort is skipped only when the room is already known and keeps its room type and VIP
        // level. Unknown rooms also force a sort, even though UpdateRoomInfo ignores them.
        if (info != null && info.byRoomType == byRoomType && info.bVIPRoomLevel == bVIPRoomLevel) {
            bIsResort = false;
        }
        DataShortcut.M_RoomListData.UpdateRoomInfo(byRoomNum, byRoomState, strRoomName, byPlayerCnt, byWatchCnt, byhasLock, byMode, byRoomType, bVIPRoomLevel, byLianAiLoseRight, nCurMarryNum, photo, headframe);

        if (bIsResort) {
            DataShortcut.M_RoomListData.Sort();
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_ROOM_LIST_ACK);
	}

	public static void MSG_ROOM_CREATE_ACK(Message msg)
	{
        int headframe = 0;
        string photo = string.Empty;

        msg.Clear();
        byte byRoomNum = 0;
        byte byRoomState = 0;
        string strRoomName = string.Empty;
        byte byPlayerCnt = 0;
        byte byWatchCnt = 0;
        byte byhasLock = 0;
        byte byMode = 0;
        byte byRoomType = 0;
        byte bVIPRoomLevel = 0;
        byte byVIPNew = 0;
        byte byLianAiLoseRight = 1;

        int nCurMarryNum = 0;
        string strMarryName = string.Empty;
        string strChaseName = string.Empty;
        byte byNewRoom = 0;

        msg.Pop(ref byRoomNum).Pop(ref byRoomState).Pop(ref strRoomName).Pop(ref byPlayerCnt).Pop(ref byWatchCnt).Pop(ref byhasLock).Pop(ref byMode).Pop(ref byRoomType).Pop(ref bVIPRoomLevel).Pop(ref byLianAiLoseRight).Pop(ref nCurMarryNum).Pop(ref strMarryName).Pop(ref strChaseName).Pop(ref byNewRoom).Pop(ref photo).Pop(ref headframe);

        Singleton<LogManager>.instance.DebugLog(strMarryName + "创建了" + byRoomNum + "房间");
        // A room already in the list is left untouched, and no event is raised.
        if (DataShortcut.M_RoomListData.GetRoomInfoByNum(byRoomNum) != null) {
            return;
        }

        DataShortcut.M_RoomListData.AddRoomInfo(byRoomNum, byRoomState, strRoomName, byPlayerCnt, byWatchCnt, byhasLock, byMode, byRoomType, bVIPRoomLevel, byLianAiLoseRight, nCurMarryNum, byNewRoom, photo, headframe);
        DataShortcut.M_RoomListData.Sort();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_ROOM_LIST_ACK);
	}

	public static void MSG_UPDATEROOMUSER_ACK(Message msg)
	{
        msg.Clear();
        byte byRoomNum = 0;
        byte byPlayerCnt = 0;
        byte byWatchCnt = 0;
        msg.Pop(ref byRoomNum).Pop(ref byPlayerCnt).Pop(ref byWatchCnt);

        Singleton<LogManager>.instance.DebugLog("Update Room User Info" + byRoomNum);
        // An unknown room number changes nothing, but the event still fires.
        DataShortcut.M_RoomListData.UpdateRoomInfoUserCnt(byRoomNum, byPlayerCnt, byWatchCnt);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_ROOM_LIST_ACK);
	}

	public static void MSG_ROOM_REMOVE_ACK(Message msg)
	{
        msg.Clear();
        byte byRoomNum = 0;
        msg.Pop(ref byRoomNum);

        DataShortcut.M_RoomListData.RemoveData(byRoomNum);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOBBY_ROOM_LIST_ACK);
    }

	public static void MSG_XG_INVITE_ACK(Message msg)
	{}

	public static void IN_TOP_FAMILY_ACK(Message msg)
	{
        msg.Clear();
        // The single byte is written straight into UserMgr's bySendColor field.
        msg.Pop(ref UserMgr.getInstance.bySendColor);
    }

	public static void MSG_REDPACKET_BROADCAST_ACK(Message msg)
	{}

    public static void MSG_REDPACKET_QIANG() {
        Singleton<ClientSocket>.instance.SendMessage(17000, 0, new object[0]);
    }
}
