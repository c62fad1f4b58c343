/*
 * Drives the interactive community scene's screen: it subscribes to game events, turns them into
 * calls on the view held in acn, and sends requests to the server. The shared
 * InterActiveCommunityData in data carries the scene's server, scene and user ids, player motions
 * and timing state through every handler. OnCreateView switches scenes, and OnInitView (also bound
 * to the reset event) then fires the opening requests and starts a clock sync that OnUpdate
 * repeats about every ten seconds. Box pickups, building entry and invites run as multi-step
 * flows: a local handler starts a coroutine or a path-finding request, and a later server reply or
 * callback finishes the step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class InterActiveCommunityControl : BaseViewControl<InterActiveCommunityView>
{
    private GameObject go;
    /// <summary>
    /// Captured once when the controller is built; every handler that reads ids, motions or timing
    /// through this field uses that instance.
    /// </summary>
    private InterActiveCommunityData data = DataShortcut.M_InterActiveCommunityData;
    /// <summary>
    /// Seconds accumulated since the last periodic time sync; OnUpdate adds each frame's delta and
    /// clears it after each sync.
    /// </summary>
    private float deltaTime;

    public InterActiveCommunityControl()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // Binds this controller's create, open and close to the community view events; the
        // remaining registrations route single events to the handlers below, with user enter and
        // leave notices both recounting players.
        base.AddCreateViewEvent(GameEvent.INTERACTIVECOMMUNITY_VIEW_CREATE);
        base.AddOpenViewEvent(GameEvent.INTERACTIVECOMMUNITY_VIEW_OPEN);
        base.AddCloseViewEvent(GameEvent.INTERACTIVECOMMUNITY_VIEW_CLOSE);
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_SYNCTIME_ACK, new EventHandler(this.OnSyncTimeAck));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_JUMP_CLICK, new EventHandler(this.OnJumpClick));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_AVATAR_MENU_CLICK, new EventHandler(this.OnAvatarMenuClick));
        base.AddSingleViewEvent(GameEvent.PLAYERINFO_POPUP_OPEN, new EventHandler(this.OnPlayerInfoOpen));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_USER_ENTER_NTF, new EventHandler(this.SetPlayerCounts));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_USER_OUT_NTF, new EventHandler(this.SetPlayerCounts));
        base.AddSingleViewEvent(GameEvent.COMMUNITYNPC_ONFINISHCLOSETONPC, new EventHandler(this.OnTaskViewOpen));
        base.AddSingleViewEvent(GameEvent.PLAYERINTERACTION_ON_POPUP_MENU, new EventHandler(this.OnOpenInteractionShop));
        base.AddSingleViewEvent(GameEvent.PLAYERINTERACTION_ON_PROMPT_INVITE, new EventHandler(this.OnPromptInvite));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_SCENE_CHANGE_EFFSTART, new EventHandler(this.onSceneChangeEffStart));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_BOX_PICKUP_START, new EventHandler(this.startPickupBox));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_BOX_PICKUP_END, new EventHandler(this.onPickupEnd));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_BOX_PICKUP_OTHER_ACTION, new EventHandler(this.startOtherPickupAction));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_ADVENTURE_START, new EventHandler(this.onAventureStart));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_ADVENTURE_CLOSE, new EventHandler(this.onAventureClose));
        base.AddSingleViewEvent(GameEvent.INTERACTIVEMENU_TOGETHER_REQ, new EventHandler(this.OnTogetherReq));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_SYNC_TOGETHERRIDER, new EventHandler(this.OnSyncTogetherRide));
        base.AddSingleViewEvent(GameEvent.PLAYERINTERACTION_ON_PROPACTION_STATUS_CLEAR_NTF, new EventHandler(this.OnClearStautsNtf));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_OR_TOY_OPERATE_CANCEL, new EventHandler(this.OnOpreateCancel));
        base.AddSingleViewEvent(GameEvent.MAHJONGLOBBY_ENTER_OPEN, new EventHandler(this.OnMahjongEnterOpen));
        base.AddSingleViewEvent(GameEvent.RIDECOMPOSITE_POPUP_OPEN, new EventHandler(this.OnRideComposePopupOpen));
        base.AddSingleViewEvent(GameEvent.SWITCH_BUTTON_STATE, new EventHandler(this.OnSwitchButtonState));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECREATEFACTORY_CHECK_DISTANCE_AND_FIND, new EventHandler(this.OnCheckDistanceAndFindPath));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_INVITE_ACK, new EventHandler(this.OnInviteAck));
        base.AddSingleViewEvent(GameEvent.BAG_USER_RIDE_CLICK, new EventHandler(this.BagUseRideClick));
        base.AddSingleViewEvent(GameEvent.INTERACTIVETASK_REFRESH_RED_DOT, new EventHandler(this.RefreshTaskRedDot));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_ENTER_BUILDING, new EventHandler(this.OnEnterBuilding));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_SET_SEA_WAVE_ACTIVE, new EventHandler(this.SetSeaAndWavesActive));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_INIT_FINISH, new EventHandler(this.PopupGuideHelp));
        // Unlike its neighbours, the reset event is added as a customer event and reruns the whole
        // OnInitView sequence.
        base.AddCustomerEvent(GameEvent.INTERACTIVECOMMUNITY_RESET_INIT, new EventHandler(this.OnInitView));
        base.AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, new EventHandler(this.UpdateUserDetail));
        base.AddSingleViewEvent(GameEvent.SEVENDAYGIFT_VIEW_CLOSE, new EventHandler(this.OnSevenDayGiftPanelClose));
        base.AddSingleViewEvent(GameEvent.SEVENDAY_GET_INFO_ACK, new EventHandler(this.OnSevenDayGetInfoAck));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_ENTRANCE_FINISH, new EventHandler(this.OnEntranceFinish));
        base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_SENDFLOWER, new EventHandler(this.OnOpenSendFlower));
        base.AddSingleViewEvent(GameEvent.INTERACTIVEMENU_PRIVATE_CHAT, new EventHandler(this.OnOpenPrivateChat));
        base.AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, new EventHandler(this.OnEnterClick));
    }

    protected override void OnCreateView(params object[] objs)
    {
        // Creating the view only asks the scene manager for the community state; OnInitView
        // performs the setup once acn is present.
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateInterActiveCommunity);
    }

    protected override void OnInitView(params object[] objs)
    {
        // All setup needs the view; without acn the method only logs an error and nothing below
        // runs.
        if (this.acn != null)
        {
            DataShortcut.M_ProductData.Init();
            UserDetailTaskData userDetailTaskData = new UserDetailTaskData();
            // Passing this controller as the requester lets UpdateUserDetail pick out the ack that
            // answers this request.
            userDetailTaskData.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, DataShortcut.GetMyDetail().M_NickName, this, true, false);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, new object[]
            {
                userDetailTaskData
            });
            Singleton<TimeUtils>.instance.SynTime();
            Singleton<TimeUtils>.instance.SynTime_battle(null);
            Singleton<ClientSocket>.instance.SendMessage(700, 94, new object[0]);
            // Clears the shared Calculagraph span so timing in this scene starts from zero.
            Calculagraph.timeSpan = TimeSpan.Zero;
            FamilyMessage.IN_TOP_FAMILY_REQ();
            // Sets up the map cell grid from the community area bounds and size; Reset clears it
            // again.
            InterActiveCommunityMapCell.Init(Singleton<CommunityGlobalManager>.instance.M_MapAreaMax, Singleton<CommunityGlobalManager>.instance.M_MapAreaMin, Singleton<CommunityGlobalManager>.instance.M_MapAreaSize);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DIALOG_POPUP_ClOSE, new object[0]);
            string communityName = Singleton<CommunityChannelModel>.instance.getCommunityName(this.data.M_SceneId);
            this.acn.refreshChannelName(communityName);
            // Called with an empty array because the handler ignores its arguments and reads the
            // player list itself.
            this.SetPlayerCounts(new object[0]);
            base.SetActive(true);
            // Sends the first clock sync right away; OnUpdate sends later ones.
            this.OnSyncTimeReq();
            SevenDayGiftMessage.SevenDayGetInfoReq();
            MahjongMsg.OnCheckInGameReq();
            Singleton<ChatManager>.instance.OnXGOfflineMessageReq();
            Singleton<ChatManager>.instance.OnWorldOfflineReq();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("InterActiveCommunity View Missing!");
        }
    }

    private void UpdateUserDetail(params object[] objs)
    {
        // Expects a list of nicknames first and the requesting object second.
        List<string> list = (List<string>)objs[0];
        object obj = objs[1];
        // Acts only when this controller made the request and the first nickname is the local
        // player's; an empty list is ignored rather than indexed.
        if (obj != this || list.Count < 1 || list[0] != DataShortcut.M_UserData.M_MyDetail.M_NickName)
        {
            return;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_REFRESH, new object[0]);
    }

    private void OnSyncTimeReq()
    {
        // The current realtimeSinceStartup travels as a string so that OnSyncTimeAck can get it
        // back and time the round trip.
        InterActiveCommunityMsg.OnNewSceneSyncTimeReq(this.data.M_ServerId, this.data.M_SceneId, this.data.M_Uid, Time.realtimeSinceStartup.ToString());
    }

    private void SetPlayerCounts(params object[] objs)
    {
        // Counts the ids in the community data's player list, so the same label serves both enter
        // and leave notices.
        int count = DataShortcut.M_InterActiveCommunityData.GetPlayerIdList().Count;
        string label = UserMgr.getInstance.languageReader[LanguageKey.INTERACTIVECOMMUNITY_PLAYER];
        string upperLimit = Singleton<CommunityGlobalManager>.instance.M_UpperLimitOfInterActiveCommunity;
        // Builds the label text, then count and limit, e.g. 12 players with a limit of "50" gives
        // the label followed by "12/50".
        this.acn.SetPlayerCounts(label + count + "/" + upperLimit);
    }

    private void onSceneChangeEffStart(params object[] objs)
    {
        this.acn.refreshYunStart();
    }

    private void OnSyncTimeAck(params object[] objs)
    {
        // objs[0] is the client timestamp sent by OnSyncTimeReq and objs[1] the server's time,
        // both as strings.
        string clientTime = (string)objs[0];
        string serverTime = (string)objs[1];
        // Ping is half the round trip in milliseconds: sent at 100.0 s and received at 100.3 s
        // gives (0.3 / 2) * 1000 = 150.
        this.data.M_PingTime = (int)((Time.realtimeSinceStartup - float.Parse(clientTime)) / 2f * 1000f);
        // The server value is pushed forward by the one-way ping so the stored time matches the
        // moment the reply arrived.
        this.data.SetServerTime(long.Parse(serverTime) + (long)this.data.M_PingTime);
        Singleton<LogManager>.instance.DebugLogError(string.Concat(new object[]
        {
            "PingTime:",
            this.data.M_PingTime,
            "   ServerTime",
            this.data.M_ServerTime
        }));
    }

    private void OnJumpClick(params object[] objs)
    {
        // Presses and releases the virtual Jump button in one call so the cross-platform input
        // sees a single press.
        CrossPlatformInputManager.SetButtonDown("Jump");
        CrossPlatformInputManager.SetButtonUp("Jump");
    }

    private void OnAvatarMenuClick(params object[] objs)
    {
        RoleActionBase roleActionBase = (RoleActionBase)objs[0];
        // New players can't be operated on; they get a prompt and no menu opens.
        if (this.data.GetPlayerCharacterInfo(roleActionBase.M_Uid).M_isNewPlayer)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NEWPLAYER_NOT_OPERATE, -250f);
            return;
        }
        RoleGroup roleGroup = roleActionBase.M_RoleGroup;
        int mainRoleGSCode = roleGroup.GetMainRoleGSCode();
        string mainRoleNickName = roleGroup.GetMainRoleNickName();
        Vector3 position = roleActionBase._CacheTrans.position;
        // If the local role is missing, its position falls back to the target's, so the distance
        // is zero and the menu opens.
        Vector3 myPosition = (this.data.M_MyRoleActionBase == null) ? position : this.data.M_MyRoleActionBase._CacheTrans.position;
        float sqrMagnitude = (myPosition - position).sqrMagnitude;
        // The squared distance is compared with the setting directly, so the setting is in squared
        // units: a value of 25 allows players within 5 units.
        if (sqrMagnitude < Singleton<CommunityGlobalManager>.instance.M_CommunityPlayerDistance)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVEMENU_VIEW_CREATE, new object[]
            {
                roleActionBase.M_Uid,
                roleActionBase.m_RoleGroundState
            });
            // The menu is placed at the target's transform position plus its capsule collider's
            // center.
            this.acn.OpenMenuView(roleActionBase.transform.position + roleActionBase.GetCapsuleCollider().center);
        }
    }

    private void OnPlayerInfoOpen(params object[] objs)
    {
        this.acn.OpenPlayerInfoView();
    }

    private void OnTaskViewOpen(params object[] objs)
    {
        // Closes the minimap and any dialog first, then passes the original arguments to the task
        // view before opening it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MINIMAP_CLOSE, new object[0]);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DIALOG_POPUP_ClOSE, new object[0]);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVENPCTASK_VIEW_CREATE, objs);
        this.acn.OpenNpcTaskView();
    }

    private void OnOpenInteractionShop(params object[] objs)
    {
        this.acn.OpenInteractionShop();
    }

    private void OnInviteAck(params object[] objs)
    {
        // objs[0] is the invited player's uid and objs[1] a shop key, which is resolved through
        // the shop table to an item code and then to the item name.
        uint secondUid = (uint)objs[0];
        int timeslimit = (int)objs[1];
        string nickName = this.data.GetPlayerCharacterInfo(secondUid).GetUserDetail().M_NickName;
        string itemName = Singleton<ItemInformationManager>.instance[Singleton<ShopInformationManager>.instance[timeslimit].itemCode].itemName;
        string content = string.Format(UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_CARD_INVITE], nickName, itemName);
        string btnLanguageKey = UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_CANCEL];
        NoticeExtraParam noticeExtraParam = new NoticeExtraParam();
        // The dialog shows a countdown of M_InviteLeftTime with a language suffix.
        noticeExtraParam.SetLeftTime(Singleton<CommunityGlobalManager>.instance.M_InviteLeftTime, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_248]);
        // An OK-only dialog whose single button carries the cancel text; pressing it sends the
        // invite cancel request for the same secondUid.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, content, NoticeDlgState.STATE_OK_ONLY, delegate
        {
            PlayerInteractionMessage.OnInviteCancelReq(this.data.M_ServerId, this.data.M_SceneId, this.data.M_Uid, secondUid);
        }, false, btnLanguageKey, null, noticeExtraParam);
    }

    private void OnPromptInvite(params object[] args)
    {
        uint otherUid = (uint)args[0];
        InteractAction action = (InteractAction)((int)args[1]);
        int inviteId = (int)args[2];
        InterActiveCommunityData m_InterActiveCommunityData = DataShortcut.M_InterActiveCommunityData;
        string content = string.Empty;
        // Invites from players not in the scene are dropped with no dialog.
        if (m_InterActiveCommunityData.ContainPlayer(otherUid))
        {
            // Only close-action and together-ride invites get text; any other action leaves
            // content empty and the dialog still opens.
            switch (action)
            {
                case InteractAction.CloseAction:
                    content = string.Format(UserMgr.getInstance.languageReader[LanguageKey.INTER_ACTIVE_LOVE_INVITE_TIPS], m_InterActiveCommunityData.GetPlayerCharacterInfo(otherUid).GetUserDetail().M_NickName);
                    break;
                case InteractAction.TogetherRide:
                    content = string.Format(UserMgr.getInstance.languageReader[LanguageKey.INTER_ACTIVE_TOGETHER_INVITE_TIPS], m_InterActiveCommunityData.GetPlayerCharacterInfo(otherUid).GetUserDetail().M_NickName);
                    break;
            }
            string btnLanguageKey = UserMgr.getInstance.languageReader[LanguageKey.SCENE_COMMUNITY_HALL_PANELINVITE_BUTTON_ACCEPT];
            string btnLanguageKey2 = UserMgr.getInstance.languageReader[LanguageKey.SCENE_COMMUNITY_HALL_PANELINVITE_BUTTON_REFUSED];
            NoticeExtraParam noticeExtraParam = new NoticeExtraParam();
            noticeExtraParam.SetLeftTime(Singleton<CommunityGlobalManager>.instance.M_InviteLeftTime, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_248]);
            // The button parameter packs uid and invite id as "uid_inviteId", e.g. 1234 and 7
            // become "1234_7"; both click handlers split it back.
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, content, new NoticeDlgControl.NoticeBtnClickWithParam(this.OnAcceptClick), new NoticeDlgControl.NoticeBtnClickWithParam(this.OnDenyClick), false, otherUid + "_" + inviteId, btnLanguageKey, btnLanguageKey2, null, noticeExtraParam, false);
        }
    }

    private void OnAcceptClick(string param)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MINIMAP_CLOSE, new object[0]);
        // Only the uid part before the underscore is used; the invite id in parts[1] is not sent.
        string[] parts = param.Split(new char[]{'_'});
        uint otherUid = uint.Parse(parts[0]);
        InterActiveCommunityData m_InterActiveCommunityData = DataShortcut.M_InterActiveCommunityData;
        // 1 accepts the invite, as opposed to the 0 sent by OnDenyClick.
        byte isAccept = 1;
        PlayerInteractionMessage.OnReplyInviteReq(m_InterActiveCommunityData.M_ServerId, m_InterActiveCommunityData.M_SceneId, m_InterActiveCommunityData.M_Uid, otherUid, isAccept);
    }

    private void OnDenyClick(string param)
    {
        string[] parts = param.Split(new char[]{'_'});
        uint otherUid = uint.Parse(parts[0]);
        InterActiveCommunityData m_InterActiveCommunityData = DataShortcut.M_InterActiveCommunityData;
        // 0 refuses the invite; the request is otherwise identical to OnAcceptClick's.
        byte isAccept = 0;
        PlayerInteractionMessage.OnReplyInviteReq(m_InterActiveCommunityData.M_ServerId, m_InterActiveCommunityData.M_SceneId, m_InterActiveCommunityData.M_Uid, otherUid, isAccept);
    }

    private void OnTogetherReq(params object[] objs)
    {
        uint otherUid = (uint)objs[0];
        InterActiveCommunityData m_InterActiveCommunityData = DataShortcut.M_InterActiveCommunityData;
        // Reads the other player's motion before checking that the player is in the scene.
        PlayerActionsInfo playerMotion = m_InterActiveCommunityData.GetPlayerMotion(otherUid);
        InteractAction myActionType = m_InterActiveCommunityData.GetMyActionType();
        InteractAction m_ActionType = playerMotion.M_ActionType;
        // Both players must be free of any interaction before a shared ride can be asked for.
        if (myActionType != InteractAction.None || m_ActionType != InteractAction.None)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250f);
            return;
        }
        if (!m_InterActiveCommunityData.ContainPlayer(otherUid))
        {
            PromptDlg.getInstance.initSimple(LanguageKey.TOGETHER_RIDE_NO_USER, -250f);
            return;
        }
        UserDetail myDetail = DataShortcut.GetMyDetail();
        // A ride needs a mount; without one the player is told to equip it.
        if (myDetail.GetAvatarInfo().HasHost())
        {
            int hostItemCode = myDetail.GetAvatarInfo().GetHostItemCode();
            // Without a license for the mounted item, the ride composite popup opens for that item
            // instead of sending the invite.
            if (!DataShortcut.M_RideCompositeData.ContainRideLicense(hostItemCode))
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RIDECOMPOSITE_POPUP_CLICK, new object[]
                {
                    hostItemCode
                });
            }
            else
            {
                // Sends the invite with 0 and 4 as given, followed by the other player's uid.
                PlayerInteractionMessage.OnInviteReq(m_InterActiveCommunityData.M_ServerId, m_InterActiveCommunityData.M_SceneId, m_InterActiveCommunityData.M_Uid, 0u, 4, otherUid);
            }
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.TOGETHER_RIDE_NEED_EQUIP, -250f);
        }
    }

    protected override void OnUpdate()
    {
        this.deltaTime += Time.deltaTime;
        // Syncs once more than 10 seconds have built up; the counter is set to 0 rather than
        // reduced, so any excess over 10 is dropped.
        if (this.deltaTime > 10f)
        {
            this.OnSyncTimeReq();
            this.deltaTime = 0f;
        }
    }

    public override void Reset()
    {
        // Clears the map cells set up by OnInitView.
        InterActiveCommunityMapCell.Clear();
    }

    /// <summary>
    /// Runs on acn, one step per frame, filling the pickup bar until endTime and then asking the
    /// server to end the pickup.
    /// </summary>
    private IEnumerator onPickupBoxSliderStart(float endTime, uint logicId, bool isMotion)
    {
        float leftTime = endTime - Time.time;
        // allTime equals the span startPickupBox added to Time.time, so val runs from about 0 to
        // 1.
        float allTime = Singleton<CommunityGlobalManager>.instance.CommunityBoxPickTime_Switch;
        float passTime = 0f;
        while (leftTime > 0f)
        {
            leftTime = endTime - Time.time;
            passTime = allTime - leftTime;
            // E.g. allTime 3 and 2 seconds left gives passTime 1 and a bar at 0.333.
            float val = passTime / allTime;
            this.acn.refreshPickupSider(val);
            yield return 1;
        }
        // The last loop pass can land just past endTime, so the bar is set to exactly full
        // afterwards.
        this.acn.refreshPickupSider(1f);
        PlayerActionsInfo playerMotion = this.data.GetPlayerMotion(this.data.M_Uid);
        // The local player's pickup motion is cleared before the end request, and the animation is
        // stopped only if startPickupBox started it.
        this.data.ClearPlayerMotion(this.data.M_Uid);
        if (isMotion)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_PICKUP_MOTION, new object[]
            {
                this.data.M_Uid,
                false
            });
        }
        // The server's answer arrives as the pickup-end event handled by onPickupEnd.
        this.startPickupEndReq(new object[]
        {
            logicId
        });
    }

    /// <summary>
    /// Other players' pickups get no bar or request; after the same configured duration their
    /// motion is cleared and any animation stopped.
    /// </summary>
    private IEnumerator onOtherPickupBoxAction(uint otherUid, float alltime, bool isMotion)
    {
        yield return new WaitForSeconds(alltime);
        this.data.ClearPlayerMotion(otherUid);
        if (isMotion)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_PICKUP_MOTION, new object[]
            {
                otherUid,
                false
            });
        }
        yield break;
    }

    private void startPickupEndReq(params object[] objs)
    {
        uint logicId = (uint)objs[0];
        InterActiveCommunityMsg.sendPickupBoxEndReq(this.data.M_ServerId, this.data.M_SceneId, this.data.M_Uid, logicId);
    }

    private void onPickupEnd(params object[] objs)
    {
        // objs[0] is the box's logic id and objs[1] whether the pickup succeeded.
        uint logicId = (uint)objs[0];
        bool isSuccess = (bool)objs[1];
        if (isSuccess)
        {
            // Success turns the bar green and failure red before the delayed hide.
            this.acn.setPickupSpritName("jindutu_lv");
        }
        else
        {
            this.acn.setPickupSpritName("jindutu_hong");
        }
        this.acn.StartCoroutine(this.onPickupBoxFailSucessStart(isSuccess));
    }

    private IEnumerator onPickupBoxFailSucessStart(bool isSuccess)
    {
        // Leaves the coloured bar on screen for half a second before hiding it.
        yield return new WaitForSeconds(0.5f);
        this.acn.setPickupVisible(false);
        if (isSuccess)
        {
            // Rewards are shown only on success.
            SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems(null, false);
        }
        yield break;
    }

    /// <summary>
    /// Starts the local player's box pickup: shows a blue bar at zero, marks the player as picking
    /// up, and starts the timed bar coroutine.
    /// </summary>
    private void startPickupBox(params object[] objs)
    {
        uint logicId = (uint)objs[0];
        this.acn.setPickupVisible(true);
        this.acn.setPickupSpritName("jindutu_lan");
        this.acn.refreshPickupSider(0f);
        float endTime = Time.time + Singleton<CommunityGlobalManager>.instance.CommunityBoxPickTime_Switch;
        PlayerCharacterInfo playerCharacterInfo = this.data.GetPlayerCharacterInfo(this.data.M_Uid);
        this.data.SetPlayerMotionPickUp(this.data.M_Uid);
        bool isMotion = false;
        // The pickup animation plays only when the player's avatar has no mount; the flag is
        // passed on so the same animation can be stopped later.
        if (playerCharacterInfo != null && !playerCharacterInfo.GetUserDetail().GetAvatarInfo().HasHost())
        {
            isMotion = true;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_PICKUP_MOTION, new object[]
            {
                this.data.M_Uid,
                true
            });
        }
        this.acn.StartCoroutine(this.onPickupBoxSliderStart(endTime, logicId, isMotion));
    }

    /// <summary>
    /// Mirrors startPickupBox for another player: marks the motion and, if that avatar has no
    /// mount, plays the animation for the configured time.
    /// </summary>
    private void startOtherPickupAction(params object[] objs)
    {
        uint otherUid = (uint)objs[0];
        PlayerCharacterInfo playerCharacterInfo = this.data.GetPlayerCharacterInfo(otherUid);
        this.data.SetPlayerMotionPickUp(otherUid);
        bool isMotion = false;
        if (playerCharacterInfo != null && !playerCharacterInfo.GetUserDetail().GetAvatarInfo().HasHost())
        {
            isMotion = true;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_PICKUP_MOTION, new object[]
            {
                otherUid,
                true
            });
        }
        float alltime = Singleton<CommunityGlobalManager>.instance.CommunityBoxPickTime_Switch;
        this.acn.StartCoroutine(this.onOtherPickupBoxAction(otherUid, alltime, isMotion));
    }

    private void onAventureStart(params object[] objs)
    {
        // Stops any active click and closes the minimap before the adventure view starts.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_STOP_CLICK, new object[0]);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MINIMAP_CLOSE, new object[0]);
        this.acn.startAdventure(true);
    }

    private void onAventureClose(params object[] objs)
    {
        this.acn.startAdventure(false);
        // The finished adventure's id comes from the adventure data; an id missing from the model
        // ends the method after the view closes.
        uint m_adventureId = DataShortcut.M_CommunityQiYiData.M_adventureId;
        if (!Singleton<InteractionAdventureModel>.instance.ContainsKey(m_adventureId))
        {
            return;
        }
        InteractionAdventure interactionAdventure = Singleton<InteractionAdventureModel>.instance[m_adventureId];
        // Type 2 reopens the NPC task view by raising the event handled by OnTaskViewOpen, with
        // the adventure's task id.
        if (interactionAdventure.m_type == 2)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYNPC_ONFINISHCLOSETONPC, new object[]
            {
                EInterActiveShowTaskType.TaskAdenture,
                interactionAdventure.m_taskID
            });
        }
        else if (interactionAdventure.m_type == 1)
        {
            // Type 1 grants rewards locally: the reward data is reset, then filled from the reward
            // table entry for the adventure's key and the player's gender.
            RewardItemData rewardItemData = DataShortcut.M_RewardItemData;
            rewardItemData.Reset();
            List<RewardSimpleCSVModel.RewardNode> itemCodeByID = Singleton<RewardSimpleCSVModel>.instance.GetItemCodeByID(int.Parse(interactionAdventure.m_rewardKey), DataShortcut.GetMyDetail().M_Gender);
            for (int i = 0; i < itemCodeByID.Count; i++)
            {
                int itemCode = itemCodeByID[i].itemCode;
                int days = -1;
                int itemCount = -1;
                // Codes from 100000000 up are shop entries, giving the real item code, count from
                // timesLimit and days from dayLimit; other codes keep days at -1 and take the
                // node's count.
                if (itemCode >= 100000000)
                {
                    ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance[itemCode];
                    itemCode = shopInformation.itemCode;
                    itemCount = shopInformation.timesLimit;
                    days = shopInformation.dayLimit;
                }
                else
                {
                    itemCount = itemCodeByID[i].itemCount;
                }
                ResolveItemInfo resolveItemInfo = null;
                // A resolve entry is looked up only when both count and days are -1.
                if (itemCount == -1 && days == -1)
                {
                    resolveItemInfo = DataShortcut.M_BagData.GetResolveInfoByItemCode(itemCode);
                }
                // With a resolve entry that has a nonzero item code, the reward shows both items
                // but the bag receives the resolved item and its times count instead of the
                // original.
                if (resolveItemInfo != null && resolveItemInfo.itemCode != 0)
                {
                    rewardItemData.AddRewardItem(itemCode, itemCount, days, resolveItemInfo.itemCode, resolveItemInfo.times);
                    DataShortcut.M_BagData.AddItemToBag(resolveItemInfo.itemCode, resolveItemInfo.times, 0, string.Empty, 0, 0, 0);
                }
                else
                {
                    rewardItemData.AddRewardItem(itemCode, itemCount, days, 0, 0);
                    DataShortcut.M_BagData.AddItemToBag(itemCode, itemCount, 0, string.Empty, 0, 0, 0);
                }
                Singleton<LogManager>.instance.DebugLog(string.Concat(new object[]
                {
                    "onAventureClose AddRewardItem itemCode=",
                    itemCode,
                    " itemCount",
                    itemCount,
                    " days=",
                    days
                }));
            }
            // Shown once, after all entries are added to the reward data.
            SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems(null, false);
        }
    }

    private void OnSyncTogetherRide(params object[] objs)
    {
        uint uid = (uint)objs[0];
        uint otherUid = (uint)objs[1];
    }

    private void OnClearStautsNtf(params object[] objs)
    {
        uint uid = (uint)objs[0];
        uint otherUid = (uint)objs[1];
    }

    private void OnOpreateCancel(params object[] objs)
    {
        // Leaving depends on the current action: a facility sends a leave request for its facility
        // and slot, a toy raises a leave operation event, and any other state does nothing.
        if (this.data.GetMyActionType() == InteractAction.Facilities)
        {
            PlayerActionsInfo myMotion = this.data.GetMyMotion();
            InterActiveCommunityMsg.OnFacilitiesOperateReq(myMotion.M_Facilities, myMotion.M_Slot, FacilitiesOperateEnum.LEAVE);
        }
        else if (this.data.GetMyActionType() == InteractAction.InteractionToy)
        {
            PlayerActionsInfo myMotion2 = this.data.GetMyMotion();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_TOY_OPERATION, new object[]
            {
                myMotion2.M_ToyID,
                ToyOperateEnum.LEAVE
            });
        }
    }

    private void OnMahjongEnterOpen(params object[] objs)
    {
        this.acn.OnMahjongEnterOpen();
    }

    private void OnRideComposePopupOpen(params object[] objs)
    {
        this.acn.OpenRideComposeView();
    }

    private void OnSwitchButtonState(params object[] objs)
    {
        // Any argument forces a fixed state with only the last flag set, skipping all motion
        // checks.
        if (objs.Length > 0)
        {
            this.acn.RefreshBtnState(false, false, false, false, false, false, true);
        }
        else
        {
            PlayerActionsInfo myMotion = this.data.GetMyMotion();
            bool isContinuedToy = myMotion.M_ActionType == InteractAction.InteractionToy;
            // A toy counts as continued only if the player is on a toy, the toy id is in
            // M_interactionToys and its model's m_isContinuedTrigger is 1.
            if (isContinuedToy && this.data.M_interactionToys.ContainsKey(myMotion.M_ToyID))
            {
                isContinuedToy = (isContinuedToy && Singleton<InteractionToysModel>.instance[this.data.M_interactionToys[myMotion.M_ToyID].M_ItemCode].m_isContinuedTrigger == 1);
            }
            else
            {
                isContinuedToy = false;
            }
            // A facility or a continued toy locks the controls.
            bool isLocked = myMotion.M_ActionType == InteractAction.Facilities || isContinuedToy;
            bool isTogetherRide = myMotion.M_ActionType == InteractAction.TogetherRide;
            bool isFly;
            bool btnFlyState;
            bool isHostNotMove;
            this.GetMyIsFly(out isFly, out btnFlyState, out isHostNotMove);
            // E.g. a flying player who started a shared ride gets the origin button; a flying
            // player who is neither locked nor sharing a ride gets the no-fly button.
            bool btnOriginState = isFly && isTogetherRide && myMotion.M_IsOrigin;
            bool btnNoFlyState = isFly && !isLocked && !isTogetherRide;
            // The last flag is set when the mount can't walk, the controls are locked, or the
            // player rides as a passenger of a shared ride.
            bool btnhostStateT = isHostNotMove || isLocked || isContinuedToy || (isTogetherRide && !myMotion.M_IsOrigin);
            this.acn.RefreshBtnState(isLocked, isTogetherRide, btnFlyState, btnNoFlyState, btnOriginState, true, btnhostStateT);
        }
    }

    /// <summary>
    /// Computes whether the local player is flying, whether jump may be shown, and whether the
    /// mount can't walk.
    /// </summary>
    private void GetMyIsFly(out bool isFly, out bool jump, out bool isHostNotMove)
    {
        AvatarInfo playerAvatarInfo = this.data.GetPlayerCharacterInfo(this.data.M_Uid).GetUserDetail().GetAvatarInfo();
        isFly = this.data.GetPlayerFlyStatus(this.data.M_Uid);
        // Jump starts allowed; a wing allows it only while not flying, and any mount disallows it.
        jump = true;
        isHostNotMove = false;
        if (playerAvatarInfo.HasWing())
        {
            int wingItemCode = playerAvatarInfo.GetWingItemCode();
            ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[wingItemCode];
            jump = !isFly;
        }
        if (playerAvatarInfo.HasHost())
        {
            int hostItemCode = playerAvatarInfo.GetHostItemCode();
            CharactorHostActionInfo charactorHostActionInfo = Singleton<CharactorHostActionModel>.instance[hostItemCode];
            // A mount whose Walk entry is 0 counts as unable to move.
            isHostNotMove = (charactorHostActionInfo.Walk == 0);
            jump = false;
        }
        PlayerActionsInfo myMotion = this.data.GetMyMotion();
        // Jump is finally cleared while flying or while on a facility, a toy or a shared ride.
        jump = (jump && !isFly && myMotion.M_ActionType != InteractAction.Facilities && myMotion.M_ActionType != InteractAction.InteractionToy && myMotion.M_ActionType != InteractAction.TogetherRide);
    }

    private void OnCheckDistanceAndFindPath(params object[] objs)
    {
        Transform trans = (Transform)objs[0];
        float distance = (float)objs[1];
        Action callback = (Action)objs[2];
        // The stop distance is optional as a fourth argument and otherwise comes from
        // StopDistance.
        float stopdis = (objs.Length <= 3) ? Singleton<CommunityGlobalManager>.instance.StopDistance : ((float)objs[3]);
        this.CheckDistanceAndFindPath(trans, distance, callback, stopdis);
    }

    private void CheckDistanceAndFindPath(Transform trans, float distance, Action callback, float stopdis)
    {
        // Refuses with a prompt while M_IsCanOperate is false; the retry callback below passes
        // this check again on every attempt.
        if (!this.data.M_IsCanOperate)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250f);
            return;
        }
        Vector3 myPosition;
        if (this.data.M_MyRoleActionBase != null)
        {
            myPosition = this.data.M_MyRoleActionBase._CacheTrans.position;
        }
        else
        {
            // Without a local role the target's own position is used, giving distance 0, so the
            // callback runs at once.
            myPosition = trans.position;
        }
        // Uses straight-line distance, not squared, so distance is in world units.
        float currentDistance = Vector3.Distance(myPosition, trans.position);
        if (currentDistance < distance)
        {
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("find path:" + trans.name);
            // After path finding ends, the same check runs again, so the callback fires once the
            // player is close enough or another path request goes out.
            Action otherCallback = delegate
            {
                this.CheckDistanceAndFindPath(trans, distance, callback, stopdis);
            };
            // The path request carries the target position, the retry callback, false and the stop
            // distance, in that order.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FINDPATH_CLICK, new object[]
            {
                trans.position,
                otherCallback,
                false,
                stopdis
            });
        }
    }

    private void BagUseRideClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        // Mount changes are refused in water, during any interaction and while the role is dazed.
        if (this.data.M_MyRoleActionBase.m_RoleGroundState == RoleGroundState.Water || this.data.GetPlayerMotion(this.data.M_Uid).M_ActionType != InteractAction.None || this.data.M_MyRoleActionBase.M_Vertigo)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.E_SC_NOT_CHANGE_RIDE, -250f);
        }
        else if (this.data.M_MyRoleActionBase.m_RoleGroundState == RoleGroundState.Sky && !DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode).GetEquipedState())
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NO_CHANGE_FLY_HOST, -250f);
        }
        else
        {
            InterActiveTaskMsg.OnNewSceneChangeRideReq(this.data.M_ServerId, this.data.M_SceneId, this.data.M_Uid, itemCode);
        }
    }

    private void RefreshTaskRedDot(params object[] objs)
    {
        // objs[0] is whether the task red dot should show.
        bool red = (bool)objs[0];
        this.acn.RefreshTaskRedDot(red);
    }

    private void OnEnterBuilding(params object[] objs)
    {
        // The building arrives as an int and is cast to CommunityBuilding.
        this.EnterBuildingByEnum((CommunityBuilding)((int)objs[0]));
    }

    private void EnterBuildingByEnum(CommunityBuilding building)
    {
        switch (building)
        {
            case CommunityBuilding.GameLobby:
                this.acn.EnterWorldRoom();
                break;
            case CommunityBuilding.Shop:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
                {
                    State.StateShop
                });
                break;
            case CommunityBuilding.Wedding:
                // Couple state 0 is refused with a single-player prompt, 1 and 2 go to the wedding
                // state, and any other value does nothing.
                switch (DataShortcut.GetMyDetail().GetCoupleState())
                {
                    case 0:
                        PromptDlg.getInstance.initSimple(LanguageKey.MARRY_CANTJOIN_SINGLE, -250f);
                        break;
                    case 1:
                    case 2:
                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
                        {
                            State.StateMarry
                        });
                        break;
                }
                break;
            case CommunityBuilding.Achievement:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
                {
                    State.StateAchievement
                });
                break;
            case CommunityBuilding.Casino:
                CasinoMessage.OnGetMidReq();
                break;
            case CommunityBuilding.Family:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, new object[]
                {
                    State.StateFamily
                });
                break;
            case CommunityBuilding.WorkShop:
                // The compose switch picks between the workshop and the compose shop.
                if (Singleton<GlobalManager>.instance.M_ComposeSwitch)
                {
                    this.acn.EnterWorkShop();
                }
                else
                {
                    this.acn.EnterComposeShop();
                }
                break;
            case CommunityBuilding.GoldNiudan:
                // The coin or diamond type is stored on the shared data before entering, so both
                // buildings share one entry call.
                DataShortcut.M_NiuDanData.CurNiuDanType = NiuDanData.NiuDanType.Coin;
                this.acn.EnterNiudan();
                break;
            case CommunityBuilding.DiamondNiudan:
                DataShortcut.M_NiuDanData.CurNiuDanType = NiuDanData.NiuDanType.Diamond;
                this.acn.EnterNiudan();
                break;
            case CommunityBuilding.Rank:
                this.acn.EnterRank();
                break;
        }
    }

    private void SetSeaAndWavesActive(params object[] objs)
    {
        this.acn.SetSeaAndWavesActive((bool)objs[0]);
    }

    private void PopupGuideHelp(params object[] objs)
    {
        // The help guide pops up only on the player's first entry to the community.
        if (this.data.GetPlayerCharacterInfo(this.data.M_Uid).M_isFirstEnterCommunity)
        {
            this.acn.Help();
        }
    }

    private void OnSevenDayGiftPanelClose(params object[] objs)
    {
        // The seven-day gift entry hides once every day is signed; otherwise it stays, with its
        // effect on only if today is still unsigned.
        if (DataShortcut.M_SevenGiftRewardData.IsAllSigned())
        {
            this.acn.SevenGiftEnable(false);
        }
        else
        {
            this.acn.SevenGiftEnable(true);
            this.acn.SevenGiftEffectEnable(!DataShortcut.M_SevenGiftRewardData.IsSignedToday());
        }
    }

    private void OnSevenDayGetInfoAck(params object[] objs)
    {
        // The info ack reuses the close handler so the entry reflects freshly loaded sign data.
        this.OnSevenDayGiftPanelClose(new object[0]);
    }

    private void OnEntranceFinish(params object[] objs)
    {
        // Starts the new-player guide once the entrance sequence is over.
        SingletonBehaviour<NewPlayerGuideManager>.instance.StartGuide();
    }

    private void OnOpenSendFlower(params object[] objs)
    {
        this.acn.OnSendFlower();
    }

    private void OnOpenPrivateChat(params object[] objs)
    {
        this.acn.OnPrivateChat();
    }

    private void OnEnterClick(params object[] objs)
    {
        // objs[0] is the clicked object and objs[1] the building as an int; optional objs[2] is
        // the stop distance, default StopDistance, and objs[3] the reach distance, default
        // BuildingDistance.
        GameObject go = (GameObject)objs[0];
        CommunityBuilding building = (CommunityBuilding)((int)objs[1]);
        float stopdis = objs.Length <= 2 ? Singleton<CommunityGlobalManager>.instance.StopDistance : ((float)objs[2]);
        float distance = objs.Length <= 3 ? Singleton<CommunityGlobalManager>.instance.BuildingDistance : ((float)objs[3]);
        // Entering the building is deferred to this callback, which runs once the player is within
        // reach.
        Action callback = delegate
        {
            this.EnterBuildingByEnum(building);
        };
        // Checked here as well so no path request is raised while operation is off.
        if (!DataShortcut.M_InterActiveCommunityData.M_IsCanOperate)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250f);
            return;
        }
        // Re-packs the arguments into the order OnCheckDistanceAndFindPath reads: transform, reach
        // distance, callback, then stop distance.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_CHECK_DISTANCE_AND_FIND, new object[]
        {
            go.transform,
            distance,
            callback,
            stopdis
        });
    }
}
