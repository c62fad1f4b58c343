/*
 * Sends the chase request and parses its reply. The reply's result code comes first, and only when
 * it is zero do a type byte and a type-dependent body follow; these are copied into ChaseRoomData
 * before the event that ChaseRoomControl handles is raised.
 */
using System;

public class ChaseRoomInfo
{
	/// <summary>
	/// 1 means the room needs a password; any other value is read as no password.
	/// </summary>
	public byte m_IsPwd;
	public ChaseRoomType m_RoomType = ChaseRoomType.Channel;
	public int m_ChannelId = -1;
	public int m_PanId = -1;
	public int m_RoomId = -1;
}

public class ChaseRoomMessage
{
	/// <summary> 追人 </summary>
	public static void XG_USER_CHASE_CHAR_ROOM_REQ(int gsCode, string nickName)
	{
		Singleton<ClientSocket>.instance.SendMessage(
			700,
			152,
			gsCode,
			nickName);
	}

	/// <summary> 追人反馈 </summary>
	public static void XG_USER_CHASE_CHAR_ROOM_ACK(Message msg)
	{
		msg.Clear();

		Int32 state = 0;
		msg.Pop(ref state);
		// The event fires with the state for every result, so listeners must check it before
		// reading ChaseRoomData.
		if (state == 0)
		{
			ChaseRoomData info = DataShortcut.M_ChaseRoomData;
			info.Reset();

			ChaseRoomInfo roomInfo = ChaseRoomMessage.GetChaseRoomInfo(msg);
			info.SetRoomType(roomInfo.m_RoomType);
			info.UpdateChaseRoomAck(roomInfo.m_ChannelId, roomInfo.m_PanId, roomInfo.m_RoomId, roomInfo.m_IsPwd == 1);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_MSG_XG_USER_CHASE_CHAR_ROOM_ACK, state);
	}

	public static ChaseRoomInfo GetChaseRoomInfo(Message msg)
	{
		ChaseRoomInfo roomInfo = new ChaseRoomInfo();
		byte type = 0;
		msg.Pop(ref type);
		roomInfo.m_RoomType = (ChaseRoomType)type;
		// Fields are read in wire order for each type; MJRoom, WorldRoom and InterActiveCommunity
		// carry only a room ID, so their channel and planet stay -1, and None or an unlisted type
		// reads nothing more.
		switch (roomInfo.m_RoomType)
		{
			case ChaseRoomType.None:
				break;
			case ChaseRoomType.Channel:
				msg.Pop(ref roomInfo.m_ChannelId).Pop(ref roomInfo.m_PanId);
				break;
			case ChaseRoomType.BaseRoom:
				msg.Pop(ref roomInfo.m_ChannelId).Pop(ref roomInfo.m_PanId).Pop(ref roomInfo.m_RoomId).Pop(ref roomInfo.m_IsPwd);
				break;
			case ChaseRoomType.MJRoom:
			case ChaseRoomType.WorldRoom:
			case ChaseRoomType.InterActiveCommunity:
				msg.Pop(ref roomInfo.m_RoomId);
				break;
		}
		return roomInfo;
	}
}
