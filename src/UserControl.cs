/*
 * Runs the player-info screen: opening it records which player and which game server are selected,
 * asks for that player's details, and routes the screen's clicks and the server's replies to calls
 * on acn. Most handlers read the selected player through GetUserDetail, which picks the
 * cross-server cache or the local cache through HasGS, so the selection stored in OnCreateView
 * must exist before anything else runs. Edits such as city, signature, remark and photos follow a
 * request-then-acknowledge pattern: the click sends a message and a later ack event updates the
 * cached detail and the screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserControl:BaseViewControl<PlayerInfoView>
{
	string m_city = string.Empty;
	string m_province = string.Empty;
	string m_zodiac = string.Empty;
	/// <summary>
	/// Holds the signature sent by OnClickCloseSignature so OnSetSignAck can write it into the
	/// cached detail once the server confirms it.
	/// </summary>
	string m_sign = string.Empty;
	public UserControl()
	{
	}

	protected override void OnInit()
	{
		DataShortcut.M_GiftData.InitFriendsColletion();
	}

	/// <summary>
	/// The create, open and close events drive the view's lifecycle; each other event maps to one
	/// handler here. Both the local and the cross-server detail acks go to OnRefreshInfo.
	/// </summary>
	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.PLAYERINFO_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.PLAYERINFO_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.PLAYERINFO_VIEW_CLOSE);
		AddSingleViewEvent(GameEvent.PLAYERINFO_DESTROYROLE, DestroyRole);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_SIGNATURE, OnClickSignature);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_PROVINCE, OnClickProvince);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_CITY, OnClickCity);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_CONSTELLATION, OnClickConstellation);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_CLOSE_THREE, OnClickCloseThree);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_PHOTO, OnClickPhoto);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_BASE, OnClickBase);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_COUPLE, OnClickCouple);
		AddSingleViewEvent(GameEvent.PLAYERINFO_SUPER_GROUP_DETAIL_CLICK, OnSuperGroupDetailClick);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_RANK, OnClickRank);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_BADGE, OnClickBadge);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_PRIVATECHAT, OnClickPrivateChat);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_TEASE, OnClickTease);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_SENDMARRY, OnClickSendMarry);
		AddSingleViewEvent(GameEvent.PLAYERINFO_CONFIRM_CITY_CLICK, OnChangeCityClick);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_CLOSE_SIGNATURE, OnClickCloseSignature);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_DEL_PHOTO, OnDelPhoto);
		AddSingleViewEvent(GameEvent.PLAYERINFO_SET_CITY_ACK, OnSetCityAck);
		AddSingleViewEvent(GameEvent.PLAYERINFO_SER_SIGN_ACK, OnSetSignAck);
		AddSingleViewEvent(GameEvent.PLAYERINFO_USER_SOCIALINFO_ACK, OnUserSocialInfoAck);
		AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnRefreshInfo);
		AddSingleViewEvent(GameEvent.GET_GS_USER_DETAIL_ACK, OnRefreshInfo);
		AddSingleViewEvent(GameEvent.PLAYERINFO_ADD_PHOTO_ACK, OnAddPhotoAck);
		AddSingleViewEvent(GameEvent.PLAYERINFO_DEL_PHOTO_ACK, OnDelPhotoAck);
		AddSingleViewEvent(GameEvent.PLAYERINFO_UPDATE_PHOTO, OnUpdatePhoto);
		AddSingleViewEvent(GameEvent.PLAYERINFO_UPDATE_PHOTO_FINISH, OnUpdatePhotoFinish);
		AddSingleViewEvent(GameEvent.PLAYERINFO_PHOTO_CHANGE, OnPhotoChange);
		AddSingleViewEvent(GameEvent.PLAYERINFO_CUT_WINDOWS_CLOSE, CutWindowsClose);
		AddSingleViewEvent(GameEvent.PLAYERINFO_UPDATE_ICON, UpdateIcon);
		AddSingleViewEvent(GameEvent.PLAYERINFO_UPLOAD_DATA_FAIL, UpdateLoadFail);
		AddSingleViewEvent(GameEvent.PLAYERINFO_IMAGE_EVENT, ImageEvent);
		AddSingleViewEvent(GameEvent.PLAYERINFO_FILE_BROWSER_CLOSE, FileBrowserClose);
		AddSingleViewEvent(GameEvent.SUPERGROUPINFO_USERDETAIL_ACK, OnSuperGroupDetailAck);
		AddSingleViewEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_ACK, OnSuperGroupPraiseAck);
		AddSingleViewEvent(GameEvent.SUPERGROUP_NOTICE_VIEW_CLICK, OnSuperGroupNoticeViewClick);
		AddSingleViewEvent(GameEvent.BADGE_CHECK_ACK, OnBadgeSystemACK);
		AddSingleViewEvent(GameEvent.DRESSUPPERSONALPANEL_REFRESH_OVER, ResetMainPosition);
		AddSingleViewEvent(GameEvent.PLAYERINFO_REMARK_COMMIT, OnRemarkCommit);
		AddSingleViewEvent(GameEvent.PLAYERINFO_REMARK_ACK, OnRemarkAck);
		AddSingleViewEvent(GameEvent.WORLD_FRIEND_MODIFLY_ACK, RefreshWorldModily);
		AddSingleViewEvent(GameEvent.REPORT_POPUP_CLICK, OnPopupClick);
		AddSingleViewEvent(GameEvent.PLAYERINFO_FRIENDSBLOG_CLICK, RefreshFriendsBlog);
		AddSingleViewEvent(GameEvent.MAHJONGUSERDETAIL_INFO_ACK, RefreshMJInfo);
		AddSingleViewEvent(GameEvent.ROOM_OUTOF_ACK, RefreshGSRegInfo);
	}

	/// <summary>
	/// Clears the view's info and the dress-up state so a later open starts without a pending
	/// dress-up return.
	/// </summary>
	public override void Reset()
	{
		acn.ResetInfo();
		DataShortcut.M_DressUpData.Reset();
	}

	/// <summary>
	/// objs[0] is the nickname and objs[1] an optional GS code. With only a name, for example
	/// {"Bob"}, the GS code of the current server is used, so HasGS later returns false and the
	/// local caches are used.
	/// </summary>
	protected override void OnCreateView(params object[] objs)
	{
		string name = (string)objs[0];
		int gs = (1 >= objs.Length) ? Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode : (int)objs[1];
		DataShortcut.M_CommonData.SetInfo(gs, name);
	}

	/// <summary>
	/// Without a pending dress-up return, the main view is parked at 1000 and the UI is hidden
	/// while details are fetched; ResetMainPosition restores both once the dress-up panel reports
	/// it has refreshed. The task data carries this control, which OnRefreshInfo checks to ignore
	/// replies meant for other requesters.
	/// </summary>
	protected override void OnInitView(params object[] objs)
	{
		if (acn != null)
		{
			acn.SetMainViewPostion(1000f);
			acn.SetUIShow(false);
			if (!DataShortcut.M_DressUpData.GetShowDressUp())
			{
				UserDetailTaskData data = new UserDetailTaskData();
				data.SetInfo(DataShortcut.M_CommonData.M_SelectGSCode, DataShortcut.M_CommonData.GetSelectNickName(), this);
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, data);
			}
			else
			{
				// Returning from dress-up reuses the cached detail instead of asking the server
				// again, and clears the flag so the next open fetches normally.
				DataShortcut.M_DressUpData.SetShowDressUp(false);
				acn.ShowMainView(true);
				acn.ShowOtherView(false);
				acn.SetCanClick(false);
				acn.SetMainViewPostion(new Vector2(-140f, 0));
				acn.RefreshPlayerInfo(GetUserDetail());
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUPPERSONALPANEL_REFRESH_VIEW, DataShortcut.M_DressUpData.GetPersonInfo(), DataShortcut.M_DressUpData.GetHeadFrame());
			}
		}
	}

	protected override void OnUpdate()
	{
	}

	void ResetMainPosition(params object[] objs)
	{
		acn.SetUIShow(true);
		acn.SetMainViewPostion(0);
	}

	void DestroyRole(params object[] objs)
	{
		acn.DestroyRole();
	}

	/// <summary>
	/// Reads the selected player from the cross-server cache by GS code and nickname when HasGS is
	/// true, otherwise from the local cache by nickname alone.
	/// </summary>
	UserDetail GetUserDetail()
	{
		string nickName = DataShortcut.M_CommonData.GetSelectNickName();
		if (HasGS())
		{
			return DataShortcut.M_GSUserData.GetUserDetail(DataShortcut.M_CommonData.M_SelectGSCode, nickName);
		}
		else
		{
			return DataShortcut.M_UserData.GetUserDetail(nickName);
		}
	}

	/// <summary>
	/// Looks up the couple in the same cache as the selected player, using the coupleName stored on
	/// that player's detail.
	/// </summary>
	UserDetail GetCoupleDetail()
	{
		var userDetail = GetUserDetail();
		string nickName = userDetail.coupleName;
		if (HasGS())
		{
			return DataShortcut.M_GSUserData.GetUserDetail(DataShortcut.M_CommonData.M_SelectGSCode, nickName);
		}
		else
		{
			return DataShortcut.M_UserData.GetUserDetail(nickName);
		}
	}

	/// <summary>
	/// True when the selected GS code differs from the current server's GS code; for example
	/// current 3 and selected 5 gives true, selecting a player on another server.
	/// </summary>
	bool HasGS()
	{
		return Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode != DataShortcut.M_CommonData.M_SelectGSCode;
	}

	void OnClickPhoto(params object[] objs)
	{
		CommonData data = DataShortcut.M_CommonData;
		// The report button is shown only when the selected player is not the local player.
		Singleton<SocialInfoManager>.instance.isPlayerIsMine = DataShortcut.GetMyDatail().M_NickName == data.GetSelectNickName() && !HasGS();//确保是自己服务器下的自己
		acn.ShowReportActive(!Singleton<SocialInfoManager>.instance.isPlayerIsMine);
		// Same-server players are fetched by nickname; cross-server players by GS code and the
		// member id that OnRefreshInfo stored.
		if (!HasGS())
		{
			PlayerInfoMessage.OnUserSocialInfoReq(DataShortcut.M_CommonData.GetSelectNickName());
		}
		else
		{
			SocialMessage.OnWorldPhotoReq(data.M_SelectGSCode, data.M_MemberId);
		}
	}

	void OnClickBase(params object[] objs)
	{
		var info = GetUserDetail();
		acn.RefreshBaseInfo(info, GetCoupleDetail());
		acn.RefreshFamily(info.HasFamily(), info.M_FamilyName, info.M_FamilyLevel);
	}

	void OnClickCouple(params object[] objs)
	{
		acn.RefreshCouplePanel(GetUserDetail(), GetCoupleDetail());
	}

	void OnSuperGroupDetailClick(params object[] objs)
	{
		var info = GetUserDetail();
		SuperGroupMessage.OnSuperGroupUserDetailReq(info.userIndex);
	}

	void OnClickRank(params object[] objs)
	{
		var info = GetUserDetail();
		acn.RefreshRank(info.GetRankLevel(), info.GetRankConsume(), info.GetRankCharm(), info.GetRankCouple(), 
		                info.GetRankSongStar(), info.GetRankWedding(), info.GetSpeakerRank());
	}

	/// <summary>
	/// Only the local player's own badges need a server check; its reply arrives as BADGE_CHECK_ACK
	/// and is handled by OnBadgeSystemACK.
	/// </summary>
	void OnClickBadge(params object[] objs)
	{
		if (DataShortcut.M_CommonData.GetSelectNickName() == DataShortcut.M_UserData.M_MyDetail.M_NickName)
		{
			BadgeMessage.BadgeCheckReq();
		}
		else
		{
			acn.RefreshOtherBadge();
		}
	}

	void OnBadgeSystemACK(params object[] objs)
	{
		acn.RefreshBadge();
	}

	void OnClickPrivateChat(params object[] objs)
	{
		var info = GetUserDetail();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_VIEW_CREATE, info.M_MemberID, info.M_GSCode, info.M_NickName);
		acn.RefreshPrivateChat();
	}

	void OnClickTease(params object[] objs)
	{
		var info = GetUserDetail();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_TEASE_CLICK, info.userIndex);
	}

	void OnClickSendMarry(params object[] objs)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, DataShortcut.M_CommonData.GetSelectNickName());
	}

	/// <summary>
	/// objs[0] is the list of nicknames (selected player first, couple second if present), objs[1]
	/// the requester and objs[2] an optional same-server flag that defaults to true. The reference
	/// comparison drops replies requested by other controls, and an empty list is ignored.
	/// </summary>
	void OnRefreshInfo(params object[] objs)
	{
		List<string> nickNames = (List<string>)objs[0];
		object obj = this;
		if (objs[1] != obj || nickNames.Count == 0)
			return;
		var info = GetUserDetail();
		bool isSelfServer = (objs.Length > 2) ? (bool)objs[2] : true;
		// The member id stored here is what later photo and remark requests for cross-server
		// players send.
		DataShortcut.M_CommonData.SetMemberId(info.M_MemberID);
		acn.ShowChannelInfo(info.M_NickName, info.M_OnLineState, info.M_CurRoomType, info.M_CurPanID, info.M_CurChannelID, info.M_CurRoomID);
		RoleInfo myRoleInfo = isSelfServer ? DataShortcut.M_UserData.GetRoleInfoByNickName(nickNames[0]) : DataShortcut.M_GSUserData.GetRoleInfo(info.M_GSCode, info.M_NickName);
		// A couple role is built only when the reply listed a second nickname, which happens when
		// the detail task added the couple to its list.
		RoleInfo coupleRoleInfo = (nickNames.Count > 1) ? (isSelfServer ? DataShortcut.M_UserData.GetRoleInfoByNickName(nickNames[1]) : DataShortcut.M_GSUserData.GetRoleInfo(info.M_GSCode, info.coupleName)) : null; 
		acn.CreatePlayer(myRoleInfo, coupleRoleInfo);
		acn.RefreshPlayerInfo(info);

		RefreshGSRegInfo();

		// Sends the player's equipped profile and head-frame item codes to the dress-up panel,
		// whose refresh-over event then runs ResetMainPosition.
		int pID = info.GetDressItemCodeByType(DressUpType.PeopleInformation);
		int hID = info.GetDressItemCodeByType(DressUpType.HeadFrame);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUPPERSONALPANEL_REFRESH_VIEW, pID, hID);
	}

	/// <summary>
	/// Also runs when ROOM_OUTOF_ACK arrives, so the server name and display id are redrawn.
	/// </summary>
	void RefreshGSRegInfo(params object[] objs)
	{
		var info = GetUserDetail();
		acn.RefreshGSInfo(info.M_DisplayID, info.M_ServerName);
	}

	void OnClickSignature(params object[] objs)
	{
		// Shows the local player's signature, read from GetMyDetail, not the selected player's.
		acn.RefreshShowSignature(DataShortcut.GetMyDetail().GetSignature());
	}

	/// <summary>
	/// Province, city and constellation use indexes 0, 1 and 2, stored on the manager and passed to
	/// RefreshShowThree.
	/// </summary>
	void OnClickProvince(params object[] objs)
	{
		Singleton<PlayerInfoManger>.instance.nSelect = 0;
		acn.RefreshShowThree(0);
	}
	void OnClickCity(params object[] objs)
	{
		Singleton<PlayerInfoManger>.instance.nSelect = 1;
		acn.RefreshShowThree(1);
	}
	void OnClickConstellation(params object[] objs)
	{
		Singleton<PlayerInfoManger>.instance.nSelect = 2;
		acn.RefreshShowThree(2);
	}

	/// <summary>
	/// objs[0] is the chosen city; a request is sent only when it differs from the cached one, and
	/// OnSetCityAck redraws from the cache.
	/// </summary>
	void OnChangeCityClick(params object[] objs)
	{
		UserDetail user = GetUserDetail();
		string n_city = (string)objs[0];
		if (user.city != n_city)
		{
			PlayerInfoMessage.OnUserSetCityReq(n_city);
		}

	}
	void OnSetCityAck(params object[] objs)
	{
		acn.RefreshCityInfo(GetUserDetail().city);
	}
	void OnClickCloseSignature(params object[] objs)
	{
		m_sign = (string)objs[0];
		PlayerInfoMessage.OnUserSetSignReq(m_sign);
	}
	/// <summary>
	/// Applies m_sign, so OnClickCloseSignature must have run before this ack arrives.
	/// </summary>
	void OnSetSignAck(params object[] objs)
	{
		var info = GetUserDetail();
		info.SetBaseSignature(m_sign);
		acn.RefreshSign(info.GetSignature());
		acn.RefreshCloseSignature();

	}
	void OnClickCloseThree(params object[] objs)
	{
		acn.RefreshCloseThree();
	}
	void OnUserSocialInfoAck(params object[] objs)
	{
		bool isMy = (bool)objs[1];
		UpdatePhoto(isMy);
	}
	/// <summary>
	/// For the local player every photo is marked closable and the slot count comes from the VIP
	/// recharge table; for example a table value of 6 with 2 photos passes 6. For others the number
	/// of existing photos is passed.
	/// </summary>
	void UpdatePhoto(bool isMy)
	{
		SocialData data = DataShortcut.M_SocialData;
		int count = DataShortcut.M_SocialData.GetPhotoCount();
		if (isMy)
		{
			var info = DataShortcut.GetMyDatail();
			int viplv = info.M_VIPLevel;
			int maxCount = DataShortcut.M_VipRechargeData.GetRechargeInfo(viplv).photo;
			for (int i = 0; i < count; i++)
			{
				data[i].isShowClose = true;
			}
			acn.RefreshPhoto(maxCount);
		}
		else
		{
			acn.RefreshPhoto(count);

		}
	}

	/// <summary>
	/// objs[0] is a result code: 0 shows nothing, 1 and 2 show their error prompts, and other
	/// values are ignored.
	/// </summary>
	void OnAddPhotoAck(params object[] objs)
	{
		int e = (int)objs[0];
		switch (e)
		{
			case 0:
				break;
			case 1:
				acn.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_PHOTO_ERR1);
				break;
			case 2:
				acn.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_PHOTO_ERR2);
				break;
		}
	}
	void OnDelPhoto(params object[] objs)
	{
		string delImagePath = (string)objs[0];
		PlayerInfoMessage.OnDeletePhotoReq(delImagePath);
	}
	/// <summary>
	/// Code 0 asks the server for the local player's photo list again; code 1 shows an error
	/// prompt.
	/// </summary>
	void OnDelPhotoAck(params object[] objs)
	{
		int e = (int)objs[0];
		switch (e)
		{
			case 0:
				PlayerInfoMessage.OnUpdateSocialPhotoReq(DataShortcut.GetMyDatail().M_NickName);
				break;
			case 1:
				acn.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_PHOTO_ERR3);
				break;
		}
	}
	/// <summary>
	/// Code 0 redraws the local player's photos; codes 1 and 2 share one prompt.
	/// </summary>
	void OnUpdatePhoto(params object[] objs)
	{
		int e = (int)objs[0];
		switch (e)
		{
			case 0:
				UpdatePhoto(true);
				break;
			case 1:
			case 2:
				acn.RefreshPromptDialog(LanguageKey.TEASE_ERR_1);
				break;
		}
	}
	void OnUpdatePhotoFinish(params object[] objs)
	{
		int e = (int)objs[0];
		switch (e)
		{
			case 0:
				UpdatePhoto(true);
				acn.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_PHOTO_TIP1);
				break;
			case 1:
				acn.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_VOICE_SIGN_ERR1);
				break;
		}
	}
	/// <summary>
	/// objs[0] is the image path string passed unchanged to the add-photo request.
	/// </summary>
	void OnPhotoChange(params object[] objs)
	{
		PlayerInfoMessage.OnAddPhotoReq((string)objs[0]);

	}

	void CutWindowsClose(params object[] objs)
	{
		acn.CutWindowsClose();
	}

	void UpdateLoadFail(params object[] objs)
	{
		acn.UploadDataFail((int)objs[0]);
	}
	void UpdateIcon(params object[] objs)
	{
		string path = (string)objs[0];
		acn.updataIcon(path);
	}
	void FileBrowserClose(params object[] objs)
	{
		acn.CameraClose();
	}
	void ImageEvent(params object[] objs)
	{
		acn.imageEvent();
	}

	/// <summary>
	/// The notice dialog calls OnSuperGroupNotice when answered, which opens the super group view
	/// as own or other group.
	/// </summary>
	void OnSuperGroupNoticeViewClick(params object[] objs)
	{
		SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
		                                                                              UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_NOTICE_VIEW],
		                                                                              OnSuperGroupNotice);
	}

	void OnSuperGroupNotice()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_VIEW_CREATE,
		                              DataShortcut.M_SuperGroupData.IsSelectMyGroup() ? CurSuperGroupState.ESelfGroup : CurSuperGroupState.EOtherGroup);
	}

	/// <summary>
	/// objs holds group index, address and count. A negative index means no group and clears the
	/// panel with empty values; otherwise the count from the ack is shown plus one (4 shows 5) and
	/// all three praise buttons are re-evaluated.
	/// </summary>
	void OnSuperGroupDetailAck(params object[] objs)
	{
		var index = (int)objs[0];
		var addr = (string)objs[1];
		var count = (int)objs[2];
		if (index < 0)
		{
			acn.OnRefreshSuperGroup(false, string.Empty, 0, 0, string.Empty, 0, 0, 0);
		}
		else
		{
			var groupData = DataShortcut.M_SuperGroupData;
			acn.OnRefreshSuperGroup(true, addr, count + 1, 
			                    groupData.GetSelectGroupPraiseValue(), 
			                    groupData.GetSelectAppellation(), 
			                    groupData.GetSelectPraiseCount(), 
			                    DataShortcut.M_UserData.GetSuperGroupPraiseValue(), 
			                    groupData.GetGroupShowRank());
			OnRefreshPraiseCtn1();
			OnRefreshPraiseCtn10();
			OnRefreshPraiseCtn100();
		}
	}

	/// <summary>
	/// objs[0] is the praise button as a byte and also builds the prompt key, so 1 gives
	/// "SUPER_GROUP_PRAISE_CNT1". Only the single praise refreshes the player's own praise value
	/// from user data; every case then updates both praise totals.
	/// </summary>
	void OnSuperGroupPraiseAck(params object[] objs)
	{
		byte ctn = (byte)objs[0];
		var selfValue = (int)objs[1];
		var selectGroupValue = (int)objs[2];
		var type = (PraiseBtnType)ctn;
		switch (type)
		{
		case PraiseBtnType.Cnt1:
			OnRefreshPraiseCtn1();
			acn.OnRefreshSelfPraiseValue(DataShortcut.M_UserData.GetSuperGroupPraiseValue());
			break;
		case PraiseBtnType.Cnt10:
			OnRefreshPraiseCtn10();
			break;
		case PraiseBtnType.Cnt100:
			OnRefreshPraiseCtn100();
			break;
		}
		acn.OnRefreshPraiseValue(selectGroupValue, selfValue);
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPER_GROUP_PRAISE_CNT" + ctn], -250);
	}

	/// <summary>
	/// The single praise button is enabled only when the group has free times, the player has a
	/// free praise and the group can be praised.
	/// </summary>
	void OnRefreshPraiseCtn1()
	{
		acn.RefreshSuperGroupBtnState(PraiseBtnType.Cnt1, DataShortcut.M_SuperGroupData.HasFreeTimes() 
		                              && DataShortcut.M_UserData.HasSuperGroupFreePraise() 
		                              && DataShortcut.M_SuperGroupData.CanPraise());
	}

	/// <summary>
	/// The ten praise button needs enough diamonds for the small price and remaining diamond times;
	/// the hundred button only checks the diamonds for the large price.
	/// </summary>
	void OnRefreshPraiseCtn10()
	{
		acn.RefreshSuperGroupBtnState(PraiseBtnType.Cnt10, DataShortcut.GetMyDetail().M_DiamondCash >= Singleton<GlobalManager>.instance.M_SuperGroupPraiseSDiamond 
		                              && DataShortcut.M_SuperGroupData.HasDiamondTimes());
	}

	void OnRefreshPraiseCtn100()
	{
		acn.RefreshSuperGroupBtnState(PraiseBtnType.Cnt100, DataShortcut.GetMyDetail().M_DiamondCash >= Singleton<GlobalManager>.instance.M_SuperGroupPraiseBDiamond);
	}
	/// <summary>
	/// Collects the server file names of the photos in social data, each followed by ';', for
	/// example "a.jpg;b.jpg;", or an empty string with no photos, and sends them with the signature
	/// and head time to the report view.
	/// </summary>
	void OnPopupClick(params object[] objs)
	{
		Singleton<LogManager>.instance.DebugLogError("=============== UserControl OnPopupClick Begin");
		string strNickName = DataShortcut.M_CommonData.GetSelectNickName();

		var info = GetUserDetail();
		int userIndex = info.userIndex;
		string preview = info.GetSignature();
		string addTime = info.strHeadTime;
		string picKey = string.Empty;
		SocialData data = DataShortcut.M_SocialData;
		for (int nIndex = 0; nIndex < data.GetPhotoCount(); ++nIndex)
		{
			picKey = picKey + data[nIndex].GetServerFileName() + ";";
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_VIEW_CREATE, ReportType.HeadPhoto, strNickName, userIndex, preview, addTime, picKey);
		Singleton<LogManager>.instance.DebugLogError("=============== UserControl OnPopupClick End");
	}

	/// <summary>
	/// Sends nothing when the remark is unchanged. Cross-server players use the world note request
	/// by member id, others the friend note request by nickname, and the button is disabled until
	/// an ack re-enables it.
	/// </summary>
	void OnRemarkCommit(params object[] objs)
	{
		string remark = (string)objs[0];
		var info = GetUserDetail();
		if (remark != info.Remark)
		{
			if (HasGS())
			{
				SocialMessage.OnWorldModifyNoteReq(DataShortcut.M_CommonData.M_MemberId, remark);
			}
			else
			{
				PlayerInfoMessage.OnFriendNoteReq(DataShortcut.M_CommonData.GetSelectNickName(), remark);
			}
			acn.SetRemarkBtnStateChange(false);
		}
	}

	/// <summary>
	/// objs holds result code, nickname and remark; only code 0 changes anything. The detail is
	/// looked up in the local cache by the nickname from the ack, not through GetUserDetail.
	/// </summary>
	void OnRemarkAck(params object[] objs)
	{
		int code = (int)objs[0];
		string usernick = (string)objs[1];
		string remark = (string)objs[2];
		if (code == 0)
		{
			acn.SetRemarkBtnStateChange(true);
			var info = DataShortcut.M_UserData.GetUserDetail(usernick);
			info.Remark = remark;
			acn.RefreshRemark(info);
			DataShortcut.M_MsgSocialData.UpdateRemark(info.M_MemberID, info.M_GSCode, remark);
			DataShortcut.M_SocialData.AttentionFriendsAcceptChanges();
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_REFRESH_REMARK, info.userIndex, remark, info.M_GSCode);
		}
	}

	/// <summary>
	/// The cross-server counterpart of OnRemarkAck: it updates the selected player's detail and
	/// accepts changes on the cross-server social data.
	/// </summary>
	void RefreshWorldModily(params object[] objs)
	{
		int code = (int)objs[0];
		int dailycashmsgcount = (int)objs[1];
		string remark = (string)objs[2];
		if (code == 0)
		{
			acn.SetRemarkBtnStateChange(true);
			var info = GetUserDetail();
			info.Remark = remark;
			acn.RefreshRemark(info);
			DataShortcut.M_MsgSocialData.UpdateRemark(info.M_MemberID, info.M_GSCode, remark);
			DataShortcut.M_GSSocialData.AttentionFriendsAcceptChanges();
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_REFRESH_REMARK, info.userIndex, remark, info.M_GSCode);
		}
	}

	/// <summary>
	/// The reply arrives as MAHJONGUSERDETAIL_INFO_ACK and is handled by RefreshMJInfo, which looks
	/// the detail up by the unsigned user index in objs[0].
	/// </summary>
	void RefreshFriendsBlog(params object[] objs)
	{
		var info = GetUserDetail();
		SocialMessage.OnWorldMJInfoReq(info.M_GSCode, info.userIndex);
	}

	void RefreshMJInfo(params object[] objs)
	{
		uint userIndex = (uint)objs[0];
		var info = DataShortcut.M_MahjongUserDetailData.getUserDetail(userIndex);
		acn.RefreshMJBaseInfo(info);
	}
}
