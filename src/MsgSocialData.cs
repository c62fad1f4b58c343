/*
 * Tracks private-chat partners for the message tab and stores them on disk in a folder for the
 * current server's GS code and the account's user ID. That folder holds a UserList index file plus
 * one append-only history file per partner, inside a subfolder named after the partner's GS code.
 * ReadText() loads the index, files each partner into local or cross-GS SocialData by GS code and
 * requests fresh details. m_SendCount is seeded with the partner count, and when RemoveSendCount
 * brings it to zero the collection is published and the index rewritten. m_ChatType decides
 * whether index and selection lookups go to the chat list, friends or GS data.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class MsgSocialData : BaseData
{
    private const string CONST_SOCIAL = "Social/";
    private const string USER_LIST = "UserList";
    private SocialChatType m_ChatType;
    /// <summary>
    /// 0 means no user is selected; HaveSelectUser and GetMsgSelectIndex rely on this.
    /// </summary>
    private int m_SelectUserIndex = 0;
    private int m_SelectGSCode = 0;
    /// <summary>
    /// Count of pending user-info updates; ReadText seeds it with the stored partner count.
    /// </summary>
    private int m_SendCount = 0;
    /// <summary>
    /// Set by ReadText so the index is rewritten once, when the pending count falls to zero.
    /// </summary>
    private bool m_needWrite = false;
    /// <summary>
    /// Partners whose history has already been looked up; CheckReadText uses it so ReadText(info)
    /// reads each file at most once.
    /// </summary>
    private List<SocialInformation> m_ReadTextUser = new List<SocialInformation>();
    /// <summary>
    /// Partner list used to rebuild m_MsgDataColl in UpdateStickTop; AddListChatUser moves repeat
    /// entries to the front.
    /// </summary>
    private List<SocialInformation> m_ListLocalChatUser = new List<SocialInformation>();
    private SocialDataCollection m_MsgDataColl = new SocialDataCollection();

    public int M_SelectUserIndex { get { return m_SelectUserIndex; } }
    public int M_SelectGSCode { get { return m_SelectGSCode; } }
    public bool HaveSelectUser { get { return m_SelectUserIndex > 0; } }
    public bool M_HaveChatUser { get { return m_MsgDataColl.count > 0; } }
    public SocialChatType M_SocialChatType { get { return m_ChatType; } }

    /// <summary>
    /// Saves the partner index before clearing state; the selected GS code is kept, and only the
    /// user index returns to 0.
    /// </summary>
    public void Reset()
    {
        WriteText();

        m_ChatType = SocialChatType.Message;
        m_SendCount = 0;
        m_SelectUserIndex = 0;
    }
    public void SetSelectInfo(int userIndex, int gsCode)
    {
        m_SelectUserIndex = userIndex;
        m_SelectGSCode = gsCode;
    }
    public void SetSelectUserIndex(int userIndex)
    {
        m_SelectUserIndex = userIndex;
    }
    public void SetSelectGSCode(int gsCode)
    {
        m_SelectGSCode = gsCode;
    }
    public void AddSendCount()
    {
        m_SendCount++;
    }
    /// <summary>
    /// Publishing waits until the count reaches exactly zero, so the list refreshes once after the
    /// last pending update instead of once per reply.
    /// </summary>
    public void RemoveSendCount()
    {
        m_SendCount--;
        if (m_SendCount == 0)
        {
            m_MsgDataColl.AcceptChanges();

            if (m_needWrite)
            {
                m_needWrite = false;
                WriteText();
            }
        }
    }
    /// <summary>
    /// Returns false and records the info on first sight, true afterwards; membership is decided by
    /// List.Contains on the SocialInformation.
    /// </summary>
    public bool CheckReadText(SocialInformation info)
    {
        if (!m_ReadTextUser.Contains(info))
        {
            m_ReadTextUser.Add(info);
            return false;
        }

        return true;
    }

    public void SetChatType(SocialChatType chatType)
    {
        m_ChatType = chatType;
    }

    public SocialDataCollection GetMsgDataCollection()
    {
        return m_MsgDataColl;
    }
    /// <summary>
    /// Message mode reads the local collection and returns null for an index past its end; Friends
    /// and GS delegate to their social data; other types give null.
    /// </summary>
    public SocialInformation GetInfomationByIndex(int index)
    {
        switch (m_ChatType)
        {
            case SocialChatType.Message: return m_MsgDataColl.count > index ? m_MsgDataColl.GetDataValueAt(index) : null;
            case SocialChatType.Friends: return DataShortcut.M_SocialData.GetInfomationByIndex(index);
            case SocialChatType.GS: return DataShortcut.M_GSSocialData.GetInfomationByIndex(index);
            default: return null;
        }
    }
    /// <summary>
    /// Chooses local or cross-GS data by comparing the selected GS code with the current server's.
    /// </summary>
    public SocialInformation GetSelectInfomation()
    {
        bool isMyGS = m_SelectGSCode == Singleton<ServerManager>.instance.M_MyGSCode;
        SocialData socialData = isMyGS ? DataShortcut.M_SocialData : (SocialData)DataShortcut.M_GSSocialData;
        return socialData.GetInfomationByUserIndex(M_SelectUserIndex);
    }
    /// <summary>
    /// Updates the pin state of the selected message row, then rebuilds the collection from
    /// m_ListLocalChatUser, passing pinned users to InsertInfo and the rest to AddInfo. The
    /// selected row's position can change, so GetMsgSelectIndex runs again before publishing.
    /// </summary>
    public void UpdateStickTop()
    {
        int index = GetMsgSelectIndex();
        SocialInformation info = GetInfomationByIndex(index);
        info.UpdateStickTop();

        m_MsgDataColl.Clear();
        for (int i = 0; i < m_ListLocalChatUser.Count; i++)
        {
            SocialInformation tmpSocialInfo = m_ListLocalChatUser[i];
            if (tmpSocialInfo.M_IsStickTop)
            {
                m_MsgDataColl.InsertInfo(tmpSocialInfo);
            }
            else
            {
                m_MsgDataColl.AddInfo(tmpSocialInfo);
            }
        }

        GetMsgSelectIndex();
        m_MsgDataColl.AcceptChanges();
    }

    /// <summary>
    /// A message-tab row whose GS code differs from the update is dropped from the chat list first.
    /// The user is then created with type All in the local or cross-GS data if missing, and
    /// updated; the display ID read beforehand is passed back, so it is kept.
    /// </summary>
    public void UpdateUserInfo(int userIndex, string nickname, string head, int headFrame, string serverName, string remark, byte sex, byte isCouple, byte vipLevel, int friendsBlogId, int gsCode, byte lineState, ChaseRoomType roomType, int plantID, int channelID, int roomID)
    {
        SocialInformation tmpInfo = m_MsgDataColl.GetDataValueByUserIndex(userIndex);
        if (m_ChatType == SocialChatType.Message && tmpInfo != null && tmpInfo.M_GSCode != gsCode)
        {
            RemoveChatUser(tmpInfo);
        }

        SocialData socialData = gsCode == Singleton<ServerManager>.instance.M_MyGSCode ? DataShortcut.M_SocialData : (SocialData)DataShortcut.M_GSSocialData;
        if (!socialData.Contains(userIndex))
        {
            socialData.AddInfo(userIndex, SocialType.All);
        }
        SocialInformation chatSocialInfomation = socialData.GetInfomationByUserIndex(userIndex);
        socialData.GetInfomationByUserIndex(userIndex).UpdateInfo(userIndex, nickname, head, headFrame, serverName, remark, sex, isCouple, vipLevel, friendsBlogId, gsCode, lineState, roomType, plantID, channelID, roomID, chatSocialInfomation.M_DisplayID);
    }
    /// <summary>
    /// Same flow as the other overload, but the stored couple flag is kept and the server name is
    /// blanked. The user index goes into the blog-ID slot, and the two IDs not supplied are sent as
    /// -1.
    /// </summary>
    public void UpdateUserInfo(int userIndex, int displayId, string nickname, string head, int headFrame, int chatBubble, string remark, byte sex, byte vipLevel, byte relation, int gsCode, byte lineState, ChaseRoomType chaseRoomType, int roomID)
    {
        SocialInformation tmpInfo = m_MsgDataColl.GetDataValueByUserIndex(userIndex);
        if (m_ChatType == SocialChatType.Message && tmpInfo != null && tmpInfo.M_GSCode != gsCode)
        {
            RemoveChatUser(tmpInfo);
        }

        SocialData socialData = gsCode == Singleton<ServerManager>.instance.M_MyGSCode ? DataShortcut.M_SocialData : (SocialData)DataShortcut.M_GSSocialData;
        if (!socialData.Contains(userIndex))
        {
            socialData.AddInfo(userIndex, SocialType.All);
        }
        SocialInformation chatSocialInfomation = socialData.GetInfomationByUserIndex(userIndex);
        chatSocialInfomation.UpdateInfo(userIndex, nickname, head, headFrame, string.Empty, remark, sex, chatSocialInfomation.couple, vipLevel, userIndex, gsCode, lineState, chaseRoomType, -1, -1, roomID,displayId);

        // The chat user cache is keyed by nickname and GS code; only an existing entry is
        // refreshed, and only then are both chat managers published.
        string key = Singleton<ChatUserInfoManager>.instance.FormatKeys(nickname, gsCode);
        if (Singleton<ChatUserInfoManager>.instance.ContainsKey(key))
        {
            ChatUserInfo info = Singleton<ChatUserInfoManager>.instance[key];
            info.chatbubble = chatBubble;

            info.userIndex = userIndex;
            info.photo = head;
            info.headframe = headFrame;
            info.remark = remark;
            
            Singleton<ChatUserInfoManager>.instance.AcceptChanges();
            Singleton<ChatInfoManager>.instance.AcceptChanges();
        }
    }

    /// <summary>
    /// Routes to local or cross-GS data by GS code.
    /// </summary>
    public void UpdateRemark(int userIndex, int gsCode, string remark)
    {
        SocialData data = gsCode == Singleton<ServerManager>.instance.M_MyGSCode ? DataShortcut.M_SocialData : (SocialData)DataShortcut.M_GSSocialData;
        data.UpdateRemark(userIndex, remark);
    }
    /// <summary>
    /// Unlike GetInfomationByIndex, every type except Message and Friends goes to the GS data, not
    /// only GS itself.
    /// </summary>
    public int GetSelectIndex()
    {
        switch (m_ChatType)
        {
            case SocialChatType.Message: return GetMsgSelectIndex();
            case SocialChatType.Friends: return DataShortcut.M_SocialData.GetSelectIndex(m_SelectUserIndex);
            default: return DataShortcut.M_GSSocialData.GetSelectIndex(m_SelectUserIndex);
        }
    }
    /// <summary>
    /// Also stores the result in the collection's selectIndex. With no selection and rows present
    /// it picks row 0. Otherwise a row matches only when both user index and GS code agree, and the
    /// result is -1 when nothing matches or the list is empty.
    /// </summary>
    public int GetMsgSelectIndex()
    {
        if (m_ChatType != SocialChatType.Message)
        {
            return -1;
        }

        if (m_SelectUserIndex == 0 && m_MsgDataColl.count > 0)
        {
            m_MsgDataColl.selectIndex = 0;
            return 0;
        }

        for (int i = 0; i < m_MsgDataColl.count; i++)
        {
            SocialInformation info = GetInfomationByIndex(i);
            if (info.userIndex == m_SelectUserIndex && info.M_GSCode == m_SelectGSCode)
            {
                m_MsgDataColl.selectIndex = i;
                return i;
            }
        }

        m_MsgDataColl.selectIndex = -1;
        return -1;
    }
    public void AcceptChanges()
    {
        switch (m_ChatType)
        {
            case SocialChatType.Message: m_MsgDataColl.AcceptChanges(); break;
            case SocialChatType.Friends: DataShortcut.M_SocialData.AcceptChanges(); break;
            case SocialChatType.GS: DataShortcut.M_GSSocialData.AcceptChanges(); break;
            default: break;
        }
    }
    /// <summary>
    /// The message is appended to disk, then unread counts on the owning social data are
    /// recomputed. The selection is found again and the red-dot and collection refresh events fire.
    /// </summary>
    public void AddMsgInfo(ChatInfo chatInfo, SocialInformation info)
    {
        WriteText(chatInfo, info);

        SocialData data = info.M_GSCode == Singleton<ServerManager>.instance.M_MyGSCode ? DataShortcut.M_SocialData : (SocialData)DataShortcut.M_GSSocialData;
        data.UpdateAllFriendUnread();
        GetMsgSelectIndex();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ATTENTION_REFRESH_RED_DOT);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_REFRESH_MSG_DATA_COLLECTION);
    }

    /// <summary>
    /// A new partner is appended, and a known one moves to index 0. For [A, B, C], adding B gives
    /// [B, A, C], and then adding D gives [B, A, C, D].
    /// </summary>
    public void AddListChatUser(SocialInformation info)
    {
        if (!m_ListLocalChatUser.Contains(info))
        {
            m_ListLocalChatUser.Add(info);
        }
        else
        {
            m_ListLocalChatUser.Remove(info);
            m_ListLocalChatUser.Insert(0, info);
        }
    }
    public void RemoveListChatUser(SocialInformation info)
    {
        if (m_ListLocalChatUser.Contains(info))
        {
            m_ListLocalChatUser.Remove(info);
        }
    }
    /// <summary>
    /// Clears the in-memory conversation and deletes its history file; the partner row stays until
    /// RemoveLocalChatUser runs.
    /// </summary>
    public void RemoveLocalChat(SocialInformation info)
    {
        Singleton<ChatInfoManager>.instance.RemoveChat(info.userIndex, info.M_GSCode);
        DeleteText(info);
    }
    /// <summary>
    /// Removes the row and publishes at once, unlike RemoveChatUser, which leaves publishing to the
    /// caller.
    /// </summary>
    public void RemoveLocalChatUser(SocialInformation info)
    {
        m_MsgDataColl.Remove(info);
        m_MsgDataColl.AcceptChanges();

        RemoveListChatUser(info);
    }

    public void AddPrivateUser(SocialInformation info)
    {
        m_MsgDataColl.InsertInfo(info);
        m_MsgDataColl.AcceptChanges();

        AddListChatUser(info);
    }
    /// <summary>
    /// Makes sure the partner exists, with type All when new, in the social data matching its GS
    /// code, then fills in identity fields before adding it to the chat list.
    /// </summary>
    public void AddPrivateUser(int userIndex, int gsCode, string nickname)
    {
        bool isMyGS = gsCode == Singleton<ServerManager>.instance.M_MyGSCode;
        SocialData inst = isMyGS ? DataShortcut.M_SocialData : (SocialData)DataShortcut.M_GSSocialData;

        if (!inst.Contains(userIndex))
        {
            inst.AddInfo(userIndex, SocialType.All);
        }

        SocialInformation info = inst.GetInfomationByUserIndex(userIndex);
        info.userIndex = userIndex;
        info.nickName = nickname;
        info.UpdateGSCode(gsCode);

        AddPrivateUser(info);
    }

    /// <summary>
    /// Each account on each server gets its own folder. Each index record holds: key int, nickname,
    /// user index, VIP byte, couple byte, head string, head frame int, sex byte, social type byte,
    /// GS code int and pin flag, matching WriteText().
    /// </summary>
    public void ReadText()
    {
        int myGSCode = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;
        string m_basePath = VersionConfig.GetBasePath() + CONST_SOCIAL + myGSCode + "/" + DataShortcut.GetMyDetail().strUserId + "/";
        String socialPath = m_basePath + USER_LIST;
        if (!File.Exists(socialPath))
        {
            Singleton<LogManager>.instance.DebugLogError("Could not find file " + socialPath);
            return;
        }

        try
        {
            using (FileStream fs = new FileStream(socialPath, FileMode.Open, FileAccess.Read))
            {
                BinaryReader r = new BinaryReader(fs);
                // The header count seeds m_SendCount; the loop continues while data remains and
                // the header count is positive.
                int someMsg = r.ReadInt32();

                m_SendCount = someMsg;
                m_needWrite = true;
                while (r.PeekChar() != -1 && someMsg > 0)
                {
                    int key = r.ReadInt32();
                    ChatUserInfo chatUserInfo = new ChatUserInfo();
                    chatUserInfo.nickname = r.ReadString();
                    chatUserInfo.userIndex = r.ReadInt32();
                    chatUserInfo.svip = r.ReadByte();
                    chatUserInfo.couple = r.ReadByte();
                    chatUserInfo.photo = r.ReadString();
                    chatUserInfo.headframe = r.ReadInt32();
                    chatUserInfo.sex = r.ReadByte();
                    SocialType type = (SocialType)r.ReadByte();
                    int gsCode = r.ReadInt32();
                    bool isPin = r.ReadBoolean();

                    chatUserInfo.gsCode = gsCode;
                    Singleton<ChatUserInfoManager>.instance.Update(chatUserInfo);

                    // True means the partner is on another GS, and leads to the
                    // GS social data and the world-friend request.
                    bool isOtherGS = gsCode != myGSCode;
                    SocialData inst = isOtherGS ? DataShortcut.M_GSSocialData : DataShortcut.M_SocialData;
                    inst.AddInfo(chatUserInfo.userIndex, type);
                    SocialInformation info = inst.GetInfomationByUserIndex(chatUserInfo.userIndex);
                    info.UpdateInfo(chatUserInfo.userIndex, chatUserInfo.nickname, chatUserInfo.photo, chatUserInfo.headframe, chatUserInfo.sex, chatUserInfo.couple, chatUserInfo.svip, isPin, gsCode);
                    m_MsgDataColl.AddInfo(info);
                    AddListChatUser(info);

                    // 检测文件是否存在
                    string gsPath = m_basePath + gsCode + "/";
                    string path = gsPath + key;
                    // A partner without a history file is dropped from the chat list and the chat
                    // user cache and taken off the pending count, because no details request is
                    // sent for it.
                    if (!File.Exists(path))
                    {
                        RemoveChatUser(info);

                        string usernickname = Singleton<ChatUserInfoManager>.instance.FormatKeys(chatUserInfo.nickname, gsCode);
                        Singleton<ChatUserInfoManager>.instance.Remove(usernickname);
                        m_SendCount--;
                    }
                    else
                    {
                        // Partners with history get a details request: the cross-GS basic-info
                        // request or the local message-user request.
                        if (isOtherGS)
                        {
                            SocialMessage.OnWorldFriendBasicInfoReq(gsCode, chatUserInfo.userIndex);
                        }
                        else
                        {
                            SocialMessage.OnGetMessageUserInfoReq(chatUserInfo.userIndex);
                        }
                    }
                }

                r.Close();
                fs.Close();
            }
        }
        catch (Exception e)
        {
            // On any read error the chat list is discarded and the index file deleted, so the next
            // load starts with no partners instead of failing on the same file.
            Singleton<LogManager>.instance.DebugLogError(e);
            m_MsgDataColl.Clear();
            m_ListLocalChatUser.Clear();
            if (File.Exists(socialPath))
            {
                File.Delete(socialPath);
            }
            return;
        }
    }

    /// <summary>
    /// Null is ignored. Drops the partner from both the partner list and the collection without
    /// publishing.
    /// </summary>
    public void RemoveChatUser(SocialInformation info)
    {
        if (info == null)
        {
            return;
        }

        RemoveListChatUser(info);
        m_MsgDataColl.Remove(info);
    }
    /// <summary>
    /// CheckReadText marks the partner before the file is opened, so a missing or broken history
    /// file is not tried again in this session.
    /// </summary>
    public void ReadText(SocialInformation info)
    {
        if (info == null)
        {
            return;
        }

        bool isRead = CheckReadText(info);
        if (!isRead)
        {
            int gsCode = info.M_GSCode;

            int myGSCode = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;
            string m_basePath = VersionConfig.GetBasePath() + CONST_SOCIAL + myGSCode + "/" + DataShortcut.GetMyDetail().strUserId + "/";
            string path = m_basePath + gsCode + "/" + info.userIndex;
            if (!File.Exists(path))
            {
                Singleton<LogManager>.instance.DebugLogError("Could not find file " + path);
                return;
            }

            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader r = new BinaryReader(fs);
                    List<ChatInfo> readChatInfoList = new List<ChatInfo>();
                    // Record layout mirrors WriteText(ChatInfo, ...): user index, nickname,
                    // direction int, record ID, content, timestamp long, type int. The GS code is
                    // not stored and comes from the partner.
                    while (r.PeekChar() != -1)
                    {
                        ChatInfo chatInfo = new ChatInfo();
                        chatInfo.userIndex = r.ReadInt32();
                        chatInfo.nickname = r.ReadString();
                        chatInfo.chatDirection = (ChatDirection)r.ReadInt32();
                        chatInfo.recordID = r.ReadInt32();
                        chatInfo.content = r.ReadString();
                        chatInfo.datetime = CommonUtil.GetTime(r.ReadInt64());
                        chatInfo.chatInfoType = (ChatInfoType)r.ReadInt32();
                        chatInfo.gsCode = info.M_GSCode;

                        readChatInfoList.Add(chatInfo);

                        //新增加这个数据是为了聊天界面显示头像
                        ChatUserInfo chatUserInfo = new ChatUserInfo();
                        // Head image and frame come from the partner's info for every record,
                        // whichever side sent it.
                        chatInfo.chatUserInfo = chatUserInfo;
                        chatUserInfo.nickname = chatInfo.nickname;
                        chatUserInfo.userIndex = chatInfo.userIndex;
                        chatUserInfo.gsCode = chatInfo.gsCode;
                        chatUserInfo.headframe = info.headFrame;
                        chatUserInfo.photo = info.headString;
                        Singleton<ChatUserInfoManager>.instance.Update(chatUserInfo);
                    }

                    ChatInfoType chatInfoType;
                    // True when the partner's GS code differs from the current server's, which
                    // tags the history as GS chat; otherwise a married partner gets Couple and
                    // everyone else Private.
                    bool isMyGs = info.M_GSCode != Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;
                    if (isMyGs)
                    {
                        chatInfoType = ChatInfoType.GS;
                    }
                    else if (DataShortcut.GetMyDetail().IsMarried(info.nickName))
                    {
                        chatInfoType = ChatInfoType.Couple;
                    }
                    else
                    {
                        chatInfoType = ChatInfoType.Private;
                    }

                    Singleton<ChatInfoManager>.instance.EnqueueList(chatInfoType, info.userIndex, readChatInfoList);
                    r.Close();
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                // A history file that cannot be parsed is deleted after logging.
                Singleton<LogManager>.instance.DebugLogError(e);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                return;
            }
        }
    }
    /// <summary>
    /// Deletes the partner's history file if present; null is ignored.
    /// </summary>
    private void DeleteText(SocialInformation info)
    {
        if (info == null)
        {
            return;
        }

        int gsCode = info.M_GSCode;

        int myGSCode = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;
        string m_basePath = VersionConfig.GetBasePath() + CONST_SOCIAL + myGSCode + "/" + DataShortcut.GetMyDetail().strUserId + "/";
        string path = m_basePath + gsCode + "/" + info.userIndex;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
    /// <summary>
    /// Rewrites the index from m_MsgDataColl in collection order, so row order and pin flags are
    /// saved as currently shown.
    /// </summary>
    public void WriteText()
    {
        int myGSCode = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;
        string m_basePath = VersionConfig.GetBasePath() + CONST_SOCIAL + myGSCode + "/" + DataShortcut.GetMyDetail().strUserId + "/";
        String socialPath = m_basePath + USER_LIST;
        // File.Exists is false for a directory, so CreateDirectory runs each time; it does nothing
        // when the folder already exists.
        if (!File.Exists(m_basePath))
        {
            Directory.CreateDirectory(m_basePath);
        }

        using (FileStream fs = new FileStream(socialPath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
        {
            // OpenOrCreate keeps old contents, so the length is cut to zero to stop a shorter
            // index leaving stale bytes at the end.
            fs.SetLength(0);
            BinaryWriter r = new BinaryWriter(fs);
            int someMsg = m_MsgDataColl.count;
            r.Write(someMsg);

            for (int i = 0; i < someMsg; i++)
            {
                SocialInformation info = m_MsgDataColl.GetDataValueAt(i);
                int userIndex = info.userIndex;
                // The user index is written twice, first as the record key that names the history
                // file and then as a field, matching the two reads in ReadText().
                r.Write(userIndex);
                r.Write(info.nickName);
                r.Write(info.userIndex);
                r.Write(info.byNumberVip);
                r.Write(info.couple);
                r.Write(info.headString);
                r.Write(info.headFrame);
                r.Write(info.sex);
                r.Write((byte)info.m_FriendsType);
                int gsCode = info.M_GSCode;

                string gsPath = m_basePath + gsCode + "/";
                // Also makes sure each partner's GS subfolder exists.
                if (!File.Exists(gsPath))
                {
                    Directory.CreateDirectory(gsPath);
                }

                r.Write(gsCode);
                r.Write(info.M_IsStickTop);
            }
            r.Close();
            fs.Close();
        }
    }
    /// <summary>
    /// Appends one message to a history file; messages with a nonzero record ID and partners with
    /// GS code 0 are not stored.
    /// </summary>
    public void WriteText(ChatInfo chatInfo, SocialInformation info)
    {
        if (info == null || chatInfo.recordID != 0)
        {
            return;
        }

        int myGSCode = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;

        int gsCode = info.M_GSCode;
        if (gsCode == 0)
        {
            return;
        }

        string m_basePath = VersionConfig.GetBasePath() + CONST_SOCIAL + myGSCode + "/" + DataShortcut.GetMyDetail().strUserId + "/" + gsCode + "/";
        string path = m_basePath + chatInfo.userIndex;

        if (!File.Exists(m_basePath))
        {
            Directory.CreateDirectory(m_basePath);
        }

        // Append mode creates the file when missing; fields are in the order
        // ReadText(SocialInformation) reads them.
        using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
        {
            BinaryWriter r = new BinaryWriter(fs);
            r.Write(chatInfo.userIndex);
            r.Write(chatInfo.nickname);
            r.Write((int)chatInfo.chatDirection);
            r.Write(chatInfo.recordID);
            r.Write(chatInfo.content);
            r.Write(CommonUtil.GetTimeStamp(chatInfo.datetime));
            r.Write((int)chatInfo.chatInfoType);
            r.Close();
            fs.Close();
        }   
    }
}
