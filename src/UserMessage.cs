/// <summary>
/// Sends user-related requests over ClientSocket and decodes the server replies into shared
/// UserDetail and BabyDetail data, then raises game events so listeners can refresh. Each reply
/// handler calls Clear on the message first and reads fields with chained Pop calls in a fixed wire
/// order. Counts read earlier decide how many repeated groups follow, and flag values decide
/// whether optional blocks are present. Changing any read's order or type therefore misaligns every
/// field after it. Handlers with an error code stop parsing on a non-zero value, and most of them
/// still raise their event.
/// </summary>
public class UserMessage
{
    public static void BB_AVATAR_INFO_REQ(string name)
	{
		// Delegates to the user data object rather than sending on the socket directly.
		SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().RequestBabyDetail(name);
	}

	public static void BabyInfoReq(params object[] objs)
	{
		Singleton<ClientSocket>.instance.SendMessage(16000, 0, objs);
	}


	public static void XG_CHARINFO_REQ()
	{
		Singleton<ClientSocket>.instance.SendMessage(700, 0);
	}

	public static void MSG_CHARINFO_ACK(Message msg)
	{
		msg.Clear();

		int errorCode = 0;
		int userIndex = 0;
		string userId = string.Empty;
		string lvpintime = string.Empty;
		string nickname = string.Empty;
		byte sex = 0;
		ushort level = 0;
		int effective = 0;
		int gold = 0;
		int cash = 0;
		int meiLi = 0;
		int IntegralValue = 0;
		byte classId = 0;
		byte bgColor = 0;
		ushort coupelLevel = 0;
		ushort ringLevel = 0;
		int DefaultFace = 0;
		int DefaultHair = 0;
		int defaultEyeBall = 0;
		int DefaultEyeBrow = 0;
		int DefaultMouth = 0;
		int DressType = 0;
		int DressCode = 0;
		int DressID = 0;
		int DressColor = 0;
		// This default is overwritten by the Pop further down. The couple fields after it keep
		// these starting values (rank 1, level 3, date 200) whenever that byte reads zero, and
		// those values are still passed to the setters.
		byte D2CouplePartnerDateCharset = 2;
		string CoupleName = "丽丽";
		int lWeddingDate = 200;
		byte level1 = 3;
		ushort rankNum = 1;
		byte shopcontrol = 0;
		byte forbidInviteState = 0;
		byte firstpayflag = 0;
		byte firstpayflag_num = 0;
		int DJItemcode = 0;
		byte CharmLV = 0;
		ushort reqGradMaxSec = 0;
		ushort ResponMaxSec = 0;
		int Welfare = 0;
		byte ladderGSState = 0;
		byte mjTextState = 0;
		byte tipState = 0;
		byte curTiaoMaState = 0;
		byte createWeddingRoomCost = 0;
		byte ucfood = 0;
		int attTime = 0;
		int relaxation = 0;
		int memberLv = 0;
		int niuDanCash = 0;
		byte getFriendsBlogState = 0;

		// On a non-zero error the handler returns without touching any data or raising any event.
		msg.Pop(ref errorCode);
		if (errorCode != 0)
		{
			return;
		}
		// DressType is a count that sets how many code, id and color triples the loop below reads.
		msg.Pop(ref userIndex).Pop(ref userId).Pop(ref lvpintime).Pop(ref nickname).Pop(ref sex).Pop(ref level).Pop(ref effective).Pop(ref gold).Pop(ref cash).Pop(ref meiLi).Pop(ref IntegralValue).Pop(ref classId).Pop(ref bgColor).Pop(ref coupelLevel).Pop(ref ringLevel).Pop(ref DefaultFace).Pop(ref DefaultHair).Pop(ref defaultEyeBall).Pop(ref DefaultEyeBrow).Pop(ref DefaultMouth).Pop(ref DressType);
		bool init = false;
		UserDetail myData = DataShortcut.GetMyDatail();
		// When no valid detail exists yet, a fresh one is registered as the local player's detail.
		// The init flag then makes the handler request that player's full detail at the end.
		if (!myData.M_IsValid)
		{
			myData = new UserDetail();
			DataShortcut.M_UserData.InitMyDetail(myData);
			init = true;
		}
		myData.Init(sex, nickname);
		myData.strUserId = userId;
		myData.userIndex = userIndex;
		myData.strHeadTime = lvpintime;
		myData.SetLevel(level);
		myData.SetGoldCash(gold);
		myData.SetDiamondCash(cash);
		myData.InitDefaultAvatar(DefaultFace, DefaultHair, defaultEyeBall, DefaultEyeBrow, DefaultMouth);
		// Each iteration reads three ints, so a DressType of 2 consumes six ints before
		// shopcontrol is read.
		for (int i = 0; i < DressType; i++)
		{
			msg.Pop(ref DressCode).Pop(ref DressID).Pop(ref DressColor);
			myData.EquipItem(DressCode, DressID, DressColor);
		}
		msg.Pop(ref shopcontrol).Pop(ref D2CouplePartnerDateCharset);
		// The partner byte also works as a presence flag: zero means the six couple fields are
		// absent from the stream.
		if (D2CouplePartnerDateCharset > 0)
		{
			msg.Pop(ref CoupleName).Pop(ref lWeddingDate).Pop(ref level1).Pop(ref rankNum).Pop(ref createWeddingRoomCost).Pop(ref ucfood);
		}
		myData.SetCoupleRank((short)rankNum);
		myData.SetCoupleData((byte)D2CouplePartnerDateCharset, (byte)level1, (int)lWeddingDate);
		myData.SetCreateWeddingRoomCost(createWeddingRoomCost);
		myData.SetUserCoupleFreeState((UserCoupleFreeState)ucfood);

		msg.Pop(ref forbidInviteState);
		msg.Pop(ref firstpayflag);
		// firstpayflag is a count. Entry i is stored for gear (FirstPayGear)i, so three entries
		// set gears 0, 1 and 2.
		for (int i = 0; i < firstpayflag; i++)
		{
			msg.Pop(ref firstpayflag_num);
			Singleton<PropleManager>.instance.SetFirstStateByGear((FirstPayGear)i, firstpayflag_num);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PAY_SHOW_REFRESH);
		msg.Pop(ref DJItemcode).Pop(ref CharmLV).Pop(ref reqGradMaxSec).Pop(ref ResponMaxSec).Pop(ref ladderGSState).Pop(ref tipState).Pop(ref mjTextState).Pop(ref getFriendsBlogState);
		myData.dwDJItemcode = DJItemcode;
		myData.byCharmLv = CharmLV;
		myData.SetChannelInfo(reqGradMaxSec, ResponMaxSec);
		DataShortcut.M_UserData.SetLadderGSState(ladderGSState);
		DataShortcut.M_UserData.SetNewPlayerState(getFriendsBlogState);
		DataShortcut.M_GetGameSettingData.SetBGVolumn(bgColor);
		// bgColor is treated as a percentage, so 80 becomes a volume of 0.8.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_SET_VOLUME, bgColor / 100.0f);
		DataShortcut.M_GetGameSettingData.SetForbidInviteState(forbidInviteState);
		DataShortcut.M_GetGameSettingData.SetTipState(tipState);
		msg.Pop(ref attTime).Pop(ref curTiaoMaState);
		myData.SetSTime(attTime);
		DataShortcut.M_SocialData.SetAttentionApply(curTiaoMaState);
		msg.Pop(ref Welfare).Pop(ref relaxation).Pop(ref memberLv).Pop(ref niuDanCash);
		DataShortcut.M_MahjongLobbyData.SetGetWelfareTimes(Welfare);
		myData.SetVIPLevel((byte)memberLv);
		myData.SetRelaxationCoin(relaxation);
		myData.SetNiuDanCash(niuDanCash);
		// A newly created detail triggers a GET_USER_DETAIL lookup for the player's own nickname
		// on the local server, with needCouple set.
		if (init)
		{
			UserDetailTaskData taskdata = new UserDetailTaskData();
			taskdata.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, DataShortcut.M_UserData.M_MyNickName, null, true, false);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, taskdata);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MSG_CHARINFO_ACK, mjTextState);
	}

	public static void BabyInfoAck(Message message)
	{
		message.Clear();
		byte msgwho = 0;
		int getcount = 0;
		// A leading byte and an entry count come first. Each entry carries seven ints, which go to
		// InitExp on the local player's baby detail.
		message.Pop<byte>(ref msgwho).Pop(ref getcount);
		for (int i = 0; i < getcount; i++)
		{
			int eggstate = 0, eggsex = 0, eggfood = 0, eggplay = 0, eggsleep = 0, eggstatus = 0, end_online = 0;
			message.Pop(ref eggstate).Pop(ref eggsex).Pop(ref eggfood).Pop(ref eggplay).Pop(ref eggsleep).Pop(ref eggstatus).Pop(ref end_online);
			DataShortcut.M_UserData.GetMyBabyDetail().InitExp(eggstate, eggsex, eggfood, eggplay, eggsleep, eggstatus, end_online);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_MSG_BABYINFO_ACK);
	}

	public static void XG_USERDETAIL_REQ(string nickName)
	{
		SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().RequestUserDetail(nickName);
	}

	public static void MSG_XG_USERDETAIL_ACK(Message msg)
	{
		msg.Clear();
		int errorCode = 0;
		int userIndex = 0;
		int gsUserIndex = 0;
		string headTime = string.Empty;
		string userId = string.Empty;
		byte sex = 0;
		ushort level = 0;
		int totalExp = 0;
		int gold = 0;
		int cash = 0;
		int newRCash = 0; //新的币种
		int classId = 0;
		int effective = 0;
		int meiLi = 0;
		int IntegralValue = 0;
		int IntegralIndex = 0;
		int LastLoginTime = 0;
		int DefaultFace = 0;
		int DefaultHair = 0;
		int DefaultEyeBall = 0;
		int DefaultEyeBrow = 0;
		int DefaultMouth = 0;
		int ClothesNum = 0;
		int ClothesCode = 0;
		int ClothesID = 0;
		int ClothesColor = 0;
		byte nIsFriend = 0;
		byte inRoomOrBank = 0;
		byte forward_lvl = 0;
		byte bind_zhaohu_id = 0;
		byte usevipFoodID = 0;
		string szCoupleName = string.Empty;
		ushort bindrank = 0;
		byte couplelevel = 0;
		int wedDate = 0;
		string defaultName = string.Empty;
		string lastLoginIp = string.Empty;
		string DJName = string.Empty;
		string province = string.Empty;
		string city = string.Empty;
		short standingMasterRank = 0;
		short rankType = 0;
		short rankindex = 0;
		short rankValue = 0;
		short worldRank = 0;
		int hapvalue = 0;
		int coupleValue = 0;
		byte memberType = 0; //会员等级
		byte getCPCode = 0;

		// On a non-zero error all parsing is skipped, but the event at the end still fires,
		// carrying the error code and an empty userId.
		msg.Pop(ref errorCode);
		if (errorCode == 0)
		{
			msg.Pop(ref userIndex).Pop(ref gsUserIndex).Pop(ref headTime).Pop(ref userId).Pop(ref memberType).Pop(ref usevipFoodID).Pop(ref getCPCode);
			msg.Pop(ref lastLoginIp).Pop(ref defaultName).Pop(ref DJName).Pop(ref province).Pop(ref city);
			msg.Pop(ref sex).Pop(ref level).Pop(ref totalExp).Pop(ref gold).Pop(ref cash).Pop(ref newRCash).Pop(ref classId).Pop(ref effective);
			msg.Pop(ref meiLi).Pop(ref IntegralValue).Pop(ref bind_zhaohu_id).Pop(ref szCoupleName).Pop(ref bindrank);
			msg.Pop(ref standingMasterRank).Pop(ref rankType).Pop(ref rankindex).Pop(ref rankValue).Pop(ref worldRank);
			msg.Pop(ref LastLoginTime).Pop(ref IntegralIndex);
			msg.Pop(ref couplelevel).Pop(ref wedDate);
			msg.Pop(ref coupleValue).Pop(ref hapvalue);
			msg.Pop(ref DefaultFace).Pop(ref DefaultHair).Pop(ref DefaultEyeBall).Pop(ref DefaultEyeBrow).Pop(ref DefaultMouth).Pop(ref ClothesNum);

			UserDetail info;
			// The decoded userId is compared with the local player's nickname. A match reuses the
			// stored detail and also raises WORLD_INIT_REQ; otherwise a new detail is built.
			if (userId == DataShortcut.GetMyDatail().M_NickName)
			{
				info = DataShortcut.GetMyDatail();
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLD_INIT_REQ, State.StateInvalid);
			}
			else
				info = new UserDetail();

			info.userIndex = userIndex;
			info.strHeadTime = headTime;
			info.Init(sex, userId);
			// An empty province or city is replaced by a localized placeholder text.
			info.province = (string.IsNullOrEmpty(province)) ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_PROVINCE_TIP1] : province;
			info.city = (string.IsNullOrEmpty(city)) ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_PROVINCE_TIP1] : city;

			info.coupleName = szCoupleName;
			info.coupelLevel = bindrank;
			info.ringLevel = couplelevel;

			info.InitDefaultAvatar(DefaultFace, DefaultHair, DefaultEyeBall, DefaultEyeBrow, DefaultMouth);
			info.SetGoldCash(gold);
			info.SetDiamondCash(cash);
			// Experience is the total minus GetExp(level - 1). For example, a total of 1500 with
			// GetExp(4) returning 1200 gives 300. At level 0 the lookup receives -1.
			int experience = (totalExp - Singleton<ExpMangager>.instance.GetExp(level - 1));
			info.SetBaseData(defaultName, DJName, experience, totalExp, effective, meiLi, IntegralValue, IntegralIndex, LastLoginTime);
			info.SetRankData(standingMasterRank, rankType, rankindex, rankValue, worldRank);
			info.SetCoupleData(bind_zhaohu_id, bindrank, couplelevel, wedDate);
			for (int i = 0; i < ClothesNum; i++)
			{
				msg.Pop(ref ClothesCode).Pop(ref ClothesID).Pop(ref ClothesColor);
				info.EquipItem(ClothesCode, ClothesID, ClothesColor);
			}

			int ItemCount = 0;
			int itemid = 0;
			msg.Pop(ref ItemCount);
			// The item codes are cleared before being rebuilt, so a reused detail holds only this
			// reply's items.
			info.ClearDressItemCode();
			for (int i = 0; i < ItemCount; i++)
			{
				msg.Pop(ref itemid);
				Singleton<LogManager>.instance.DebugLog("dress up is used :" + itemid + "  " + Singleton<ItemInformationManager>.instance[itemid].itemName);
				info.AddDressItemCode(itemid);
			}
			uint iMemberId = 0;
			msg.Pop<uint>(ref iMemberId);
			info.SetFriendsBlogMemberId(iMemberId);
			// The server code comes from the currently connected server id, not from the reply.
			info.SetGSInfo(Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode, (int)iMemberId, gsUserIndex);

			string szRemark = string.Empty;
			msg.Pop(ref nIsFriend).Pop(ref szRemark).Pop(ref inRoomOrBank).Pop(ref forward_lvl);
			ushort reqGradMaxSec = 0;
			ushort ResponMaxSec = 0;
			int Welfare = 0;

			// Welfare is later narrowed to a byte for SetVip, so values above 255 wrap; 300
			// becomes 44.
			msg.Pop(ref reqGradMaxSec).Pop(ref ResponMaxSec).Pop(ref Welfare);
			info.SetChannelInfo(reqGradMaxSec, ResponMaxSec);
			int marriageValue = 0;
			int marriageExp = 0;
			msg.Pop(ref marriageValue).Pop(ref marriageExp);
			info.SetSpeakerRank(marriageExp);
			info.SetWeddinRank(marriageValue);
			info.SetCoupleInfo(coupleValue, hapvalue);
			info.SetRCash(newRCash);
			info.SetIsFriend(nIsFriend);
			info.byCharmLv = forward_lvl;
			info.SetVip(memberType, (byte)Welfare);
			info.SetLevel(level);//设置等级
			info.SetUCVip(getCPCode);
			info.Remark = szRemark;
			ChaseRoomData chaseRoomData = DataShortcut.M_ChaseRoomData;
			byte num = 0;
			msg.Pop(ref num);
			// A value of 1 means a chase-room block follows, and GetChaseRoomInfo consumes it from
			// the same message. Any other value means there is no block.
			if (num == 1)
			{
				ChaseRoomInfo roomInfo = ChaseRoomMessage.GetChaseRoomInfo(msg);
				info.SetCurRoomInfo(num, roomInfo.m_RoomId, roomInfo.m_PanId, roomInfo.m_ChannelId, roomInfo.m_RoomType);
			}
			int clubId = 0;
			msg.Pop(ref clubId);
			// The club name and level are present in the stream only when the club id is positive.
			if (clubId > 0)
			{
				string clubName = string.Empty;
				int clubLevel = 0;
				msg.Pop(ref clubName).Pop(ref clubLevel);
				info.SetFamilyInfo(clubId, clubName, clubLevel);
			}
			// The detail is stored only on success, whether it is the local player's existing
			// object or a new one.
			SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().AddUserDetail(info);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MSG_USERDETAIL_ACK, errorCode, userId);
	}

	public static void BabyAvatarInfoAck(Message msg)
	{
		msg.Clear();

		byte errorCode = 0;
		string nickName = string.Empty;
		int egg_index = 0;
		byte dnaSex = 0;
		int avatarCode = 0;
		byte dressUpType = 0;
		int nPoint = 0;
		string export_nick = string.Empty;
		int parentId = 0;
		byte lineage = 0;
		// The nickname and lineage come before the error code is checked, so even the failure
		// branch knows whose baby was queried.
		msg.Pop(ref nickName).Pop(ref errorCode).Pop(ref lineage);
		if (errorCode == 0)
		{
			msg.Pop(ref egg_index).Pop(ref dnaSex).Pop(ref avatarCode).Pop(ref nPoint).Pop(ref export_nick).Pop(ref parentId).Pop(ref dressUpType);
			BabyDetail detail = new BabyDetail();
			detail.Init(egg_index, nickName, dnaSex, avatarCode, export_nick, parentId, lineage);
			int dressCode = 0;
			// dressUpType is a count of item codes, and each code is added with zeros for the
			// other two arguments.
			for (int i = 0; i < dressUpType; i++)
			{
				msg.Pop(ref dressCode);
				detail.AddItem(dressCode, 0, 0);
			}
			// Every successful reply is cached by nickname; when it belongs to the local player,
			// it also replaces the current baby detail.
			DataShortcut.M_UserData.AddBabyDetails(nickName, detail, false);
			BabyDetail mydetail = DataShortcut.M_UserData.GetMyBabyDetail();
			if (detail.M_UserName == DataShortcut.GetMyDatail().M_NickName)
				DataShortcut.M_UserData.SetBabyDetail(detail);
		}
		else
		{
			// A failure caches null under the queried nickname.
			DataShortcut.M_UserData.AddBabyDetails(nickName, null, false);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MSG_BABYAVATARINFO_ACK, (int)errorCode, nickName);
	}

	public static void OnClickShowBabyBtn()
	{
	}

	public static void RefreshUserCoupleValue(Message msg)
	{
		msg.Clear();
		int couple = 0, lCouple2 = 0;
		ushort couple_level = 0;
		int mei_li_zhi = 0;
		// The fields are read in wire order but passed to RefreshCoupleValue in a different order,
		// so keep both lists in step when either one changes.
		msg.Pop(ref couple).Pop(ref couple_level).Pop(ref lCouple2).Pop(ref mei_li_zhi);
		DataShortcut.GetMyDatail().RefreshCoupleValue(couple_level, couple, lCouple2, mei_li_zhi);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_REFRESH_COUPLE_VALUE);
	}

	public static void OnOtherSetHeadAck(Message msg)
	{
		msg.Clear();
		int errorCode = 0;
		string nickname = string.Empty;
		string headTime = string.Empty;

		msg.Pop(ref errorCode);
		if (errorCode == 0)
		{
			msg.Pop(ref nickname).Pop(ref headTime);
			DataShortcut.GetMyDatail().strHeadTime = headTime;
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_UPDATE_ICON, headTime);
		}
		// The prompt is shown whatever the error code.
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_OTHER_SET_HEAD_ACK_TIP], -250);
	}

	public static void UserHeadFrameReq(string name)
	{
		Singleton<ClientSocket>.instance.SendMessage(700, 158, name);
	}

	public static void UserHeadFrameAck(Message msg)
	{
		msg.Clear();
		string name = "";
		string headimageid = "";
		int headimageframeid = 0;
		int errCode = 0;
		msg.Pop(ref name);
		// The name comes before the error code. On failure the event carries only the error code,
		// so listeners receive one argument instead of four.
		msg.Pop(ref errCode);
		if (errCode == 0)
		{
			msg.Pop(ref headimageid);
			msg.Pop(ref headimageframeid);
			DataShortcut.M_UserData.UpdateUserPhotoInfo(name, headimageid, headimageframeid);
			Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.MSG_HEADFRAME_ACK,errCode,name,headimageid,headimageframeid);
		}
		else
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MSG_HEADFRAME_ACK, errCode);
		}
	}
}
