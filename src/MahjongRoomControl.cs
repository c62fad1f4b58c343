/*
 * Drives the mahjong room screen: it subscribes handlers to game events, reads and updates the
 * shared MahjongRoomData, sends room requests through MahjongRoomMsg and pushes the results into
 * MahjongRoomView. Most flows follow the same pattern: a click handler checks input and sends a
 * request, an ack handler shows an error string for a nonzero result, and a broadcast handler
 * redraws from room data. Starting a game takes two stages. StartGame clears m_IsInitProcessData
 * and starts StartAnimPlayFinish, which waits until ProcessInitDataEnd sets the flag before
 * restoring the camera and UI and raising MAHJONG_PROCESS_INITDATA_PLAY. A reconnect reaches the
 * same StartGame path through MAHJONG_RECONNECT.
 */
using UnityEngine;
using System.Collections;

public class MahjongRoomControl : BaseViewControl<MahjongRoomView>
{
    /// <summary>
    /// Typed access to the view held by the base class as acn; only OnInitView checks it for null,
    /// and every other handler uses it directly.
    /// </summary>
    MahjongRoomView m_View { get { return acn; } }
    /// <summary>
    /// Set by ProcessInitDataEnd and cleared by StartGame; StartAnimPlayFinish polls it to know
    /// when the process data has finished loading.
    /// </summary>
    private bool m_IsInitProcessData = false;

    private State m_NextState = State.StateInterActiveCommunity;

    public MahjongRoomControl()
        : base()
    {
    }

    protected override void OnInit()
    {
    }

    /// <summary>
    /// Some events share one handler: MAHJONG_PROCESS_START and MAHJONG_RECONNECT both run
    /// StartGame, and BACKPACK_AVATAR_CHANGE and WARDROBE_SUIT_USE_ACK both run OnChangeSelfAvatar.
    /// Handlers unpack objs by position with direct casts, so each event must be raised with
    /// arguments of exactly the expected boxed types.
    /// </summary>
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MAHJONGROOM_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MAHJONGROOM_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MAHJONGROOM_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.MAHJONGROOM_ENTER_ROOM_ACK, new EventHandler(OnBroadEnterRoomAck));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_BROAD_LEAVE_ROOM_ACK, new EventHandler(OnBroadLeaveRoomAck));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_READY_CLICK, new EventHandler(OnReadyClick));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_READY_ACK, new EventHandler(OnReadyAck));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_BROAD_READY_ACK, new EventHandler(OnBroadReadyAck));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_MODIFY_ROOM_SCROE_CLICK, new EventHandler(OnModifyRoomScoreClick));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_MODIFY_ROOM_SCROE_ACK, new EventHandler(OnModifyRoomScoreAck));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_BROAD_MODIFY_ROOM_SCROE_ACK, new EventHandler(OnBroadModifyRoomScoreAck));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_REMOVE_MEMBER_CLICK, new EventHandler(OnRemoveMemberClick));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_REMOVE_MEMBER_ACK, new EventHandler(OnRemoveMemberAck));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_CHANGE_MASTER_CLICK, new EventHandler(OnChangeMasterClick));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_CHANGE_MASTER_ACK, new EventHandler(OnChangeMasterAck));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_CHANGE_MASTER_BRD, new EventHandler(OnChangeMasterBrd));
        AddSingleViewEvent(GameEvent.MJGAMEOVERCAL_VIEW_SHOW, new EventHandler(onShowGameOver));
        //观战打开玩家详情面板
        AddSingleViewEvent(GameEvent.MAHJONGUSERDETAIL_PANEL_SHOW, new EventHandler(ShowMahjongUserDetail));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_AVATAR_MENU_CLICK, new EventHandler(OnAvatarMenuClick));
        AddSingleViewEvent(GameEvent.MAHJONG_PROCESS_START, new EventHandler(StartGame));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_REFRESH_LAST_PAI_COUNT, new EventHandler(RefreshLastPaiCount));
        AddSingleViewEvent(GameEvent.MAHJONG_PROCESS_INITDATA_END, new EventHandler(ProcessInitDataEnd));
        AddSingleViewEvent(GameEvent.MAHJONGPLAYER_PLAYCARD, new EventHandler(PlayCard));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_CARD_TINGPAI, new EventHandler(ShowTingPai));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_VIEW_RESET, new EventHandler(ViewReset));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_TRUSTEESHIP_CLICK, new EventHandler(OnTrusteeshipClick));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_TRUSTEESHIP_BROAD, new EventHandler(OnTrusteeshipBroad));
        AddSingleViewEvent(GameEvent.MAHJONGROOM_OPEN_PAYING, new EventHandler(OpenPayingPopup));
        AddSingleViewEvent(GameEvent.MAHJONG_GAMEOVER, new EventHandler(GameOver));
        AddSingleViewEvent(GameEvent.MAHJONG_HU_BROAD, new EventHandler(OnHuBroad));
        //用户商店
        AddSingleViewEvent(GameEvent.MAHJONGROOM_SHOP_CLICK, new EventHandler(ClickShopPopup));
        //重连开始对局
        AddSingleViewEvent(GameEvent.MAHJONG_RECONNECT, new EventHandler(StartGame));

        AddSingleViewEvent(GameEvent.MAHJONGROOM_CHANGE_AVATAR_BROAD, new EventHandler(OnChangeAvatarBroad));//玩家广播换装信息
        AddSingleViewEvent(GameEvent.BACKPACK_AVATAR_CHANGE, new EventHandler(OnChangeSelfAvatar));//换装成功指令
        AddSingleViewEvent(GameEvent.WARDROBE_SUIT_USE_ACK, new EventHandler(OnChangeSelfAvatar));//套装穿戴

        AddSingleViewEvent(GameEvent.PLAYERINFO_POPUP_OPEN, new EventHandler(OnPlayerInfoPopup));
        AddSingleViewEvent(GameEvent.SOCIAL_OPEN_PRIVATE_DIALOG, new EventHandler(OnSocialInfoPopup));
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        // Without a view nothing is initialised and only an error is logged.
        if (m_View != null)
        {
            MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;

            m_View.RefreshRoomScore(roomData.GetRoomInfo());
            // ViewReset clears the started flag, so it has to run before the reconnect branch sets
            // that flag back to true.
            ViewReset();

            if (DataShortcut.M_MahjongData.IsReConnect())
            {
                // The reconnect flag is cleared first so that a later view init takes the normal
                // path instead of replaying the reconnect.
                DataShortcut.M_MahjongData.SetReConnect(false);
                roomData.SetIsStartGame(true);
                
                // The restart is deferred through a coroutine, so StartGame runs at the end of the
                // current frame rather than inside view initialisation.
                m_View.StartCoroutine(waitForEnd());
            }
            else
            {
                // On a normal entry the protocol filter event is raised with false; the reconnect
                // branch skips it.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_PLAYER_OPEN, false);
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MahjongRoom View Missing!");
        }
    }

    /// <summary>
    /// Waits for the end of the current frame, then raises MAHJONG_RECONNECT, which AddEvent routes
    /// to StartGame.
    /// </summary>
    IEnumerator waitForEnd()
    {
        yield return new WaitForEndOfFrame();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_RECONNECT);
    }

    /// <summary>
    /// Acts only when the broadcast state is 0: it turns the auto-play button off and clears this
    /// client's sub status to None. Any other state value is ignored.
    /// </summary>
    void OnHuBroad(params object[] objs)
    {
        int state = (int)objs[0];

        if (state == 0)
        {
            m_View.ChangeAutoPlayBtn(false);

            DataShortcut.M_MahjongRoomData.SetPlayerSubStatus(DataShortcut.M_MahjongRoomData.M_MySlot, (byte)MJPlayerSubStatus.None);
        }
    }

    /// <summary>
    /// At game over the view hides its tiles, and every player's sub status is reset to None in one
    /// call.
    /// </summary>
    void GameOver(params object[] objs)
    {
        m_View.HidePais();
        DataShortcut.M_MahjongRoomData.setAllPlayerSubStatus((byte)MJPlayerSubStatus.None);
    }

    /// <summary>
    /// Rebuilds the room from room data in this order: it marks the game as not started, restores
    /// the ready button text, clears the view, recreates the players and asks listeners to refresh
    /// the user display. The params signature lets OnInitView call it with no arguments.
    /// </summary>
    void ViewReset(params object[] objs)
    {
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        
        roomData.SetIsStartGame(false);
        m_View.RefreshReadyBtn(UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_READY_BTN]);

        m_View.ViewReset();
        
        m_View.RefreshMasterView(roomData.CheckSelfIsMaster());
        // InitUser calls back once for each slot it initialises; each callback builds that slot's
        // role info and creates its player model in the view.
        roomData.InitUser((slot) =>
        {
            m_View.CreatePlay(slot, roomData.CreateRoleInfoBySlot(slot));
        }); 
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);

        HideSceneLoad.ShowScene = true;
    }

    /// <summary>
    /// Handles one player entering, with objs[0] as a boxed byte slot. Only that slot is
    /// initialised and drawn, whereas ViewReset rebuilds every slot.
    /// </summary>
    void OnBroadEnterRoomAck(params object[] objs)
    {
        byte slot = (byte)objs[0];

        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        Singleton<LogManager>.instance.DebugLogError("OnBroadEnterRoomAck slot " + slot);
        roomData.InitUser(slot, (user) =>
        {
            m_View.CreatePlay(slot, user.CreateRoleInfo());
        });
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);

        HideSceneLoad.ShowScene = true;
    }

    void OnBroadLeaveRoomAck(params object[] objs)
    {
        byte slot = (byte)objs[0];
        m_View.RemovePlay(slot);

        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        // Master controls are shown only if this client is master and no game has started.
        m_View.RefreshMasterView(roomData.CheckSelfIsMaster() && !roomData.M_IsStartGame);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
    }

    /// <summary>
    /// objs carries the new score as a boxed int and a password string. A score that the room
    /// data's CheckScore rejects stops here with a prompt, and no request is sent.
    /// </summary>
    void OnModifyRoomScoreClick(params object[] objs)
    {
        int score = (int)objs[0];
        string pwd = (string)objs[1];

        if (!DataShortcut.M_MahjongRoomData.CheckScore(score))
        {
            PromptDlg.getInstance.initSimple(LanguageKey.MJ_ROOM_MODIFY_ROOM_SCROE_ERROR, -250f);
            return;
        }

        MahjongRoomMsg.OnModifyRoomScoreReq(score, pwd);
    }

    void OnModifyRoomScoreAck(params object[] objs)
    {
        int result = (int)objs[0];

        // Result 0 shows nothing here; the score is redrawn only in OnBroadModifyRoomScoreAck.
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    void OnBroadModifyRoomScoreAck(params object[] objs)
    {
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        m_View.RefreshRoomScore(roomData.GetRoomInfo());

        // After a score change, a ready player sends the ready request again with flag 0. This is
        // the same value OnReadyClick sends to cancel readiness.
        if (roomData.M_MyReady)
        {
            MahjongRoomMsg.OnRoomReadyReq(roomData.M_ServerId, roomData.M_RoomId, roomData.M_MyUid, 0);
        }
    }

    /// <summary>
    /// Checks coins against the channel limits before toggling readiness. Example: minCoin 1000 and
    /// myCoin 500 take the first branch. With receiveNum 2, receiveTimes 3, welfareCount 2000 and
    /// welfareFloor 800, none of the three conditions holds, so the welfare popup opens. A
    /// welfareFloor of 300 would open the coin popup instead.
    /// </summary>
    void OnReadyClick(params object[] objs)
    {
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        MahjongChannelInfo channelInfo = Singleton<MahjongChannelModle>.instance[roomData.M_ChannelId];
        int myCoin = DataShortcut.GetMyDetail().M_RelaxationCoin;
        if (myCoin < channelInfo.minCoin)
        {
            var welfareFloor = Singleton<GlobalManager>.instance.M_WelfareFloor; //加载资金下限
            var maxRooms = roomData.GetRoomScore(); //桌面
            var receiveNum = DataShortcut.M_MahjongLobbyData.M_GetWelfareTimes; //钱赠次数
            var receiveTimes = Singleton<GlobalManager>.instance.M_WelfareTime; //领取次数
            var welfareCount = Singleton<GlobalManager>.instance.M_WelfareCount; //领取的下限
            // The coin popup is chosen when receiveNum has reached receiveTimes, when welfareCount
            // is below the channel minimum, or when the player's coins exceed welfareFloor;
            // otherwise the welfare popup is offered. OpenPayingPopup repeats this same test.
            if (receiveNum >= receiveTimes || welfareCount < channelInfo.minCoin || welfareFloor < myCoin)
            {
                m_View.OpenCoinPopup();
            }
            else
            {
                m_View.OpenWelfarePopup();
            }
            // The not-enough-coins prompt appears in both branches, and no ready request is sent.
            PromptDlg.getInstance.initSimple(LanguageKey.MJ_COIN_NOT_ENOUGH, -250f);
        }
        else if (channelInfo.maxCoin!=-1 && myCoin > channelInfo.maxCoin)
        {
            // A maxCoin of -1 turns off the upper limit. Above a real limit the player gets a
            // prompt and readiness is not requested.
            PromptDlg.getInstance.initSimple(LanguageKey.MJ_ROOM_SCORE_BEYOND, -250f);
        }
        else
        {
            // Sends 0 when already ready and 1 otherwise, so each click toggles readiness. The
            // button text changes only when OnBroadReadyAck arrives.
            MahjongRoomMsg.OnRoomReadyReq(roomData.M_ServerId, roomData.M_RoomId, roomData.M_MyUid, roomData.M_MyReady ? (byte)0 : (byte)1);
        }
    }

    void OnReadyAck(params object[] objs)
    {
        int result = (int)objs[0];

        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    void OnBroadReadyAck(params object[] objs)
    {
        byte playerSlot = (byte)objs[0];
        bool isReady = (bool)objs[1];

        // Only this client's own slot updates the button, which offers cancel while ready and
        // ready otherwise.
        if (DataShortcut.M_MahjongRoomData.IsSelf(playerSlot))
        {
            LanguageKey btnMsg = isReady ? LanguageKey.MJ_ROOM_CANCEL_READY_BTN : LanguageKey.MJ_ROOM_READY_BTN;
            string strBtnMsg = UserMgr.getInstance.languageReader[btnMsg];
            m_View.RefreshReadyBtn(strBtnMsg);
        }
    }

    /// <summary>
    /// Starts a round for both a fresh start and a reconnect. m_IsInitProcessData is cleared before
    /// the coroutine starts, so the coroutine waits for the next ProcessInitDataEnd rather than
    /// reading a flag left over from an earlier round.
    /// </summary>
    void StartGame(params object[] objs)
    {
        DataShortcut.M_MahjongRoomData.SetIsRecevicePlayerMsg(false);

        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_GAMESTART);
        m_IsInitProcessData = false;
        m_View.StartGame();

        // Walks slots A to D inclusive and reads each user's gender, so each of the four slots
        // must hold a room user when a game starts.
        for (byte slot = (byte)PlayerSlot.PLAYERSLOT_A; slot <= (byte)PlayerSlot.PLAYERSLOT_D; ++slot)
        {
            m_View.PlayMotion(slot, roomData.GetRoomUser(slot).M_UserDetail.M_Gender);
        }
        m_View.RefreshTicket(roomData.M_Ticket);
        m_View.StartCoroutine(StartAnimPlayFinish());
        // Master controls are shown only if this client is master and the room data does not mark
        // the game as started.
        m_View.RefreshMasterView(roomData.CheckSelfIsMaster() && !roomData.M_IsStartGame);
    }

    void ProcessInitDataEnd(params object[] objs)
    {
        m_IsInitProcessData = true;
    }

    void onShowGameOver(params object[] objs)
    {
        bool isWin = (bool)objs[0];
        m_View.showGameOver(isWin);
    }

    /// <summary>
    /// Polls the flag once a second, then waits two more seconds before restoring the camera and
    /// UI. Example: if ProcessInitDataEnd fires 0.4 s after the start, the poll sees it at 1 s and
    /// the play event is raised at about 3 s.
    /// </summary>
    IEnumerator StartAnimPlayFinish()
    {
        while (!m_IsInitProcessData)
        {
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(2f);


        m_View.RefreshStartGameCamera(false);
        m_View.ResetStartGameUI();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
        // Listeners receive MAHJONG_PROCESS_INITDATA_PLAY only after the camera and start UI have
        // been restored.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PROCESS_INITDATA_PLAY);
    }

    void PlayCard(params object[] objs)
    {
        MahjongData mahjongData = DataShortcut.M_MahjongData;
        // objs[0] arrives as a boxed int, and unboxing it straight to byte would throw, so it is
        // unboxed to int first and then narrowed.
        byte slot = (byte)(int)objs[0];
        MjPai pai = (MjPai)objs[1];

        int _playSlot = mahjongData.GetUserSlot(DataShortcut.M_MahjongRoomData.M_MySlot);
        // Shows the played tile's server number beside the slot that played it.
        m_View.ShowLastCardPai(slot, pai.M_ServerNum);
    }

    void ShowTingPai(params object[] objs)
    {
        bool isTingPai = (bool)objs[0];

        m_View.RefreshTingPaiState(isTingPai);
    }

    void OnAvatarMenuClick(params object[] objs)
    {
        // The clicked role group's main role index is used as the uid; a click on this client's
        // own avatar opens no menu.
        RoleGroup roleGroup = (RoleGroup)objs[0];

        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        uint uid = (uint)roleGroup.GetMainRoleUserIndex();

        if (!roomData.IsSelectSelf(uid))
        {
            m_View.OnMenuShow(roomData.GetSlotByUID(uid));
        }
    }

    void OnChangeMasterClick(params object[] objs)
    {
        byte slot = (byte)objs[0];

        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        // The request goes out only if the target slot is occupied, and it carries the current
        // master slot together with the target.
        if (roomData.ContainsUser(slot))
        {
            MahjongRoomMsg.OnChangeMasterReq(roomData.M_ServerId, roomData.M_RoomId, roomData.M_MasterSlot, slot);
        }
    }

    void OnChangeMasterAck(params object[] objs)
    {
        int result = (int)objs[0];

        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    void OnChangeMasterBrd(params object[] objs)
    {
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData; 
        // Recomputes the master controls with the same visibility rule used in StartGame and
        // OnBroadLeaveRoomAck.
        m_View.RefreshMasterView(roomData.CheckSelfIsMaster() && !roomData.M_IsStartGame);
    }

    void OnRemoveMemberClick(params object[] objs)
    {
        byte slot = (byte)objs[0];

        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        // Same guard as a master change: an empty slot sends nothing.
        if (roomData.ContainsUser(slot))
        {
            MahjongRoomMsg.OnRemoveMemberReq(roomData.M_ServerId, roomData.M_RoomId, roomData.M_MasterSlot, slot);
        }
    }

    void OnRemoveMemberAck(params object[] objs)
    {
        int result = (int)objs[0];
        // objs holds the result as a boxed int and the removed slot as a boxed byte.
        byte slot = (byte)objs[1];

        if (result == 0)
        {
            // If this client was the one removed, it is told so and sent back to the previous
            // scene instead of redrawing the room.
            if (slot == DataShortcut.M_MahjongRoomData.M_MySlot)
            {
                PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_233, -250f);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_SCENE);
            }
            else
            {
                m_View.RemovePlay(slot);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
            }
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    void RefreshLastPaiCount(params object[] objs)
    {
        // The count arrives as a boxed int and is passed to the view unchanged.
        int count = (int)objs[0];
        m_View.RefreshPaiCount(count);
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
    }

    private void ShowMahjongUserDetail(params object[] objs)
    {
        m_View.ShowMahjongUserDetail();
    }

    /// <summary>
    /// Runs for any slot's broadcast but acts only for this client's own slot. It applies the same
    /// welfare test as OnReadyClick: the defeat popup opens when any of the three conditions holds,
    /// and the welfare popup otherwise.
    /// </summary>
    void OpenPayingPopup(params object[] objs)
    {
        byte slot = (byte)objs[0];
        var welfareFloor = Singleton<GlobalManager>.instance.M_WelfareFloor; //加载资金下限
        var maxRooms = DataShortcut.M_MahjongRoomData.GetRoomScore(); //桌面
        var receiveNum = DataShortcut.M_MahjongLobbyData.M_GetWelfareTimes; //钱赠次数
        var receiveTimes = Singleton<GlobalManager>.instance.M_WelfareTime; //领取次数
        var welfareCount = Singleton<GlobalManager>.instance.M_WelfareCount; //领取的下限
        int channelMinCoin = Singleton<MahjongChannelModle>.instance[DataShortcut.M_MahjongRoomData.M_ChannelId].minCoin;//房间最低携带
        int myCoin = DataShortcut.GetMyDetail().M_RelaxationCoin;
        if (DataShortcut.M_MahjongRoomData.IsSelf(slot))
        {
            if (receiveNum >= receiveTimes || welfareCount < channelMinCoin || welfareFloor < myCoin)
            {
                // The defeat view is created through its event before the room view opens it.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGDEFEAT_VIEW_CREATE);
                m_View.OpenDefeatPopup();
            }
            else
            {
                m_View.OpenWelfarePopup();
            }
        }
    }

    void OnTrusteeshipClick(params object[] objs)
    {
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        MahjongRoomMsg.OnTrusTeeShipReq(roomData.M_ServerId, roomData.M_RoomId, roomData.M_MyUid);
    }

    /// <summary>
    /// Only this client's own trusteeship change updates the button, which shows as active exactly
    /// when the status is TrusteeShip. The peng operation panel is hidden at the same time.
    /// </summary>
    void OnTrusteeshipBroad(params object[] objs)
    {
        byte slot = (byte)objs[0];
        // The status comes as a boxed int, so it is unboxed to int before the enum cast.
        MJPlayerSubStatus status = (MJPlayerSubStatus)(int)objs[1];
        MahjongRoomData data = DataShortcut.M_MahjongRoomData;
        if (slot == data.M_MySlot)
        {
            m_View.RefreshTrusTeeShipStatus(status == MJPlayerSubStatus.TrusteeShip);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PENG_OPERATE_PARENT_HIDE);
        }
    }

    void ClickShopPopup(params object[] objs)
    {
        // The shop cannot be opened while this player is ready.
        if (DataShortcut.M_MahjongRoomData.M_MyReady)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.MJ_CANT_OPEN_SHOP, -250f);
            return;
        }
        m_View.OpenShopPopup();
    }

    /// <summary>
    /// Serves both the backpack avatar change and the wardrobe suit event, and redraws only this
    /// client's slot with a new AvatarInfo built from the stored one. Other players' changes go
    /// through OnChangeAvatarBroad.
    /// </summary>
    void OnChangeSelfAvatar(params object[] objs)
    {
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        byte selfSlot = roomData.M_MySlot;
        AvatarInfo selfAvatarInfo = new AvatarInfo(roomData.GetRoomUser(selfSlot).M_UserDetail.GetAvatarInfo());
        m_View.RefreshPlayer(selfSlot, selfAvatarInfo);
    }

    void OnChangeAvatarBroad(params object[] objs)
    {
        byte slot = (byte)objs[0];
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        m_View.RefreshPlayer(slot, roomData.GetRoomUser(slot).M_UserDetail.GetAvatarInfo());
    }

    void OnPlayerInfoPopup(params object[] objs)
    {
        m_View.OpenPlayerInfo();
    }


    void OnSocialInfoPopup(params object[] objs)
    {
        m_View.OpenSocialInfo();
    }
}
