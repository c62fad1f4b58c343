using UnityEngine;

/// <summary>
/// Mahjong lobby and room messages (major MJ_BASE): channel list, create, enter and leave a room,
/// seats, ready, host, kick, room settings, trusteeship, welfare, the game's flow, the player
/// detail and the room shop. Requests go out with ClientSocket; replies are read with Message.Pop
/// in the order each handler's summary gives.
/// </summary>
public class MahjongRoomMsg
{
    static void Send(MJ_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.MJ_BASE, (int)minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    static void ShowError(int result)
    {
        PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
    }

    #region 大厅
    public static void OnGetChannelListReq()
    {
        Send(MJ_BASE.MJ_CHANNEL_LIST_REQ);
    }

    /// <summary>
    /// byte count, then for each channel int channel id and int population. The lobby's list is
    /// replaced, and the table dialog's stake rows are rebuilt from the channel table.
    /// </summary>
    public static void OnGetChannelListAck(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        MahjongLobbyData lobbyData = DataShortcut.M_MahjongLobbyData;
        lobbyData.ClearChannelData();
        for (int i = 0; i < count; i++)
        {
            int channelId = 0, population = 0;
            msg.Pop(ref channelId).Pop(ref population);
            lobbyData.AddInfomation(new MahjongChannelInfomation(0, channelId, population));
        }
        lobbyData.AcceptChangeOfChannelData();
        DataShortcut.M_MahjongRoomSettingData.InitChnanelIndexDic();
    }

    public static void OnWelfareGetReq()
    {
        Send(MJ_BASE.MJ_WELFARE_GET_REQ);
    }

    /// <summary>
    /// int result; on 0 int welfare times claimed and uint coins now held.
    /// </summary>
    public static void OnWelfareGetAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            ShowError(result);
            return;
        }
        int times = 0;
        uint coin = 0;
        msg.Pop(ref times).Pop(ref coin);
        DataShortcut.M_MahjongLobbyData.SetGetWelfareTimes(times);
        DataShortcut.GetMyDetail().SetRelaxationCoin((int)coin);
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        if (roomData.M_MySlot < MahjongRoomData.MAX_USER)
        {
            roomData.SetCash(roomData.M_MySlot, coin);
            Trigger(GameEvent.MAHJONGROOM_REFRESH_USER);
        }
        Trigger(GameEvent.MAHJONGLOBBY_REFRESH_RELAXATIONCOIN);
        Trigger(GameEvent.MAHJONGWELFARE_CLOSE_VIEW);
    }

    public static void OnUserDetailInfoReq(uint gid)
    {
        Send(MJ_BASE.MJ_USER_INFO_REQ, gid);
    }

    /// <summary>
    /// The same reply as the world's mahjong info (SocialMessage.OnWorldMJInfoAck reads it).
    /// </summary>
    public static void OnUserDetailInfoAck(Message msg)
    {
        SocialMessage.OnWorldMJInfoAck(msg);
    }
    #endregion

    #region 进出房间
    public static void OnCreateRoomReq(short createType, int channelId, string pwd)
    {
        Send(MJ_BASE.MJ_CREATE_ROOM_REQ, createType, channelId, pwd);
    }

    public static void OnEnterRoomReq(int roomId, string pwd)
    {
        Send(MJ_BASE.MJ_ENTER_ROOM_REQ, roomId, pwd);
    }

    public static void OnFastEnterRoomReq(int channelId)
    {
        Send(MJ_BASE.MJ_FAST_ENTER_ROOM_REQ, channelId);
    }

    public static void OnCreateRoomAck(Message msg)
    {
        OnEnterAck(msg);
    }

    public static void OnEnterRoomAck(Message msg)
    {
        OnEnterAck(msg);
    }

    public static void OnFastEnterRoomAck(Message msg)
    {
        OnEnterAck(msg);
    }

    /// <summary>
    /// int result; on 0 short rule, int channel id, int server id, int room id, string password,
    /// byte own slot, byte seat count and each seat as byte slot, byte ready, byte master and the
    /// player (ReceiveMjPlayerData). The scene switch goes on with the result.
    /// </summary>
    static void OnEnterAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            short rule = 0;
            int channelId = 0, serverId = 0, roomId = 0;
            string password = string.Empty;
            byte mySlot = 0, count = 0;
            msg.Pop(ref rule).Pop(ref channelId).Pop(ref serverId).Pop(ref roomId).Pop(ref password).Pop(ref mySlot).Pop(ref count);
            MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
            roomData.SetRoomChannelInfo(rule, channelId, serverId, roomId, password);
            for (int i = 0; i < count; i++)
            {
                byte slot = 0, ready = 0, master = 0;
                msg.Pop(ref slot).Pop(ref ready).Pop(ref master);
                ReceiveMjPlayerData(slot, msg);
                if (slot == mySlot)
                {
                    roomData.SelfEnterRoom(mySlot, master == 1);
                }
                roomData.SetRoomInfo(slot, ready, master);
            }
        }
        Trigger(GameEvent.ROOM_GOTO_ACK, result);
    }

    /// <summary>
    /// One seated player: uint uid, int user index, string nickname, byte sex, string photo,
    /// int head frame, int gs code, uint coins, byte status, byte sub-status, the default avatar
    /// (int hair, face, coat, pants, shoes), byte count of worn items (int item code, int quality,
    /// int effect item each), int default hand, byte count of mahjong dress-up items (the same three
    /// ints each).
    /// </summary>
    public static void ReceiveMjPlayerData(byte slot, Message msg)
    {
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        uint uid = 0, coin = 0;
        int userIndex = 0, headFrame = 0, gsCode = 0;
        string nickname = string.Empty, photo = string.Empty;
        byte sex = 0, status = 0, subStatus = 0;
        msg.Pop(ref uid).Pop(ref userIndex).Pop(ref nickname).Pop(ref sex).Pop(ref photo).Pop(ref headFrame).Pop(ref gsCode)
            .Pop(ref coin).Pop(ref status).Pop(ref subStatus);
        roomData.AddUser(slot, uid, userIndex, nickname, sex, photo, headFrame, gsCode);
        roomData.SetPlayerAllStatus(slot, status, subStatus, coin);

        int hair = 0, face = 0, coat = 0, pants = 0, shoes = 0;
        msg.Pop(ref hair).Pop(ref face).Pop(ref coat).Pop(ref pants).Pop(ref shoes);
        roomData.InitDefalutAvatar(slot, hair, face, coat, pants, shoes);
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0, quality = 0, effectItem = 0;
            msg.Pop(ref itemCode).Pop(ref quality).Pop(ref effectItem);
            roomData.EquipItem(slot, itemCode, quality, effectItem);
        }

        int defaultHand = 0;
        msg.Pop(ref defaultHand);
        roomData.InitHandAvatar(slot, defaultHand);
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0, quality = 0, effectItem = 0;
            msg.Pop(ref itemCode).Pop(ref quality).Pop(ref effectItem);
            roomData.DressUpEquipItem(slot, itemCode, quality, effectItem);
        }
    }

    /// <summary>
    /// byte slot, byte ready, byte master, then the player (ReceiveMjPlayerData).
    /// </summary>
    public static void OnBroadEnterRoomAck(Message msg)
    {
        msg.Clear();
        byte slot = 0, ready = 0, master = 0;
        msg.Pop(ref slot).Pop(ref ready).Pop(ref master);
        ReceiveMjPlayerData(slot, msg);
        DataShortcut.M_MahjongRoomData.SetRoomInfo(slot, ready, master);
        Trigger(GameEvent.MAHJONGROOM_ENTER_ROOM_ACK, slot);
    }

    public static void OnLeaveRoomReq()
    {
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        Send(MJ_BASE.MJ_LEAVE_ROOM_REQ, roomData.M_ServerId, roomData.M_RoomId, roomData.M_MyUid);
    }

    /// <summary>
    /// int result of the own leave.
    /// </summary>
    public static void OnLeaveRoomAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.ROOM_OUTOF_ACK, result);
    }

    /// <summary>
    /// byte slot of the player who left, byte host slot after the leave.
    /// </summary>
    public static void OnBroadLeaveRoomAck(Message msg)
    {
        msg.Clear();
        byte slot = 0, masterSlot = 0;
        msg.Pop(ref slot).Pop(ref masterSlot);
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        roomData.RemoveUser(slot);
        if (masterSlot < MahjongRoomData.MAX_USER && masterSlot != roomData.M_MasterSlot)
        {
            roomData.UpdateMasterSlot(masterSlot);
        }
        Trigger(GameEvent.MAHJONGROOM_BROAD_LEAVE_ROOM_ACK, slot);
    }
    #endregion

    #region 房间准备
    public static void OnRoomReadyReq(int serverId, int roomId, uint uid, byte ready)
    {
        Send(MJ_BASE.MJ_ROOM_READY_REQ, serverId, roomId, uid, ready);
    }

    /// <summary>
    /// int result.
    /// </summary>
    public static void OnRoomReadyAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.MAHJONGROOM_READY_ACK, result);
    }

    /// <summary>
    /// byte slot, byte ready flag.
    /// </summary>
    public static void OnBroadRoomReadyAck(Message msg)
    {
        msg.Clear();
        byte slot = 0, ready = 0;
        msg.Pop(ref slot).Pop(ref ready);
        DataShortcut.M_MahjongRoomData.UpdateReadyState(slot, ready);
    }

    public static void OnChangeMasterReq(int serverId, int roomId, byte masterSlot, byte slot)
    {
        Send(MJ_BASE.PLAY_CARDS_ROOM_MASTER_CHANGE_REQ, serverId, roomId, masterSlot, slot);
    }

    /// <summary>
    /// int result.
    /// </summary>
    public static void OnChangeMasterAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.MAHJONGROOM_CHANGE_MASTER_ACK, result);
    }

    /// <summary>
    /// byte old host slot, byte new host slot.
    /// </summary>
    public static void OnBroadChangeMasterAck(Message msg)
    {
        msg.Clear();
        byte oldSlot = 0, newSlot = 0;
        msg.Pop(ref oldSlot).Pop(ref newSlot);
        DataShortcut.M_MahjongRoomData.UpdateMasterSlot(oldSlot, newSlot);
        Trigger(GameEvent.MAHJONGROOM_CHANGE_MASTER_BRD);
    }

    public static void OnRemoveMemberReq(int serverId, int roomId, byte masterSlot, byte slot)
    {
        Send(MJ_BASE.PLAY_CARDS_ROOM_KICK_PLAYER_REQ, serverId, roomId, masterSlot, slot);
    }

    /// <summary>
    /// int result, byte slot of the removed player; another player's seat is emptied.
    /// </summary>
    public static void OnRemoveMemberAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte slot = 0;
        msg.Pop(ref result).Pop(ref slot);
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        if (result == 0 && slot != roomData.M_MySlot)
        {
            roomData.RemoveUser(slot);
        }
        Trigger(GameEvent.MAHJONGROOM_REMOVE_MEMBER_ACK, result, slot);
    }
    #endregion

    #region 房间设置
    public static void OnRoomSetReq(int serverId, int roomId, uint uid, int channelId, string pwd)
    {
        Send(MJ_BASE.PLAY_CARDS_ROOM_SET_REQ, serverId, roomId, uid, channelId, pwd);
    }

    /// <summary>
    /// The stake is the channel's: the channel whose score it is goes out as a room setting.
    /// </summary>
    public static void OnModifyRoomScoreReq(int score, string pwd)
    {
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        int channelId = roomData.M_ChannelId;
        MahjongChannelModle channels = Singleton<MahjongChannelModle>.instance;
        foreach (int id in channels.keys)
        {
            if (channels[id].score == score)
            {
                channelId = id;
                break;
            }
        }
        OnRoomSetReq(roomData.M_ServerId, roomData.M_RoomId, roomData.M_MyUid, channelId, pwd);
    }

    /// <summary>
    /// int result; the room shows a failure, the settings close on success.
    /// </summary>
    public static void OnRoomSetAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.MAHJONGROOM_MODIFY_ROOM_SCROE_ACK, result);
        if (result == 0)
        {
            Trigger(GameEvent.MAHJONGROOMSETTING_SET_ROOM_SUCCESS);
        }
    }

    /// <summary>
    /// int channel id, string password: the room's new stake and password.
    /// </summary>
    public static void OnRoomSetBrd(Message msg)
    {
        msg.Clear();
        int channelId = 0;
        string pwd = string.Empty;
        msg.Pop(ref channelId).Pop(ref pwd);
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        roomData.SetRoomChannelInfo(roomData.GetRoomMode(), channelId, roomData.M_ServerId, roomData.M_RoomId, pwd);
        MahjongRoomSettingData settingData = DataShortcut.M_MahjongRoomSettingData;
        settingData.SetCreateChannelId(channelId);
        settingData.SetPwd(pwd);
        settingData.SetUsePwd(!string.IsNullOrEmpty(pwd));
        Trigger(GameEvent.MAHJONGROOM_BROAD_MODIFY_ROOM_SCROE_ACK);
    }
    #endregion

    #region 对局
    public static void OnTrusTeeShipReq(int serverId, int roomId, uint uid)
    {
        Send(MJ_BASE.MJ_TRUSTEESHIP_REQ, serverId, roomId, uid);
    }

    /// <summary>
    /// byte slot, byte sub-status (MJPlayerSubStatus) of that seat.
    /// </summary>
    public static void OnTrusTeeShipAck(Message msg)
    {
        msg.Clear();
        byte slot = 0, subStatus = 0;
        msg.Pop(ref slot).Pop(ref subStatus);
        DataShortcut.M_MahjongRoomData.SetPlayerSubStatus(slot, subStatus);
    }

    /// <summary>
    /// byte count, then for each seat byte slot, byte status, byte sub-status, uint coins.
    /// </summary>
    public static void OnPlayStatusBrd(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            byte slot = 0, status = 0, subStatus = 0;
            uint coin = 0;
            msg.Pop(ref slot).Pop(ref status).Pop(ref subStatus).Pop(ref coin);
            DataShortcut.M_MahjongRoomData.SetPlayerAllStatus(slot, status, subStatus, coin);
        }
    }

    /// <summary>
    /// byte slot, uint coins now held.
    /// </summary>
    public static void OnPlayerCoinBrd(Message msg)
    {
        msg.Clear();
        byte slot = 0;
        uint coin = 0;
        msg.Pop(ref slot).Pop(ref coin);
        DataShortcut.M_MahjongRoomData.SetCash(slot, coin);
        Trigger(GameEvent.MAHJONGROOM_REFRESH_USER);
    }

    public static void OnGiveUpReq(int serverId, int roomId, uint uid)
    {
        Send(MJ_BASE.MJ_GIVE_UP_REQ, serverId, roomId, uid);
    }

    public static void OnGameFlowReq(int serverId, int roomId, uint uid)
    {
        Send(MJ_BASE.MJ_GAME_FLOW_REQ, serverId, roomId, uid);
    }

    /// <summary>
    /// byte count, then each entry as the settlement sends a flow: byte coin type, byte kong kind,
    /// byte hu type, byte hu bonus, byte gen count, int times, int score change, byte count and the
    /// slots involved.
    /// </summary>
    public static void OnGameFlowAck(Message msg)
    {
        msg.Clear();
        MahjongRoomGamingInfoData data = DataShortcut.M_MahjongRoomGamingInfoData;
        data.Reset();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            MJCalEvdevanShuiCell cell = new MJCalEvdevanShuiCell();
            byte coinType = 0, gangType = 0, huType = 0, huPlusType = 0, genType = 0, relationCount = 0;
            msg.Pop(ref coinType).Pop(ref gangType).Pop(ref huType).Pop(ref huPlusType).Pop(ref genType)
                .Pop(ref cell.m_times).Pop(ref cell.m_changeScore).Pop(ref relationCount);
            cell.m_eCoinType = (ECAL_COINTYPE)coinType;
            cell.m_gangType = (ENUM_USER_GANG_SUB_ACTION)gangType;
            cell.m_huType = (ENUM_HU_TYPE)huType;
            cell.m_huPlusType = (ENUM_HU_PLUS_TYPE)huPlusType;
            cell.m_genType = (ENUM_GENG_TYPE)genType;
            for (int j = 0; j < relationCount; j++)
            {
                byte slot = 0;
                msg.Pop(ref slot);
                cell.m_relationsPlayers.Add(slot);
            }
            data.AddInfo(cell);
        }
        data.AcceptChanges();
        Trigger(GameEvent.MAHJONGROOMGAMINGINFO_REFRESH_VIEW);
    }

    /// <summary>
    /// int result of an invitation.
    /// </summary>
    public static void OnInviteAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// uint uid, byte 1 to put on or 0 to take off, int item code, int quality, int effect item: a
    /// player's dress-up changed.
    /// </summary>
    public static void OnUseItemBrd(Message msg)
    {
        msg.Clear();
        uint uid = 0;
        byte equip = 0;
        int itemCode = 0, quality = 0, effectItem = 0;
        msg.Pop(ref uid).Pop(ref equip).Pop(ref itemCode).Pop(ref quality).Pop(ref effectItem);
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        byte slot = roomData.GetSlotByUID(uid);
        if (slot >= MahjongRoomData.MAX_USER)
        {
            return;
        }
        if (equip == 1)
        {
            roomData.DressUpEquipItem(uid, itemCode, quality, effectItem);
        }
        else
        {
            roomData.DressUpUnEquipItem(uid, itemCode);
        }
        Trigger(GameEvent.MAHJONGROOM_CHANGE_AVATAR_BROAD, slot);
    }
    #endregion

    #region 商店
    public static void OnRoomBuyReq(int productId, int deductionType, int deductionCount, int buyAddr)
    {
        Send(MJ_BASE.PLAY_CARDS_ROOM_BUY_REQ, productId, deductionType, deductionCount, buyAddr);
    }

    /// <summary>
    /// int result, int product id; on 0 uint coins now held, short count and the items bought.
    /// </summary>
    public static void OnRoomBuyAck(Message msg)
    {
        msg.Clear();
        int result = 0, productId = 0;
        msg.Pop(ref result).Pop(ref productId);
        if (result == 0)
        {
            uint coin = 0;
            short count = 0;
            msg.Pop(ref coin).Pop(ref count);
            BackPackMessage.ReadItems(msg, count);
            DataShortcut.GetMyDetail().SetRelaxationCoin((int)coin);
            MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
            if (roomData.M_MySlot < MahjongRoomData.MAX_USER)
            {
                roomData.SetCash(roomData.M_MySlot, coin);
            }
        }
        Trigger(GameEvent.SHOP_SHBUYITEM_ACK, result, productId);
    }
    #endregion
}
