/*
 * Drives the chase flow that takes the player to another player's location. A click sends a chase
 * request; the parsed reply is stored in ChaseRoomData and arrives here as an event, and the
 * stored room type picks the next step: a prompt, a channel switch, a base-room entry, or a scene
 * change to a mahjong, community or world room. When the target is in a different channel, a
 * channel switch is requested first, and OnGWChannelSelAck resumes the chase from the same shared
 * ChaseRoomData once it succeeds. After a room is entered, the type is set back to Channel.
 */
using UnityEngine;

/// <summary>
/// 追人逻辑控制
/// </summary>
public class ChaseRoomControl : BaseControl
{
	//构造函数
	public ChaseRoomControl()
		: base()
	{
	}

	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		// Registers the click, the parsed chase reply and the channel-select reply; the last one
		// is how a chase continues after a channel switch.
		AddCustomerEvent(GameEvent.CHASEROOM_ONCLICK_GOROOM, OnClickChaseRoom); // 点击追人
		AddCustomerEvent(GameEvent.CHASEROOM_MSG_XG_USER_CHASE_CHAR_ROOM_ACK, XG_USER_CHASE_CHAR_ROOM_ACK);
		AddCustomerEvent(GameEvent.CHANNEL_SEL_ACK, OnGWChannelSelAck);
	}

	public override void Reset()
	{
	}

	protected override void OnUpdate()
	{
	}

	/// <summary>
	/// 点击追人
	/// </summary>
	private void OnClickChaseRoom(params object[] objs)
	{
		// 玩家在准备状态中时不可追人
		if ((DataShortcut.M_RoomData.IsRoomNumState() && (DataShortcut.M_RoomData.M_SelfUserState() == RoomUserState.IsReady))
			|| (DataShortcut.M_MahjongRoomData.M_MyReady))
		{
			PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_226, -250f);
		}
		else
		{
			// objs must hold at least the nickname; when no server code is passed, the request
			// uses the GSCode of the server with ID Msg.serverID.
			string nickName = (string)objs[0];
			int serverID = (objs.Length > 1) ? (int)objs[1] : Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;
			ChaseRoomMessage.XG_USER_CHASE_CHAR_ROOM_REQ(serverID, nickName);
		}
	}

	private void XG_USER_CHASE_CHAR_ROOM_ACK(params object[] objs)
	{
		int result = (int)objs[0];
		ChaseRoomData data = DataShortcut.M_ChaseRoomData;
		// ChaseRoomMessage fills ChaseRoomData only for a zero result, so any other result goes
		// straight to the error text.
		if (result == 0)
		{
			ChaseRoomType roomType = data.M_RoomType;
			switch (roomType)
			{
				case ChaseRoomType.None:
					PromptDlg.getInstance.initSimple(LanguageKey.CHASEROOM_NO_GS_TIPS, -250f);
					break;
				case ChaseRoomType.Channel:
					// IsSameChannel already starts a channel switch when it returns false; the tip
					// is shown only when the player is already in the target channel.
					if (IsSameChannel())
						PromptDlg.getInstance.initSimple(LanguageKey.PLAYER_INFO_CHANNEL_SEL_TIP, -250f);
					break;
				case ChaseRoomType.BaseRoom:
					ChaseBaseRoom();
					break;
				case ChaseRoomType.MJRoom:
				case ChaseRoomType.InterActiveCommunity:
				case ChaseRoomType.WorldRoom:
					ChaseMahjongRoom(roomType);

					break;
			}
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
		}
	}

	private bool IsSameChannel()
	{
		ChaseRoomData data = DataShortcut.M_ChaseRoomData;
		UserDetail userDetail = DataShortcut.GetMyDetail();

		// Same channel means both the channel ID and the planet ID match; on a mismatch the switch
		// is triggered here as a side effect, so callers must not trigger it again.
		bool isFollow = userDetail.GetChannelID() == data.M_ChannelId
			&& userDetail.GetPlanetID() == data.M_PanID;

		if (!isFollow)
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENEENTER_SELECT_CHANNEL, (ushort)data.M_PanID, (ushort)data.M_ChannelId);

		return isFollow;
	}

	private bool IsSameRoom()
	{
		ChaseRoomData data = DataShortcut.M_ChaseRoomData;
		UserDetail userDetail = DataShortcut.GetMyDetail();

		return (data.M_RoomID == userDetail.M_CurRoomID && data.M_RoomType == userDetail.M_CurRoomType);
	}

	private void OnGWChannelSelAck(params object[] objs)
	{
		int result = (int)objs[0];
		if (result == 0)
		{
			ChaseRoomData data = DataShortcut.M_ChaseRoomData;
			ChaseRoomType roomType = data.M_RoomType;
			switch (roomType)
			{
				// Reached after a switch started by IsSameChannel; ChaseBaseRoom checks again and
				// should now find the same channel.
				case ChaseRoomType.BaseRoom:
					ChaseBaseRoom();
					break;
				case ChaseRoomType.Channel:	//　追大厅
					Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLobby);
					break;
			}
		}
		else if (result < 6)
		{
			// Results 1 to 5 map to language keys by suffix: result 3 gives "LANGUUAGE_KEY_17" +
			// 2, that is "LANGUUAGE_KEY_172".
			string errorTip = UserMgr.getInstance.languageReader["LANGUUAGE_KEY_17" + (result - 1)];
			PromptDlg.getInstance.initSimple(errorTip, -250f);
		}
		else
		{
			PromptDlg.getInstance.initSimple(LanguageKey.PLAYER_INFO_GW_CHANNELSEL_ACK_TIP, -250f);
		}
	}

	private void ChaseBaseRoom()
	{
		// When the channel differs, only the switch request happens, and the room type stays
		// BaseRoom so that OnGWChannelSelAck calls back in.
		if (IsSameChannel())
		{
			ChaseRoomData data = DataShortcut.M_ChaseRoomData;
			// Password rooms open the password panel with the room ID instead of entering
			// directly.
			if (data.M_IsPwd)
			{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BASEROOMPWD_SHOW_PANEL, data.M_RoomID);
			}
			else
			{
				SceneEnterParams enterParams = new SceneEnterParams();
				enterParams.EnterRoom(data.M_RoomID, data.M_Pwd);
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateRoom, enterParams);
			}
			// Setting the type back to Channel stops a later channel-select reply from entering
			// this room again; that reply takes the lobby path instead.
			data.SetRoomType(ChaseRoomType.Channel);
		}
	}

	private void ChaseMahjongRoom(ChaseRoomType roomType)
	{
		// 追人进入麻将房间认为是非密码房间，因为麻将没有密码。
		ChaseRoomData data = DataShortcut.M_ChaseRoomData;
		SceneEnterParams enterParams = new SceneEnterParams();
		enterParams.EnterRoom(data.M_RoomID, data.M_Pwd);

		// Only MJRoom, InterActiveCommunity and WorldRoom reach here from the reply handler; the
		// other cases fall back to the lobby state.
		State state = State.StateLobby;
		switch (roomType)
		{
			default:
			case ChaseRoomType.None:
			case ChaseRoomType.Channel:
			case ChaseRoomType.BaseRoom:
				break;
			case ChaseRoomType.MJRoom:
				state = State.StateMahjong;
				break;
			case ChaseRoomType.InterActiveCommunity:
				state = State.StateInterActiveCommunity;
				break;
			case ChaseRoomType.WorldRoom:
				state = State.StateWorldRoom;
				break;
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, state, enterParams);

		data.SetRoomType(ChaseRoomType.Channel);
	}
}
