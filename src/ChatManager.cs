using System;
using UnityEngine;

/// <summary>
/// Chat channels: sends the player's lines (room, speaker, family, private, cross-server private,
/// flowers), turns the lines the server sends into ChatInfo entries of ChatInfoManager, keeps the
/// speaker count and the unread private lines, and runs voice notes through ChatRecordManager.
/// Limits and colours come from GlobalManager.
/// A line on the wire is: int userIndex, string nickname, string content, byte colorID.
/// </summary>
public partial class ChatManager : Singleton<ChatManager>
{
    /// <summary> Item code of the speaker (loudspeaker). </summary>
    public const int SPEAKER_ITEM_CODE = 900001;

    public static string system_chat_title = "[系统]";
    public static string room_chat_title = "[房间]";
    public static string family_chat_title = "[家族]";
    public static string private_chat_title = "[私聊]";
    public static string gs_chat_title = "[跨服]";

    /// <summary> Charm gained per flower, by the last digit of the flower's item code. </summary>
    public static int[] flower_charm_value = new int[] { 0, 1, 10, 99, 520, 999, 1314, 9999, 0, 0 };

    public static Popup DefaultPopupChatDialog;

    public static int chat_top_limit { get { return Singleton<GlobalManager>.instance.chatTopLimit; } }
    public static int speaker_limit_queue { get { return Singleton<GlobalManager>.instance.SpeakerLimitQueue; } }
    public static float speaker_limit_CD { get { return Singleton<GlobalManager>.instance.SpeakerLimitCD; } }
    public static int private_chat_limit_level { get { return Singleton<GlobalManager>.instance.privateChatLimitLevel; } }
    public static int emoji_name_font_size { get { return Singleton<GlobalManager>.instance.chatEmojiNameFontSize; } }
    public static string system_chat_color { get { return Singleton<GlobalManager>.instance.systemChatTextColor; } }
    public static string room_chat_color { get { return Singleton<GlobalManager>.instance.M_RoomChatTextColor; } }
    public static string private_chat_color { get { return Singleton<GlobalManager>.instance.M_PrivateChatTextColor; } }
    public static string family_chat_color { get { return Singleton<GlobalManager>.instance.M_FamilyChatTextColor; } }
    public static string gs_chat_color { get { return Singleton<GlobalManager>.instance.M_GsChatTextColor; } }
    public static string speaker_chat_board_color { get { return Singleton<GlobalManager>.instance.speakerChatBoardTextColor; } }
    public static string normal_chat_board_color { get { return Singleton<GlobalManager>.instance.normalChatBoardTextColor; } }

    /// <summary> Member mark before a name; empty for level 0. </summary>
    public static string FormatSVipString(int svip)
    {
        return svip > 0 ? "/svip" + svip : string.Empty;
    }

    /// <summary> VIP mark after a name; empty for level 0. </summary>
    public static string FormatVipString(int vip)
    {
        return vip > 0 ? "/vip" + vip : string.Empty;
    }

    public Action<int> SpeakersChanged;
    public Action<int> UnreadMessageChanged;
    public Action RecordStarted;
    public Action RecordEnded;
    public Action<AudioClip> RecordPlay;
    public Action RecordCanceled;
    public Action<bool> RecordCanceling;

    public int usingEmojiPack;

    private int m_Speakers;
    private int m_UnreadMessage;
    private float m_LastSendTime = -1000f;
    private bool m_Recording;

    public int speakers { get { return m_Speakers; } }
    public bool HasUnreadMessage { get { return m_UnreadMessage > 0; } }

    #region speakers
    /// <summary> Reads the speaker count from the bag; notify tells the listeners. </summary>
    public void GetItem(bool notify)
    {
        m_Speakers = DataShortcut.M_BagData.GetItemTimes(SPEAKER_ITEM_CODE);
        if (notify && SpeakersChanged != null)
        {
            SpeakersChanged(m_Speakers);
        }
    }

    public void MinusSpeakers(int count)
    {
        m_Speakers = Math.Max(0, m_Speakers - count);
        if (SpeakersChanged != null)
        {
            SpeakersChanged(m_Speakers);
        }
    }
    #endregion

    #region send
    /// <summary> False while the send interval (seconds) since the last line has not passed. </summary>
    public bool PreloadSend()
    {
        return Time.time - m_LastSendTime >= Singleton<GlobalManager>.instance.sendChatInterval;
    }

    /// <summary> Trims the text and, when configured, turns line breaks into spaces. </summary>
    public string ProcessInputText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        if (Singleton<GlobalManager>.instance.chatIngoreNewline)
        {
            text = text.Replace("\r", string.Empty).Replace("\n", " ");
        }
        return text.Trim();
    }

    private bool CanSend(string content)
    {
        return !string.IsNullOrEmpty(content);
    }

    private void Sent()
    {
        m_LastSendTime = Time.time;
    }

    /// <summary> Speaker line to everyone; false when the player has no speaker left. </summary>
    public bool OnXGDalabaReq(string content)
    {
        if (m_Speakers <= 0)
        {
            return false;
        }
        if (CanSend(content))
        {
            Singleton<ClientSocket>.instance.SendMessage(Protocol.XY_GAMECOMMON, (int)XG_BASE.XG_DALABA_REQ, content);
            Sent();
        }
        return true;
    }

    public void OnRMChatTReq(string content)
    {
        if (CanSend(content))
        {
            Singleton<ClientSocket>.instance.SendMessage((int)Major.RM_BASE, (int)RM_BASE.RM_CHATT_REQ, content);
            Sent();
        }
    }

    public void OnFamilyChatReq(string content)
    {
        if (CanSend(content))
        {
            Singleton<ClientSocket>.instance.SendMessage(Protocol.XY_GAMECOMMON, (int)XG_BASE.XG_FAMILY_CHAT_REQ, content);
            Sent();
        }
    }

    /// <summary>
    /// Private line to a player of this server; false below the private chat level. The line is
    /// shown at once as sent.
    /// </summary>
    public bool OnXGPrivateChatReq(int userIndex, string nickname, string content)
    {
        return SendPrivateChat(userIndex, nickname, content, 0);
    }

    /// <summary> Sends userIndex, nickname, content and the kind of line (0 a plain line). </summary>
    private bool SendPrivateChat(int userIndex, string nickname, string content, byte privateType)
    {
        if (DataShortcut.GetMyDetail().M_Level < private_chat_limit_level)
        {
            return false;
        }
        if (CanSend(content))
        {
            Singleton<ClientSocket>.instance.SendMessage(Protocol.XY_GAMECOMMON, (int)XG_BASE.XG_PRIVATE_CHAT_REQ, userIndex, nickname, content, privateType);
            Sent();
            AddSentPrivate(PrivateTypeOf(nickname), Singleton<ServerManager>.instance.M_MyGSCode, userIndex, nickname, content);
        }
        return true;
    }

    /// <summary> Private line to a player of another server; false below the private chat level. </summary>
    public bool OnWorldPrivateChatReq(int gsCode, int userIndex, string content)
    {
        if (DataShortcut.GetMyDetail().M_Level < private_chat_limit_level)
        {
            return false;
        }
        if (CanSend(content))
        {
            Singleton<ClientSocket>.instance.SendMessage((int)MESSAGE_PROTOCOL.MSG_WORLD_PRIVATE_CHAT_ACK - 1, 0, gsCode, userIndex, content);
            Sent();
            SocialInformation info = DataShortcut.M_GSSocialData.GetInfomationByUserIndex(userIndex);
            AddSentPrivate(ChatInfoType.GS, gsCode, userIndex, info == null ? string.Empty : info.nickName, content);
        }
        return true;
    }

    public void OnXGSendFlowerReq(string nickname, int itemCode, int count)
    {
        Singleton<ClientSocket>.instance.SendMessage(Protocol.XY_GAMECOMMON, (int)XG_BASE.XG_SEND_FLOWER_REQ, nickname, itemCode, count);
    }

    public void OnXGOfflineMessageReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(Protocol.XY_GAMECOMMON, (int)XG_BASE.XG_OFFLINE_MESSAGE_REQ);
    }

    public void OnWorldOfflineReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MESSAGE_PROTOCOL.MSG_WORLD_OFFLINE_ACK - 1, 0);
    }

    /// <summary> A speaker line of the auto speakers, shown as if it came from the server. </summary>
    public void AddChatByManual(string nickname, int userIndex, string content, byte colorID)
    {
        ChatInfo chatInfo = NewChatInfo(ChatInfoType.NOTICE, userIndex, nickname, content);
        chatInfo.colorID = colorID;
        Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);
    }
    #endregion

    #region receive
    private static ChatInfo NewChatInfo(ChatInfoType chatInfoType, int userIndex, string nickname, string content)
    {
        ChatInfo chatInfo = new ChatInfo();
        chatInfo.chatInfoType = chatInfoType;
        chatInfo.userIndex = userIndex;
        chatInfo.nickname = nickname ?? string.Empty;
        chatInfo.content = content ?? string.Empty;
        chatInfo.datetime = DateTime.Now;
        chatInfo.gsCode = Singleton<ServerManager>.instance.M_MyGSCode;
        chatInfo.chatDirection = ChatDirection.Receive;
        return chatInfo;
    }

    /// <summary> Reads one line (userIndex, nickname, content, colorID) and stores it. </summary>
    private ChatInfo ReadLine(Message msg, ChatInfoType chatInfoType)
    {
        int userIndex = 0;
        string nickname = string.Empty;
        string content = string.Empty;
        byte colorID = 0;
        msg.Pop(ref userIndex).Pop(ref nickname).Pop(ref content).Pop(ref colorID);
        ChatInfo chatInfo = NewChatInfo(chatInfoType, userIndex, nickname, content);
        chatInfo.colorID = colorID;
        if (nickname == DataShortcut.GetMyDetail().M_NickName)
        {
            chatInfo.chatDirection = ChatDirection.Send;
        }
        Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);
        Singleton<ChatInfoManager>.instance.CleanUp();
        return chatInfo;
    }

    private void AddSentPrivate(ChatInfoType chatInfoType, int gsCode, int userIndex, string nickname, string content)
    {
        ChatInfo chatInfo = NewChatInfo(chatInfoType, userIndex, nickname, content);
        chatInfo.gsCode = gsCode;
        chatInfo.chatDirection = ChatDirection.Send;
        Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);
        DataShortcut.M_MsgSocialData.WriteText(chatInfo, PrivatePartner(chatInfo));
    }

    /// <summary> A private line's partner goes to the message list; gives the partner's information. </summary>
    private SocialInformation PrivatePartner(ChatInfo chatInfo)
    {
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        if (msgData.GetMsgDataCollection().GetDataValueByUserIndex(chatInfo.userIndex) == null)
        {
            msgData.AddPrivateUser(chatInfo.userIndex, chatInfo.gsCode, chatInfo.nickname);
        }
        bool myGS = chatInfo.gsCode == Singleton<ServerManager>.instance.M_MyGSCode;
        SocialData data = myGS ? DataShortcut.M_SocialData : DataShortcut.M_GSSocialData;
        return data.GetInfomationByUserIndex(chatInfo.userIndex);
    }

    /// <summary> Lines with the player's spouse are on the couple channel. </summary>
    private static ChatInfoType PrivateTypeOf(string nickname)
    {
        return DataShortcut.GetMyDetail().IsMarried(nickname) ? ChatInfoType.COUPLE : ChatInfoType.PRIVATE;
    }

    /// <summary> A private line came in: stored, marked unread unless its chat is open. </summary>
    private void ReceivePrivate(ChatInfoType chatInfoType, int gsCode, Message msg)
    {
        int userIndex = 0;
        string nickname = string.Empty;
        string content = string.Empty;
        msg.Pop(ref userIndex).Pop(ref nickname).Pop(ref content);
        if (chatInfoType == ChatInfoType.PRIVATE)
        {
            chatInfoType = PrivateTypeOf(nickname);
        }
        ChatInfo chatInfo = NewChatInfo(chatInfoType, userIndex, nickname, content);
        chatInfo.gsCode = gsCode;
        Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);
        SocialInformation info = PrivatePartner(chatInfo);

        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        if (!(msgData.M_SelectUserIndex == userIndex && msgData.M_SelectGSCode == gsCode))
        {
            if (info != null)
            {
                info.M_UnreadCount++;
            }
            Singleton<ChatUserListManager>.instance.AddUnread(chatInfoType, nickname);
            m_UnreadMessage++;
            if (UnreadMessageChanged != null)
            {
                UnreadMessageChanged(m_UnreadMessage);
            }
        }
        // Writes the line, recounts the friends' unread lines and raises the red dot's events.
        if (info != null)
        {
            msgData.AddMsgInfo(chatInfo, info);
        }
    }

    /// <summary> The unread private lines were seen. </summary>
    public void ClearUnreadMessage()
    {
        m_UnreadMessage = 0;
        if (UnreadMessageChanged != null)
        {
            UnreadMessageChanged(0);
        }
    }

    public void OnXGDalabaAck(Message msg)
    {
        msg.Clear();
        ReadLine(msg, ChatInfoType.NOTICE);
        GetItem(true);
    }

    public void OnXGChatTAck(Message msg)
    {
        msg.Clear();
        ReadLine(msg, ChatInfoType.SYSTEM);
    }

    public void OnRMChatTAck(Message msg)
    {
        msg.Clear();
        ReadLine(msg, ChatInfoType.ROOM);
    }

    public void OnFamilyChatAck(Message msg)
    {
        msg.Clear();
        ReadLine(msg, ChatInfoType.FAMILY);
    }

    public void OnSGChatAck(Message msg)
    {
        msg.Clear();
        ReadLine(msg, ChatInfoType.ROOM);
    }

    public void OnMJChatBroAck(Message msg)
    {
        msg.Clear();
        ReadLine(msg, ChatInfoType.ROOM);
    }

    public void OnNewSceneChatBroAck(Message msg)
    {
        msg.Clear();
        ReadLine(msg, ChatInfoType.ROOM);
    }

    /// <summary> Reply to the player's own mahjong line: int result. </summary>
    public void OnMJChatAck(Message msg)
    {
        OnSendResult(msg);
    }

    /// <summary> Reply to a cross-server private line: int result. </summary>
    public void OnWorldPrivateChatAck(Message msg)
    {
        OnSendResult(msg);
    }

    /// <summary> The private line could not be delivered: int result. </summary>
    public void OnPrivateERRAck(Message msg)
    {
        OnSendResult(msg);
    }

    private void OnSendResult(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.CHAT_PTE_LIM_ERR_1, -250f);
        }
    }

    /// <summary> A private line from this server: userIndex, nickname, content. </summary>
    public void OnXGPrivateTalkAck(Message msg)
    {
        msg.Clear();
        ReceivePrivate(ChatInfoType.PRIVATE, Singleton<ServerManager>.instance.M_MyGSCode, msg);
    }

    /// <summary> A private line from another server: gsCode, userIndex, nickname, content. </summary>
    public void OnWorldPrivateTalkAck(Message msg)
    {
        msg.Clear();
        int gsCode = 0;
        msg.Pop(ref gsCode);
        ReceivePrivate(ChatInfoType.GS, gsCode, msg);
    }

    /// <summary> Private lines sent while offline: int count, then count lines. </summary>
    public void OnXGOfflineMessageAck(Message msg)
    {
        msg.Clear();
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            ReceivePrivate(ChatInfoType.PRIVATE, Singleton<ServerManager>.instance.M_MyGSCode, msg);
        }
    }

    /// <summary> Cross-server private lines sent while offline: int count, then count (gsCode and line). </summary>
    public void OnWorldOfflineAck(Message msg)
    {
        msg.Clear();
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            int gsCode = 0;
            msg.Pop(ref gsCode);
            ReceivePrivate(ChatInfoType.GS, gsCode, msg);
        }
    }

    /// <summary> The offline lines were handed over: int result. </summary>
    public void OnXGChatTOfflineResAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
    }

    /// <summary>
    /// Flowers: int result; on success nickname of sender, of receiver, item code and count, shown
    /// as a flower line.
    /// </summary>
    public void OnXGSendFlowerAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.CHAT_FLOWER_ERR_1, -250f);
            return;
        }
        string sender = string.Empty;
        string receiver = string.Empty;
        int itemCode = 0;
        int count = 0;
        msg.Pop(ref sender).Pop(ref receiver).Pop(ref itemCode).Pop(ref count);
        ChatInfo chatInfo = NewChatInfo(ChatInfoType.FLOWER, 0, sender, receiver + " x" + count);
        if (sender == DataShortcut.GetMyDetail().M_NickName)
        {
            chatInfo.chatDirection = ChatDirection.Send;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_UPDATEFLOWERCOUNTS, itemCode, -count);
        }
        Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);
        GetItem(true);
    }

    /// <summary>
    /// Who wrote a line: nickname, userIndex, vip, svip, photo, headframe, chatbubble, sex, couple.
    /// </summary>
    public void OnXGUserInfoAck(Message msg)
    {
        msg.Clear();
        ChatUserInfo info = new ChatUserInfo();
        msg.Pop(ref info.nickname).Pop(ref info.userIndex).Pop(ref info.vip).Pop(ref info.svip).Pop(ref info.photo)
           .Pop(ref info.headframe).Pop(ref info.chatbubble).Pop(ref info.sex).Pop(ref info.couple);
        info.gsCode = Singleton<ServerManager>.instance.M_MyGSCode;
        Singleton<ChatUserInfoManager>.instance.Update(info);
        Singleton<ChatInfoManager>.instance.AcceptChanges();
    }

    /// <summary> A purchase may have been speakers: the count is read again. </summary>
    public void OnSHBuyItemAck(Message msg)
    {
        GetItem(true);
    }

    /// <summary> Friends of the chat list: int count, then count (nickname, state). </summary>
    public void OnXGFriendListAck(Message msg)
    {
        ReadPlayerList(msg, Singleton<ChatFriendListManager>.instance);
    }

    /// <summary> Mutual friends of the chat list: int count, then count (nickname, state). </summary>
    public void OnXGBothFriendsAck(Message msg)
    {
        ReadPlayerList(msg, Singleton<ChatPlaymateListManager>.instance);
    }

    private static void ReadPlayerList<T>(Message msg, ChatPlayerListManager<T> manager) where T : new()
    {
        msg.Clear();
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            ChatPlayerNode node = new ChatPlayerNode();
            msg.Pop(ref node.nickname).Pop(ref node.state);
            manager.Update(node);
        }
        manager.AcceptChanges();
    }

    /// <summary> The room was left: its lines go. </summary>
    public void OnRMOutofAck(Message msg)
    {
        Singleton<ChatInfoManager>.instance.RemoveAll(ChatInfoType.ROOM, DateTime.Now);
    }

    /// <summary>
    /// A player put on a charm item (chat bubble): nickname, item code. Lines already shown are
    /// redrawn with it.
    /// </summary>
    public void RM_UPDATE_USER_CHARM_INFO(Message msg)
    {
        msg.Clear();
        string nickname = string.Empty;
        int itemCode = 0;
        msg.Pop(ref nickname).Pop(ref itemCode);
        string key = Singleton<ChatUserInfoManager>.instance.FormatKeys(nickname, Singleton<ServerManager>.instance.M_MyGSCode);
        if (Singleton<ChatUserInfoManager>.instance.ContainsKey(key))
        {
            Singleton<ChatUserInfoManager>.instance[key].chatbubble = itemCode;
            Singleton<ChatInfoManager>.instance.AcceptChanges();
        }
    }
    #endregion

    #region voice
    private ChatInfoType m_RecordType;
    private int m_RecordGSCode;
    private int m_RecordUserIndex;
    private string m_RecordNickname;

    public void OnRecordStart()
    {
        m_Recording = true;
        Singleton<ChatRecordManager>.instance.RecordStart((int)Singleton<GlobalManager>.instance.VoiceLimitTime);
        if (RecordStarted != null)
        {
            RecordStarted();
        }
    }

    /// <summary>
    /// Ends the recording and uploads it; once uploaded, the file name goes to the channel
    /// (RM_TALK_UPLOAD_REQ) and the note is shown as the player's line.
    /// </summary>
    public void OnRecordEnd(ChatInfoType chatInfoType, int gsCode, int userIndex, string nickname)
    {
        if (!m_Recording)
        {
            return;
        }
        m_Recording = false;
        m_RecordType = chatInfoType;
        m_RecordGSCode = gsCode;
        m_RecordUserIndex = userIndex;
        m_RecordNickname = nickname;
        byte[] data = Singleton<ChatRecordManager>.instance.RecordEnd();
        if (RecordEnded != null)
        {
            RecordEnded();
        }
        if (data == null)
        {
            return;
        }
        ChatRecord record = Singleton<ChatRecordManager>.instance.Upload(data, (string filename) =>
        {
            Singleton<ClientSocket>.instance.SendMessage((int)Major.RM_BASE, (int)RM_BASE.RM_TALK_UPLOAD_REQ, (byte)m_RecordType, m_RecordGSCode, m_RecordUserIndex, m_RecordNickname ?? string.Empty, filename);
        });
        ChatInfo chatInfo = NewChatInfo(chatInfoType, userIndex, nickname, string.Empty);
        chatInfo.gsCode = gsCode;
        chatInfo.chatDirection = ChatDirection.Send;
        chatInfo.recordID = record.id;
        Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);
    }

    public void OnRecordStop()
    {
    }

    public void OnRecordCanceled()
    {
        m_Recording = false;
        Singleton<ChatRecordManager>.instance.RecordEnd();
        if (RecordCanceled != null)
        {
            RecordCanceled();
        }
    }

    public void OnRecordCanceling(bool canceling)
    {
        if (RecordCanceling != null)
        {
            RecordCanceling(canceling);
        }
    }

    public void OnRecordDownload(int id)
    {
        Singleton<ChatRecordManager>.instance.Download(SingletonBehaviour<GameMainControl>.instance, id);
    }

    public void OnRecordPlay(AudioClip audioClip)
    {
        if (audioClip != null && RecordPlay != null)
        {
            RecordPlay(audioClip);
        }
    }

    /// <summary>
    /// A voice note on a channel: byte chatInfoType, userIndex, nickname, file name (newScene:
    /// the new scenes' form, the same fields). It is shown as a line whose note is downloaded on
    /// demand.
    /// </summary>
    public void OnRMTalkUploadAck(Message msg, bool newScene)
    {
        msg.Clear();
        byte type = 0;
        int userIndex = 0;
        string nickname = string.Empty;
        string filename = string.Empty;
        msg.Pop(ref type).Pop(ref userIndex).Pop(ref nickname).Pop(ref filename);
        if (nickname == DataShortcut.GetMyDetail().M_NickName)
        {
            return;
        }
        ChatRecord record = Singleton<ChatRecordManager>.instance.Enqueue(filename);
        ChatInfo chatInfo = NewChatInfo((ChatInfoType)type, userIndex, nickname, string.Empty);
        chatInfo.recordID = record.id;
        Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);
    }
    #endregion
}
