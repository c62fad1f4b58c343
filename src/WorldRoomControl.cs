/*
 * Drives the world room view on top of BaseRoomControl. It registers the world room create, open
 * and close events, sets the view up when it opens, and turns each room action from the base class
 * into a WorldRoomMsg request. Slot, watch and master requests all send the room's server id and
 * room number and the player's uid, taken from DataShortcut. On opening, the view is refreshed and
 * M_RevertModeDiff is resent outside heartbeat and chat modes. A banned player is then sent to the
 * kick-out handling; otherwise current data is requested and a chat-bubble event is raised for
 * each room detail entry.
 */
using UnityEngine;

public class WorldRoomControl : BaseRoomControl<WorldRoomView> {
    WorldRoomView roomView { get { return acn; } }
    /// <summary>
    /// Shared by all instances; the RoomUserDetail argument is ignored and only the slot number
    /// goes out with DRESSUPSPECIFIC_CHATBUBBLE_ACK.
    /// </summary>
    static System.Action<int,RoomUserDetail> ItemAction = delegate(int slot, RoomUserDetail roomUserDetail) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_CHATBUBBLE_ACK, slot);
    };

    protected override void AddEvent() {
        AddCreateViewEvent(GameEvent.WORLDROOM_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.WORLDROOM_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.WORLDROOM_VIEW_CLOSE);
        // The three view events are registered before the base class adds its own.
        base.AddEvent();
    }

    protected override void OnInitView(params object[] objs) {
        // Nothing happens if the view does not exist yet.
        if (roomView != null) {
            RoomData roomData = DataShortcut.M_RoomData;
            RefreshView();

            if (roomData.M_DanceMode != DANCE_MODE.DANCEMODE_HEARTBEAT && roomData.M_DanceMode != DANCE_MODE.DANCEMODE_CHAT) {
                // 刷新回血时间， 因为 删除节点，不会调用on destory获取数据
                WorldRoomMsg.ChangeRevertModeREQ(DataShortcut.M_DanceData.M_RevertModeDiff);
            }

            // A banned player goes straight to kick-out handling, which skips the data request and
            // the bubble events.
            if (DataShortcut.M_RoomData.GetBan()) {
                RefreshKickOut();
            } else {
                GameCommonMessage.XG_GET_NOW_MB_REQ();
                DataShortcut.M_RoomData.ForeachRoomDataDetail(ItemAction);
            }

            // Set last, after the requests, whether or not the player was banned.
            HideSceneLoad.ShowScene = true;
        }
    }

    protected override void RefreshMode(params object[] objs) {
        base.RefreshMode(objs);
        // The chat button is switched on only in DANCEMODE_CHAT and is updated each time the mode
        // refreshes.
        roomView.ChatBtnSwitch(DataShortcut.M_RoomData.M_DanceMode == DANCE_MODE.DANCEMODE_CHAT);
    }

    protected override RoomData.EWorldRoomType getRoomType() {
        return RoomData.EWorldRoomType.EWorldRoomType_World;
    }

    /// <summary>
    /// 请求换地图信息
    /// </summary>
    /// <param name="sceneID"></param>
    protected override void SendSelectMapMessage(int sceneID, byte randFlag) {
        WorldRoomMsg.SelectMapREQ(sceneID, randFlag);
    }

    /// <summary>
    /// 请求换模式
    /// </summary>
    /// <param name="mode"></param>
    protected override void SendSelectModeMessage(byte mode) {
        WorldRoomMsg.SelectModeREQ(mode);
    }

    protected override void SendStartGame() {
        WorldRoomMsg.sendStartGame();
    }

    protected override void SendSelectMusicMessage(int songID, byte randFlag) {
        // songID is cast to uint, so a negative id wraps around: -1 becomes 4294967295.
        WorldRoomMsg.SelectMusicREQ((uint)songID, randFlag);
    }

    /// <summary>
    /// 操作点击位置的请求
    /// 不根据自动监控：1: 操作slot位， 不踢人；2: 点击后，判断状态，状态为empty，则开启，非empty了，则关闭
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="slotEvent"></param>
    protected override void SendCtrlSlotReq(byte slot, SLOT_EVENT slotEvent) {
        RoomData roomData = DataShortcut.M_RoomData;
        // The room is identified by server id and room number, and the actor by the player's uid.
        WorldRoomMsg.OnSlotCtrlReq(roomData.GetServerId(), roomData.GetRoomNum(), DataShortcut.GetMyDatail().M_Uid, slot, (byte)slotEvent);
    }

    protected override void OnClickWacth(params object[] objs) {
        RoomData roomData = DataShortcut.M_RoomData;
        WorldRoomMsg.OnChangeStateReq(roomData.GetServerId(), roomData.GetRoomNum(), DataShortcut.GetMyDatail().M_Uid);
    }

    /// <summary>
    /// 请求切换状态，自动置空之前的状态
    /// 
    /// 1. 使用  正常状态，点击slot0: 设置状态： 准备 -> master, 其他状态 -> watch
    /// 2. 在master设置的状态上， 
    ///        1. 非空状态下点击slot0： master -> master, watch -> watch, ready disable
    ///        2. 非空状态下点击 非slot0： watch -> empty
    ///        3. 空 ->  非slot0： empty -> watch
    /// 共同的处理，点击slotn的请求，由slot权限判断来调用。
    /// </summary>
    /// <param name="slot"></param>
    protected override void SendChangeMasterReq(byte slot) {
        RoomData roomData = DataShortcut.M_RoomData;
        WorldRoomMsg.OnChangeMasterReq(roomData.GetServerId(), roomData.GetRoomNum(), DataShortcut.GetMyDatail().M_Uid, slot);
    }

    protected override void OnChangeSlotClick(params object[] objs) {
        // objs must hold a boxed byte and then a boxed bool; a boxed int in the first position
        // throws InvalidCastException when unboxed.
        byte slot = (byte)objs[0];
        bool open = (bool)objs[1];

		// true opens the slot and false closes it.
		SendCtrlSlotReq(slot, open ? SLOT_EVENT.SLOT_OPEN : SLOT_EVENT.SLOT_CLOSE);
    }

    protected override void SendChangeRevertModeMessage(byte diff) {
        WorldRoomMsg.ChangeRevertModeREQ(diff);
    }

    protected override void SendIntoRevertModeMessage() {
        WorldRoomMsg.IntoRevertModeREQ();
    }

    protected override void ReadyClick(params object[] objs) {
        WorldRoomMsg.OnReadyReq();
    }

	/// <summary>
	/// 世界间 换队伍请求
	/// </summary>
	/// <param name="curTeam">Current team.</param>
	protected  override void SendChangeTeamMessage(int curTeam){
		WorldRoomMsg.OnChangeTeamREQ(curTeam);
	}

}
