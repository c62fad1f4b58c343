/*
 * Drives a room screen for any RoomView: AddEvent wires room, team, slot, watch-list, ride, gift,
 * seat-swap and reward events to handlers that read the shared DataShortcut.M_RoomData and push
 * results to acn. User clicks become requests either through RoomMessage calls or through the
 * protected Send* hooks, which do nothing here unless a subclass overrides them. Server replies
 * come back as further events that update acn or show prompts. RefreshView rebuilds the whole
 * screen from room data, while Reset drops queued gift effects, unhooks the watch list and unloads
 * transformation effects still loaded. Gift effects play one at a time through a queue, and
 * transformation effects load asynchronously and are released by timed coroutines.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BaseRoomControl<T> : BaseViewControl<T> where T : RoomView
{
    /// <summary>
    /// Set by WacthViewOpen and cleared by WacthViewClose; while non-null, the two watch-slot click
    /// handlers are registered, so OnClickWacthSlot can use it without a null check.
    /// </summary>
    private RoomLookOnListView m_RoomWacthView;
    /// <summary>
    /// Slot whose details were requested from OnClickPlayerModel; -1 means no request is pending,
    /// and OnUserDetailAck puts it back to -1 after building the player menu.
    /// </summary>
    private int m_ClickPlayerSlot = -1;
    private State m_NextState = State.StateLobby;
    /// <summary>
    /// Folder prefix joined to each effect name for both loading and unloading, so the same path
    /// string must be used in PlayChangeModelEffect, WaitToUnloadEffect and Reset.
    /// </summary>
    private const string m_ChangeModelEffectPath = "ScenePrefabs/Transfiguration/";
    /// <summary>
    /// Names of transformation effects loaded and not yet unloaded; an entry is added when a load
    /// starts and removed after the unload timer, and Reset unloads whatever is still listed.
    /// </summary>
    private List<string> m_ChangeModeEffects = new List<string>();
    
    /// <summary>
    /// Gift effects waiting to play; entries are added by the broadcast and by our own successful
    /// send, and taken out one at a time by PlayEffect.
    /// </summary>
    private Queue<GiftEffectInfo> effectQue = new Queue<GiftEffectInfo>();
    /// <summary>
    /// Gate that keeps gift effects from overlapping: Playing while one effect is shown, back to
    /// NoPlay when SEND_PRESENT_EFFECT_OVER arrives or an item has no effect entry.
    /// </summary>
    private EffectStatus effectStatus = EffectStatus.NoPlay;
    /// <summary>
    /// Name of the last transformation sound played, with "_Self" added when we are the target;
    /// cleared when the matching effect is unloaded.
    /// </summary>
    private string m_SoundName = string.Empty;

    /// <summary>
    /// Room type this controller serves; InitSetting, StartAck, BackToRoom and AddFakeRoleInfo
    /// compare it with the room's world type and ignore the event when they differ. Subclasses
    /// override it to serve other room types.
    /// </summary>
    protected virtual RoomData.EWorldRoomType getRoomType()
    {
        return RoomData.EWorldRoomType.EWorldRoomType_Self;
    }

    /// <summary>
    /// Registers every handler this controller reacts to. Four events use AddCustomerEvent and the
    /// rest use AddSingleViewEvent; the four AddCustomerEvent handlers each check getRoomType
    /// themselves before acting.
    /// </summary>
    protected override void AddEvent()
    {
        //更新房间内玩家数据
        AddCustomerEvent(GameEvent.ROOM_INIT_SETTING, InitSetting);
        AddCustomerEvent(GameEvent.ROOM_X_START_ACK, StartAck);
        AddCustomerEvent(GameEvent.ROOM_ALLINFO_ACK, BackToRoom);
        //房间FakeRoleData
        AddCustomerEvent(GameEvent.NEWGUIDE_ADDFAKEROLEINFO, AddFakeRoleInfo);
        //踢人
        AddSingleViewEvent(GameEvent.ROOM_SLOT_REMOVE_PLAYER, RoomRemovePlayer);

        //房间名字
        AddSingleViewEvent(GameEvent.ROOM_XG_ROOM_RENAME_ACK, RefreshRoomName);

        //更新房间内玩家数据
        AddSingleViewEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, UpdateRole);

        //更新宝宝装备状态
        AddSingleViewEvent(GameEvent.ROOM_UPDATE_ROOM_BABY_INFO, UpdateBaby);

        //房间玩家离开
        AddSingleViewEvent(GameEvent.ROOM_USER_LEAVE, RemoveRole);

        //更新玩家勋章
        AddSingleViewEvent(GameEvent.ROOM_MSG_SLOT_BADGE_INFO, RefreshRoomBadge);

        //房间形式改变 
        AddSingleViewEvent(GameEvent.ROOM_ROOMTYPE_CHANGE, ChangeScene);
        //开始游戏
        AddSingleViewEvent(GameEvent.ROOM_START_GAME_CLICK, StartGame);

        //Ready
        AddSingleViewEvent(GameEvent.ROOM_READY_CLICK, ReadyClick);

        //用户状态改变  
        AddSingleViewEvent(GameEvent.ROOM_USER_STATE, RefreshUserStateWidget);

        //点击头像
        AddSingleViewEvent(GameEvent.ONCLICK_PLAYER_MODEL, OnClickPlayerModel);

        //开始和队伍相关的
        AddSingleViewEvent(GameEvent.ROOM_MSG_BATTLE_CHANGE_TEAM, MSGBattleChangeTeam);
        AddSingleViewEvent(GameEvent.ROOM_MSG_BATTLE_ONE_TEAM, MSGBattleOneTeam);
        AddSingleViewEvent(GameEvent.ROOM_MSG_BATTLE_ALL_TEAM, MSGBattleAllTeam);
        
        AddSingleViewEvent(GameEvent.ROOM_CLICK_TEAM_CHANGE, OnClickTeamChange);

        //巅峰模式有关操作
        AddSingleViewEvent(GameEvent.ROOM_REVERT_CHANGE, RefreshRevertChange);
        AddSingleViewEvent(GameEvent.ROOM_REVERT_INTO, MSGRevertInto);
        AddSingleViewEvent(GameEvent.ROOM_REVERT_SELECT, RefreshRevertSelect);

        // Setting Dialog
        AddSingleViewEvent(GameEvent.ROOM_INIT_SETTING_VIEW, InitSettingView);
        AddSingleViewEvent(GameEvent.ROOM_OPEN_SETTING_VIEW, OpenSetting);
        AddSingleViewEvent(GameEvent.ROOM_CONFIRM_SETTING, ConfirmSetting);
        AddSingleViewEvent(GameEvent.ROOM_SONG_STAR_GET_REWARD_CLICK, GetSongStarReward);
        AddSingleViewEvent(GameEvent.ROOM_SONG_STAR_GET_REWARD_ACK, SongStarRewarResult);
        //改房间设置
        AddSingleViewEvent(GameEvent.ROOM_SEL_MAP_ACK, RefreshMap);
        AddSingleViewEvent(GameEvent.ROOM_MSG_SEL_MODE_ACK, RefreshMode);
        AddSingleViewEvent(GameEvent.ROOM_SEL_MUSIC_ACK, RefreshSongInfo);

        //处理观战和玩家之间的关系
        AddSingleViewEvent(GameEvent.ROOM_USER_CHANGE, UserChange);
        AddSingleViewEvent(GameEvent.ROOM_CLICKSLOT_CLOSE, RefreshSlotClose);
        AddSingleViewEvent(GameEvent.ROOM_CLICKSLOT_OPEN, RefreshSlotOpen);
        AddSingleViewEvent(GameEvent.ROOM_SLOT_CTRL_ACK, OnSlotCtrlAck);
        AddSingleViewEvent(GameEvent.ROOM_SLOT_STATE_CHANGE, RefreshSlotChange);
        AddSingleViewEvent(GameEvent.ROOM_KICKOUT, RefreshKickOut);

        //更新观战列表
        AddSingleViewEvent(GameEvent.ROOM_WACTH_VIEW_OPEN, WacthViewOpen);
        AddSingleViewEvent(GameEvent.ROOM_WACTH_VIEW_CLOSE, WacthViewClose);
        AddSingleViewEvent(GameEvent.ROOM_REFRESH_WACTH_DATA, RefreshWacthData);
        
        //一岁杯
        AddSingleViewEvent(GameEvent.ONE_YEAR_REWARD, OnOneYearReward);
        AddSingleViewEvent(GameEvent.ONE_YEAR_GET_REWARD, OnGetOneYearReward);
        AddSingleViewEvent(GameEvent.ONE_YEAR_REWARD_OPEN, OnOneYearRewardOpen);
        AddSingleViewEvent(GameEvent.ONE_YEAR_REWARD_CLICKED, OnOneYearRewardClicked);
        
        //家族
        AddSingleViewEvent(GameEvent.FAMILY_ACCEPT_INVITE_CLICK, OnAcceptInviteClick);
        AddSingleViewEvent(GameEvent.FAMILY_POPUP_INVITE_CLICK, OnPopupInvite);

        AddSingleViewEvent(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_NTF, OnChangeModelBroadCastAck);

        //一起骑
        AddSingleViewEvent(GameEvent.ROOM_TOGETHER_RIDE_CLICK, OnTogetherRideClick);
        AddSingleViewEvent(GameEvent.ROOM_TOGETHER_RIDE_ACK, OnTogetherRideAck);
        AddSingleViewEvent(GameEvent.ROOM_TOGETHER_RIDE_NTF, OnTogetherRideNtf);
        AddSingleViewEvent(GameEvent.ROOM_TOGETHER_RIDE_ACCEPT_ACK, OnTogetherRideAcceptAck);        
        AddSingleViewEvent(GameEvent.ROOM_TOGETHER_RIDE_CANCEL_INVITE_ACK, OnTogetherRideCancelInviteAck);        
        AddSingleViewEvent(GameEvent.ROOM_TOGETHER_RIDE_CANCEL_CLICK, OnTogetherRideCancelClick);
        AddSingleViewEvent(GameEvent.ROOM_TOGETHER_RIDE_CANCEL_ACK, OnTogetherRideCancelAck);
        AddSingleViewEvent(GameEvent.ROOM_TOGETHER_RIDE_OTHER_CANCEL, OnTogetherRideOtherCancel);

        //Present相关
        AddSingleViewEvent(GameEvent.SEND_PRESENT_BROADCAST, OnSendPresentBroadcast);
        AddSingleViewEvent(GameEvent.SEND_PRESENT_ACK, OnSendPresentAck);
        AddSingleViewEvent(GameEvent.SEND_PRESENT_EFFECT_OVER, PlayEffectOver);

        //换座位
        AddSingleViewEvent(GameEvent.ROOM_CHANGE_SLOT_CLICK, OnChangeSlotClick);
        AddSingleViewEvent(GameEvent.ROOM_CHANGE_SLOT_ACK, OnChangeSlotAck);

        AddSingleViewEvent(GameEvent.ROOM_CHANGE_MASTER_CLICK, OnChangeMasterClick);
        AddSingleViewEvent(GameEvent.ROOM_CHANGE_MASTER_ACK, OnChangeMasterAck);

        AddSingleViewEvent(GameEvent.ROOM_CHANGE_SLOT_ACCEPT_ACK, OnChangeSlotAcceptAck);
        AddSingleViewEvent(GameEvent.ROOM_CHANGE_SLOT_CANCEL_ACK, OnChangeSlotCancelAck);
        AddSingleViewEvent(GameEvent.ROOM_CHANGE_SLOT_SUCCESS_BRD, OnChangeSlotSuccessBRD);
        
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);

        AddSingleViewEvent(GameEvent.WARDROBE_SUIT_USE_ACK, UpadateMyAvatar);

        AddSingleViewEvent(GameEvent.RIDECOMPOSITE_POPUP_OPEN, OnShowRideCompositedDlg);
    }
    
    protected override void OnInit()
    {
    }

    protected override void OnInitView(params object[] objs)
    {
    }
    
    /// <summary>
    /// Rebuilds the whole screen from the current room data: scene, number, name, watch count, map,
    /// song and mode, then every slot, and finally any pending ride invitation.
    /// </summary>
    protected void RefreshView()
    {
        RoomData room = DataShortcut.M_RoomData;
        //播放动画
        ChangeScene();
        //构造界面
        this.acn.RefreshRoomNum(room.GetRoomNum());

        this.acn.RefreshRoomName(room.GetRoomName());

        RefreshWacthData();

        RefreshMap();
        RefreshSongInfo();
        RefreshMode();

        this.acn.HideOneYearButton();

        // Slots below M_RoomSlotNum are seats: an occupied seat draws its role, an empty one shows
        // its open or closed state. Slots from M_RoomSlotNum up to M_RoomLimit only go through
        // RefreshUserStateWidget, which for such slots only refreshes our own buttons when the
        // slot is ours.
        for (byte i = 0; i < room.M_RoomLimit; ++i)
        {
            if (i < room.M_RoomSlotNum)
            {
                if (room.IsHaveUserBySlot(i))
                {
                    UpdateRole(i);
                }
                else
                {
                    SLOT_STATE slot_state = room.GetRoomSlotState(i);
                    this.acn.RefreshSlotState(i, slot_state);
                }
            }
            else
            {
                RefreshUserStateWidget(i, room.GetRoomUserState(i));
            }
        }
        
        // Called with no arguments so that an invitation that came in before the view was built is
        // still shown; OnTogetherRideNtf does nothing when no inviter is stored.
        OnTogetherRideNtf();
    }

    /// <summary>
    /// Order matters: the queue is cleared before the status is reset so no stale gift starts, and
    /// WacthViewClose removes the two watch handlers added in WacthViewOpen.
    /// </summary>
    public override void Reset()
    {
        effectStatus = EffectStatus.NoPlay;
        effectQue.Clear();

        WacthViewClose();

        // Each effect still loaded is released with the same path, name and callback used to load
        // it, then the list is emptied so a later Reset does not unload it twice.
        for (int i = 0; i < m_ChangeModeEffects.Count; ++i)
        {
            string effectName = m_ChangeModeEffects[i];
            Singleton<AssetManager<GameObject>>.instance.Unload(m_ChangeModelEffectPath + effectName, effectName, OnChangeModelEffectLoadFinish);
        }
        m_ChangeModeEffects.Clear();
    }

    protected override void OnUpdate()
    {
    }
    
    /// <summary>
    /// Redraws the role in the slot given as objs[0] (a byte), then refreshes its revert icon,
    /// state widget and the revert panel through RefreshRevertState.
    /// </summary>
    void UpdateRole(params object[] objs)
    {
        //选中某个玩家
        byte slot = (byte)objs[0];
        //更新Role信息
        this.acn.UpdateRole(slot);
        RefreshRevertState(slot);
    }

    /// <summary>
    /// Reply to using a wardrobe suit; a state of 0 redraws our own seat so the new outfit shows,
    /// any other value changes nothing.
    /// </summary>
    void UpadateMyAvatar(params object[] objs)
    {
        int state = (int)objs[0];
        if(state == 0)
        {
            this.acn.UpdateRole((byte)DataShortcut.M_RoomData.GetMySlot());
        }
    }

    /// <summary>
    /// Shared by UpdateRole and UserChange: sets the slot's revert icon from its stored difficulty,
    /// refreshes its state widget, and shows the revert panel only when we are not in look-on mode.
    /// </summary>
    void RefreshRevertState(byte slot)
    {
        RoomData room = DataShortcut.M_RoomData;
        this.acn.ChangeRevertIcon(slot, room.GetRevertDiff(slot));
        this.RefreshUserStateWidget(slot, room.GetRoomUserState(slot));
        this.RefreshRevertDiffInfo(!room.SelfIsLootOn());
    }
    void UpdateBaby(params object[] objs)
    {
        int _Index = (int)objs[0];
        BabyDetail _RoomBabyData = (BabyDetail)objs[1];

        this.acn.UpdateBaby(_Index, _RoomBabyData);
    }
    void RefreshRoomBadge(params object[] args)
    {
        int slot = (int)args[0];
        List<int> badgeGcodes = (List<int>)args[1];
        this.acn.UpdateBadge(slot, badgeGcodes);
    }
    //玩家离开
    public void RemoveRole(params object[] objs)
    {
        byte slot = (byte)objs[0];
        
        RoomData room = DataShortcut.M_RoomData;
        //移出玩家
        if (slot < 4)
        {
            this.acn.RemoveRole(slot);
            this.RefreshTeamBtn();
        }
        //刷新观战人数
        else
        {
            this.RefreshWacthData();
        }

        this.RefreshRevertDiffInfo(!room.SelfIsLootOn());
        if(m_RoomWacthView != null)
        {
            m_RoomWacthView.UserLeave(slot);
        }
    }
    
    /// <summary>
    /// Fills the room with fake players once per room: it stops when the room type differs or fake
    /// data is already stored. The source is stored before the loop, so a second event is ignored.
    /// </summary>
    void AddFakeRoleInfo(params object[] objs)
    {
        if(DataShortcut.M_RoomData.getWorldRoomType() != getRoomType())
        {
            return;
        }

        if (DataShortcut.M_RoomData.M_FakeRoleData != null)
        {
            return;
        }

        IFakeRoleDataSource fakeRoleDataSource = objs[0] as IFakeRoleDataSource;
        DataShortcut.M_RoomData.M_FakeRoleData = fakeRoleDataSource;
        PlayerField[] fakePlayerFields = fakeRoleDataSource.GetFakePlayerField();
        // Fake player i goes into slot i + 1, leaving slot 0 free; with three fake fields the
        // slots filled are 1, 2 and 3. Each gets levels of 0, a default avatar from parts 0 to 4,
        // and the item at parts index 29.
        for (byte i = 0; i < fakePlayerFields.Length; i++)
        {
			UserDetail detail = new UserDetail();
            detail.Init((byte)fakePlayerFields[i].gender, fakePlayerFields[i].name);
            detail.SetMemberLevel(0);
            detail.SetVIPLevel(0);
            detail.SetLevel(0);
            detail.InitDefaultAvatar(fakePlayerFields[i].parts[0], fakePlayerFields[i].parts[1], fakePlayerFields[i].parts[2], fakePlayerFields[i].parts[3], fakePlayerFields[i].parts[4]);
            detail.EquipItem(fakePlayerFields[i].parts[29], 0, 0);
            DataShortcut.M_RoomData.AddRoomUserData((byte)(i + 1), detail, 1, 0);
        }
    }

    //房间名字变化
    void RefreshRoomName(params object[] objs)
    {
        int result = (int)objs[0];
        RoomData room = DataShortcut.M_RoomData;
        if (result == (int)e_ErrorCode.ERROR_SUCCESS)
        {
            this.acn.RefreshRoomName(room.GetRoomName());
            if(room.SelfIsRoomMaster())
            {
                PromptDlg.getInstance.initSimple(LanguageKey.ROOM_RENAME_TRUE, -250f);
            }
        }
        else
        {
            if(room.SelfIsRoomMaster())
            {
                PromptDlg.getInstance.initSimple(LanguageKey.ROOM_RENAME_FALSE, -250f);
            }
        }
    }

    /// <summary>
    /// Empty here; a subclass overriding it decides what the ready button does.
    /// </summary>
    protected virtual void ReadyClick(params object[] objs) { }
    //刷新玩家状态
    void RefreshUserStateWidget(params object[] objs)
    {
        byte slot = (byte)objs[0];
        RoomUserState state = (RoomUserState)(int)objs[1];
        if (slot < DataShortcut.M_RoomData.M_RoomSlotNum)
        {
            this.acn.RefreshSlotPlayerState(slot, state);
        }
        RefreshSelfWidget(slot);
    }

    /// <summary>
    /// Only acts when the slot is ours; the rename button is shown only while our state is
    /// IsMaster.
    /// </summary>
    void RefreshSelfWidget(int slot)
    {
        RoomData room = DataShortcut.M_RoomData;
        if (slot == room.GetMySlot())
        {
            RoomUserState state = room.M_SelfUserState();
            this.acn.RefreshSelfButtons(state);
            this.acn.RefreshRenameButton(state == RoomUserState.IsMaster);
        }
    }
    //场景刷新
    public void ChangeScene(params object[] objs)
    {
        this.acn.RefreshScene(DataShortcut.M_RoomData.M_RoomType);
    }

    //发送开始游戏的信息
    void StartGame(params object[] objs)
    {
        SendStartGame();
    }

    //开始游戏回复
    void StartAck(params object[] objs)
    {
        if(DataShortcut.M_RoomData.getWorldRoomType() != getRoomType())
        {
            return;
        }

        int result = (int)objs[0];
        if (result == 0)
        {
            RoomData room = DataShortcut.M_RoomData;
            State ClickDance = State.StateGame;
            if (room.M_DanceMode == DANCE_MODE.DANCEMODE_HEARTBEAT)
            {
                ClickDance = State.StateClubGame;
            }
            else if (room.M_DanceMode == DANCE_MODE.DANCEMODE_BATTLE)
            {
                ClickDance = State.StateBattleGame;
            }
            else if (room.M_DanceMode == DANCE_MODE.DANCEMODE_SCORE)
            {
                ClickDance = State.StateScoreGame;
            }
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.ROOM_GOTO, ClickDance);
        }
		else if (result == 1)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_229], -250f); 
		}
        else if (result == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.GAME_START_ERROR_2], -250f);
        }
        else if(result == 3)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BATTLEMODE_NEED_TWO, -250f);
        }
        else if(result == 4)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BattleMode_Team_Imballance, -250f);
        }
        else if(result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    // After a round the room's all-info reply leads back to the room, as the guide round goes back.
    void BackToRoom(params object[] objs)
    {
        // Leaves for the last scene only when the room type matches and a DanceControl instance
        // exists; otherwise the reply is ignored.
        if (DataShortcut.M_RoomData.getWorldRoomType() == getRoomType() && EventControl<DanceControl, int>.instance != null)
        {
            Singleton<SwitchSceneManager>.instance.BackToLastScene();
        }
    }

    //队伍相关
    private void SwitchTeam(bool isShow)
    {
        RoomData data = DataShortcut.M_RoomData;
        bool hasTeam = data.SelfHasTeam() && isShow;
        this.RefreshTeamBtn();
        data.TeamAction((slot, team) =>
        {
            this.acn.SetTeamLights(slot, team);
        });
    }

    /// <summary>
    /// The team button is only active in battle mode and only when we are not in look-on mode; in
    /// that case our team sprite is refreshed first so the button shows the right team.
    /// </summary>
    void RefreshTeamBtn()
    {
        RoomData data = DataShortcut.M_RoomData;
        if (data.M_DanceMode == DANCE_MODE.DANCEMODE_BATTLE && !data.SelfIsLootOn())
        {
            this.ChangeSelfTeamSprite();
            this.acn.SetTeamBtnActive(true);
        }
        else
        {
            this.acn.SetTeamBtnActive(false);
        }
    }
    
    void ChangeSelfTeamSprite()
    {
        RoomData data = DataShortcut.M_RoomData;
        this.acn.ChangeTeamSprite(data.GetMyTeam());
    }

    /// <summary>
    /// Only works in battle mode, and refuses with a prompt once we are ready. The current team is
    /// sent, and the switch is left to the Send hook and the reply.
    /// </summary>
    void OnClickTeamChange(params object[] obj)
    {
        RoomData data = DataShortcut.M_RoomData;
        if (data.M_DanceMode != DANCE_MODE.DANCEMODE_BATTLE)
        {
            return;
        }
        int mySlot = data.GetMySlot();
        if (data.GetRoomUserState(mySlot) == RoomUserState.IsReady)
        {
            //提示准备
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["BATTLEMODE_READY_DONE"], -250f);
            return;
        }
        int curTeam = data.GetTeam(mySlot);
        SendChangeTeamMessage(curTeam);
    }

    /// <summary>
    /// Team change of one slot; our own team sprite is refreshed only when the slot is ours, the
    /// lights always.
    /// </summary>
    void MSGBattleChangeTeam(params object[] objs)
    {
        byte slot = (byte)objs[0];
        byte team = (byte)objs[1];
        if (DataShortcut.M_RoomData.IsSelfSlot(slot))
        {
            ChangeSelfTeamSprite();
        }
        this.acn.SetTeamLights(slot, team);
    }
    
    /// <summary>
    /// Unlike MSGBattleChangeTeam, this refreshes the whole team button, including whether it is
    /// shown, before setting the slot's lights.
    /// </summary>
    void MSGBattleOneTeam(params object[] objs)
    {
        byte slot = (byte)objs[0];
        byte team = (byte)objs[1];
        RefreshTeamBtn();
        this.acn.SetTeamLights(slot, team);
    }

    //进入房间获取的所有队伍信息
    void MSGBattleAllTeam(params object[] objs)
    {
        DataShortcut.M_RoomData.ForeachRoomDataDetail((slot, roomUserDetail) =>
        {
            this.acn.SetTeamLights(slot, roomUserDetail.m_Team);
        });
    }

    //谁要换模式
    void RefreshRevertSelect(params object[] args)
    {
        int mode = (int)args[0];
        SendChangeRevertModeMessage((byte)mode);
    }

    //模式改变界面变化
    void RefreshRevertDiffInfo(bool state)
    {
        if (state)
        { 
            DataShortcut.M_DanceData.UpdateRevertState();
        }
        this.acn.SetRevertPanelState(state ? DataShortcut.M_DanceData.M_RevertState : false);
    }

    //刷新交互面板数据
    void RefreshRevertChange(params object[] objs)
    {
        RoomData room = DataShortcut.M_RoomData;
        if (room.M_DanceMode == DANCE_MODE.DANCEMODE_HEARTBEAT || room.M_DanceMode == DANCE_MODE.DANCEMODE_CHAT)
        {
            return;
        }
        byte slot = (byte)objs[0];
        int diff = (int)objs[1];
        if (DataShortcut.M_RoomData.IsSelfSlot(slot))
        {
            this.acn.RefreshRevertPanelContent(diff);
        }
        if (!room.SlotIsLootOn(slot))
        {
            this.acn.ChangeRevertIcon(slot, diff);
        }
    }
    
    /// <summary>
    /// Clears the revert icons of the four seats first, then sets them again from each detail's
    /// stored slotRevert, so seats without a detail stay cleared.
    /// </summary>
    void MSGRevertInto(params object[] objs)
    {
        RoomData room = DataShortcut.M_RoomData;
        for (int i = 0; i < 4; ++i)
        {
            this.acn.SetRevertIcon(false, i);
        }
        room.ForeachRoomDataDetail((slot, roomUserDetail) =>
        {
            this.acn.ChangeRevertIcon(slot, roomUserDetail.m_RevertData.slotRevert);
        });
    }


    //设置类
    void InitSettingView(params object[] objs)
    {
        RoomMessage.GX_SONG_STAR_INFO_REQ();
    }
    void OpenSetting(params object[] objs)
    {
        this.acn.OpenRoomSettingView();
    }
    /// <summary>
    /// args[0] is the scene index, args[2] the dance mode, args[3] the song key and args[4] the
    /// random song tab. Each value is passed to its Select* method, which only sends a request when
    /// the value differs from the room.
    /// </summary>
    void ConfirmSetting(params object[] args)
    {
        int sceneIndex = (int)args[0];
        byte danceMode = (byte)args[2];
        int songKey = (int)args[3];
        byte songRandType = (byte)args[4];
        SelectScene(sceneIndex);
        this.SelectMode(danceMode);
        this.SelectMusic(songKey, songRandType);
    }

    /// <summary>
    /// Default settings for a new room of our type: random map, random song with tab type 3, and
    /// mode 0 only when args[0] is true.
    /// </summary>
    void InitSetting(params object[] args)
    {
        if(DataShortcut.M_RoomData.getWorldRoomType() != getRoomType())
        {
            return;
        }

        SelectScene(0);
        SelectMusic(0, 3);
        if((bool)args[0])
        {
            SelectMode(0);
        }
    }

    /// <summary>
    /// -1 means keep the current map. 0 means random: a map is drawn from 0 to 10
    /// (UnityEngine.Random.Range with int bounds excludes the upper one) and the random flag is 1.
    /// Any other index maps to index - 1, so 3 selects map 2. A request is sent only if the map or
    /// the random flag differs from the room.
    /// </summary>
    void SelectScene(int sceneIndex)
    {
        if (sceneIndex != -1)
        {
            bool randFlag = sceneIndex == 0;
            byte gameRand = (byte)(randFlag ? 1 : 0);
            int scene = randFlag ? UnityEngine.Random.Range(0, 11) : sceneIndex - 1;
            RoomData room = DataShortcut.M_RoomData;
            if (room.M_RoomMapID != scene || room.MapIsRand != randFlag)
            {
                SendSelectMapMessage(scene, gameRand);
            }
        }
    }

    void SelectMode(byte danceMode)
    {
        if ((byte)DataShortcut.M_RoomData.M_DanceMode != danceMode)
        {
            SendSelectModeMessage(danceMode);
        }
    }

    /// <summary>
    /// Song key 0 means random: the tab type becomes the random type and a song is drawn from the
    /// filtered keys; any other key is used directly with random type 0.
    /// </summary>
    void SelectMusic(int songKey, byte songTabType)
    {
        bool randFlag = songKey == 0;
        byte songRandType = randFlag ? songTabType : (byte)0;
        int songTitle = songKey;
        if (randFlag)
        {
            SONG_TYPE RoomSongType = (SONG_TYPE)songRandType;
            List<int> eligibleKeys = Singleton<MusicInfoManager>.instance.keys;
            // DIFF keeps songs of difficulty 4 or more. Otherwise a player at or below the random
            // level limit gets only difficulty below 3, else EASY keeps below 4; NEW then also
            // keeps only songs tagged "new", applied after either level filter.
            if (RoomSongType == SONG_TYPE.DIFF)
            {
                eligibleKeys = eligibleKeys.FindAll(o => Singleton<MusicInfoManager>.instance.GetSongDiffByID(o) >= 4);
            }
            else
            {
                bool levelLimit = DataShortcut.GetMyDatail().M_Level <= Singleton<GlobalManager>.instance.musicRandomLimit;
                if (levelLimit)
                {
                    eligibleKeys = eligibleKeys.FindAll(o => Singleton<MusicInfoManager>.instance.GetSongDiffByID(o) < 3);
                }
                else if (RoomSongType == SONG_TYPE.EASY)
                {
                    eligibleKeys = eligibleKeys.FindAll(o => Singleton<MusicInfoManager>.instance.GetSongDiffByID(o) < 4);
                }
                if (RoomSongType == SONG_TYPE.NEW)
                {
                    eligibleKeys = eligibleKeys.FindAll(o => Singleton<MusicInfoManager>.instance.GetSongNewHotByID(o).Contains("new"));
                }
            }
            // If every filter leaves no keys, no song is picked and songTitle stays 0.
            songTitle = eligibleKeys.Count > 0 ? eligibleKeys[UnityEngine.Random.Range(0, eligibleKeys.Count)] : 0;
        }
        RoomData room = DataShortcut.M_RoomData;
        // A title of 0 sends nothing; a request is sent only when the title or random type differs
        // from the room, so re-picking the same random song is skipped.
        if (songTitle != 0)
        {
            if (room.M_SongTitle != songTitle || room.M_SongRandType != songRandType)
            {
                SendSelectMusicMessage(songTitle, songRandType);
            }
        }
    }

    /// <summary>
    /// args[0] is the reward level key, sent straight to the song star prize request.
    /// </summary>
    void GetSongStarReward(params object[] args)
    {
        byte RewardLevelKey = (byte)args[0];
        RoomMessage.GX_SONG_STAR_PRIZE_REQ(RewardLevelKey);
    }

    /// <summary>
    /// Hands the reply status and reward level key to acn, which shows the result.
    /// </summary>
    void SongStarRewarResult(params object[] args)
    {
        int status = (int)args[0];
        byte RewardLevelKey = (byte)args[1];
        this.acn.SongStarRewarResult(status, RewardLevelKey);
    }

    void RefreshMap(params object[] objs)
    {
        RoomData room = DataShortcut.M_RoomData;
        this.acn.RefreshMap(room.M_RoomMapID, room.MapIsRand);
    }

    void RefreshSongInfo(params object[] objs)
    {
        RoomData room = DataShortcut.M_RoomData;
        this.acn.RefreshSongWidget(room.M_SongName, room.M_SongRandType);
    }

    /// <summary>
    /// Mode change drives the team view (only in battle), the revert panel (hidden in heartbeat),
    /// and the revert-mode request (sent except in heartbeat and chat, where the revert icons are
    /// hidden instead), then redraws the mode widget.
    /// </summary>
    protected virtual void RefreshMode(params object[] objs)
    {
        RoomData room = DataShortcut.M_RoomData;
        this.SwitchTeam(room.M_DanceMode == DANCE_MODE.DANCEMODE_BATTLE);
        this.RefreshRevertDiffInfo(!(room.M_DanceMode == DANCE_MODE.DANCEMODE_HEARTBEAT));
        if (room.M_DanceMode != DANCE_MODE.DANCEMODE_HEARTBEAT && room.M_DanceMode != DANCE_MODE.DANCEMODE_CHAT)
        {
            SendIntoRevertModeMessage();
        }
        else
        { 
            this.acn.RefreshRevertIconState(false);
        }
        this.acn.RefreshModeWidget(room.M_DanceMode);
    }

    //玩家模式切换
    void RoomRemovePlayer(params object[] args)
    {
        byte slot = (byte)args[0];
        this.SlotEvent(slot, SLOT_EVENT.SLOT_BAN);
    }
    void RefreshSlotClose(params object[] args)
    {
        byte slot = (byte)args[0];
        this.SlotEvent(slot, SLOT_EVENT.SLOT_CLOSE);
    }
    void RefreshSlotOpen(params object[] args)
    {
        byte slot = (byte)args[0];
        this.SlotEvent(slot, SLOT_EVENT.SLOT_OPEN);
    }
    /// <summary>
    /// Only failures are shown; a code of 0 produces no prompt.
    /// </summary>
    void OnSlotCtrlAck(params object[] args)
    {
        int code = (int)args[0];
        if(code != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(code), -250f);
        }
    }

    /// <summary>
    /// Only the room master sends the slot control request; anyone else gets a prompt and nothing
    /// is sent.
    /// </summary>
    void SlotEvent(byte slot, SLOT_EVENT slotEvent)
    {
        RoomData room = DataShortcut.M_RoomData;
        if (room.SelfIsRoomMaster())
        {
            SendCtrlSlotReq(slot, slotEvent);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_234, -250f);
        }
    }


    //刷新座位，玩家关闭，打开，踢出，进入操作
    void RefreshSlotChange(params object[] args)
    {
        byte slot = (byte)args[0];
        SLOT_STATE state = (SLOT_STATE)(int)args[1];
        if (slot < 4)
        {
            this.acn.RefreshSlotState(slot, state);
        }
    }

    //刷新被踢
    protected void RefreshKickOut(params object[] args)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.ROOM_CLEAR_DATA, State.StateRoom);
        this.acn.RefreshBeBaned();
    }

    /// <summary>
    /// Two slots from the server: both below 4 is a seat swap, which moves the role groups,
    /// refreshes both slots and updates chat bubbles. Only slot1 seated means that player left, and
    /// the leave event is raised again for RemoveRole. Otherwise slot2 got a user and the user info
    /// event is raised so UpdateRole draws it.
    /// </summary>
    void UserChange(params object[] args)
    {
        byte slot1 = (byte)args[0];
        byte slot2 = (byte)args[1];
        RoomData room = DataShortcut.M_RoomData;
        if (slot1 < 4 && slot2 < 4)
        {
            UserDetail myDetail = room.GetUserDetailBySlot(slot1);
            UserDetail targetDetail = room.GetUserDetailBySlot(slot2);
            this.acn.ChangeRoleGroup(slot1, slot2);
            RefreshRevertState(slot1);
            RefreshRevertState(slot2);
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.ROOM_UPDATE_CHAT_BUBBLE, slot1, myDetail, slot2, targetDetail); 
            
            
        }
        else if (slot1 < 4)
        {
            UserDetail leaveDetail = room.GetUserDetailBySlot(slot1);
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.ROOM_USER_LEAVE, slot1, leaveDetail);
        }
        else
        {
            UserDetail userDetail = room.GetUserDetailBySlot(slot2);
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, slot2, userDetail);
        }
    }

    /// <summary>
    /// The reward button is shown only for a positive result, which is passed on to it.
    /// </summary>
    void OnOneYearRewardOpen(params object[] args)
    {
        int result = (int)args[0];
        if (result > 0)
        {
            this.acn.ShowOneYearButton(result);
        }
    }

    /// <summary>
    /// An empty content string shows no prompt. The button is closed in all cases and reopened only
    /// when the result is positive.
    /// </summary>
    void OnGetOneYearReward(params object[] args)
    {
        string content = (string)args[0];
        int result = (int)args[1];
        if(content.Length > 0)
        {
            PromptDlg.getInstance.initSimple(content, -250f);
        }
        this.acn.ShowOneYearButtonClose();
        if(result > 0)
        {
            this.acn.ShowOneYearButton(result);
        }
    }
    
    void OnOneYearRewardClicked(params object[] args)
    {
        RoomMessage.RM_ONEYEAR_GET_REWARD_REQ();
    }

    protected void OnOneYearReward(params object[] args)
    {
        RoomMessage.RM_ONEYEAR_REWARD_REQ();
    }

    /// <summary>
    /// Formats the watch label from the current watcher count and the collection's limit, and
    /// refreshes the open watch list if there is one.
    /// </summary>
    void RefreshWacthData(params object[] args)
    {
        int num = Singleton<WacthDataCollection>.instance.WacthCount();
        int limit = Singleton<WacthDataCollection>.instance.count;
        string str = string.Format(UserMgr.getInstance.languageReader[LanguageKey.ROOM_WATCH_COUNT], num, limit);
        this.acn.RefreshLookOnLabel(str);

        if (m_RoomWacthView != null)
        {
            m_RoomWacthView.RefreshLookData();
        }
    }

    /// <summary>
    /// Only registered while the watch list is open. An open slot is closed, a closed slot opened,
    /// and a slot with a user forwards the click to the watch view; other states do nothing.
    /// </summary>
    void OnClickWacthSlot(params object[] args)
    {
        byte SLOT_IDX = (byte)args[0];
        RoomData room = DataShortcut.M_RoomData;
        SLOT_STATE state = room.GetRoomSlotState(SLOT_IDX);
        switch (state)
        {
            case SLOT_STATE.SLOT_OPEN:
                {
                    RefreshSlotClose(SLOT_IDX);
                }
                break;
            case SLOT_STATE.SLOT_USER:
                {
                    this.m_RoomWacthView.OnClickWacthPlayer();
                }
                break;
            case SLOT_STATE.SLOT_CLOSE:
                {
                    RefreshSlotOpen(SLOT_IDX);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// args[0] is the list view; the two watch click handlers are added here and removed in
    /// WacthViewClose.
    /// </summary>
    void WacthViewOpen(params object[] args)
    {
        this.m_RoomWacthView = (RoomLookOnListView)args[0];
        Singleton<GameEventControl>.instance.AddEventHandler(GameEvent.ROOM_CLICK_WACTH_SLOT,  OnClickWacthSlot);
        Singleton<GameEventControl>.instance.AddEventHandler(GameEvent.ROOM_CLICK_WACTH_IN_OUT, OnClickWacth);
    }

    /// <summary>
    /// Does nothing when no watch view is stored, so Reset can call it at any time.
    /// </summary>
    void WacthViewClose(params object[] args)
    {
        if (this.m_RoomWacthView != null)
        {
            Singleton<GameEventControl>.instance.RemoveEventHandler(GameEvent.ROOM_CLICK_WACTH_SLOT, OnClickWacthSlot);
            Singleton<GameEventControl>.instance.RemoveEventHandler(GameEvent.ROOM_CLICK_WACTH_IN_OUT, OnClickWacth);
            this.m_RoomWacthView = null;
        }
    }
    
    /// <summary>
    /// Empty here; a subclass decides what the watch in/out click does.
    /// </summary>
    protected virtual void OnClickWacth(params object[] objs)
    { }


    //获取点击玩家详细信息
    void OnClickPlayerModel(params object[] args)
    {
        RoleGroup roleGroup = (RoleGroup)args[0];
        RoomData room = DataShortcut.M_RoomData;
        string nickName = roleGroup.GetMainRoleNickName();
        int gscode = roleGroup.GetMainRoleGSCode();
        int slot = room.GetSlotByNickName(nickName, gscode);
        room.SetSlotSelected(slot);
        if (room.IsSelfSlot(slot))
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, DataShortcut.GetMyDatail().M_NickName, gscode);
            this.acn.SelfDetailOpen();
        }
        else
        {
            m_ClickPlayerSlot = slot;
            List<string> nickNames = new List<string>();
            string curNickName = room.GetNickName(m_ClickPlayerSlot);
            nickNames.Add(curNickName);
            UserDetailTaskData info = new UserDetailTaskData();
            info.SetInfo(gscode, curNickName, this, false);
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, info);
        }
    }
    void OnUserDetailAck(params object[] objs)
    {
        List<string> nickNames = (List<string>)objs[0];
        object target = this;
        // Replies aimed at another requester are dropped by reference comparison, as are replies
        // with no names.
        if (objs[1] != target || nickNames.Count == 0)
        {
            return;
        }
        // Without a third argument the reply counts as user-selected data. When the third argument
        // is false, the first name has the form "code_name" and is split at the first underscore
        // only, so "12_ab_c" gives code 12 and name "ab_c".
        bool isUserSelectedData = objs.Length > 2? (bool)objs[2]: true;
        this.acn.RefreshPlayerMenu(m_ClickPlayerSlot);
        int selfGSCode = Singleton<ServerManager>.instance.M_MyGSCode;
        string nickName = string.Empty;
        if (!isUserSelectedData)
        {
            string[] keys = nickNames[0].Split(new char[] { '_' }, 2);
            selfGSCode = int.Parse(keys[0]);
            nickName = keys[1];
        }
        // User-selected data is looked up by name; otherwise it is looked up by the parsed GS code
        // and name. The menu shows add or delete friend from isFriend, and the stored slot is then
        // cleared.
        UserDetail detail = isUserSelectedData ? DataShortcut.M_UserData.GetUserDetail(nickNames[0]) : DataShortcut.M_GSUserData.GetUserDetail(selfGSCode, nickName);
        int memberId = detail.M_MemberID;
        bool isFriend = detail.isFriend == 1;
        if (!isFriend)
        {
            this.acn.RefreshMenuWidget(PlayerMenuState.AddFriend);
        }
        else
        {
            this.acn.RefreshMenuWidget(PlayerMenuState.DeleteFriend);
        }
        this.acn.SetMenuUserIndex(memberId, selfGSCode);
        m_ClickPlayerSlot = -1;
    }


    //家族相关操作
    void OnAcceptInviteClick(params object[] args)
    {
        int groupId = (int)args[0];

        FamilyMessage.FAMILY_ACCEPT_INVITE_REQ(groupId);
    }

    void OnPopupInvite(params object[] args)
    {
        acn.PopupInvite();
    }

    //一起骑
    void OnTogetherRideClick(params object[] objs)
    {
        byte targetSlot = (byte)objs[0];
        RoomData room = DataShortcut.M_RoomData;
        int mySlot = room.GetMySlot();
        
        if(mySlot < 4)
        {
            if (!room.IsHaveUserBySlot(targetSlot))
            {
                PromptDlg.getInstance.initSimple(LanguageKey.TOGETHER_RIDE_NO_USER, -250f);
                return;
            }

            UserDetail userDetail = room.GetUserDetailBySlot(mySlot);

            if (userDetail.GetAvatarInfo().HasHost())
            {
                if(room.IsRideState(targetSlot) || room.SelfIsRideState())
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["E_ROOM_TOGETHER_ALEADY_TOGETHER"], -250f);
                    return;
                }
                int hostItemCode = userDetail.GetAvatarInfo().GetHostItemCode();
                if (!DataShortcut.M_RideCompositeData.ContainRideLicense(hostItemCode))
                {
                    Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.RIDECOMPOSITE_POPUP_CLICK, hostItemCode);
                    return;
                }
                RoomMessage.OnRmTogetherRideReq(targetSlot);
            }
            else
            {
                PromptDlg.getInstance.initSimple(LanguageKey.TOGETHER_RIDE_NEED_EQUIP, -250f);
            }
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.TOGETHER_RIDE_WATCH, -250f);
        }
    }

    void OnShowRideCompositedDlg(params object[] objs)
    {
        acn.ShowRideCompositedDlg();
    }

    /// <summary>
    /// OK callback of the waiting dialog from OnTogetherRideAck; pressing it withdraws our
    /// invitation.
    /// </summary>
    private void OnInviteCallBackClick()
    {
        RoomMessage.OnRmTogetherRideCancelInviteReq();
    }

    /// <summary>
    /// On success the inviter sees a dialog naming the target, whose only button cancels the
    /// invite; any other result shows the error text.
    /// </summary>
    void OnTogetherRideAck(params object[] objs)
    {
        int result = (int)objs[0];
        byte slot = (byte)objs[1];

        if (result == 0)
        {
            string message = string.Format(UserMgr.getInstance.languageReader[LanguageKey.TOGETHER_RIDE_INVITE], DataShortcut.M_RoomData.GetNickName(slot));
            string confirmStr = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_156];
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
                UserMgr.getInstance.languageReader["TOGETHER_RIDE_APPLY_CONTENT"], 
                message, 
                NoticeDlgState.STATE_OK_ONLY, 
                OnInviteCallBackClick, false, confirmStr);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }        
    }
    
    /// <summary>
    /// Shows a pending invitation only when the room holds an inviter. The inviter slot goes to the
    /// dialog as a string and comes back to the accept or cancel callback, and the stored inviter
    /// is reset so the same invitation is not shown twice.
    /// </summary>
    void OnTogetherRideNtf(params object[] objs)
    {
        RoomData room = DataShortcut.M_RoomData;
      
        if (room.HasRideInviter())
        {
            byte slot = room.M_RideInviterSlot;
            string message = string.Format(UserMgr.getInstance.languageReader[LanguageKey.TOGETHER_RIDE_APPLY], room.GetNickName(slot));
      
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
                UserMgr.getInstance.languageReader["TOGETHER_RIDE_APPLY_CONTENT"],
                message,
                OnAcceptCallBackClick,
                OnCancelCallBackClick,
                false, slot.ToString());
            room.ResetRideInviterSlot();
        }
    }

    /// <summary>
    /// Parses the slot handed to the dialog and accepts; OnCancelCallBackClick does the same but
    /// declines.
    /// </summary>
    private void OnAcceptCallBackClick(string what)
    {
        byte slot = byte.Parse(what);
        RoomMessage.OnRmTogetherRideAcceptReq(slot, true);
    }

    private void OnCancelCallBackClick(string what)
    {
        byte slot = byte.Parse(what);
        RoomMessage.OnRmTogetherRideAcceptReq(slot, false);
    }

    //处理来自其他被邀请方的接受和拒绝信息
    void OnTogetherRideAcceptAck(params object[] objs)
    {
        int result = (int)objs[0];
        byte flag = (byte)objs[1];
        if (result == 0)
        {
            if (flag == 0)
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["TOGETHER_RIDE_OTHER_REFUSE"], -250f);
            }
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_CLOSE_CLICK);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    void OnTogetherRideCancelInviteAck(params object[] objs)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_CLOSE_CLICK);
    }

    //处理来自自己要求取消一次骑
    void OnTogetherRideCancelClick(params object[] objs)
    {
        string message = UserMgr.getInstance.languageReader[LanguageKey.TOGETHER_RIDE_CANCEL];
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
            string.Empty,
            message,
            OnCancelConfirmClick,
            null,
            false);
    }

    private void OnCancelConfirmClick()
    {
        RoomMessage.OnRmTogetherRideCancelReq();
    }

    /// <summary>
    /// Shows the text for the reply code whatever it is, including success.
    /// </summary>
    void OnTogetherRideCancelAck(params object[] objs)
    {
        int result = (int)objs[0];
        PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
    }

    void OnTogetherRideOtherCancel(params object[] objs)
    {
        PromptDlg.getInstance.initSimple(LanguageKey.TOGETHER_RIDE_OTHER_CANCEL, -250f);
    }

    /// <summary>
    /// objs carry user slot, target slot, item code and effect item code, all as ints.
    /// </summary>
    void OnChangeModelBroadCastAck(params object[] objs)
    {
        int userSlot = (int)objs[0];
        int targetSlot = (int)objs[1];
        int itemCode = (int)objs[2];
        int effectItemCode = (int)objs[3];
        PlayChangeModelEffect(userSlot, targetSlot, itemCode, effectItemCode);
    }

    /// <summary>
    /// The room effect is loaded only when the effect item has a RoomEffect entry. When the target
    /// is not us, "_00" plus the 1-based slot is added, so target slot 1 loads "&lt;param&gt;_002".
    /// The load arguments come back in objs to OnChangeModelEffectLoadFinish. A SoundEffect entry
    /// plays separately, with "_Self" added when we are the target.
    /// </summary>
    private void PlayChangeModelEffect(int userSlot, int targetSlot, int itemCode, int effectItemCode)
    {
        DirectInfo directInfo = Singleton<DirectModel>.instance.GetDirectInfoByType(effectItemCode, DirectModel.DirectType.RoomEffect);
        if(directInfo != null)
        {
            string effName = directInfo.param;
            if (!DataShortcut.M_RoomData.IsSelfSlot(targetSlot))
            {
                effName += "_00" + (targetSlot + 1);
            }
            // The asset folder is set before every load because the manager is shared.
            Singleton<AssetManager<GameObject>>.instance.folder = "Data";
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, m_ChangeModelEffectPath + effName, effName, OnChangeModelEffectLoadFinish, userSlot, targetSlot, itemCode, effectItemCode, effName);
            // Recorded at load start so Reset can unload it even if the timers never run.
            m_ChangeModeEffects.Add(effName);
        }

        directInfo = Singleton<DirectModel>.instance.GetDirectInfoByType(effectItemCode, DirectModel.DirectType.SoundEffect);
        if(directInfo != null)
        {
            m_SoundName = directInfo.param;
            if (DataShortcut.M_RoomData.IsSelfSlot(targetSlot))
            {
                m_SoundName += "_Self";
            }
            SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play(m_SoundName, "SoundEffect/ChangeModelSound");
        }
    }

    /// <summary>
    /// Instantiates the loaded effect and reads two delays in seconds from param2 ("show;remove").
    /// Both coroutines run on acn: one refreshes the target's model and shows a tip after the first
    /// delay, the other destroys and unloads the effect after the second.
    /// </summary>
    private void OnChangeModelEffectLoadFinish(GameObject asset, params object[] objs)
    {
        GameObject obj = GameObject.Instantiate(asset);
        Debug.LogWarning(obj.name);
        int userSlot = (int)objs[0];
        int targetSlot = (int)objs[1];
        int itemCode = (int)objs[2];
        int effectItemCode = (int)objs[3];
        string effectName = (string)objs[4];
        
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[effectItemCode];
        DirectInfo directInfo = Singleton<DirectModel>.instance.GetDirectInfoByType(effectItemCode, DirectModel.DirectType.RoomEffect);
        if(directInfo != null)
        {
            float waitToShow = float.Parse(directInfo.param2.Split(';')[0]);
            float waitToRemove = float.Parse(directInfo.param2.Split(';')[1]);
            acn.SetChangeModelEffect(obj);
            Debug.LogWarning(obj.name);
            acn.StartCoroutine(WaitToChangeModel(waitToShow, userSlot, targetSlot, itemInfo.itemName));
            acn.StartCoroutine(WaitToUnloadEffect(waitToRemove, effectName, obj));
        }
    }

    /// <summary>
    /// After the delay the user info event is raised for the target so its new model is drawn, then
    /// a notice names the user, the target and the item.
    /// </summary>
    IEnumerator WaitToChangeModel(float duration, int userSlot, int targetSlot, string itemName)
    {
        yield return new WaitForSeconds(duration);
        RoomData roomData = DataShortcut.M_RoomData;
        UserDetail detail = roomData.GetUserDetailBySlot(targetSlot);
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, (byte)targetSlot, detail);
        string popupContent = string.Format(UserMgr.getInstance.languageReader["CHANGE_MODEL_TIP3"], roomData.GetUserDetailBySlot(userSlot).M_NickName,
                                                                                                        roomData.GetUserDetailBySlot(targetSlot).M_NickName,
                                                                                                        itemName);
        PromptDlg.getInstance.initSimple(popupContent, "Notice");
    }

    /// <summary>
    /// Destroys the instance, unloads with the same path, name and callback as the load, drops the
    /// name from the tracking list and clears the sound name.
    /// </summary>
    IEnumerator WaitToUnloadEffect(float duration, string effectName, GameObject obj)
    {
        yield return new WaitForSeconds(duration);
        GameObject.DestroyImmediate(obj);
        Singleton<AssetManager<GameObject>>.instance.Unload(m_ChangeModelEffectPath + effectName, effectName, OnChangeModelEffectLoadFinish);
        m_ChangeModeEffects.Remove(effectName);
        m_SoundName = string.Empty;
        yield return 0;
    }
    #region Broadcast
    /// <summary>
    /// Broadcast gift from any sender; it is queued and PlayEffect starts it at once only if
    /// nothing is playing.
    /// </summary>
    void OnSendPresentBroadcast(params object[] objs)
    {
        byte sendSlot = (byte)objs[0];
        byte tagetSlot = (byte)objs[1];
        int itemCode = (int)objs[2];
        effectQue.Enqueue(new GiftEffectInfo(sendSlot, tagetSlot, itemCode));
        PlayEffect();
    }
    #endregion

    #region Self
    /// <summary>
    /// Our own send: only on success is it queued, with our slot as sender.
    /// </summary>
    void OnSendPresentAck(params object[] objs)
    {
        int ack = (int)objs[0];
        byte tagetSlot = (byte)objs[1];
        int itemCode = (int)objs[2];

        if (ack == (int)e_ErrorCode.ERROR_SUCCESS)
        {
            RoomData rData = DataShortcut.M_RoomData;
            effectQue.Enqueue(new GiftEffectInfo((byte)rData.GetMySlot(), tagetSlot, itemCode));
            PlayEffect();
        }     
    }
    #endregion


    #region Common
    /// <summary>
    /// Handler of SEND_PRESENT_EFFECT_OVER and also called directly when an item has no effect; it
    /// frees the gate and starts the next queued gift.
    /// </summary>
    void PlayEffectOver(params object[] objs)
    {
        effectStatus = EffectStatus.NoPlay;
        PlayEffect();
    }

    /// <summary>
    /// Starts at most one gift, and only when none is playing. Status is set to Playing before
    /// dequeuing, so a nested call from PlayEffectOver cannot start a second one.
    /// </summary>
    void PlayEffect()
    {
        if (effectStatus == EffectStatus.NoPlay && effectQue.Count > 0)
        {
            effectStatus = EffectStatus.Playing;
            GiftEffectInfo effectInfo = effectQue.Dequeue();
            PlayEffect(effectInfo.sendSlot, effectInfo.tagetSlot, effectInfo.itemCode);
        }
    }

    /// <summary>
    /// If no room-effect entry exists for the item, nothing plays and the next queued gift is
    /// started through PlayEffectOver.
    /// </summary>
    void PlayEffect(byte sendSlot, byte targetSlot, int itemCode)
    {
        //播放特效
        DirectInfo info = Singleton<DirectModel>.instance.GetDirectInfoByType(itemCode, DirectModel.DirectType.RoomEffect);
        if (info != null)
        {
            string param = info.param;
            int repliedByName = 0;
            // param2 reads as "flag;duration": the flag counts as replied by name only when it
            // parses as 1, so "1;3.5" gives true and 3.5 seconds, while a flag that is not a
            // number gives false.
            string[] param2Array = info.param2.Split(';');
            bool ret = int.TryParse(param2Array[0], out repliedByName);
            bool isRepliedByName = ret && repliedByName == 1;
            float duration = float.Parse(param2Array[1]);
            acn.PlayEffect(sendSlot, targetSlot, itemCode, param, isRepliedByName, duration);
        }
        else
        {
            PlayEffectOver();
        }
    }
    #endregion
    #region 换座位

    /// <summary>
    /// args are the target slot and a show flag, sent straight to the change-slot request;
    /// subclasses can override.
    /// </summary>
    protected virtual void OnChangeSlotClick(params object[] objs)
    {
        byte targetSlot = (byte)objs[0];
        bool show = (bool)objs[1];
        RoomMessage.OnRmChangeSlotReq(targetSlot, show);
    }

    /// <summary>
    /// On failure the error text is shown.
    /// </summary>
    void OnChangeSlotAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == (int)e_ErrorCode.ERROR_SUCCESS)
        {
            RoomData myRoomData = DataShortcut.M_RoomData;

            byte flag = (byte)objs[1];
            // flag 0 means the swap needs no confirmation dialog. Otherwise the target gets a
            // confirm/cancel dialog and the requester gets an OK-only dialog. Other players see
            // nothing.
            if (flag != 0)
            {
                // For flag != 0, objs[2] is the requesting slot and objs[3] the target slot,
                // compared with our slot to choose which dialog appears.
                byte srcSlot = (byte)objs[2];
                byte targetSlot = (byte)objs[3];
                int mySlot = myRoomData.GetMySlot();
                
                if (mySlot == targetSlot)
                {//目标玩家：确认  取消
                    string srcName = myRoomData.GetNickName(srcSlot);
                    string titleMessage = string.Format(UserMgr.getInstance.languageReader[LanguageKey.ROOM_CHANGE_SRC_SLOT], srcName);
                    string title = UserMgr.getInstance.languageReader[LanguageKey.ROOM_CHANGE_SLOT_TITLE_NOTICE];
                    SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(title, titleMessage, ToSlotConfirmCallClick, ToSlotCancelCallClick, false);
                }
                else if (mySlot == srcSlot)
                {//请求玩家：取消 
                    string targetName = myRoomData.GetNickName(targetSlot);
                    string titleMessage = string.Format(UserMgr.getInstance.languageReader[LanguageKey.ROOM_CHANGE_TO_SLOT], targetName);
                    string confirmStr = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_156];
                    string title = UserMgr.getInstance.languageReader[LanguageKey.ROOM_CHANGE_SLOT_TITLE_NOTICE];
                    SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(title, titleMessage, NoticeDlgState.STATE_OK_ONLY, SrcSlotCancelCallClick, false, confirmStr);
                }
            }
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    /// <summary>
    /// OK callback of the requester's dialog; withdraws the swap request.
    /// </summary>
    private void SrcSlotCancelCallClick()
    {
        RoomMessage.OnRmChangeSlotCancelReq();
    }

    /// <summary>
    /// Confirm and cancel callbacks of the target's dialog; they answer the swap with true or
    /// false.
    /// </summary>
    private void ToSlotConfirmCallClick()
    {
        RoomMessage.OnRmChangeSlotAcceptReq(true);
    }

    private void ToSlotCancelCallClick()
    {
        RoomMessage.OnRmChangeSlotAcceptReq(false);
    }

    /// <summary>
    /// Only the room master may hand over the master role; anyone else gets a prompt and nothing is
    /// sent.
    /// </summary>
    void OnChangeMasterClick(params object[] objs)
    {
        byte slot = (byte)objs[0];
        RoomData data = DataShortcut.M_RoomData;
        if (!data.SelfIsRoomMaster())
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.ROOM_MASTER_OPER], -250f);
            return;
        }

        SendChangeMasterReq(slot);
    }

    /// <summary>
    /// Success and failure both give a prompt, the failure one taken from MessageErrorHandler.
    /// </summary>
    void OnChangeMasterAck(params object[] objs)
    {
        int result = (int)objs[0];
        if(result == (int)e_ErrorCode.ERROR_SUCCESS)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.ROOM_MASTER_SUCCESS], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    /// <summary>
    /// On success a flag of 1 closes the open swap dialog; failures show the error text.
    /// </summary>
    void OnChangeSlotAcceptAck(params object[] objs)
    {
        int result = (int)objs[0];
        byte flag = (byte)objs[1];
        if(result == (int)e_ErrorCode.ERROR_SUCCESS)
        {
            if(flag == (byte)1)
            {
                Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_CLOSE_CLICK);
            }
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    /// <summary>
    /// After a swap both participants' dialogs are closed. In battle mode the source slot's lights
    /// are cleared with team -1 and the target slot's lights set from its stored team.
    /// </summary>
    void OnChangeSlotSuccessBRD(params object[] objs)
    {
        byte srcSlot = (byte)objs[0];
        byte targetSlot = (byte)objs[1];
        int mySlot = DataShortcut.M_RoomData.GetMySlot();
        if(mySlot == srcSlot || mySlot == targetSlot)
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_CLOSE_CLICK);
        }

        if(DataShortcut.M_RoomData.M_DanceMode == DANCE_MODE.DANCEMODE_BATTLE)
        {
            acn.SetTeamLights(srcSlot, -1);
            int targetTeam = DataShortcut.M_RoomData.GetTeam(targetSlot);
            acn.SetTeamLights(targetSlot, targetTeam);
        }
    }

    /// <summary>
    /// A cancelled swap closes the dialog for the two participants only; failures show the error
    /// text.
    /// </summary>
    void OnChangeSlotCancelAck(params object[] objs)
    {
        int result = (int)objs[0];
        byte srcSlot = (byte)objs[1];
        byte targetSlot = (byte)objs[2];
        if (result == (int)e_ErrorCode.ERROR_SUCCESS)
        {
            int mySlot = DataShortcut.M_RoomData.GetMySlot();
            if (mySlot == srcSlot || mySlot == targetSlot)
            {
                Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.NOTICEDLG_CLOSE_CLICK);
            }     
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    #endregion
    //通信接口

    protected virtual void SendStartGame()
    { }

    /// <summary>
    /// Send hooks: each is empty here, so without a subclass override the Select*, slot, master,
    /// revert and team requests built above go nowhere.
    /// </summary>
    protected virtual void SendSelectMusicMessage(int songID, byte randFlag)
    { }

    protected virtual void SendSelectMapMessage(int sceneID, byte randFlag)
    { }

    protected virtual void SendSelectModeMessage(byte mode)
    { }

    protected virtual void SendCtrlSlotReq(byte slot, SLOT_EVENT slotEvent)
    { }

    protected virtual void SendChangeMasterReq(byte slot)
    { }

    protected virtual void SendChangeRevertModeMessage(byte diff)
    { }

    protected virtual void SendIntoRevertModeMessage()
    { }

    protected virtual void SendChangeTeamMessage(int curTeam)
    { }

    /// <summary>
    /// Two-state gate used by PlayEffect and PlayEffectOver to keep gift effects strictly one after
    /// another.
    /// </summary>
    private enum EffectStatus
    {
        NoPlay,
        Playing
    }
}
