/*
 * Drives one player's setup of a team show over the client socket: the lineup of showers with
 * their avatars and motions, the scene, the curtain call, the music, and the final commit. Each
 * Req method sends a fixed code pair plus its arguments through the ClientSocket singleton. The
 * matching Ack method pops a result code and, on success, reads the payload in the exact order it
 * was sent. It then writes into the shared DataShortcut.M_SuperTeamShowLeaderData store and raises
 * a GameEvent, so views learn of changes only through those events. On failure it shows an error
 * prompt instead.
 */
using System.Collections.Generic;

public class SuperTeamShowLeaderMsg
{
	public static void OnSelectAvatarAndMotionReq(byte slot, int mememberIndex, byte avatarSlot)
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		// The arguments go out as slot, member index, avatar slot, which is the order
		// OnSelectAvatarAndMotionAck pops them back in after the result code.
		instance.SendMessage(23000, 50, new object[3] { slot, mememberIndex, avatarSlot });
	}

	public static void OnSelectAvatarAndMotionAck(Message msg)
	{
		msg.Clear();
		// Each Ack here pops an int result first and reads the payload only when it is 0; any
		// other value is shown through MessageErrorHandler.GetErrorString, and the store is left
		// unchanged.
		int res = 0;
		byte slot = 0;
		int mememberIndex = 0;
		byte avatarSlot = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			// The pops are chained because each Pop returns the message, so the reads run left to
			// right in wire order.
			msg.Pop(ref slot).Pop(ref mememberIndex).Pop(ref avatarSlot);
			DataShortcut.M_SuperTeamShowLeaderData.AddShower(slot, mememberIndex, avatarSlot);
			// OnRemoveShowerAck raises this same event with SelectMode.Remove, so one listener
			// handles both adding and removing a shower.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_ADDSHOWER_ACK, SelectMode.Add);
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(res), "Notice");
		}
	}

	public static void OnGetMemberAvatarMotionReq(int memberIndex)
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		instance.SendMessage(23000, 52, new object[1] { memberIndex });
	}

	/// <summary>
	/// Reads one member's avatar slots as: member index, a byte count, then for each slot the
	/// avatar slot byte, a byte-counted list of default avatar codes, a byte-counted list of
	/// three-int avatar entries, and a byte-counted list of motion codes. A byte count caps each
	/// list at 255, and a count of 0 skips its loop.
	/// </summary>
	public static void OnGetMemberAvatarMotionAck(Message msg)
	{
		msg.Clear();
		int res = 0;
		byte count = 0;
		int memberIndex = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			msg.Pop(ref memberIndex).Pop(ref count);
			for (int i = 0; i < count; i++)
			{
				byte avatarSlot = 0;
				byte avatarCount = 0;
				byte motionCount = 0;
				msg.Pop(ref avatarSlot);
				SuperTeamAvatarMotionInfo superTeamAvatarMotionInfo = new SuperTeamAvatarMotionInfo();
				List<int> defaultAvatars = new List<int>();
				byte defaultCount = 0;
				msg.Pop(ref defaultCount);
				for (int j = 0; j < defaultCount; j++)
				{
					int avatarCode = 0;
					msg.Pop(ref avatarCode);
					defaultAvatars.Add(avatarCode);
				}
				// The gender is looked up by the memberIndex popped above, so M_SuperGroupData
				// must already hold that member when this reply arrives.
				superTeamAvatarMotionInfo.SetDefalutAvatars(defaultAvatars, DataShortcut.M_SuperGroupData.GetUserGender(memberIndex));
				msg.Pop(ref avatarCount);
				for (int k = 0; k < avatarCount; k++)
				{
					int avatarField1 = 0;
					int avatarField2 = 0;
					int avatarField3 = 0;
					// The three ints of each avatar entry are handed to AddAvatarInfo in the order
					// they arrive.
					msg.Pop(ref avatarField1).Pop(ref avatarField2).Pop(ref avatarField3);
					superTeamAvatarMotionInfo.AddAvatarInfo(avatarField1, avatarField2, avatarField3);
				}
				msg.Pop(ref motionCount);
				for (int l = 0; l < motionCount; l++)
				{
					int motionCode = 0;
					msg.Pop(ref motionCode);
					superTeamAvatarMotionInfo.AddMotion(motionCode);
				}
				// The info object for each slot is stored only after all three of its lists have
				// been read, because the next slot's bytes follow directly.
				DataShortcut.M_SuperTeamShowLeaderData.AddPlayerInfo(memberIndex, avatarSlot, superTeamAvatarMotionInfo);
			}
			// AddAvatarReq runs once per reply, after every slot is stored, and the event carries
			// the member index so listeners can tell whose data arrived.
			DataShortcut.M_SuperTeamShowLeaderData.AddAvatarReq(memberIndex);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_GETAVATAR_ACK, memberIndex);
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(res), "Notice");
		}
	}

	public static void OnRemoveShowerReq(byte slot)
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		instance.SendMessage(23000, 54, new object[1] { slot });
	}

	public static void OnRemoveShowerAck(Message msg)
	{
		msg.Clear();
		int res = 0;
		byte slot = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			msg.Pop(ref slot);
			DataShortcut.M_SuperTeamShowLeaderData.RemoveShower(slot);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_ADDSHOWER_ACK, SelectMode.Remove);
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(res), "Notice");
		}
	}

	public static void OnSelectCoutainCallAndSceneReq(SelectReqMode reqType, int itemCode)
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		// The enum is narrowed to a byte, the same width the Ack pops back as reqType.
		instance.SendMessage(23000, 56, new object[2] { (byte)reqType, itemCode });
	}

	public static void OnSelectCoutainCallAndSceneAck(Message msg)
	{
		msg.Clear();
		int res = 0;
		byte reqType = 0;
		int itemCode = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			msg.Pop(ref reqType).Pop(ref itemCode);
			// Code 2 sets the curtain call and 1 sets the scene; any other value changes no data,
			// but the event below still fires with it cast back to SelectReqMode.
			switch (reqType)
			{
			case 2:
				DataShortcut.M_SuperTeamShowLeaderData.SetSelectCurtainCall(itemCode);
				break;
			case 1:
				DataShortcut.M_SuperTeamShowLeaderData.SetSelectScene(itemCode);
				break;
			}
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_SELECTCURTAINCALL_ACK, SelectMode.Add, (SelectReqMode)reqType);
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(res), "Notice");
		}
	}

	public static void OnGetCoutainCallAndSceneReq(SelectReqMode reqType)
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		instance.SendMessage(23000, 64, new object[1] { (byte)reqType });
	}

	/// <summary>
	/// Rebuilds either the scene list or the curtain-call list from a reply laid out as a type
	/// byte, a count byte, then that many item codes.
	/// </summary>
	public static void OnGetCoutainCallAndSceneAck(Message msg)
	{
		msg.Clear();
		int res = 0;
		byte reqType = 0;
		byte count = 0;
		int itemCode = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			msg.Pop(ref reqType).Pop(ref count);
			// Only type 1 builds the scene list; every other value is treated as the curtain-call
			// list.
			if (reqType == 1)
			{
				DataShortcut.M_SuperTeamShowLeaderData.ClearSceneInfo();
				// The selected scene code is read before the list is refilled, so the selection
				// can be restored by its new position afterwards.
				int selectedSceneCode = DataShortcut.M_SuperTeamShowLeaderData.GetSelectScene();
				// The default scene from GlobalManager goes first, ahead of the server's entries;
				// with count 2 the list ends up holding 3 scenes, the default and then the two
				// codes in arrival order.
				SceneInfo defaultScene = new SceneInfo
				{
					itemCode = Singleton<GlobalManager>.instance.superTeamDefaultScene,
					sceneName = Singleton<ItemInformationManager>.instance[Singleton<GlobalManager>.instance.superTeamDefaultScene].itemName,
					icon = Singleton<ItemInformationManager>.instance[Singleton<GlobalManager>.instance.superTeamDefaultScene].icon
				};
				DataShortcut.M_SuperTeamShowLeaderData.AddSceneInformation(defaultScene);
				for (int i = 0; i < count; i++)
				{
					msg.Pop(ref itemCode);
					SceneInfo scene = new SceneInfo
					{
						itemCode = itemCode,
						sceneName = Singleton<ItemInformationManager>.instance[itemCode].itemName,
						icon = Singleton<ItemInformationManager>.instance[itemCode].icon
					};
					DataShortcut.M_SuperTeamShowLeaderData.AddSceneInformation(scene);
				}
				// SetSelect receives whatever position FindIndex reports for the earlier code, and
				// AcceptChanges runs only after every add.
				DataShortcut.M_SuperTeamShowLeaderData.SetSelect(DataShortcut.M_SuperTeamShowLeaderData.GetSceneDataCollection().FindIndex(selectedSceneCode));
				DataShortcut.M_SuperTeamShowLeaderData.GetSceneDataCollection().AcceptChanges();
			}
			else
			{
				DataShortcut.M_SuperTeamShowLeaderData.ClearCurtainList();
				// The curtain list also starts with the GlobalManager default, so with count 0 it
				// still holds one entry.
				DataShortcut.M_SuperTeamShowLeaderData.AddCurtainCall(Singleton<GlobalManager>.instance.superTeamDefaultCourtainCall);
				for (int j = 0; j < count; j++)
				{
					msg.Pop(ref itemCode);
					DataShortcut.M_SuperTeamShowLeaderData.AddCurtainCall(itemCode);
				}
				// Only this branch raises GETSCENE_ACK; the scene branch raises no event here.
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_GETSCENE_ACK);
			}
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(res), "Notice");
		}
	}

	public static void OnRemoveCoutainCallAndSceneReq(SelectReqMode reqType)
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		instance.SendMessage(23000, 58, new object[1] { (byte)reqType });
	}

	public static void OnRemoveCoutainCallAndSceneAck(Message msg)
	{
		msg.Clear();
		int res = 0;
		byte reqType = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			msg.Pop(ref reqType);
			switch (reqType)
			{
			case 2:
				// Removing a selection sets the stored code for that type back to 0.
				DataShortcut.M_SuperTeamShowLeaderData.SetSelectCurtainCall(0);
				break;
			case 1:
				DataShortcut.M_SuperTeamShowLeaderData.SetSelectScene(0);
				break;
			}
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_SELECTCURTAINCALL_ACK, SelectMode.Remove, (SelectReqMode)reqType);
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(res), "Notice");
		}
	}

	public static void OnSelectMusicReq(int music, byte index)
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		// The music id is sent before the index, and OnSelectMusicAck pops them back in that
		// order.
		instance.SendMessage(23000, 60, new object[2] { music, index });
	}

	public static void OnSelectMusicAck(Message msg)
	{
		msg.Clear();
		int res = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			int music = 0;
			byte index = 0;
			msg.Pop(ref music).Pop(ref index);
			// The store is not written here; the music id and index reach the rest of the code
			// only through this event.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICSELECT_ACK, SelectMode.Add, music, index);
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(res), "Notice");
		}
	}

	public static void OnRemoveMusicReq(int music)
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		instance.SendMessage(23000, 62, new object[1] { music });
	}

	public static void OnRemoveMusicAck(Message msg)
	{
		msg.Clear();
		int res = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			int music = 0;
			msg.Pop(ref music);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICSELECT_ACK, SelectMode.Remove, music);
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(res), "Notice");
		}
	}

	public static void OnCommitReq()
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		instance.SendMessage(23000, 66);
	}

	public static void OnCommitAck(Message msg)
	{
		msg.Clear();
		int res = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			// Success and failure both show fixed text from the language table, so on failure the
			// res code itself is not shown.
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPERTEAMLEADER_COMMIT_SUC"], -250f);
			// The commit flag and group status are written before the event fires, so listeners
			// read the committed state.
			DataShortcut.M_SuperTeamShowLeaderData.SetCommitFlag(1);
			DataShortcut.M_SuperGroupData.SetMyGroupStatus(4);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_COMMIT_ACK);
		}
		else
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPERTEAMLEADER_COMMIT_ERR"], -250f);
		}
	}

	public static void OnPlayerInfoReq()
	{
		ClientSocket instance = Singleton<ClientSocket>.instance;
		instance.SendMessage(23000, 68);
	}

	/// <summary>
	/// Restores the whole setup from a reply laid out as a commit flag byte, scene code,
	/// curtain-call code, a shower count byte with one block per shower, and then a music count
	/// byte with one pair per song.
	/// </summary>
	public static void OnPlayerInfoAck(Message msg)
	{
		msg.Clear();
		int res = 0;
		msg.Pop(ref res);
		if (res == 0)
		{
			byte commitFlag = 0;
			int sceneCode = 0;
			int curtainCallCode = 0;
			byte showerCount = 0;
			byte musicCount = 0;
			msg.Pop(ref commitFlag).Pop(ref sceneCode).Pop(ref curtainCallCode).Pop(ref showerCount);
			SuperTeamShowLeaderData superTeamShowLeaderData = DataShortcut.M_SuperTeamShowLeaderData;
			superTeamShowLeaderData.SetCommitFlag(commitFlag);
			superTeamShowLeaderData.SetSelectScene(sceneCode);
			superTeamShowLeaderData.SetSelectCurtainCall(curtainCallCode);
			for (int i = 0; i < showerCount; i++)
			{
				byte slot = 0;
				int memberIndex = 0;
				byte avatarSlot = 0;
				byte avatarCount = 0;
				byte motionCount = 0;
				// Each shower block opens with its slot, member index and avatar slot, followed by
				// the same three counted lists that OnGetMemberAvatarMotionAck reads.
				msg.Pop(ref slot).Pop(ref memberIndex).Pop(ref avatarSlot);
				superTeamShowLeaderData.AddShower(slot, memberIndex, avatarSlot);
				SuperTeamAvatarMotionInfo superTeamAvatarMotionInfo = new SuperTeamAvatarMotionInfo();
				List<int> defaultAvatars = new List<int>();
				byte defaultCount = 0;
				msg.Pop(ref defaultCount);
				for (int j = 0; j < defaultCount; j++)
				{
					int avatarCode = 0;
					msg.Pop(ref avatarCode);
					defaultAvatars.Add(avatarCode);
				}
				superTeamAvatarMotionInfo.SetDefalutAvatars(defaultAvatars, DataShortcut.M_SuperGroupData.GetUserGender(memberIndex));
				msg.Pop(ref avatarCount);
				for (int k = 0; k < avatarCount; k++)
				{
					int avatarField1 = 0;
					int avatarField2 = 0;
					int avatarField3 = 0;
					msg.Pop(ref avatarField1).Pop(ref avatarField2).Pop(ref avatarField3);
					superTeamAvatarMotionInfo.AddAvatarInfo(avatarField1, avatarField2, avatarField3);
				}
				msg.Pop(ref motionCount);
				for (int l = 0; l < motionCount; l++)
				{
					int motionCode = 0;
					msg.Pop(ref motionCode);
					superTeamAvatarMotionInfo.AddMotion(motionCode);
				}
				superTeamShowLeaderData.AddPlayerInfo(memberIndex, avatarSlot, superTeamAvatarMotionInfo);
			}
			msg.Pop(ref musicCount);
			for (int m = 0; m < musicCount; m++)
			{
				int musicOrder = 0;
				int musicIndex = 0;
				// Each pair arrives order first and index second, but both setters take the index
				// first.
				msg.Pop(ref musicOrder).Pop(ref musicIndex);
				superTeamShowLeaderData.SetSelectMusicOrder(musicIndex, musicOrder);
				superTeamShowLeaderData.SetSelectMusicStatus(musicIndex, have: true);
			}
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(res), "Notice");
		}
		// This sits outside the result check, so listeners are notified after a failure as well,
		// once the prompt has been shown.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_PLAYERINFO_ACK);
	}
}
