using System;

/// <summary>
/// 社交消息请求及应答: friends, attention, fans, applications, chat partner info, offline times,
/// social settings, search, and the cross-server (world) friends.
/// A request whose reply has no major and minor named in the client goes out as the reply's
/// number less one, minor 0.
/// A player row on the wire is: int userIndex, string nickname, string head, int headFrame,
/// byte sex, byte couple, byte vip, byte state (0 offline).
/// </summary>
public class SocialMessage
{
    private static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    private static void Send(MESSAGE_PROTOCOL ack, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)ack - 1, 0, args);
    }

    private static int MyGSCode
    {
        get { return Singleton<ServerManager>.instance.M_MyGSCode; }
    }

    /// <summary>
    /// Reads int count and count player rows, the whole list of the type, into the data; the
    /// online ones are counted on the type's title.
    /// </summary>
    private static void ReadPlayers(Message msg, SocialData data, SocialType socialType, int gsCode)
    {
        data.ClearType(socialType);
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            int userIndex = 0;
            string nickname = string.Empty;
            string head = string.Empty;
            int headFrame = 0;
            byte sex = 0, couple = 0, vip = 0, state = 0;
            msg.Pop(ref userIndex).Pop(ref nickname).Pop(ref head).Pop(ref headFrame).Pop(ref sex).Pop(ref couple).Pop(ref vip).Pop(ref state);
            data.AddInfo(userIndex, socialType);
            SocialInformation info = data.GetInfomationByUserIndex(userIndex);
            info.UpdateInfo(userIndex, nickname, head, headFrame, string.Empty, info.M_Remark, sex, couple, vip, info.M_FriendsBlogId, info.m_AttentionApply, state, gsCode);
            if (info.M_IsOnline)
            {
                data.SetOnlineCount(socialType, true);
            }
        }
    }

    #region friends of this server
    /// <summary> 互相关注 </summary>
    public static void XG_FRIEND_BOTH_REQ()
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK);
    }

    public static void XG_FRIEND_BOTH_ACK(Message msg)
    {
        msg.Clear();
        ReadPlayers(msg, DataShortcut.M_SocialData, SocialType.FriendAndAttention, MyGSCode);
        // The friend pickers (the shop's, the wedding's) list the mutual friends of the reply.
        DataShortcut.M_SocialData.AttentionFriendsAcceptChanges(SocialType.FriendAndAttention);
        Trigger(GameEvent.SOCIAL_ALL_ACK);
    }

    /// <summary> 好友申请列表 </summary>
    public static void XG_FRIEND_APPLY_LIST_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.XG_FRIEND_APPLY_LIST_REQ);
    }

    /// <summary> int count, then count (int userIndex): these players asked to be friends. </summary>
    public static void XG_FRIEND_APPLY_LIST_ACK(Message msg)
    {
        msg.Clear();
        int count = 0;
        msg.Pop(ref count);
        SocialData data = DataShortcut.M_SocialData;
        for (int i = 0; i < count; i++)
        {
            int userIndex = 0;
            msg.Pop(ref userIndex);
            if (!data.Contains(userIndex))
            {
                data.AddInfo(userIndex, SocialType.Fans);
            }
            data.GetInfomationByUserIndex(userIndex).m_AttentionApply = 1;
        }
        Trigger(GameEvent.SOCIAL_FRIENDANDATTENTION_ACK);
        Trigger(GameEvent.SOCIAL_ATTENTION_REFRESH_RED_DOT);
    }

    /// <summary> 关注 </summary>
    public static void XG_FRIENDLIST_REQ()
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_FRIENDLIST_ACK);
    }

    public static void XG_FRIENDLIST_ACK(Message msg)
    {
        msg.Clear();
        ReadPlayers(msg, DataShortcut.M_SocialData, SocialType.Attention, MyGSCode);
        Trigger(GameEvent.SOCIAL_FRIEND_ACK);
    }

    /// <summary> 粉丝 (type 0) </summary>
    public static void XG_USERLIST_REQ(byte type)
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_USERLIST_ACK, type);
    }

    public static void XG_USERLIST_ACK(Message msg)
    {
        msg.Clear();
        ReadPlayers(msg, DataShortcut.M_SocialData, SocialType.Fans, MyGSCode);
        Trigger(GameEvent.SOCIAL_FANS_ACK);
    }

    /// <summary> 新手推荐好友 </summary>
    public static void RECOMMEND_FRIEND_LIST_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.RECOMMEND_FRIEND_LIST_REQ);
    }

    public static void RECOMMEND_FRIEND_LIST_ACK(Message msg)
    {
        msg.Clear();
        ReadPlayers(msg, DataShortcut.M_SocialData, SocialType.Recommend, MyGSCode);
        Trigger(GameEvent.SOCIAL_RECOMMEND_ACK);
    }

    public static void XG_FRIENDADD_REQ(string nickname)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.GW_BASE, (int)GW_BASE.GW_FRIENDADD_REQ, nickname);
    }

    /// <summary>
    /// int result; on success the player row and byte relation (Relation) after the change.
    /// </summary>
    public static void XG_FRIENDADD_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
            return;
        }
        UpdateRelation(msg, true);
        Trigger(GameEvent.ADD_FRIEND_ACK);
    }

    public static void XG_FRIENDDEL_REQ(string nickname)
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_FRIENDDEL_ACK, nickname);
    }

    /// <summary> int result; on success the player row and byte relation after the change. </summary>
    public static void XG_FRIENDDEL_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
            return;
        }
        UpdateRelation(msg, false);
        Trigger(GameEvent.DEL_FRIEND_ACK);
    }

    private static void UpdateRelation(Message msg, bool isAdd)
    {
        int userIndex = 0;
        string nickname = string.Empty;
        string head = string.Empty;
        int headFrame = 0;
        byte sex = 0, couple = 0, vip = 0, state = 0, relation = 0;
        msg.Pop(ref userIndex).Pop(ref nickname).Pop(ref head).Pop(ref headFrame).Pop(ref sex).Pop(ref couple).Pop(ref vip).Pop(ref state).Pop(ref relation);
        SocialData data = DataShortcut.M_SocialData;
        SocialType oldType = data.Contains(userIndex) ? data.GetInfomationByUserIndex(userIndex).m_FriendsType : SocialType.All;
        SocialInformation old = data.GetInfomationByUserIndex(userIndex);
        if (old != null && old.M_IsOnline)
        {
            data.SetOnlineCount(oldType, false);
        }
        SocialType newType = SocialTypeOf((Relation)relation);
        data.AddInfo(userIndex, newType);
        SocialInformation info = data.GetInfomationByUserIndex(userIndex);
        info.UpdateInfo(userIndex, nickname, head, headFrame, string.Empty, info.M_Remark, sex, couple, vip, info.M_FriendsBlogId, (byte)0, state, MyGSCode);
        info.M_Relation = (Relation)relation;
        if (info.M_IsOnline)
        {
            data.SetOnlineCount(newType, true);
        }
        data.SearchInfos(false, string.Empty);
    }

    private static SocialType SocialTypeOf(Relation relation)
    {
        switch (relation)
        {
            case Relation.Attention: return SocialType.Attention;
            case Relation.Fans: return SocialType.Fans;
            case Relation.Friend: return SocialType.FriendAndAttention;
            default: return SocialType.All;
        }
    }

    /// <summary> A player asked to be friends: int userIndex, string nickname. </summary>
    public static void OnXGFriendNewApplyAck(Message msg)
    {
        msg.Clear();
        int userIndex = 0;
        string nickname = string.Empty;
        msg.Pop(ref userIndex).Pop(ref nickname);
        SocialData data = DataShortcut.M_SocialData;
        if (!data.Contains(userIndex))
        {
            data.AddInfo(userIndex, SocialType.Fans);
        }
        SocialInformation info = data.GetInfomationByUserIndex(userIndex);
        info.nickName = nickname;
        info.m_AttentionApply = 1;
        Trigger(GameEvent.SOCIAL_ATTENTION_REFRESH_RED_DOT);
    }
    #endregion

    #region chat partners
    /// <summary> 查询聊天信息 </summary>
    public static void OnGetMessageUserInfoReq(int userIndex)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.SOCIAL_GET_SEND_MESSAGE_USER_INFO_REQ, userIndex);
    }

    /// <summary>
    /// int result; on success int userIndex, int displayId, string nickname, string head,
    /// int headFrame, int chatBubble, string remark, byte sex, byte vip, byte relation,
    /// byte lineState, byte chaseRoomType, int roomID.
    /// </summary>
    public static void OnGetMessageUserInfoAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        if (result == 0)
        {
            int userIndex = 0, displayId = 0, headFrame = 0, chatBubble = 0, roomID = 0;
            string nickname = string.Empty, head = string.Empty, remark = string.Empty;
            byte sex = 0, vip = 0, relation = 0, lineState = 0, chaseRoomType = 0;
            msg.Pop(ref userIndex).Pop(ref displayId).Pop(ref nickname).Pop(ref head).Pop(ref headFrame).Pop(ref chatBubble)
               .Pop(ref remark).Pop(ref sex).Pop(ref vip).Pop(ref relation).Pop(ref lineState).Pop(ref chaseRoomType).Pop(ref roomID);
            msgData.UpdateUserInfo(userIndex, displayId, nickname, head, headFrame, chatBubble, remark, sex, vip, relation, MyGSCode, lineState, (ChaseRoomType)chaseRoomType, roomID);
            Trigger(GameEvent.SOCIAL_REFRESH_USER_INFO, 0, userIndex, MyGSCode, head);
        }
        else
        {
            Trigger(GameEvent.SOCIAL_REFRESH_USER_INFO, result);
        }
        msgData.RemoveSendCount();
    }

    /// <summary> 查询指定用户在线信息 </summary>
    public static void OnGetOfflineTimeReq(int userIndex)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.SOCIAL_GET_OFFLINE_TIME_REQ, userIndex);
    }

    /// <summary> int result; on success int userIndex, byte state, long offline time (Unix seconds). </summary>
    public static void OnGetOfflineTimeAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        if (result == 0)
        {
            int userIndex = 0;
            byte state = 0;
            long offlineTime = 0;
            msg.Pop(ref userIndex).Pop(ref state).Pop(ref offlineTime);
            SocialInformation info = DataShortcut.M_SocialData.GetInfomationByUserIndex(userIndex);
            if (info != null)
            {
                info.state = state;
                info.SetOfflineTime(FormatOfflineTime(offlineTime));
            }
            Trigger(GameEvent.SOCIAL_REFRESH_USER_INFO, 0, userIndex, MyGSCode);
        }
        msgData.RemoveSendCount();
    }

    /// <summary> "yyyy-MM-dd HH:mm" of a Unix time in seconds; empty for 0. </summary>
    public static string FormatOfflineTime(long unixSeconds)
    {
        if (unixSeconds <= 0)
        {
            return string.Empty;
        }
        return DateTimeOffset.FromUnixTimeSeconds(unixSeconds).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
    }

    /// <summary> 设置自己的社交权限 (bits of the six settings) </summary>
    public static void OnSetAuthReq(int code)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.SOCIAL_SET_AUTH_REQ, code);
    }

    /// <summary> int result, int code. </summary>
    public static void OnSetAuthAck(Message msg)
    {
        ReadAuth(msg);
    }

    public static void OnGetAuthReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.SOCIAL_GET_AUTH_REQ);
    }

    /// <summary> int result, int code. </summary>
    public static void OnGetAuthAck(Message msg)
    {
        ReadAuth(msg);
    }

    private static void ReadAuth(Message msg)
    {
        msg.Clear();
        int result = 0;
        int code = 0;
        msg.Pop(ref result).Pop(ref code);
        Trigger(GameEvent.SOCIAL_REFRESH_SETTING_AUTH, result, code);
    }
    #endregion

    #region search
    /// <summary> 查询社交信息 </summary>
    public static void OnSearchReq(string content)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.SOCIAL_SEARCH_REQ, content);
    }

    public static void OnSearchAck(Message msg)
    {
        ReadSearch(msg);
    }

    /// <summary> type 1 searches by id, 0 by name. </summary>
    public static void OnWorldSearchReq(byte type, int gsCode, string content, int id)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_SEARCH_ACK, type, gsCode, content, id);
    }

    public static void OnWorldSearchAck(Message msg)
    {
        ReadSearch(msg);
    }

    /// <summary>
    /// int result, int count, then count (int userIndex, string nickname, string head,
    /// int headFrame, string serverName, string remark, byte sex, byte couple, byte vip,
    /// int friendsBlogId, byte attention, byte state, int gsCode).
    /// </summary>
    private static void ReadSearch(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        SocialSearchUserData data = DataShortcut.M_SocialSearchUserData;
        data.ClearDataCollection();
        if (result == 0)
        {
            int count = 0;
            msg.Pop(ref count);
            for (int i = 0; i < count; i++)
            {
                int userIndex = 0, headFrame = 0, friendsBlogId = 0, gsCode = 0;
                string nickname = string.Empty, head = string.Empty, serverName = string.Empty, remark = string.Empty;
                byte sex = 0, couple = 0, vip = 0, attention = 0, state = 0;
                msg.Pop(ref userIndex).Pop(ref nickname).Pop(ref head).Pop(ref headFrame).Pop(ref serverName).Pop(ref remark)
                   .Pop(ref sex).Pop(ref couple).Pop(ref vip).Pop(ref friendsBlogId).Pop(ref attention).Pop(ref state).Pop(ref gsCode);
                data.UpdateInfo(userIndex, nickname, head, headFrame, serverName, remark, sex, couple, vip, friendsBlogId, attention, state, gsCode);
            }
        }
        Trigger(GameEvent.SOCIALSEARCHUSER_REFRESH_SEARCH, result);
    }
    #endregion

    #region world friends
    public static void OnWorldInitReq()
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_INIT_ACK);
    }

    /// <summary>
    /// int result; on success uint uid of the player on the world server. The scene change that
    /// waited for it goes on with the result, as after a leave.
    /// </summary>
    public static void OnWorldInitAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            uint uid = 0;
            msg.Pop(ref uid);
            DataShortcut.M_MahjongLobbyData.SetUid(uid);
        }
        Trigger(GameEvent.ROOM_OUTOF_ACK, result);
    }

    public static void OnWorldFriendAddReq(int gsCode, uint userIndex, string nickname)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_ADD_ACK, gsCode, userIndex, nickname);
    }

    /// <summary> int result; on success int gsCode, int userIndex, string nickname, byte relation. </summary>
    public static void OnWorldFriendAddAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int gsCode = 0, userIndex = 0;
            string nickname = string.Empty;
            byte relation = 0;
            msg.Pop(ref gsCode).Pop(ref userIndex).Pop(ref nickname).Pop(ref relation);
            DataShortcut.M_GSSocialData.AddFriendInfo(userIndex, nickname, relation, gsCode);
            DataShortcut.M_SocialSearchUserData.UpdateInformation(userIndex, gsCode, 1);
            DataShortcut.M_SocialSearchUserData.AcceptChanges();
            Trigger(GameEvent.ADD_FRIEND_ACK);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
        }
    }

    public static void OnWorldFriendDelReq(uint userIndex, string nickname)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_DEL_ACK, userIndex, nickname);
    }

    /// <summary> int result; on success int gsCode, int userIndex, byte relation. </summary>
    public static void OnWorldFriendDelAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int gsCode = 0, userIndex = 0;
            byte relation = 0;
            msg.Pop(ref gsCode).Pop(ref userIndex).Pop(ref relation);
            DataShortcut.M_GSSocialData.RemoveFriend(userIndex, relation, gsCode);
            Trigger(GameEvent.DEL_FRIEND_ACK);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
        }
    }

    public static void OnWorldFriendListReq(Relation relation)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_LIST_ACK, (byte)relation);
    }

    /// <summary>
    /// int result, byte relation; on success int count, then count (int gsCode and a player row).
    /// </summary>
    public static void OnWorldFriendListAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte relation = 0;
        msg.Pop(ref result).Pop(ref relation);
        if (result == 0)
        {
            GSSocialData data = DataShortcut.M_GSSocialData;
            SocialType socialType = SocialTypeOf((Relation)relation);
            data.ClearType(socialType);
            int count = 0;
            msg.Pop(ref count);
            for (int i = 0; i < count; i++)
            {
                int gsCode = 0, userIndex = 0, headFrame = 0;
                string nickname = string.Empty, head = string.Empty;
                byte sex = 0, couple = 0, vip = 0, state = 0;
                msg.Pop(ref gsCode).Pop(ref userIndex).Pop(ref nickname).Pop(ref head).Pop(ref headFrame).Pop(ref sex).Pop(ref couple).Pop(ref vip).Pop(ref state);
                data.AddInfo(userIndex, socialType);
                SocialInformation info = data.GetInfomationByUserIndex(userIndex);
                info.UpdateInfo(userIndex, nickname, head, headFrame, info.M_ServerName, info.M_Remark, sex, couple, vip, info.M_FriendsBlogId, info.m_AttentionApply, state, gsCode);
                info.M_Relation = (Relation)relation;
                if (info.M_IsOnline)
                {
                    data.SetOnlineCount(socialType, true);
                }
            }
            data.GetFriendList();
        }
        Trigger(GameEvent.WORLD_FRIEND_LIST_ACK, result, (int)relation);
    }

    public static void OnWorldFriendBasicInfoReq(int gsCode, int userIndex)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_BASIC_INFO_ACK, gsCode, userIndex);
    }

    /// <summary>
    /// int result; on success int gsCode, int userIndex, string nickname, string head,
    /// int headFrame, string serverName, string remark, byte sex, byte couple, byte vip,
    /// int friendsBlogId, byte lineState, byte chaseRoomType, int plantID, int channelID,
    /// int roomID, long offline time (Unix seconds).
    /// </summary>
    public static void OnWorldFriendBasicInfoAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        if (result == 0)
        {
            int gsCode = 0, userIndex = 0, headFrame = 0, friendsBlogId = 0, plantID = 0, channelID = 0, roomID = 0;
            string nickname = string.Empty, head = string.Empty, serverName = string.Empty, remark = string.Empty;
            byte sex = 0, couple = 0, vip = 0, lineState = 0, chaseRoomType = 0;
            long offlineTime = 0;
            msg.Pop(ref gsCode).Pop(ref userIndex).Pop(ref nickname).Pop(ref head).Pop(ref headFrame).Pop(ref serverName).Pop(ref remark)
               .Pop(ref sex).Pop(ref couple).Pop(ref vip).Pop(ref friendsBlogId).Pop(ref lineState).Pop(ref chaseRoomType)
               .Pop(ref plantID).Pop(ref channelID).Pop(ref roomID).Pop(ref offlineTime);
            msgData.UpdateUserInfo(userIndex, nickname, head, headFrame, serverName, remark, sex, couple, vip, friendsBlogId, gsCode, lineState, (ChaseRoomType)chaseRoomType, plantID, channelID, roomID);
            SocialData data = gsCode == MyGSCode ? DataShortcut.M_SocialData : DataShortcut.M_GSSocialData;
            SocialInformation info = data.GetInfomationByUserIndex(userIndex);
            if (info != null)
            {
                info.SetOfflineTime(FormatOfflineTime(offlineTime));
            }
            Trigger(GameEvent.SOCIAL_REFRESH_USER_INFO, 0, userIndex, gsCode, head);
        }
        else
        {
            Trigger(GameEvent.SOCIAL_REFRESH_USER_INFO, result);
        }
        msgData.RemoveSendCount();
    }

    public static void OnWorldFriendUserDetailReq(int gsCode, string nickname)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_USERDETAIL_ACK, gsCode, nickname);
    }

    /// <summary>
    /// The player detail of another server, in the layout of the own server's detail, then on
    /// success int gsCode of the player's server. The detail goes from the own server's players to
    /// the other servers' ones, under that server's code and the nickname.
    /// </summary>
    public static void OnWorldFriendUserDetailAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        UserMessage.MSG_XG_USERDETAIL_ACK(msg);
        if (result == 0)
        {
            int gsCode = 0, userIndex = 0, gsUserIndex = 0;
            string headTime = string.Empty, nickname = string.Empty;
            msg.Pop(ref gsCode);
            msg.Clear();
            msg.Pop(ref result).Pop(ref userIndex).Pop(ref gsUserIndex).Pop(ref headTime).Pop(ref nickname);
            UserDetail detail = DataShortcut.M_UserData.GetUserDetail(nickname);
            DataShortcut.M_UserData.PurgeUserDetail(nickname);
            detail.SetGSInfo(gsCode);
            DataShortcut.M_GSUserData.AddUserDetail(detail);
        }
        Trigger(GameEvent.MSG_GS_USER_DETAIL_ACK, result);
    }

    public static void OnWorldPhotoReq(int gsCode, int memberId)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_PHOTO_ACK, gsCode, memberId);
    }

    /// <summary> int result, int count, then count photo file names: the shown player's photos. </summary>
    public static void OnWorldPhotoAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            return;
        }
        int count = 0;
        msg.Pop(ref count);
        SocialData data = DataShortcut.M_SocialData;
        data.ClearPhotoItems();
        for (int i = 0; i < count; i++)
        {
            string photo = string.Empty;
            msg.Pop(ref photo);
            data.AddPhotoItem(photo);
        }
    }

    public static void OnWorldModifyNoteReq(int memberId, string remark)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_MODIFY_NOTE_ACK, memberId, remark);
    }

    /// <summary> int code, int daily count of paid messages, string remark. </summary>
    public static void OnWorldModifyNoteAck(Message msg)
    {
        msg.Clear();
        int code = 0, dailyCount = 0;
        string remark = string.Empty;
        msg.Pop(ref code).Pop(ref dailyCount).Pop(ref remark);
        Trigger(GameEvent.WORLD_FRIEND_MODIFLY_ACK, code, dailyCount, remark);
    }

    public static void OnWorldMJInfoReq(int gsCode, int userIndex)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_MJ_INFO_ACK, gsCode, userIndex);
    }

    /// <summary>
    /// int result; on success uint gid, string head, int headFrame, string nickname,
    /// string serverName, uint uid, int coins, int games, int wins, int maxFan, byte huType,
    /// byte huPlusType, byte huGengType.
    /// </summary>
    public static void OnWorldMJInfoAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            return;
        }
        uint gid = 0, uid = 0;
        string head = string.Empty, nickname = string.Empty, serverName = string.Empty;
        int headFrame = 0, coins = 0, games = 0, wins = 0, maxFan = 0;
        byte huType = 0, huPlusType = 0, huGengType = 0;
        msg.Pop(ref gid).Pop(ref head).Pop(ref headFrame).Pop(ref nickname).Pop(ref serverName).Pop(ref uid)
           .Pop(ref coins).Pop(ref games).Pop(ref wins).Pop(ref maxFan).Pop(ref huType).Pop(ref huPlusType).Pop(ref huGengType);
        // The best hand's tiles follow as the settlement sends a wall: hand string, combo count, combos.
        string shoupai = string.Empty;
        byte comboCount = 0;
        msg.Pop(ref shoupai).Pop(ref comboCount);
        System.Collections.Generic.List<short> combos = new System.Collections.Generic.List<short>();
        for (byte i = 0; i < comboCount; i++)
        {
            short combo = 0;
            msg.Pop(ref combo);
            combos.Add(combo);
        }
        MahjongWallInformation maxFanPai = new MahjongWallInformation();
        maxFanPai.SetInformation(shoupai, combos, huType);
        DataShortcut.M_MahjongUserDetailData.setUserInfo(gid, head, headFrame, nickname, serverName, uid, coins, games, wins, maxFan, huType, huPlusType, huGengType, maxFanPai);
        Trigger(GameEvent.MAHJONGUSERDETAIL_INFO_ACK, gid);
    }

    public static void OnWorldInviteReq(byte roomType, int userIndex, int gsCode, string pwd)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_INVITE_ACK, roomType, userIndex, gsCode, pwd);
    }

    /// <summary>
    /// An invitation: byte room type, int gsCode, string nickname, int userIndex, int roomId,
    /// string pwd, int panId, int channelId.
    /// </summary>
    public static void OnWorldInviteAck(Message msg)
    {
        msg.Clear();
        byte roomType = 0;
        int gsCode = 0, userIndex = 0, roomId = 0, panId = 0, channelId = 0;
        string nickname = string.Empty, pwd = string.Empty;
        msg.Pop(ref roomType).Pop(ref gsCode).Pop(ref nickname).Pop(ref userIndex).Pop(ref roomId).Pop(ref pwd).Pop(ref panId).Pop(ref channelId);
        InviteInfo inviteInfo = new InviteInfo();
        inviteInfo.SetRoomInfo((InviteRoomType)roomType, gsCode, nickname, userIndex, roomId, pwd, panId, channelId);
        Trigger(GameEvent.WORLD_FRIEND_INVITE_ACK, inviteInfo);
    }

    public static void OnWorldInviteOperReq(int gsCode, int userIndex, InviteOper oper)
    {
        Send(MESSAGE_PROTOCOL.MSG_WORLD_INVITE_OPER_ACK, gsCode, userIndex, (byte)oper);
    }

    /// <summary> int result; the invitation panel closes. </summary>
    public static void OnWorldInviteOperAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
        }
        Trigger(GameEvent.ROOMINVITE_OPER_ACK);
    }
    #endregion
}
