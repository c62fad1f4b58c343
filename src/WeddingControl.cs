/*
 * Runs the wedding room screen by turning game events into calls on the StateWedding view held in
 * acn and into wedding and room server requests. OnInitView stores acn, builds a role for each
 * occupied slot, requests bag data and restores any countdown still in progress, so handlers that
 * use acn before that point only act once it is set. OnUpdate moves the start countdown along each
 * frame and removes wish effects whose time is up. The countdown fields and effectList are shared
 * by the event handlers and the per-frame update, and Reset clears both along with the wish pool
 * and the wedding data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeddingControl : BaseViewControl<StateWedding>
{
	/// <summary>
	/// Set by the WEDDING_SHOW_WISHPANEL event and cleared by CloseWishPanel; while it is null, the
	/// wish confirm request is ignored.
	/// </summary>
	WeddingFriendListView m_weddingfriendlistview;
	WeddingWishView m_weddingwishview;

	//text time
	private float m_fStartTime;
	private bool iscountdown = false;
	private int m_countdownsecond = 30;
	private float m_fTerminateTime = 30f;
	/// <summary>
	/// Last whole second that produced a countdown tip; -1 means no tip has been shown for this
	/// countdown.
	/// </summary>
	private int m_TimeFlag = -1;

	//特效列表
	List<EffectAssetInfo> effectList = new List<EffectAssetInfo>();


	public WeddingControl()
	{
	}

	protected override void OnInit()
	{
	}

	/// <summary>
	/// Open and close events show and hide the view; every other event is sent to one handler here.
	/// </summary>
	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.WEDDING_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.WEDDING_VIEW_CLOSE);

		AddSingleViewEvent(GameEvent.WEDDING_VIEW_START, OnStart);

		AddSingleViewEvent(GameEvent.WEDDING_PULLIN, OnInviteJoinClicked);
		AddSingleViewEvent(GameEvent.WEDDING_PULLOUT, OnInviteLeaveClicked);

		AddSingleViewEvent(GameEvent.ROOM_KICKOUT, OnKickOut);
		AddSingleViewEvent(GameEvent.WEDDING_BUY_HALLLIMIT, BuyHallLimit);
		AddSingleViewEvent(GameEvent.WEDDING_MASTER_START, OnStartWeddingClicked);
		AddSingleViewEvent(GameEvent.WEDDING_BEGIN, StartWedding);
		AddSingleViewEvent(GameEvent.WEDDING_BUYITEM, BuyWeddingWishItem);
		AddSingleViewEvent(GameEvent.WEDDING_PLAYEFFECT, WeddingPlayEffect);
		AddSingleViewEvent(GameEvent.WEDDING_SHOW_WISHBUYCONFIRM, ShowWishConfimPanel);

		AddSingleViewEvent(GameEvent.WEDDING_END, StopWedding);
		AddSingleViewEvent(GameEvent.WEDDING_END_REFASHUI, WeddingEndRefresh);
		AddSingleViewEvent(GameEvent.WEDDING_SHOW_WISHPANEL, ShowWishPanel);
		AddSingleViewEvent(GameEvent.WEDDING_CLOSE_WISHPANEL, CloseWishPanel);

		AddSingleViewEvent(GameEvent.WEDDING_SHOW_WEDDINGSHOP, ShowWeddingPanel);
		AddSingleViewEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, UpdateRole);
		AddSingleViewEvent(GameEvent.WEDDING_REFASH_ROOM_LIMIT, RefashRoomLimit);
		AddSingleViewEvent(GameEvent.ROOM_USER_LEAVE, RemoveRole);
		AddSingleViewEvent(GameEvent.WEDDING_USE_SCENE, UseNewScene);
		AddSingleViewEvent(GameEvent.WEDDING_PLAYER_IN_OUT_TIPS, ShowPlayerInOutTips);
		AddSingleViewEvent(GameEvent.WEDDING_BUY_HALLLIMIT_CLICK, OnBuyHallLimitClicked);
		AddSingleViewEvent(GameEvent.WEDDING_UPDATE_BUTTONS, RefreshButtonStates);
		AddSingleViewEvent(GameEvent.WEDDING_HIDE_EFFECT_BUTTON_CLICKED, OnEffectButtonClicked);
		AddSingleViewEvent(GameEvent.WEDDING_SWITCHUI_BUTTON_CLICKED, OnSwitchUIButtonClicked);
		AddSingleViewEvent(GameEvent.WEDDING_INVITE_PLAYER_TO_SLOT, OnInvitePlayerToSlot);
		AddSingleViewEvent(GameEvent.ONCLICK_PLAYER_MODEL, OnPlayerModelClicked);
		AddSingleViewEvent(GameEvent.WEDDING_ADD_EFFECT, OnAddEffect);
		AddSingleViewEvent(GameEvent.ROOM_USER_CHANGE,OnUserChange);

		AddSingleViewEvent(GameEvent.WEDDING_BEGIN_COUNTDOWN,BeginCoutDown);
		AddSingleViewEvent(GameEvent.WEDDING_ON_WISHITEM_CLICKED, OnWeddingWishItemClicked);

		AddSingleViewEvent(GameEvent.BAG_ITEM_SELECT, OnHideRiderTip);
	}

	private void OnStart(params object[] objs)
	{
		// Starts loading the wish effect prefabs now, so they are ready before any wish is played.
		LoadAllWishAsset();
		acn.SetInviteButtonPosition();
	}
	public override void Reset()
	{
		// The pool is cleared before it is destroyed. The countdown and effect list are then reset
		// too, so a later OnInitView starts from a clean state.
		WeddingData wd = DataShortcut.M_WeddingData;
		SetActive(false);
		PoolManager.Pools["WishPool"].PoolClear();
		PoolManager.Pools.Destroy("WishPool");
		wd.Reset();
		ResetCountDown();
		effectList.Clear();
	}

	private void AddViewEvent()
	{
	}

	private void BeginCoutDown(params object[] objs)
	{
		int countDown = (int)objs[0];
		StartCoutDown(countDown);
	}

	private void OnUserChange(params object[] objs)
	{
		// A position below the room slot count is handled as that user leaving. Otherwise the role
		// at the given slot is rebuilt from its current user detail.
		byte roomPos = (byte)objs[0];
		byte slot = (byte)objs[1];
		RoomData roomData = DataShortcut.M_RoomData;
		if(roomPos < roomData.M_RoomSlotNum)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_LEAVE, roomPos);
		}
		else
		{
			UserDetail ud = roomData.GetUserDetailBySlot(slot);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, slot, ud);
		}
	}

	protected override void OnInitView(params object[] objs)
	{
		SetActive(true);
		// objs[0] must be the StateWedding view; it is stored before UpdateRole and the other
		// calls below, which all go through acn.
		acn = (StateWedding)objs[0];

		RoomData roomData = DataShortcut.M_RoomData;
		WeddingData wData = DataShortcut.M_WeddingData;

		AddViewEvent();

		List<int> vaildSlot = DataShortcut.M_RoomData.GetVaildSlots();
		for(int i = 0;i<vaildSlot.Count;i++)
		{
			// UpdateRole expects a byte slot, so each int from the valid slot list is cast before
			// it is passed.
			UpdateRole(new object[] { (byte)vaildSlot[i] });
		}
		BackPackMessage.HOGetItemsInfoReq(new int[] { 2 }); //请求背包信息
		BackPackMessage.OnGetItemsByTypeReq(8); //请求表情和特效的数据
		acn.InitWeddingRoomInfo(roomData.GetRoomNum().ToString(), 
			roomData.GetRoomName(), 
								GetRoomLimit(),
			string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_ADD_ROOMLIMIT],
			Singleton<GlobalManager>.instance.Marry_buy_mcash.ToString(), 
			Singleton<GlobalManager>.instance.Marry_buy_count.ToString()));

		RefreshButtonStates();
		acn.SetTotalBlessing(DataShortcut.M_WeddingData.GetTotalBlessing());

		HideSceneLoad.ShowScene = true;

		acn.RefreshEffectButton(wData.GetIsHideEffect());
		acn.RefreshUIButton(wData.GetIsHideUI());

		// Picks up a countdown already running on the server; StartCoutDown does nothing when the
		// stored time is zero or less.
		StartCoutDown(DataShortcut.M_WeddingData.M_CountDownTime);

		DataShortcut.M_WeddingData.InitAllMarryShopData();

		acn.SetMasterIconPos(roomData.GetMasterSlot());

		acn.UseNewScene(wData.GetCurrentWeddingScene());
		RoomMessage.RM_TALK_PATH_REQ();
	}

	protected void RefreshButtonStates(params object[] objs)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		RefreshRenameButton(roomData.SelfIsRoomMaster());
		RefreshStartButton(roomData.SelfIsRoomMaster(), iscountdown);
		RefreshInviteButton(roomData.SelfIsRoomMaster(), roomData.CheckSelfisConsort());
		RefreshShopButton(roomData.SelfIsRoomMaster(), roomData.CheckSelfisConsort());
		RefreshSlotInviteButton();
	}

	private void RefreshRenameButton(bool isRoomMaster)
	{
		if (isRoomMaster)
		{
			acn.ShowRoomReNameButton();
		}
		else
		{
			acn.HIdeRoomNameButton();
		}
	}

	/// <summary>
	/// A finished wedding hides the button for everyone. For the master the button is enabled only
	/// when no countdown is running; during a countdown it stays as StartCoutDown left it, which is
	/// disabled.
	/// </summary>
	private void RefreshStartButton(bool isRoomMaster,bool isCountDown)
	{
		if (DataShortcut.M_WeddingData.IsWeddingFininsh())
		{
			acn.HideStartButton();
			return;
		}

		if (isRoomMaster)
		{
			acn.ShowStartButton();
			if (!isCountDown)
			{
				acn.SetStartButtonEnabel();
			}
		}
		else
		{
			acn.HideStartButton();
		}
	}

	private void RefreshInviteButton(bool isRoomMaster,bool isConsort)
	{
		if (isRoomMaster || isConsort)
		{
			acn.ShowInviteButton();
		}
		else
		{
			acn.HideInviteButton();
		}
	}

	private void RefreshShopButton(bool isRoomMaster, bool isConsort)
	{
		if (isRoomMaster || isConsort)
		{
			acn.ShowShopButton();
		}
		else
		{
			acn.HideShopButton();
		}
	}

	private void RefreshSlotInviteButton()
	{
		RoomData roomData = DataShortcut.M_RoomData;
		if (roomData.SelfIsRoomMaster())
		{
			// Slots 2 and 3 are the two side invite slots. The button state is the opposite of
			// whether the slot is taken.
			acn.RefreshIRghtSlotInviteButton(!roomData.SlotIsTaken(2));
			acn.RefreshLeftSlotInviteButton(!roomData.SlotIsTaken(3));
		}
		else
		{
			acn.HideSlotInviteButton();
		}
	}

	/// <summary>
	/// Effect expiry is checked every frame, even when no countdown is running.
	/// </summary>
	protected override void OnUpdate()
	{
		RefashEffectList();
		if (iscountdown)
		{
			float current = Time.time;
			// Example: a 30 second countdown started at time 100; at time 105.4 calc is 24.6 and
			// the display shows 24.
			float calc = m_fTerminateTime - (current - m_fStartTime);
			acn.ShowCoutDonw((int)calc);
			// The time-over request is sent once the remaining time drops below one second, so a
			// displayed 0 never reaches the tip check below.
			if (calc < 1f)
			{
				ResetCountDown();
				WeddingMessage.MR_TIME_OVER_REQ();
			}
			else
			{
				// Tips appear at 30, 20 and 10 seconds left. Since many frames share the same
				// whole second, m_TimeFlag lets each tip show only once.
				if ((int)calc % 10 == 0)
				{
					if (m_TimeFlag == -1 || m_TimeFlag != (int)calc)
					{
						m_TimeFlag = (int)calc;
						acn.ShowTipsInfo(string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_COUNT_DOWN], (int)calc));
					}
				}
			}

		}
	}

	public void OnEffectButtonClicked(params object[] objs)
	{
		WeddingData weddingData = DataShortcut.M_WeddingData;
		weddingData.ReverseHideEffect();
		acn.RefreshEffectButton(weddingData.GetIsHideEffect());
	}

	/// <summary>
	/// After the flag is toggled, a true value refreshes all button states and a false value hides
	/// the side slot invite buttons.
	/// </summary>
	public void OnSwitchUIButtonClicked(params object[] objs)
	{
		WeddingData weddingData = DataShortcut.M_WeddingData;
		weddingData.ReverseHideUI();
		acn.RefreshUIButton(weddingData.GetIsHideUI());
		acn.SetUIShowOrHide(weddingData.GetIsHideUI());
		if (weddingData.GetIsHideUI())
		{
			RefreshButtonStates();
		}
		else
		{
			acn.HideSlotInviteButton();
		}
	}

	private void UpdateRole(params object[] objs)
	{
		RoomData roomData = DataShortcut.M_RoomData;

		HideSceneLoad.ShowScene = true;

		byte slotNum = (byte)objs[0];
		Singleton<LogManager>.instance.DebugLogError("current create role slot = " + slotNum);
		// acn is only set in OnInitView, so room events that arrive earlier are ignored.
		if (acn != null)
		{
			acn.RefreshRoomLimit(GetRoomLimit());
			// The room limit text is refreshed for any slot, but a role is created only for slots
			// below the room slot count.
			if(slotNum >= roomData.M_RoomSlotNum)
				return;
			
			
			RoleInfo info = roomData.CreateRoleInfoBySlot(slotNum);
			acn.CreateRole(slotNum, info);

			RefreshSlotInviteButton();
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_CHATBUBBLE_ACK,(int)slotNum);
		}
	}

	/// <summary>
	/// Removes the role in the slot and refreshes master-related UI. If the leaving slot is one of
	/// the couple, a running countdown is stopped and its stored time is re-initialised, and a
	/// wedding in progress is ended with an end request.
	/// </summary>
	public void RemoveRole(params object[] objs)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		byte slotNum = (byte)objs[0];
		if (acn != null)
		{
			acn.RefreshRoomLimit(GetRoomLimit());
			if (slotNum < roomData.M_RoomSlotNum)
			{
				acn.RemoveRole(slotNum);
				RefreshRenameButton(roomData.SelfIsRoomMaster());
				RefreshStartButton(roomData.SelfIsRoomMaster(), iscountdown);
				acn.SetMasterIconPos(roomData.GetMasterSlot());
				RefreshSlotInviteButton();
				if (iscountdown && roomData.IsCouple(slotNum))
				{
					//新郎或新娘掉线
					acn.ShowTipsInfo(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_COUPLE_LEAVE_ROOM]);
					ResetCountDown();
					DataShortcut.M_WeddingData.InitCountDownTime();
					acn.SetStartButtonEnabel();
					acn.ResetWeddingUI();
				}
				if (DataShortcut.M_WeddingData.M_IsWeddingPlaying && roomData.IsCouple(slotNum))
				{
					//新郎新娘下线 重置场景摄像机 按钮状态
					acn.ResetWeddingUI();
					acn.ResetCamera();
					RefreshButtonStates();
					DataShortcut.M_WeddingData.RefreshWeddingStatus(false);
					WeddingMessage.MR_END_REQ();
				}
			}
		}
	}

	public void ShowWishPanel(params object[] objs)
	{
		m_weddingwishview = (WeddingWishView)objs[0];
	}

	public void CloseWishPanel(params object[] objs)
	{
		if (m_weddingwishview != null)
		{
			m_weddingwishview.CloseView();
			m_weddingwishview = null;
		}
	}

	/// <summary>
	/// Arguments arrive in the order price, currency name, item name, product id, blessing,
	/// matching the event raised in OnWeddingWishItemClicked.
	/// </summary>
	public void ShowWishConfimPanel(params object[] objs)
	{
		string price = (string)objs[0];
		string currencyname = (string)objs[1];
		string itemname = (string)objs[2];
		int productid = (int)objs[3];
		int blessing = (int)objs[4];
		if (m_weddingwishview != null)
		{
			m_weddingwishview.ShowWishConfirmPanel(price, currencyname, itemname, productid, blessing);
		}
	}

	public void ShowWeddingPanel(params object[] objs)
	{
	}

	public void OnInviteJoinClicked(params object[] objs)
	{
		int slot = (int)objs[0];
		string nickname = (string)objs[1];
		Singleton<LogManager>.instance.DebugLogError("nickname = " + nickname);

		WeddingMessage.MR_PULLIN_REQ(slot, nickname);
	}

	public void OnInviteLeaveClicked(params object[] objs)
	{
		int slot = (int)objs[0];
		string nickname = (string)objs[1];

		WeddingMessage.MR_PULLIN_REQ(slot, nickname);
	}

	public void OnKickOut(params object[] objs)
	{
		if (acn != null)
		{
			// The kick-out sequence runs as a coroutine on GameMainControl, because this control
			// has no coroutine host of its own.
			SingletonBehaviour<GameMainControl>.instance.StartCoroutine(BanOutRoom());
		}
	}

	IEnumerator BanOutRoom()
	{
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_233],-250);
		// The prompt stays visible for two seconds before the player is sent to the lobby.
		yield return new WaitForSeconds(2.0f);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLobby);
	}

	public void BuyHallLimit(params object[] objs)
	{
		WeddingMessage.MR_BUY_HALLLIMIT_REQ();
	}

	public void RefashRoomLimit(params object[] objs)
	{
		if (acn != null)
		{
			acn.RefreshRoomLimit(GetRoomLimit());
			acn.ShowTipsInfo(UserMgr.getInstance.languageReader[LanguageKey.MARRY_REFASH_ROOM_LIMIT]);
		}
	}

	public void OnStartWeddingClicked(params object[] objs)
	{
		WeddingMessage.MR_START_MARRY_REQ();
	}

	/// <summary>
	/// Returns every countdown field to its idle values: 30 seconds, no start time, and no tip
	/// shown.
	/// </summary>
	private void ResetCountDown()
	{
		iscountdown = false;
		m_countdownsecond = 30;
		m_fStartTime = 0;
		m_fTerminateTime = 30f;
		m_TimeFlag = -1;
	}

	private void StartCoutDown(int starttime)
	{
		// Example: a start time of 30 begins a 30 second countdown and disables the start button.
		// A value of 0 or less leaves the countdown state as it is.
		if(starttime > 0)
		{
			acn.OnBeginCountDown();
			m_TimeFlag = -1;
			m_fStartTime = Time.time;
			m_countdownsecond = starttime;
			m_fTerminateTime = starttime;
			iscountdown = true;
			acn.SetStartButtonDisable();
		}
	}

	public void StartWedding(params object[] objs)
	{
		ResetCountDown();
		RoomData roomData = DataShortcut.M_RoomData;
		// Slots 0 and 1 supply the two genders, which select the wedding animation names for each
		// partner.
		Gender maleGender = roomData.GetUserDetailBySlot(0).M_Gender;
		Gender femaleGender = roomData.GetUserDetailBySlot(1).M_Gender;

		string[] maleanimnames = null;
		string[] femaleanimnames = null;
		MotionConfig.GetWeddingAnimNames(maleGender, femaleGender, out maleanimnames, out femaleanimnames);
		if (acn != null)
		{
			DataShortcut.M_WeddingData.RefreshWeddingStatus(true);
			acn.StartWedding(maleanimnames, femaleanimnames);
			// Other music is paused through the event before the wedding music starts;
			// WeddingEndRefresh later resumes it.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PAUSE_CLICK);
			acn.PlayWeddingMusic();
		}


	}

	public void BuyWeddingWishItem(params object[] objs)
	{
		int productid = (int)objs[0];

		WeddingMessage.MR_USEITEM_REQ(productid);
	}

	private void OnWeddingWishItemClicked(params object[] objs)
	{
		int item_id = (int)objs[0];
		WeddingData wd = DataShortcut.M_WeddingData;
		int tabindex = wd.GetCurrnetSelectTabIndex();
		WeddingData.MarryShopItemInfo itemInfo = wd.GetMarryShopItemInfo(tabindex, item_id);
		// An item already held in the bag is used at once, with no currency check and no
		// confirmation.
		if (DataShortcut.M_BagData.GetItemTimes(item_id) > 0)
		{
			WeddingMessage.MR_USEITEM_REQ(itemInfo.productID);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_CLOSE_WISHPANEL);
		}
		else
		{
			// A cost type of 0 is checked against gold and any other cost type against diamonds.
			// If the player is short, a prompt is shown and nothing is sent.
			if (itemInfo.costType == 0)
			{
				if (DataShortcut.GetMyDatail().M_GoldCash < itemInfo.price)
				{
					PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_347],-250);
					return;
				}
			}
			else
			{
				if (DataShortcut.GetMyDatail().M_DiamondCash < itemInfo.price)
				{
					PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_34], -250);
					return;
				}
			}

			// Whether the PlayerPrefs key "WishConfirm" exists decides the path. Without it a
			// confirm panel is requested; with it the request is sent and the panel closes at
			// once.
			if (!PlayerPrefs.HasKey("WishConfirm"))
			{
				// The currency name key is built from the cost type: 0 gives "LANGUUAGE_KEY_12"
				// and 1 gives "LANGUUAGE_KEY_13".
				string currencyname = UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (12 + itemInfo.costType)];
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOW_WISHBUYCONFIRM, itemInfo.price.ToString(),
					currencyname, itemInfo.itemname, itemInfo.productID, itemInfo.blessing);
			}
			else
			{
				WeddingMessage.MR_USEITEM_REQ(itemInfo.productID);
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_CLOSE_WISHPANEL);
			}
		}
	}

	private void OnHideRiderTip(params object[] objs)
	{
		int itemid = (int)objs[0];
		ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemid];
		// Shows a tip only for items whose big type is 0 and small type is 20.
		if (itemInfo.bigType == 0 && itemInfo.M_SmallType == 20)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["WEDDINGROOM_HIDE_RIDER_TIP"], -250);
		}
	}

	public void WeddingPlayEffect(params object[] objs)
	{
		int itemid = (int)objs[0];
		string nickname = (string)objs[1];
		//add text and effect
		if (acn != null)
		{
			WeddingData wd = DataShortcut.M_WeddingData;
			WeddingData.MarryShopItemInfo itemInfo = wd.GetMarryShopItemInfoByItemID(itemid);
			string wishstr = string.Empty;
			ItemInformationManager.ItemInformation iteminfomarion = Singleton<ItemInformationManager>.instance[itemid];
			// The blessing is credited to the sender for every item, before the small type check,
			// so the total goes up even when no tip or effect is shown.
			DataShortcut.M_RoomData.AddUserBlessing(nickname, itemInfo.blessing , Singleton<ServerManager>.instance.M_MyGSCode);
			acn.SetTotalBlessing(wd.GetTotalBlessing());
			if (iteminfomarion.smallType < 4)
			{
				// The tip key ends in the small type, so small type 2 reads
				// "WEDDING_SHOW_WISH_EFFECT2"; small types 4 and above produce no tip or effect.
				wishstr = string.Format(UserMgr.getInstance.languageReader["WEDDING_SHOW_WISH_EFFECT" + iteminfomarion.smallType], nickname, itemInfo.itemname, itemInfo.blessing);
				acn.ShowWishEffectTips(wishstr);
				// When effects are hidden, the text tip still appears and only the visual effect
				// is skipped.
				if (wd.GetIsHideEffect())
				{
					Singleton<LogManager>.instance.DebugLog("zhi piao zi bu bo fang  te xiao");
					return;
				}
				OnAddEffect(itemid, (string)itemInfo.param, nickname); 
			}
		}
	}


	public void StopWedding(params object[] objs)
	{
		WeddingMessage.MR_END_REQ();
	}

	public void WeddingEndRefresh(params object[] objs)
	{
		if (acn != null)
		{
			DataShortcut.M_WeddingData.RefreshWeddingStatus(false);
			DataShortcut.M_WeddingData.FinishWedding();
			acn.FinishWedding();
			acn.PauseWeddingMusic();
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, 0);
			RoomData roomData = DataShortcut.M_RoomData;
			RefreshSlotInviteButton();
			// Only the master or consort slot has its couple state set to Consorted and the chat
			// entry for its partner removed.
			if (roomData.isMaster(roomData.GetMySlot()) || roomData.isConsort(roomData.GetMySlot()))
			{
				DataShortcut.GetMyDatail().SetCoupleState((int)UserCoupleState.Consorted);
				DataShortcut.M_ChatNewDialogData.RemoveInformation(DataShortcut.GetMyDetail().coupleName);
			}
		}
	}

	public void UseNewScene(params object[] objs)
	{
		int itemid = (int)objs[0];
		// Only items whose big type is E_Scene change the scene; any other item id is ignored.
		if (Singleton<ItemInformationManager>.instance[itemid].bigType == (int)ItemInformationManager.BigItemType.E_Scene &&
			acn != null)
		{
			acn.UseNewScene(itemid);
		}
	}

	public void ShowPlayerInOutTips(params object[] objs)
	{
		byte joined = (byte)objs[0];
		byte slot = (byte)objs[1];
		string tipStr = string.Empty;
		RoomData roomData = DataShortcut.M_RoomData;
		string nickname = roomData.GetNickName(joined);
		// Slot 0 picks the join text and slot 1 the leave text; any other value leaves the tip
		// empty.
		if (slot == 0)
		{
			tipStr = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_PLAYER_JOIN_SLOT], nickname);
		}
		else if (slot == 1)
		{
			tipStr = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_PLAYER_LEAVE_SLOT], nickname);
		}

		if (acn != null)
		{
			acn.ShowTipsInfo(tipStr);
		}
	}

	public void OnBuyHallLimitClicked(params object[] objs)
	{
		UserDetail ud = DataShortcut.GetMyDatail();
		RoomData roomData = DataShortcut.M_RoomData;
		// The checks run in order: room already at the configured maximum, then not enough
		// diamonds, and only then the confirm panel.
		if (roomData.M_RoomLimit == Singleton<GlobalManager>.instance.Marry_limit_number)
		{
			acn.ShowTipsInfo(UserMgr.getInstance.languageReader[LanguageKey.WEDIING_ROOM_ALREADY_MAX]);
		}
		else if (ud.M_DiamondCash < Singleton<GlobalManager>.instance.Marry_buy_mcash)
		{
			acn.ShowTipsInfo(UserMgr.getInstance.languageReader[LanguageKey.MARRY_NOENOUGH_DIAMOND]);
		}
		else
		{
			acn.ShowBuyConfirmPanel();
		}
	}

	public void OnInvitePlayerToSlot(params object[] objs)
	{
		int slot = (int)objs[0];
		DataShortcut.M_WeddingData.SetCurrentJoinSlot(slot);
	}

	private void OnPlayerModelClicked(params object[] objs)
	{
		RoomData roomData = DataShortcut.M_RoomData;
		RoleGroup rolegrp = (RoleGroup)objs[0];
		string nickname = rolegrp.GetMainRoleNickName();
		// The slot is found from the clicked role's nickname together with this client's server
		// code.
		int slot = roomData.GetSlotByNickName(nickname, Singleton<ServerManager>.instance.M_MyGSCode);
		roomData.SetSlotSelected(slot);

		if (!roomData.IsSelfSlot(slot))
		{
			acn.ShowPlayerInfoMenu();
			acn.SetPlayerInfoMenuPos(slot);
			acn.SetMenuUserIndex(rolegrp.GetMainRoleUserIndex(), Singleton<ServerManager>.instance.M_MyGSCode);
		}
		else
		{
			UserDetail ud = DataShortcut.GetMyDatail();
			acn.ShowSelfPlayerInfoPanel(ud.M_NickName);
		}
	}

	/// <summary>
	/// Each tracked effect is destroyed through acn with acn.OnEffectFinished as the callback, and
	/// then the list is emptied.
	/// </summary>
	private void CleanAllEffect()
	{
		for (int i = 0; i < effectList.Count; i++)
		{
			EffectAssetInfo eainfo = effectList[i];
			acn.DestroyEffect(eainfo, 
							acn.OnEffectFinished);
		}
		effectList.Clear();
	}

	/// <summary>
	/// Reads a "min;max" pair in thousandths. "0;0" gives 0, "500;500" gives 0.5, and "-200;300"
	/// gives a random value from -0.2 up to 0.299, since the upper bound of Random.Next is
	/// exclusive. Random.Next throws if min is greater than max.
	/// </summary>
	private float GetPosByString(string str)
	{
		string[] values = str.Split(';');
		int min = int.Parse(values[0]);
		int max = int.Parse(values[1]);
		if (min == max)
		{
			if (min == 0)
			{
				return 0;
			}
			else
			{
				return max / 1000f;
			}
		}
		System.Random rd = new System.Random();
		return rd.Next(min, max)/1000f;
	}

	private Vector3 GetEffectPos(int itemid)
	{
		EffectInfo effectinfo = Singleton<EffectInfoModel>.instance[itemid];
		float x = GetPosByString(effectinfo.translationx);
		float y = GetPosByString(effectinfo.translationy);
		// Unlike x and y, z is a single plain number with no range or scaling.
		float z = float.Parse(effectinfo.translationz);
		Singleton<LogManager>.instance.DebugLogError(x + "__" + y + "___" + z);
		return new Vector3(x,y,z);
	}

	
	private void RefashEffectList()
	{
		if(effectList.Count > 0)
		{
			// Expired entries are gathered first and removed afterwards, so the list is not
			// changed while the loop walks it.
			List<EffectAssetInfo> needdelect = new List<EffectAssetInfo>();
			for (int i = 0; i < effectList.Count; i++)
			{
				EffectAssetInfo eainfo = effectList[i];
				EffectInfo effectinfo = Singleton<EffectInfoModel>.instance[eainfo.m_ItemID];
				float duration = 0;
				// A null entry or missing asset stops the scan for this frame, and nothing is
				// despawned.
				if (eainfo == null || eainfo.m_Assets == null)
				{
					Singleton<LogManager>.instance.DebugLogError("eainfo.m_Assets is null");
					return;
				}
				EffectDuration effectduration = eainfo.m_Assets.GetComponent<EffectDuration>();
				if (effectduration)
				{
					// An asset without an EffectDuration component keeps a duration of 0, so it is
					// removed on the next update.
					duration = effectduration.GetDuration();
				}
				float current = Time.fixedTime;
				// Example: duration 5 and m_Key 100; at fixedTime 105 the result is 0 and the
				// effect is despawned.
				float calcduration = duration - (current - eainfo.m_Key);
				if (calcduration <= 0f)
				{
					needdelect.Add(effectList[i]);
				}
			}
			for (int i = 0; i< needdelect.Count;i++)
			{
				EffectAssetInfo eainfo = needdelect[i];
				acn.DespawnWishEffect(eainfo.m_Assets);
				effectList.Remove(needdelect[i]);
			}
		}
	}

	private void OnAddEffect(params object[] objs)
	{
		int itemid = (int)objs[0];
		string effectname = (string)objs[1];
		string nickname = (string)objs[2];
		Singleton<LogManager>.instance.DebugLogError("itemid = "+ itemid+ "effectname = "+ effectname);
		int currentLv = 0;
		// Each live effect's dffcetLv is summed and compared with this global limit.
		int maxLv = Singleton<GlobalManager>.instance.EffectMaxValue;
		if (effectList.Count > 0)
		{
			for (int i = 0; i < effectList.Count;i++)
			{
				EffectAssetInfo eainfo = effectList[i];
				EffectInfo einfo = Singleton<EffectInfoModel>.instance[eainfo.m_ItemID];
				currentLv += einfo.dffcetLv;
			}
		}

		// The check counts only effects already playing, so a new effect is allowed whenever the
		// current sum is below the limit, even if its own level takes the total past it. Example:
		// limit 10 with live levels 4 and 5 gives 9, so the new effect plays.
		if (currentLv < maxLv)
		{
			float m_Key = Time.fixedTime;
			EffectAssetInfo eainfo = new EffectAssetInfo();
			effectList.Add(eainfo);
			eainfo.m_Key = m_Key;
			eainfo.m_EffectName = effectname;
			eainfo.m_ItemID = itemid;
			acn.PlayWishEffect(itemid, GetEffectPos(itemid), eainfo);
			Singleton<LogManager>.instance.DebugLogError(" show all");
		}
		else if(nickname == DataShortcut.GetMyDatail().M_NickName)
		{
			effectList.Clear();
			float m_Key = Time.fixedTime;
			EffectAssetInfo eainfo = new EffectAssetInfo();
			effectList.Add(eainfo);
			eainfo.m_Key = m_Key;
			eainfo.m_EffectName = effectname;
			eainfo.m_ItemID = itemid;
			acn.PlayWishEffect(itemid, GetEffectPos(itemid), eainfo);
			Singleton<LogManager>.instance.DebugLogError("Just show self");
		}
	}

	private void LoadAllWishAsset()
	{
		LoadWishAsset((byte)ItemInformationManager.SmallType.ItemInformationManager_SmallType_17);
		LoadWishAsset((byte)ItemInformationManager.SmallType.ItemInformationManager_SmallType_18);
		LoadWishAsset((byte)ItemInformationManager.SmallType.ItemInformationManagerTool_SmallType_19);
	}

	/// <summary>
	/// Loads the prefab for each E_Express item of the given small type. Items with no marry shop
	/// entry are skipped, and acn.OnEffectInitFinished is called with the item id once loading is
	/// done.
	/// </summary>
	private void LoadWishAsset(byte smalltype)
	{
		List<int> itemids = Singleton<ItemInformationManager>.instance[(byte)ItemInformationManager.BigItemType.E_Express, smalltype];
		for (int i = 0; i < itemids.Count; i++)
		{
			// The asset folder is set again before each load.
			Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab/Weddingwisheffect";
			int itemid = itemids[i];
			EffectInfo status = Singleton<EffectInfoModel>.instance[itemid];
			WeddingData wd = DataShortcut.M_WeddingData;
			WeddingData.MarryShopItemInfo itemInfo = wd.GetMarryShopItemInfoByItemID(itemid);
			if (itemInfo != null){
				Singleton<AssetManager<GameObject>>.instance.LoadAsset(acn,itemInfo.param, acn.OnEffectInitFinished, itemid);
			}
		}
	}

	/// <summary>
	/// Formats the occupied slot count and the room limit into the watch-count text, for example 5
	/// of 20.
	/// </summary>
	private string GetRoomLimit()
	{
		string roomlimit = string.Format(UserMgr.getInstance.languageReader[LanguageKey.ROOM_WATCH_COUNT], 
			DataShortcut.M_RoomData.GetValidSlotCount(), DataShortcut.M_RoomData.M_RoomLimit);
		return roomlimit;
	}
}
