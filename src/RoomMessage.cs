using System.Collections.Generic;

/// <summary>
/// Requests and replies of the dance room (RM_BASE, the room's GX_BASE game settings, room create
/// and rename under XG_BASE, battle teams under DW_MODE_BASE). Replies fill DataShortcut.M_RoomData
/// and raise the ROOM_* events that the room controls listen to.
/// </summary>
public class RoomMessage
{
    const int XG = (int)Major.XG_BASE;
    const int RM = (int)Major.RM_BASE;
    const int GX = (int)Major.GX_BASE;
    const int DW = (int)Major.DW_MODE_BASE;

    static void Send(int major, int minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(major, minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    #region 进出房间
    public static void XG_ROOMCREATE_REQ(string roomName, string pwd, ROOM_TYPE roomType)
    {
        Send(XG, 4, roomName, pwd, (byte)roomType);
    }

    public static void RM_INTO_REQ(int roomId, string pwd)
    {
        Send(RM, (int)RM_BASE.RM_INTO_REQ, roomId, pwd);
    }

    public static void RM_OUTOF_REQ()
    {
        Send(RM, (int)RM_BASE.RM_OUTOF_REQ);
    }

    public static void RM_ALLINFO_REQ()
    {
        Send(RM, (int)RM_BASE.RM_ALLINFO_REQ);
    }

    /// <summary>
    /// The server answers before it sends the room, so the lobby can stop its waiting panel.
    /// </summary>
    public static void RM_INTO_BEFORE_ACK(Message msg)
    {
        msg.Clear();
        Trigger(GameEvent.ROOM_INTO_BEFORE_ACK);
    }

    /// <summary>
    /// int result; on 0 the whole room follows (see PopRoomInfo). The new player's room (made
    /// under its name) is marked for the guide round and gets the guide's partners. The scene
    /// switch goes on with the result.
    /// </summary>
    public static void MSG_ROOMCREATEOK_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            PopRoomInfo(msg);
            ModelLocator.getInstance.byIsNewPlayerRoom = DataShortcut.M_RoomData.GetRoomName() == Singleton<GlobalManager>.instance.newPlayerRoomName;
            if (ModelLocator.getInstance.byIsNewPlayerRoom)
            {
                Trigger(GameEvent.NEWGUIDE_ADDFAKEROLEINFO, new NewPlayerRoomPartners());
            }
        }
        Trigger(GameEvent.ROOM_GOTO_ACK, result);
    }

    public static void RM_INTO_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            PopRoomInfo(msg);
        }
        Trigger(GameEvent.ROOM_INTO_ACK, result);
        Trigger(GameEvent.ROOM_GOTO_ACK, result);
    }

    public static void RM_ALLINFO_ACK(Message msg)
    {
        msg.Clear();
        PopRoomInfo(msg);
        Trigger(GameEvent.ROOM_ALLINFO_ACK);
    }

    /// <summary>
    /// Room wire form: room type, room number, name, mode, master slot, map id, map random flag,
    /// song id, song random type, song star level, then one slot state a seat (9, or a wedding's
    /// configured number), then the user count and for each user its slot, ready flag and PopRoomUser.
    /// </summary>
    public static void PopRoomInfo(Message msg, ChaseRoomType chaseRoomType = ChaseRoomType.BaseRoom)
    {
        RoomData room = DataShortcut.M_RoomData;
        byte roomType = 0, mode = 0, masterSlot = 0, mapRand = 0, songRand = 0, songLevel = 0;
        int roomNum = 0, mapId = 0, songId = 0;
        string roomName = string.Empty;
        msg.Pop(ref roomType).Pop(ref roomNum).Pop(ref roomName).Pop(ref mode).Pop(ref masterSlot);
        msg.Pop(ref mapId).Pop(ref mapRand).Pop(ref songId).Pop(ref songRand).Pop(ref songLevel);

        room.SetRoomBaseInfo(roomType, roomNum, roomName, mode, chaseRoomType);
        room.InitMyRoomCreateLimit();
        room.SetMapInfo(mapId, mapRand);
        room.SetSongInfo(songId, songRand, songLevel);
        for (int i = 0; i < room.M_SlotCount; i++)
        {
            byte slotState = 0;
            msg.Pop(ref slotState);
            room.UpdateSlotState((byte)i, (SLOT_STATE)slotState);
        }
        room.SetMasterSlot(masterSlot);

        byte userCount = 0;
        msg.Pop(ref userCount);
        for (int i = 0; i < userCount; i++)
        {
            byte slot = 0, ready = 0;
            msg.Pop(ref slot).Pop(ref ready);
            room.AddRoomUserData(slot, PopRoomUser(msg), ready);
        }
        room.SetRoomMode(mode);
    }

    /// <summary>
    /// A room user: nickname, sex, level, server code, user index, member level, vip level, then
    /// the count of worn items and for each its item code, quality and effect item code.
    /// </summary>
    public static UserDetail PopRoomUser(Message msg)
    {
        string nickName = string.Empty;
        byte sex = 0, memberLevel = 0, vip = 0;
        ushort level = 0;
        int gsCode = 0, userIndex = 0;
        msg.Pop(ref nickName).Pop(ref sex).Pop(ref level).Pop(ref gsCode).Pop(ref userIndex).Pop(ref memberLevel).Pop(ref vip);

        UserDetail detail = new UserDetail();
        detail.Init(sex, nickName);
        detail.SetLevel(level);
        detail.SetUserIndex(userIndex);
        detail.SetGSInfo(gsCode);
        detail.SetVip(memberLevel, vip);
        PopEquips(msg, detail);
        return detail;
    }

    public static void PopEquips(Message msg, UserDetail detail)
    {
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0, quality = 0, effectItemCode = 0;
            msg.Pop(ref itemCode).Pop(ref quality).Pop(ref effectItemCode);
            detail.EquipItem(itemCode, quality, effectItemCode);
        }
    }

    /// <summary> slot, ready flag, then the user. </summary>
    public static void RM_INTO_BROADCAST_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, ready = 0;
        msg.Pop(ref slot).Pop(ref ready);
        UserDetail detail = PopRoomUser(msg);
        DataShortcut.M_RoomData.AddRoomUserData(slot, detail, ready);
        Trigger(GameEvent.ROOM_INTOBROADCAST_ACK, slot);
        Trigger(GameEvent.ROOM_UPDATEROOMUSERINFO, slot, detail);
    }

    public static void RM_OUTOF_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.ROOM_OUTOF_ACK, result);
    }

    /// <summary> slot of the player who left, then the master slot after the leave. </summary>
    public static void RM_OUTOF_BROADCAST_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, masterSlot = 0;
        msg.Pop(ref slot).Pop(ref masterSlot);
        RoomData room = DataShortcut.M_RoomData;
        room.RemoveRole(slot);
        room.SetMasterSlot(masterSlot);
        Trigger(GameEvent.ROOM_OUTOFBROADCAST_ACK, slot);
    }

    /// <summary> Own ban from the room: nothing follows. </summary>
    public static void RM_BAN_ACK(Message msg)
    {
        msg.Clear();
        DataShortcut.M_RoomData.SetBan();
        Trigger(GameEvent.ROOM_KICKOUT);
    }
    #endregion

    #region 房间设置
    public static void GX_SELMAP_REQ(int sceneID, byte randFlag)
    {
        Send(GX, (int)GX_BASE.GX_SELMAP_REQ, sceneID, randFlag);
    }

    public static void GX_SELMODE_REQ(byte mode)
    {
        Send(GX, (int)GX_BASE.GX_SELMODE_REQ, mode);
    }

    public static void GX_SELMUSIC_REQ(int songID, byte randFlag)
    {
        Send(GX, (int)GX_BASE.GX_SELMUSIC_REQ, songID, randFlag);
    }

    public static void GX_READY_REQ()
    {
        Send(GX, (int)GX_BASE.GX_READY_REQ);
    }

    public static void GX_START_REQ()
    {
        Send(GX, (int)GX_BASE.GX_START_REQ);
    }

    /// <summary> map id, random flag. </summary>
    public static void GX_SELMAP_ACK(Message msg)
    {
        msg.Clear();
        int mapId = 0;
        byte isRand = 0;
        msg.Pop(ref mapId).Pop(ref isRand);
        DataShortcut.M_RoomData.SetMapInfo(mapId, isRand);
        Trigger(GameEvent.ROOM_SEL_MAP_ACK);
    }

    /// <summary> mode. </summary>
    public static void GX_SELMODE_ACK(Message msg)
    {
        msg.Clear();
        byte mode = 0;
        msg.Pop(ref mode);
        DataShortcut.M_RoomData.SetRoomMode(mode);
        Trigger(GameEvent.ROOM_MSG_SEL_MODE_ACK);
    }

    /// <summary> song id, random type, star level. </summary>
    public static void GX_SELMUSIC_ACK(Message msg)
    {
        msg.Clear();
        int songId = 0;
        byte isRand = 0, level = 0;
        msg.Pop(ref songId).Pop(ref isRand).Pop(ref level);
        DataShortcut.M_RoomData.SetSongInfo(songId, isRand, level);
        Trigger(GameEvent.ROOM_SEL_MUSIC_ACK);
    }

    /// <summary> slot, ready flag. </summary>
    public static void GX_READY_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, isReady = 0;
        msg.Pop(ref slot).Pop(ref isReady);
        DataShortcut.M_RoomData.SetUserReadyState(slot, isReady);
    }

    /// <summary> int result; a start marks the room's game as started. </summary>
    public static void MSG_GX_START_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            DataShortcut.M_RoomData.StartGame();
        }
        Trigger(GameEvent.ROOM_X_START_ACK, result);
    }

    public static void RM_SLOTCTRL_REQ(byte slot, SLOT_EVENT slotEvent)
    {
        Send(RM, (int)RM_BASE.RM_SLOTCTRL_REQ, slot, (byte)slotEvent);
    }

    /// <summary> int result, then on 0 the slot and its new state. </summary>
    public static void RM_SLOTCTRL_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            byte slot = 0, slotState = 0;
            msg.Pop(ref slot).Pop(ref slotState);
            DataShortcut.M_RoomData.UpdateSlotState(slot, (SLOT_STATE)slotState);
        }
        Trigger(GameEvent.ROOM_SLOT_CTRL_ACK, result);
    }

    public static void RM_CHANGE_STATE_REQ()
    {
        Send(RM, (int)RM_BASE.RM_CHANGE_STATE_REQ);
    }

    /// <summary> slot, new user state. </summary>
    public static void RM_CHANGE_STATE_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, state = 0;
        msg.Pop(ref slot).Pop(ref state);
        DataShortcut.M_RoomData.SetUserReadyState(slot, state);
        Trigger(GameEvent.ROOM_CHANGE_STATE_ACK, slot, state);
    }

    public static void XG_ROOM_RENAME_REQ(string roomName, string pwd)
    {
        Send(XG, 120, roomName, pwd);
    }

    /// <summary> int result, then on 0 the new name. </summary>
    public static void XG_ROOM_RENAME_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            string roomName = string.Empty;
            msg.Pop(ref roomName);
            DataShortcut.M_RoomData.SetRoomName(roomName);
        }
        Trigger(GameEvent.ROOM_XG_ROOM_RENAME_ACK, result);
    }

    public static void RM_TALK_PATH_REQ()
    {
        Send(RM, (int)RM_BASE.RM_TALK_PATH_REQ);
    }

    /// <summary> The voice upload path; the room keeps no voice, so it is only read. </summary>
    public static void RM_TALK_PATH_ACK(Message msg)
    {
        msg.Clear();
        string path = string.Empty;
        msg.Pop(ref path);
    }

    /// <summary> slot, new level. </summary>
    public static void RM_LEVEL_UP_INFO_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0;
        ushort level = 0;
        msg.Pop(ref slot).Pop(ref level);
        UserDetail detail = DataShortcut.M_RoomData.GetUserDetail(slot);
        if (detail != null)
        {
            detail.SetLevel(level);
        }
    }
    #endregion

    #region 反转模式
    public static void RM_INTO_REVERTMODE_REQ()
    {
        Send(RM, (int)RM_BASE.RM_INTO_REVERTMODE_REQ);
    }

    public static void RM_CHANGE_REVERTMODE_REQ(int diff)
    {
        Send(RM, (int)RM_BASE.RM_CHANGE_REVERTMODE_REQ, (byte)diff);
    }

    /// <summary> count, then slot and difficulty for each. </summary>
    public static void RM_INTO_REVERTMODE_ACK(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            byte slot = 0, diff = 0;
            msg.Pop(ref slot).Pop(ref diff);
            DataShortcut.M_RoomData.SetRevertData(slot, diff);
        }
        Trigger(GameEvent.ROOM_REVERT_INTO);
    }

    /// <summary> slot, difficulty. </summary>
    public static void RM_CHANGE_REVERTMODE_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, diff = 0;
        msg.Pop(ref slot).Pop(ref diff);
        DataShortcut.M_RoomData.SetRevertData(slot, diff);
        Trigger(GameEvent.ROOM_REVERT_CHANGE, slot, (int)diff);
    }
    #endregion

    #region 歌曲星级
    public static void GX_SONG_STAR_INFO_REQ()
    {
        Send(GX, (int)GX_BASE.GX_SONG_STAR_INFO_REQ);
    }

    /// <summary>
    /// star total, song count and for each song id, stars and play count, then reward count and
    /// for each reward id and received flag. Opens the setting view.
    /// </summary>
    public static void GX_SONG_STAR_INFO_ACK(Message msg)
    {
        msg.Clear();
        RoomData room = DataShortcut.M_RoomData;
        room.OnSongInfoInit();
        int total = 0, songCount = 0;
        msg.Pop(ref total).Pop(ref songCount);
        room.SetSongStarTotalNum(total);
        for (int i = 0; i < songCount; i++)
        {
            int songId = 0, playCount = 0;
            byte star = 0;
            msg.Pop(ref songId).Pop(ref star).Pop(ref playCount);
            room.AddSongStarInfo(songId, star, playCount);
        }
        room.SortSongStarInfo();
        byte rewardCount = 0;
        msg.Pop(ref rewardCount);
        for (int i = 0; i < rewardCount; i++)
        {
            int reward = 0;
            byte received = 0;
            msg.Pop(ref reward).Pop(ref received);
            room.AddSongRewardInfo(reward, received);
        }
        Trigger(GameEvent.ROOM_OPEN_SETTING_VIEW);
    }

    public static void GX_SONG_STAR_PRIZE_REQ(byte rewardLevelKey)
    {
        Send(GX, (int)GX_BASE.GX_SONG_STAR_PRIZE_REQ, rewardLevelKey);
    }

    /// <summary> int status, reward level key. </summary>
    public static void MSG_GX_SONG_STAR_PRIZE_ACK(Message msg)
    {
        msg.Clear();
        int status = 0;
        byte rewardLevelKey = 0;
        msg.Pop(ref status).Pop(ref rewardLevelKey);
        Trigger(GameEvent.ROOM_SONG_STAR_GET_REWARD_ACK, status, rewardLevelKey);
    }
    #endregion

    #region 一岁杯
    public static void RM_ONEYEAR_REWARD_REQ()
    {
        Send(RM, (int)RM_BASE.RM_ONEYEAR_REWARD_REQ);
    }

    public static void RM_ONEYEAR_GET_REWARD_REQ()
    {
        Send(RM, (int)RM_BASE.RM_ONEYEAR_GET_REWARD_REQ);
    }

    /// <summary> int result: above 0 shows the reward button. </summary>
    public static void RM_ONEYEAR_REWARD_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.ONE_YEAR_REWARD_OPEN, result);
    }

    /// <summary> prompt text, then int result as in RM_ONEYEAR_REWARD_ACK. </summary>
    public static void RM_ONEYEAR_GET_REWARD_ACK(Message msg)
    {
        msg.Clear();
        string content = string.Empty;
        int result = 0;
        msg.Pop(ref content).Pop(ref result);
        Trigger(GameEvent.ONE_YEAR_GET_REWARD, content, result);
    }
    #endregion

    #region 一起骑
    public static void OnRmTogetherRideReq(byte targetSlot)
    {
        Send(RM, (int)RM_BASE.RM_TOGETHER_RIDE_REQ, targetSlot);
    }

    public static void OnRmTogetherRideCancelInviteReq()
    {
        Send(RM, (int)RM_BASE.RM_TOGETHER_RIDE_CANCEAL_INVITE_REQ);
    }

    public static void OnRmTogetherRideAcceptReq(byte slot, bool accept)
    {
        Send(RM, (int)RM_BASE.RM_TOGETHER_RIDE_ACCEPT_REQ, slot, (byte)(accept ? 1 : 0));
    }

    public static void OnRmTogetherRideCancelReq()
    {
        Send(RM, (int)RM_BASE.RM_TOGETHER_RIDE_CANCEAL_REQ);
    }

    /// <summary> int result, target slot. </summary>
    public static void OnRmTogetherRideAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte slot = 0;
        msg.Pop(ref result).Pop(ref slot);
        Trigger(GameEvent.ROOM_TOGETHER_RIDE_ACK, result, slot);
    }

    /// <summary> inviter slot. </summary>
    public static void OnRmTogetherRideNtf(Message msg)
    {
        msg.Clear();
        byte slot = 0;
        msg.Pop(ref slot);
        DataShortcut.M_RoomData.SetRideInviterSlot(slot);
        Trigger(GameEvent.ROOM_TOGETHER_RIDE_NTF);
    }

    public static void OnRmTogetherRideCancelInviteAck(Message msg)
    {
        msg.Clear();
        DataShortcut.M_RoomData.ResetRideInviterSlot();
        Trigger(GameEvent.ROOM_TOGETHER_RIDE_CANCEL_INVITE_ACK);
    }

    /// <summary> int result, accept flag, inviter slot, accepter slot. </summary>
    public static void OnRmTogetherRideAcceptAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte accepted = 0, inviteSlot = 0, acceptSlot = 0;
        msg.Pop(ref result).Pop(ref accepted).Pop(ref inviteSlot).Pop(ref acceptSlot);
        if (result == 0 && accepted == 1)
        {
            DataShortcut.M_RoomData.SetTogeherRide(inviteSlot, acceptSlot);
        }
        Trigger(GameEvent.ROOM_TOGETHER_RIDE_ACCEPT_ACK, result, accepted);
    }

    /// <summary> int result, inviter slot, accepter slot. </summary>
    public static void OnRmTogetherRideCancelAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte inviteSlot = 0, acceptSlot = 0;
        msg.Pop(ref result).Pop(ref inviteSlot).Pop(ref acceptSlot);
        if (result == 0)
        {
            DataShortcut.M_RoomData.ResetRideInvite(inviteSlot, acceptSlot);
        }
        Trigger(GameEvent.ROOM_TOGETHER_RIDE_CANCEL_ACK, result);
    }
    #endregion

    #region 换房主 换座位
    public static void OnRmChangeMasterReq(byte slot)
    {
        Send(RM, (int)RM_BASE.RM_CHANGE_MASTER_REQ, slot);
    }

    /// <summary> int result, then on 0 the old and new master slots. </summary>
    public static void OnRmChangeMasterAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            byte oldSlot = 0, newSlot = 0;
            msg.Pop(ref oldSlot).Pop(ref newSlot);
            DataShortcut.M_RoomData.ChangeMaster(oldSlot, newSlot);
        }
        Trigger(GameEvent.ROOM_CHANGE_MASTER_ACK, result);
    }

    public static void OnRmChangeSlotReq(byte targetSlot, bool show)
    {
        Send(RM, (int)RM_BASE.RM_CHANGE_SLOT_REQ, targetSlot, (byte)(show ? 1 : 0));
    }

    public static void OnRmChangeSlotCancelReq()
    {
        Send(RM, (int)RM_BASE.RM_CHANGE_SLOT_REQ_CANCEAL_REQ);
    }

    public static void OnRmChangeSlotAcceptReq(bool accept)
    {
        Send(RM, (int)RM_BASE.RM_CHANGE_SLOT_ACCEPT_REQ, (byte)(accept ? 1 : 0));
    }

    /// <summary> int result, flag, source slot, target slot. </summary>
    public static void OnRmChangeSlotAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte needsConfirm = 0, srcSlot = 0, targetSlot = 0;
        msg.Pop(ref result).Pop(ref needsConfirm).Pop(ref srcSlot).Pop(ref targetSlot);
        Trigger(GameEvent.ROOM_CHANGE_SLOT_ACK, result, needsConfirm, srcSlot, targetSlot);
    }

    /// <summary> source slot, target slot: the two players swap. </summary>
    public static void OnRmChangeSlotSuccessBRD(Message msg)
    {
        msg.Clear();
        byte srcSlot = 0, targetSlot = 0;
        msg.Pop(ref srcSlot).Pop(ref targetSlot);
        DataShortcut.M_RoomData.ChangeSlot(srcSlot, targetSlot);
        Trigger(GameEvent.ROOM_CHANGE_SLOT_SUCCESS_BRD, srcSlot, targetSlot);
    }

    /// <summary> int result, accept flag. </summary>
    public static void OnRmChangeSlotAcceptAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte accepted = 0;
        msg.Pop(ref result).Pop(ref accepted);
        Trigger(GameEvent.ROOM_CHANGE_SLOT_ACCEPT_ACK, result, accepted);
    }

    /// <summary> int result, source slot, target slot. </summary>
    public static void OnRmChangeSlotCancelAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte srcSlot = 0, targetSlot = 0;
        msg.Pop(ref result).Pop(ref srcSlot).Pop(ref targetSlot);
        Trigger(GameEvent.ROOM_CHANGE_SLOT_CANCEL_ACK, result, srcSlot, targetSlot);
    }
    #endregion

    #region 换装 宝宝 徽章
    /// <summary> slot, then the worn items as in PopRoomUser. </summary>
    public static void MSG_RM_AVATARCHANGE_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0;
        msg.Pop(ref slot);
        UserDetail detail = DataShortcut.M_RoomData.GetUserDetail(slot);
        if (detail == null)
        {
            detail = new UserDetail();
        }
        PopEquips(msg, detail);
        Trigger(GameEvent.ROOM_UPDATEROOMUSERINFO, slot, detail);
    }

    /// <summary> owner's nickname, server code, item code, equip flag, quality, effect item code. </summary>
    public static void MSG_BB_RM_AVATAR_CHANGER_ACK(Message msg)
    {
        msg.Clear();
        string userName = string.Empty;
        int gsCode = 0, itemCode = 0, quality = 0, effectItemCode = 0;
        byte isEquip = 0;
        msg.Pop(ref userName).Pop(ref gsCode).Pop(ref itemCode).Pop(ref isEquip).Pop(ref quality).Pop(ref effectItemCode);
        DataShortcut.M_RoomData.ChangeBabyDetail(userName, itemCode, isEquip == 1, quality, effectItemCode, gsCode);
    }

    /// <summary>
    /// server code, owner's nickname, baby type, sex, exp, baby name, rename count, hidden flag,
    /// then the count of worn items and for each its item code, quality and effect item code.
    /// </summary>
    public static void MSG_BB_RM_AVATAR_INFO_ACK(Message msg)
    {
        msg.Clear();
        PopBaby(msg);
    }

    /// <summary> count, then server code and baby for each. </summary>
    public static void MSG_BB_RM_AVATAR_INFO_ACK_S(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            PopBaby(msg);
        }
    }

    static void PopBaby(Message msg)
    {
        int gsCode = 0, type = 0, exp = 0, changeNameTimes = 0;
        string userName = string.Empty, babyName = string.Empty;
        byte gender = 0, isHide = 0, count = 0;
        msg.Pop(ref gsCode).Pop(ref userName).Pop(ref type).Pop(ref gender).Pop(ref exp).Pop(ref babyName).Pop(ref changeNameTimes).Pop(ref isHide);
        BabyDetail babyDetail = new BabyDetail();
        babyDetail.Init(type, userName, gender, exp, babyName, changeNameTimes, isHide);
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0, quality = 0, effectItemCode = 0;
            msg.Pop(ref itemCode).Pop(ref quality).Pop(ref effectItemCode);
            babyDetail.AddItem(itemCode, quality, effectItemCode);
        }
        DataShortcut.M_RoomData.AddBabyDetail(babyDetail, gsCode);
    }

    /// <summary> slot, badge count, then the badge codes. </summary>
    public static void BADGE_ROOMMSG_TOCHAR_ACK(Message msg)
    {
        msg.Clear();
        PopBadges(msg);
    }

    /// <summary> count of players, then one badge block each as in BADGE_ROOMMSG_TOCHAR_ACK. </summary>
    public static void OnBadgeCharMsgRoomCharAck(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            PopBadges(msg);
        }
    }

    static void PopBadges(Message msg)
    {
        byte slot = 0, count = 0;
        msg.Pop(ref slot).Pop(ref count);
        BadgeDetail badgeDetail = new BadgeDetail();
        for (int i = 0; i < count; i++)
        {
            int badgeCode = 0;
            msg.Pop(ref badgeCode);
            badgeDetail.Add(badgeCode);
        }
        DataShortcut.M_RoomData.AddBadgeDetail(slot, badgeDetail);
    }
    #endregion

    #region 斗舞分组
    public static void DW_CHANGE_TEAM_REQ(int curTeam)
    {
        Send(DW, 0, (byte)curTeam);
    }

    /// <summary> slot, team. </summary>
    public static void DW_CHANGE_TEAM_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, team = 0;
        msg.Pop(ref slot).Pop(ref team);
        DataShortcut.M_RoomData.SetTeamData(slot, team);
        Trigger(GameEvent.ROOM_MSG_BATTLE_CHANGE_TEAM, slot, team);
    }

    /// <summary> slot, team. </summary>
    public static void DW_ONE_TEAM_INFO_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, team = 0;
        msg.Pop(ref slot).Pop(ref team);
        DataShortcut.M_RoomData.SetTeamData(slot, team);
        Trigger(GameEvent.ROOM_MSG_BATTLE_ONE_TEAM, slot, team);
    }

    /// <summary> count, then slot and team for each. </summary>
    public static void DW_ALL_TEAM_INFO_ACK(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            byte slot = 0, team = 0;
            msg.Pop(ref slot).Pop(ref team);
            DataShortcut.M_RoomData.SetTeamData(slot, team);
        }
        Trigger(GameEvent.ROOM_MSG_BATTLE_ALL_TEAM);
    }
    #endregion

    public static void XG_INVITE_REQ(string nickName, int roomNum)
    {
        Send(XG, 130, nickName, roomNum);
    }

    /// <summary> int result of an invitation sent from the room. </summary>
    public static void XG_INVITE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }
}
