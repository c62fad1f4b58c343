/*
 * Drives the lobby screen by binding lobby events to handlers. When the view opens, it clears the
 * cached room list and requests the room list, ladder state, the player's own details and
 * super-group match status. Server replies arrive as events that refresh the view held in acn.
 * Click events are checked locally (lock, title rules, energy) and then become a ROOM_GOTO event
 * carrying SceneEnterParams. Room data is read from DataShortcut.M_RoomListData, which the
 * RoomListMessage handlers fill and OnRoomListAck commits after each change.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class LobbyControl : BaseViewControl<StateLobbyView> {
    private StateLobby stateLobby;

    public LobbyControl()
    {}

    protected override void OnInit()
    {}

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LOBBY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.LOBBY_VIEW_CLOSE);
        // The StateLobby instance arrives through LOBBY_STATELOBBY_OPEN; the close handler leaves
        // the stored reference unchanged.
        AddCustomerEvent(GameEvent.LOBBY_STATELOBBY_OPEN, new EventHandler(InitStateLobby));
        AddCustomerEvent(GameEvent.LOBBY_STATELOBBY_CLOSE, new EventHandler(CloseStateLobby));
        AddSingleViewEvent(GameEvent.ROOM_CREATE_ROOM_ONLY_MENBER, new EventHandler(RefreshCreateRoomPanel));
        AddSingleViewEvent(GameEvent.LADDER_INTRO_MSG_STARTVIEW, new EventHandler(LadderStateHanle));
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, new EventHandler(OnUserDetailAck));
        // Backpack double-click, baby avatar change and wardrobe suit use acks share one handler,
        // which rebuilds the avatar on a zero result.
        AddSingleViewEvent(GameEvent.BACKPACK_DBLCLICK_ACK, new EventHandler(OnDBLClickAck));
        AddSingleViewEvent(GameEvent.BABY_AVATARCHANGE_ACK, new EventHandler(OnDBLClickAck));
        AddSingleViewEvent(GameEvent.WARDROBE_SUIT_USE_ACK, new EventHandler(OnDBLClickAck));
        AddSingleViewEvent(GameEvent.ROOM_INTO_BEFORE_ACK, new EventHandler(RoomIntoBefore));
        AddSingleViewEvent(GameEvent.LOBBY_ROOM_LIST_ACK, new EventHandler(OnRoomListAck));
        AddSingleViewEvent(GameEvent.LOBBY_ENTER_ROOM_CLICK, new EventHandler(OnEnterRoomClick));
        AddSingleViewEvent(GameEvent.LOBBY_CREATE_ROOM_CLICK, new EventHandler(OnCreateRoomClick));
        AddSingleViewEvent(GameEvent.LOBBY_QUICK_ENTER_CLICK, new EventHandler(OnQuickEnterClick));
        AddSingleViewEvent(GameEvent.LOBBY_SAODANG_CLICK, new EventHandler(OnSaoDangClick));
        AddSingleViewEvent(GameEvent.SUPERGROUP_MATCH_STATUS_ACK, new EventHandler(OnMatchStatusAck));
    }

    public override void Reset()
    {}

    protected override void OnInitView(params object[] objs)
    {
        // objs[0] must be the StateLobbyView, and every request below is sent only when it is
        // non-null.
        acn = (StateLobbyView)objs[0];
        if (acn != null) {
            // The room list is emptied before OnRoomAllInfoReq because AddRoomInfo skips room
            // numbers already present, so old entries would otherwise keep their stale data when
            // the full list comes back.
            DataShortcut.M_RoomListData.Clear();
            LadderMessage.LM_STARTVIEW_REQ();

            // Passing this as the task's sender lets OnUserDetailAck ignore detail replies that
            // other controls asked for.
            UserDetailTaskData taskData = new UserDetailTaskData();
            taskData.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, DataShortcut.GetMyDatail().M_NickName, this, true);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, taskData);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_REFRESH);

            ChaseRoomData chaseRoomData = DataShortcut.M_ChaseRoomData;
            RoomListMessage.OnRoomAllInfoReq();
            GameCommonMessage.XG_GET_NOW_MB_REQ();

            SuperGroupMessage.SGGetMatchStatusReq();
        }
    }

    private void OnMatchStatusAck(params object[] objs)
    {
        // objs[0] is a result code: zero refreshes the super team ladder state, and anything else
        // becomes a localized error prompt.
        int ret = (int)objs[0];
        if (ret == 0)
        {
            acn.RefreshSuperTeamLadderActive(DataShortcut.M_SuperGroupData.IsMating());
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(ret), -250);
        }
    }

    private void InitStateLobby(params object[] objs)
    {
        stateLobby = (StateLobby)objs[0];
    }

    private void CloseStateLobby(params object[] objs)
    {}

    protected override void OnUpdate()
    {}

    private void OnUserDetailAck(params object[] objs)
    {
        // objs[0] holds the nicknames found and objs[1] the requester; the reply is handled only
        // when the requester is this same object (reference comparison) and at least one name came
        // back.
        List<string> foundNicks = (List<string>)objs[0];
        object sender = this;
        if (objs[1] != sender || foundNicks.Count == 0) {
            return;
        }

        // The player model is created only when the first returned nickname is the local player's
        // own.
        if (foundNicks[0] == DataShortcut.GetMyDatail().M_NickName) {
            acn.CreatePlayer();
        }
    }

    private void LadderStateHanle(params object[] objs)
    {
        if (acn != null) {
            LadderData ladderData = DataShortcut.M_LadderData;
            // The ladder button is enabled only while the current season has started, and only
            // then is the ladder GS state refreshed.
            if (ladderData.M_CurSeasonInfo.IsGameStart()) {
                acn.SetLadderBtnState(true);
                acn.RefreshLadderGSState(DataShortcut.M_UserData.HasLadderGSState());
            } else {
                acn.SetLadderBtnState(false);
            }
        }
    }

    private void OnDBLClickAck(params object[] objs)
    {
        int uRet = (int)objs[0];
        if (uRet == 0) {
            acn.ResetAvatar();
        }
    }

    private void RefreshCreateRoomPanel(params object[] objs)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
            string.Empty,
            UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_ROOMCREATEOK_ACK_TIP],
            acn.OpenPanelVip,
            null
        );
    }

    private void RoomIntoBefore(params object[] objs)
    {
        acn.OnRefreshPanelWaiting(false);
    }

    private void OnRoomListAck(params object[] objs)
    {
        // Commits the room list edits made by the RoomListMessage handlers, each of which raises
        // LOBBY_ROOM_LIST_ACK after changing the list.
        DataShortcut.M_RoomListData.AcceptChange();
        HideSceneLoad.ShowScene = true;
    }

    private int _index = 0;

    private void OnEnterRoomClick(params object[] objs) {
        // objs[0] is a position in the sorted room list, not a room number; the room number is
        // looked up from that position.
        int index = (int)objs[0];
        RoomInfo info = DataShortcut.M_RoomListData.GetRoomInfoByIndex(index);
        if (info.M_Lock == false) {
            SceneEnterParams param = new SceneEnterParams();
            param.EnterRoom(DataShortcut.M_RoomListData.GetRoomInfoByIndex(index).byRoomNum, string.Empty);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.ROOM_GOTO,
                State.StateRoom,
                param
            );
        } else {
            // A locked room is not entered directly: the password panel is shown with the room
            // number, and the list position is kept in _index.
            _index = index;

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BASEROOMPWD_SHOW_PANEL, (int)info.byRoomNum);
        }
    }

    private void OnCreateRoomClick(params object[] objs) {
        // objs[0] is the title, objs[1] the password and objs[2] the room type as an int, cast to
        // ROOM_TYPE.
        string roomTitle = objs[0].ToString();
        string pwd = objs[1].ToString();
        // A 13-character title passes and a 14-character one is refused with a prompt.
        if (roomTitle.Length > 13) {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_155, -250);
            return;
        }

        // Refuses any title containing a bracketed run of six hex digits, such as "[ff8800]" or
        // "My [ABC123] room", the form NGUI reads as a color tag in label text.
        if (Regex.IsMatch(roomTitle, @"\[[a-fA-F0-9]{6}\]")) {
            PromptDlg.getInstance.initSimple(LanguageKey.CREATE_ROOM_COLOR, -250);
            return;
        }

        SceneEnterParams param = new SceneEnterParams();
        param.CreateBaseRoom(roomTitle, pwd, (ROOM_TYPE)(int)objs[2]);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.ROOM_GOTO,
            State.StateRoom,
            param
        );
    }

    private enum RoomMode {
        ZiYou = 0,
        Tongbu = 1,
        XinDong = 2,
        DouWu = 3,
        JIXIAN = 4
    }

    /// <summary>
    /// Maps a quick-enter mode choice to the server's byMode value at index enterMode - 1: choices
    /// 1 to 5 give 0, 2, 1, 3, 4, so choice 3 matches byMode 1. Choice 0 means any mode and never
    /// indexes this table.
    /// </summary>
    private int[] m_RoomMode = new int[] {
        0, //房间模式 自由
        2, //房间模式 心动
        1, //房间模式 同步
        3, //房间模式 斗舞
        4  //房间模式 极限
   };

    private void OnQuickEnterClick(params object[] objs) {
        // Value used when no room qualifies; a byte room number can never equal 1000.
        int nQuickEnterRoomNum = 1000;
        // A roomNo of zero asks for an automatic pick; otherwise objs[2] names the room to enter
        // directly.
        int roomNo = (int)objs[0];

        if (roomNo == 0) {
            int enterMode = (int)objs[1];
            bool isNewPlayer = DataShortcut.M_UserData.isNewPlayer();
            bool haveSameRoom = false;
            int playCnt = -1;
            // Candidates are unlocked rooms with fewer than 4 players, in the chosen mode and with
            // byRoomState 1. Until a room whose new-room flag matches the user's new-player status
            // is found, the fullest candidate is kept. After one matches, only matching rooms with
            // strictly more players replace it. Example: A (flag differs, 3 players), B (matches,
            // 1), C (matches, 2), in that order, picks A, then B, then C; ties keep the earlier
            // room.
            DataShortcut.M_RoomListData.ForeachRoomInfo(rio => {
                if ((rio.M_Lock == false) && (rio.byPlayerCnt < 4)) {
                    if (enterMode == 0 || rio.byMode == m_RoomMode[enterMode - 1]) {
                        if (rio.byRoomState == 1) {
                                if (haveSameRoom) {
                                    if (rio.M_IsNewRoom == isNewPlayer && rio.byPlayerCnt > playCnt) {
                                        playCnt = rio.byPlayerCnt;
                                        nQuickEnterRoomNum = rio.byRoomNum;
                                    }
                                } else {
                                    if (rio.M_IsNewRoom == isNewPlayer) {
                                        haveSameRoom = true;
                                        playCnt = rio.byPlayerCnt;
                                        nQuickEnterRoomNum = rio.byRoomNum;
                                    } else {
                                        if (rio.byPlayerCnt > playCnt) {
                                            playCnt = rio.byPlayerCnt;
                                            nQuickEnterRoomNum = rio.byRoomNum;
                                        }
                                    }
                                }
                        }
                    }
                }
            });
        } else {
            nQuickEnterRoomNum = (int)objs[2];
        }

        SceneEnterParams param = new SceneEnterParams();
        param.EnterRoom(nQuickEnterRoomNum, string.Empty);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.ROOM_GOTO,
            State.StateRoom,
            param
        );

        Singleton<ClientSocket>.instance.SendMessage(700, 118, new object[]{2});
    }

    private void OnSaoDangClick(params object[] objs) {
        // The SaoDang popup opens only with at least 10 energy; at 9 or less a prompt is shown
        // instead.
        if (UserMgr.getInstance.byEnergy < 10) {
            PromptDlg.getInstance.initSimple(LanguageKey.ENERGY_NOT_ENOUGH_CAN_NOT_CLEAN, -250);
        } else {
            acn.OpenSaoDangPopup();
        }
    }
}
