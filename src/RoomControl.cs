/*
 * Connects the shared room controller to the room view and to the server's room messages. Opening
 * or closing the view follows the ROOM_VIEW_OPEN and ROOM_VIEW_CLOSE game events. When the view is
 * set up, it refreshes its state from room data and asks the rest of the interface to update. Each
 * Send override passes a base-class action to one RoomMessage request.
 */
using UnityEngine;

public class RoomControl : BaseRoomControl<RoomView> {
    /// <summary>
    /// This reads the base field acn, and OnInitView does nothing while it is null.
    /// </summary>
    RoomView roomView { get { return acn; } }
    public RoomControl() : base() {

    }

    protected override void AddEvent() {
        AddOpenViewEvent(GameEvent.ROOM_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ROOM_VIEW_CLOSE);

        // The open and close handlers are registered before the base class adds its own handlers.
        base.AddEvent();
    }

    protected override void OnInitView(params object[] objs) {
        if (roomView != null) {
            HideSceneLoad.ShowScene = true;

            RefreshView();

            // Outside heartbeat mode, the revert-mode difficulty stored in DanceData is sent back
            // to the server.
            if (DataShortcut.M_RoomData.M_DanceMode != DANCE_MODE.DANCEMODE_HEARTBEAT) {
                RoomMessage.RM_CHANGE_REVERTMODE_REQ(DataShortcut.M_DanceData.M_RevertModeDiff);
            }

            // When GetBan is true, only the kick-out refresh runs. The talk path, time sync and
            // refresh events below are all skipped.
            if (DataShortcut.M_RoomData.GetBan()) {
                RefreshKickOut();
                return;                            
            }
            
            RoomMessage.RM_TALK_PATH_REQ();
            OnOneYearReward();

            // 安卓本地时间与服务器时间
            Singleton<TimeUtils>.instance.SynTime();
            Singleton<TimeUtils>.instance.SynTime_battle(null);


            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_REFRESH);

            GameCommonMessage.XG_GET_NOW_MB_REQ();

            // A chat-bubble event fires for each slot this loop visits, and the slot is passed as
            // the argument.
            DataShortcut.M_RoomData.ForeachRoomDataDetail((slot, roomUserDetail) => {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_CHATBUBBLE_ACK, slot);
            });

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);

        }
    }

    protected override void SendSelectMapMessage(int sceneID, byte randFlag) {
        RoomMessage.GX_SELMAP_REQ(sceneID, randFlag);
    }

    protected override void SendSelectModeMessage(byte mode) {
        RoomMessage.GX_SELMODE_REQ(mode);
    }

    protected override void SendSelectMusicMessage(int songID, byte randFlag) {
        RoomMessage.GX_SELMUSIC_REQ(songID, randFlag);
    }

    protected override void SendStartGame() {
        RoomMessage.GX_START_REQ();
    }

    protected override void SendCtrlSlotReq(byte slot, SLOT_EVENT slotEvent) {
        RoomMessage.RM_SLOTCTRL_REQ(slot, slotEvent);
    }
    
    protected override void SendChangeMasterReq(byte slot) {
        RoomMessage.OnRmChangeMasterReq(slot);
    }    

    protected override void OnClickWacth(params object[] objs) {
        RoomData data = DataShortcut.M_RoomData;
        // A player in the ride state must confirm a notice first. Otherwise the state-change
        // request is sent at once.
        if (data.SelfIsRideState()) {
            string msg = UserMgr.getInstance.languageReader [LanguageKey.TOGETHER_RIDE_INTO_WATCH];
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, msg, OnWatchConfirmCallBackClick);
        }
        else {
            OnWatchConfirmCallBackClick();
        }
    }    

    /// <summary>
    /// Both branches of OnClickWacth send the watch request through this method.
    /// </summary>
    void OnWatchConfirmCallBackClick() {
        RoomMessage.RM_CHANGE_STATE_REQ();
    }

    protected override void SendChangeRevertModeMessage(byte diff) {
        RoomMessage.RM_CHANGE_REVERTMODE_REQ(diff);
    }

    protected override void SendIntoRevertModeMessage() {
        RoomMessage.RM_INTO_REVERTMODE_REQ();
    }

    protected override void ReadyClick(params object[] objs) {
        RoomMessage.GX_READY_REQ();
    }

    protected override void SendChangeTeamMessage(int curTeam) {
        RoomMessage.DW_CHANGE_TEAM_REQ(curTeam);
    }
}
