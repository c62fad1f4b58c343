/*
 * Runs the social screen. It registers handlers for view clicks and server acknowledgements, and
 * works on three shared stores reached through DataShortcut: local-server friends (M_SocialData),
 * cross-server players (M_GSSocialData), and the message and chat-list data (M_MsgSocialData).
 * Most click handlers read the current selection from the message data, then pick the local or
 * cross-server store by comparing the user's gsCode with the player's own M_MyGSCode. They then
 * send a request through SocialMessage, ChatManager or another message helper, and an ack handler
 * later redraws the view. Several ack handlers send the next request themselves, and OnUpdate
 * clears cached offline times each time a deadline set in OnInitView passes. Reset clears all
 * three stores and re-arms the one-time world friend list request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 社交模块
/// </summary>
public class SocialControl : BaseViewControl<SocialView>
{
    /// <summary>
    /// Shortcut to the view held by the base class as acn. Only OnInitView and
    /// FriendAndAttentionAck check it for null; the other handlers assume the view exists.
    /// </summary>
    SocialView m_View { get { return acn; } }
    /// <summary> 是否正在取消录音 </summary>
    private bool m_VoiceCanneling;
    /// <summary> 上次调戏时间(用客户端做倒计时，没有发送到服务器) </summary>
    private long m_TeaseTime = 0;
    /// <summary> 上次刷新离线时间 </summary>
    private float m_RefreshOfflineTime = 0;
    /// <summary> 标识请求调戏是否成功 </summary>
    private bool m_TeaseSuccess = false;
    /// <summary>
    /// Reset sets this to true. The first switch to the GS tab after that clears it and starts the
    /// world friend list chain, so the chain runs once per reset and not on every tab switch.
    /// </summary>
    private bool m_ReqGsMsg = true;

    /// <summary>
    /// Left empty: the controller does its setup through the event registrations in AddEvent and
    /// the work in OnInitView.
    /// </summary>
    protected override void OnInit()
    { }
    /// <summary>
    /// Maps each GameEvent to its handler. Each handler casts its object[] arguments by position,
    /// so whoever raises an event must pass the values in the order that handler reads them.
    /// </summary>
    protected override void AddEvent()
    {
        // View
        AddCreateViewEvent(GameEvent.SOCIAL_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SOCIAL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SOCIAL_VIEW_CLOSE);
        // 初始点击选项
        AddSingleViewEvent(GameEvent.SOCIAL_CHAT_TYPE_CLICK, OnChatTypeClick);
        
        // datacalcenter
        AddSingleViewEvent(GameEvent.SOCIAL_ALL_ACK, AllAck);
        AddCustomerEvent(GameEvent.SOCIAL_FRIENDANDATTENTION_ACK, FriendAndAttentionAck);
        AddSingleViewEvent(GameEvent.SOCIAL_FRIEND_ACK, FriendAck);
        AddSingleViewEvent(GameEvent.SOCIAL_FANS_ACK, OnFansAck);
        AddSingleViewEvent(GameEvent.FAMILY_MEMBER_ACK, FamilyAck);
        // 显示比例点击
        AddSingleViewEvent(GameEvent.SOCIAL_FRIENDS_TITLE_CLICK, OnFriendsTitleClick);
        // 搜索
        AddSingleViewEvent(GameEvent.SOCIAL_FRIENDS_SEARCH_CLICK, OnFriendsSearchClick);
        // 选中
        AddSingleViewEvent(GameEvent.SOCIAL_FRIENDS_CHAT_CLICK, OnFriendsChatClick);
        // 详细信息
        AddSingleViewEvent(GameEvent.SOCIAL_FRIENDS_MENU_CLICK, OnFriendsMenuClick);
        AddSingleViewEvent(GameEvent.SOCIAL_FRIENDS_SELECT_MENU_CLICK, OnSelectMenuClick);
        // 对聊天信息的操作
        AddSingleViewEvent(GameEvent.SOCIAL_CHAT_ITEM_CLICK, OnChatItemClick);

        // 聊天发送点击
        AddSingleViewEvent(GameEvent.SOCIAL_CHAT_SEND_CLICK, OnChatSendClick);
        // 表情选择
        AddSingleViewEvent(GameEvent.CHAT_EMOJI_CHOOSE, OnEmojiSelected);
        // 表情商店
        AddSingleViewEvent(GameEvent.CHAT_EMOJI_PACK_ADD, OnEmojiPackAdd);

        AddCustomerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, OnClickAddFriend);
        AddCustomerEvent(GameEvent.SOCIAL_ONCLICK_DELETEFRIEND, OnClickDeleteFriend);
        AddCustomerEvent(GameEvent.SOCIAL_TEASE_CLICK, OnTeaseClick);
        AddCustomerEvent(GameEvent.SOCIAL_WATCH_PLAYER_CLICK, OnWatchPlayerClick);
        AddCustomerEvent(GameEvent.PLAYERINFO_TEASE_ACK, OnTeaseAck);

        AddSingleViewEvent(GameEvent.ADD_FRIEND_ACK, OnAddFriendAck);
        AddSingleViewEvent(GameEvent.DEL_FRIEND_ACK, OnDelFriendAck);
        // 添加和删除好友（和message共用菜单）
        AddCustomerEvent(GameEvent.CHATDETAILNEW_MENU_ADD_FRIEND_CLICK, OnMenuAddFriendClick);

        // 显示MenuList
        AddSingleViewEvent(GameEvent.SOCIAL_DETAIL_CLICK, OnDetailsOpen);

        // 删除聊天记录
        AddSingleViewEvent(GameEvent.SOCIAL_DELETE_CHAT_CLICK, OnDeleteChatClick);

        // 找到好友在房间内
        AddSingleViewEvent(GameEvent.SOCIAL_CHASE_ROOM_CLICK, OnChaseRoomClick);

        // 把选中的ChatList节点置顶
        AddSingleViewEvent(GameEvent.SOCIAL_STICK_TOP_CLICK, OnStickTopClick);

        // 设置按钮
        AddSingleViewEvent(GameEvent.SOCIAL_SETTING_CLICK, OnSettingClick);
        AddSingleViewEvent(GameEvent.SOCIAL_REFRESH_SETTING_AUTH, RefreshSettingAuth);

        AddSingleViewEvent(GameEvent.SOCIAL_REFRESH_USER_INFO, RefreshUserInfo);

        // 获取离线时间
        AddCustomerEvent(GameEvent.SOCIAL_GET_OFFLINE_TIME, OnGetOfflineTime);

        AddSingleViewEvent(GameEvent.SOCIAL_VOICE_PRESS, OnVoicePress);
        AddSingleViewEvent(GameEvent.SOCIAL_VOICE_CANCELED, OnVoiceCanneled);
        AddSingleViewEvent(GameEvent.SOCIAL_VOICE_CANCELING, OnVoiceCanceling);

        // 更改备注名
        AddSingleViewEvent(GameEvent.SOCIAL_REFRESH_REMARK, RefreshRemark);

        AddSingleViewEvent(GameEvent.SOCIAL_DELETE_LOCAL_CHAT_USER, DeleteLocalChatUser);

        AddSingleViewEvent(GameEvent.SOCIAL_REFRESH_MSG_DATA_COLLECTION, RefreshMsgDataCollcetion);

        // 邀请好友 message玩家点击右面板邀请
        AddCustomerEvent(GameEvent.CHATDETAILNEW_INVITE_CLICK, OnInviteClick);
        // 刷新好友在线人数(friends\attention\message里的gs列表)
        AddSingleViewEvent(GameEvent.SOCIAL_REFRESH_ONLINE, RefreshOnlineState);

        AddSingleViewEvent(GameEvent.SOCIAL_INIT_FIRST_STATE, OnInitFristState);

        // World (cross-server) friend handlers. OnWorldFriendListAck calls OnWorldFriendListClick
        // again itself, so the list request and its ack form a loop over Relation values.
        AddCustomerEvent(GameEvent.WORLD_FRIEND_ADD_CLICK, OnWorldFriendAddClick);
        AddCustomerEvent(GameEvent.WORLD_FRIEND_DEL_CLICK, OnWorldFriendDelClick);
        AddCustomerEvent(GameEvent.WORLD_FRIEND_LIST_CLICK, OnWorldFriendListClick);
        AddCustomerEvent(GameEvent.WORLD_FRIEND_LIST_ACK, OnWorldFriendListAck);
    }
    /// <summary>
    /// Puts the controller back to its first-open state. m_ReqGsMsg is re-armed so the GS tab will
    /// request the world friend list again. m_RefreshOfflineTime is not touched here, so a later
    /// open keeps the current offline-refresh deadline.
    /// </summary>
    public override void Reset()
    {
        m_ReqGsMsg = true;
        SetActive(false);
        MenuMessage.RequestTaskRedPoint();
        DataShortcut.M_SocialData.Reset();
        DataShortcut.M_GSSocialData.Reset();
        DataShortcut.M_MsgSocialData.Reset();
        // 回到大厅清除锁，避免activeview做特殊处理
        Singleton<ChatUserListManager>.instance.ClearAllLocked();
    }
    #region 创建(Create)
    /// <summary>
    /// Expects objs as (int userIndex, int gsCode, string nickname). It registers that player as a
    /// private chat user in the message data, so a screen opened to talk to someone has them in the
    /// chat list.
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {
        int userIndex = (int)objs[0];
        int gsCode = (int)objs[1];
        string nickname = (string)objs[2];
        DataShortcut.M_MsgSocialData.AddPrivateUser(userIndex, gsCode, nickname);
    }
    #endregion
    #region 初始化(Init)
    /// <summary>
    /// Does the setup only when the view exists. Without a view it logs an error and never calls
    /// SetActive(true).
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (m_View != null)
        {
            SetActive(true);

            SocialData socialData = DataShortcut.M_SocialData;
            GSSocialData gsSocialData = DataShortcut.M_GSSocialData;
            socialData.InitTitleInfo();
            gsSocialData.InitTitleInfo();
            // Asks the server for friend data. The view is bound to the current collections right
            // below, and the ack handlers refresh it as replies arrive.
            SocialMessage.XG_FRIEND_BOTH_REQ();

            // 初始化
            m_View.InitDataView(DataShortcut.M_MsgSocialData.GetMsgDataCollection(),
                                socialData.GetFriendsDataCollection(),
                                gsSocialData.GetFriendsDataCollection());
            // The view resolves resource indices through these two callbacks: the first for
            // local-server entries, the second for cross-server entries.
            m_View.OnResourceHandler((index) => socialData.GetResouceIndex(index));
            m_View.OnGSResHandler((index) => gsSocialData.GetResouceIndex(index));
            #region set auth and offline time
            // 获取设置信息
            SocialMessage.OnGetAuthReq();

            // Zero means no deadline has been set yet, so the first deadline is set only once.
            // Example: with M_SocialOfflineTime 60 and Time.time 10.5, the deadline is 70.5
            // seconds of game time.
            if (m_RefreshOfflineTime == 0)
            {
                m_RefreshOfflineTime = Singleton<GlobalManager>.instance.M_SocialOfflineTime + Time.time;
            }
            #endregion
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Social View Missing!");
        }
    }
    #endregion
    #region 更新(Update)
    /// <summary>
    /// The remaining time is truncated toward zero before the sign test. Example: deadline 70.5 and
    /// Time.time 71.2 give (int)(-0.7) = 0, which is not negative. The refresh therefore fires only
    /// once Time.time reaches 71.5. It then moves the deadline forward by M_SocialOfflineTime and
    /// clears the offline times in both stores.
    /// </summary>
    protected override void OnUpdate()
    {
        int refreshOfflineTime = (int)(m_RefreshOfflineTime - Time.time);
        if (refreshOfflineTime < 0)
        {
            m_RefreshOfflineTime = Singleton<GlobalManager>.instance.M_SocialOfflineTime + Time.time;
            // 清除自己离线时间
            SocialData xgData = DataShortcut.M_SocialData;
            xgData.ClearOfflineTime();
            DataShortcut.M_GSSocialData.ClearOfflineTime();
            // Commits the message data so the cleared offline times reach the chat list.
            DataShortcut.M_MsgSocialData.AcceptChanges();
        }
    }
    #endregion
    #region Msg List
    /// <summary> 点击聊天类型 </summary>
    private void OnChatTypeClick(params object[] objs)
    {
        // objs[0] is the chat type as an int. It is stored in the message data first because the
        // search, menu and title handlers read it back through M_SocialChatType.
        SocialChatType chatType = (SocialChatType)(int)objs[0];

        SocialData xgData = DataShortcut.M_SocialData;
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;

        DataShortcut.M_MsgSocialData.SetChatType(chatType);
        m_View.SetReturnToTopObj(false);
        bool showWelcome = false;
        bool msgResult = false;
        // 无聊天列表，显示欢迎界面
        if (chatType == SocialChatType.Message)
        {
            bool hasChatList = msgData.M_HaveChatUser;
            m_View.RefreshChatView(hasChatList || msgData.HaveSelectUser);
            msgResult = hasChatList;
            showWelcome = !hasChatList;
        }
        else if (chatType == SocialChatType.Friends)
        {
            // Calls SearchInfos with no search text, the same call OnFriendsSearchClick makes for
            // an empty search box.
            xgData.SearchInfos(false, string.Empty);
            msgResult = msgData.HaveSelectUser;
        }
        else
        {
            // Every type other than Message and Friends is handled as the GS tab. On its first
            // visit after Reset it starts the world list chain from Relation.Attention, and
            // OnWorldFriendListAck continues it.
            GSSocialData gsData = DataShortcut.M_GSSocialData;
            gsData.SearchInfos(false, string.Empty);
            msgResult = msgData.HaveSelectUser;
            if (m_ReqGsMsg)
            {
                m_ReqGsMsg = false;
                OnWorldFriendListClick(Relation.Attention);
            }
        }
        // Re-applies the current selection through OnFriendsChatClick, so the chat panel matches
        // the tab that was just opened.
        if (msgResult)
        {
            SelectUser();
        }
        m_View.RefreshDataView(chatType);
        m_View.RefreshMsgResult(false);
        m_View.RefreshSearchResult(false);
        DataShortcut.M_MsgSocialData.AcceptChanges();
    }
    /// <summary>
    /// Re-selects the current message entry. If GetSelectIndex returns a negative index,
    /// OnFriendsChatClick returns without doing anything.
    /// </summary>
    private void SelectUser()
    {
        OnFriendsChatClick(DataShortcut.M_MsgSocialData.GetSelectIndex());
    }
    /// <summary> 获取消息返回 </summary>
    private void AllAck(params object[] objs)
    {
        // 申请列表
        SocialMessage.XG_FRIEND_APPLY_LIST_REQ();
    }
    /// <summary> 获取好友关注信息 </summary>
    private void FriendAndAttentionAck(params object[] objs)
    {
        // 获取自己的信息列表，添加时访问表中值
        if (m_View != null)
        {
            // The friend list request is sent only while the view exists.
            SocialMessage.XG_FRIENDLIST_REQ();
        }
    }
    private void FriendAck(params object[] objs)
    {
        SocialMessage.XG_USERLIST_REQ(0);
    }
    /// <summary> 获取关注返回 </summary>
    private void OnFansAck(params object[] objs)
    {
        // With a family, the member list is requested and FamilyAck runs when FAMILY_MEMBER_ACK
        // arrives. Without a family, FamilyAck is called at once, so the lists are refreshed on
        // both paths.
        if (DataShortcut.GetMyDetail().HasFamily())
        {
            FamilyMessage.OnFamilyGetMemberListReq(DataShortcut.GetMyDetail().GetFamilyID());
        }
        else
        {
            FamilyAck();
        }
    }
    /// <summary>
    /// Re-runs the local friend search with no text and hides the no-search-result hint. The
    /// empty-message hint is shown only on the Message tab when there are no chat users.
    /// </summary>
    private void FamilyAck(params object[] objs)
    {
        SocialData xgData = DataShortcut.M_SocialData;
        xgData.SearchInfos(false, string.Empty);
        m_View.RefreshSearchResult(false);
        if (DataShortcut.M_MsgSocialData.M_SocialChatType != SocialChatType.Message)
        {
            m_View.RefreshMsgResult(false);
        }
        else
        {
            m_View.RefreshMsgResult(!DataShortcut.M_MsgSocialData.M_HaveChatUser);
        }
    }
    /// <summary> 搜索 </summary>
    private void OnFriendsSearchClick(params object[] objs)
    {
        // objs[0] is the search text; null or empty text runs the search with the flag off. Only
        // the Friends and GS tabs search. On the Message tab isResult stays false, so the view is
        // told there is no result.
        string searchText = (string)objs[0];

        SocialData socialData = DataShortcut.M_SocialData;
        SocialChatType chatType = DataShortcut.M_MsgSocialData.M_SocialChatType;
        bool isResult = false;
        switch (chatType)
        {
            case SocialChatType.Friends:
                socialData.SearchInfos(!string.IsNullOrEmpty(searchText), searchText);
                isResult = socialData.HasSearchResult();
                break;
            case SocialChatType.GS:
                GSSocialData gsSocialData = DataShortcut.M_GSSocialData;
                gsSocialData.SearchInfos(!string.IsNullOrEmpty(searchText), searchText);
                isResult = gsSocialData.HasSearchResult();
                break;
        }
        m_View.RefreshDataView(chatType);
        m_View.RefreshSearchResult(!isResult);
    }
    /// <summary> 选中留言 </summary>
    private void OnFriendsChatClick(params object[] objs)
    {
        // objs[0] is an index into the message data list. A negative value means nothing is
        // selected, and the click is ignored.
        int index = (int)objs[0];
        if (index < 0)
        {
            return;
        }

        MsgSocialData msgData = DataShortcut.M_MsgSocialData;

        SocialInformation socialInfo = msgData.GetInfomationByIndex(index);
        int userIndex = socialInfo.userIndex;
        int gsCode = socialInfo.M_GSCode;

        // 如果点击的是聊天项
        if (userIndex > 0)
        {
            // The player's own gsCode decides the store: equal means a friend on this server
            // (M_SocialData), any other value a cross-server player (M_GSSocialData).
            // GetSocialInfoByUserIndex, HasGS, RefreshOnlineState and others repeat the same rule.
            bool isCurGS = (gsCode == Singleton<ServerManager>.instance.M_MyGSCode);
            SocialData socialData = isCurGS ? DataShortcut.M_SocialData : DataShortcut.M_GSSocialData;
            // 设置选中
            msgData.SetSelectInfo(userIndex, gsCode);
            // 聊天记录
            m_View.RefreshChatView(true);
            // 切换显示
            ChatInfoType chatInfoType = ChatInfoType.PRIVATE;

            #region set player offline time
            // 当前GS还没有玩家离线信息
            OnGetOfflineTime(userIndex, gsCode);
            #endregion

            // The chat channel follows the same split. A local player is MarryMsg when IsMarried
            // matches the nickname, otherwise Private; a player on another server is WorldPrivate.
            if (isCurGS)
            {
                if (DataShortcut.GetMyDetail().IsMarried(socialInfo.nickName))
                {
                    chatInfoType = ChatInfoType.MarryMsg;
                }
                else
                {
                    chatInfoType = ChatInfoType.Private;
                }
            }
            else
            {
                chatInfoType = ChatInfoType.WorldPrivate;
            }
            // After the entry is marked read, the unread mark on the matching chat list node and
            // the store's unread counts are updated. Then the red-dot refresh and the
            // private-click-finished event (nickname, userIndex, gsCode) are raised.
            msgData.ReadText(socialInfo);
            m_View.ChangeChatState(chatInfoType, socialInfo.nickName);
            Singleton<ChatUserListManager>.instance.SelectUserChatListNodeUnread(chatInfoType, socialInfo.nickName);
            socialData.UpdateAllFriendUnread();
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SOCIAL_ATTENTION_REFRESH_RED_DOT);
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.CHATNEWDIALOG_PRIVATE_CLICK_FINISHED, socialInfo.nickName, userIndex, gsCode);
        }
    }
    // 依次请求item的离线时间
    private void OnGetOfflineTime(params object[] objs)
    {
        // objs are (userIndex, gsCode); OnFriendsChatClick also calls this directly. Each call
        // increments the send counter and calls CloseReqOfflineTime on the matching store. The
        // local path then sends an offline-time request, and the cross-server path sends a world
        // friend basic-info request with the gsCode.
        int userIndex = (int)objs[0];
        int gsCode = (int)objs[1];

        DataShortcut.M_MsgSocialData.AddSendCount();

        if (gsCode == Singleton<ServerManager>.instance.M_MyGSCode)
        {
            SocialData xgData = DataShortcut.M_SocialData;
            xgData.CloseReqOfflineTime(userIndex);
            // 获取离线时ack
            SocialMessage.OnGetOfflineTimeReq(userIndex);
        }
        else
        {
            SocialData gsData = DataShortcut.M_GSSocialData;
            gsData.CloseReqOfflineTime(userIndex);
            SocialMessage.OnWorldFriendBasicInfoReq(gsCode, userIndex);
        }
    }
    /// <summary> 刷新userinfo(获取离线时间返回)(内存数据中发现有相同的项/客户端缓存数据项/数据改变) </summary>
    private void RefreshUserInfo(params object[] objs)
    {
        // objs[0] is a refresh type; only type 0 is handled, with (userIndex, gsCode) after it.
        // The selected-player header is redrawn only when that pair matches the current selection,
        // so updates for other entries change nothing on screen.
        int dataRefreshType = (int)objs[0];
        if (dataRefreshType == 0)
        {
            int userIndex = (int)objs[1];
            int gsCode = (int)objs[2];
            MsgSocialData msgData = DataShortcut.M_MsgSocialData;
            msgData.GetSelectIndex();
            msgData.AcceptChanges();
            if (msgData.M_SelectUserIndex == userIndex && msgData.M_SelectGSCode == gsCode)
            {
                // Looked up in the local or cross-server store by gsCode. A null result skips the
                // redraw.
                SocialInformation socialInfo = GetSocialInfoByUserIndex(userIndex, gsCode);
                if (socialInfo != null)
                {
                    m_View.RefreshSelectPlayer(socialInfo.M_Nickname, socialInfo.headString, socialInfo.headFrame,
                                                socialInfo.M_ChaseRoomType, socialInfo.M_StrOfflineTime, socialInfo.M_OfflineColor,
                                                socialInfo.M_ServerName, socialInfo.M_IsOnline, socialInfo.M_StrRoomID);
                }
            }
        }
    }
    /// <summary> details的数据 </summary>
    private void OnFriendsMenuClick(params object[] objs)
    {
        // The popup type follows the active tab: Message gives Msg, Friends gives Friend, GS gives
        // GS, and any other type stays Normal. The same index is then selected, so the list
        // highlight matches the details that were opened.
        int index = (int)objs[0];
        ChatDetailType detailType = ChatDetailType.Normal;
        SocialChatType detailsType = DataShortcut.M_MsgSocialData.M_SocialChatType;
        switch (detailsType)
        {
            case SocialChatType.Message: detailType = ChatDetailType.Msg; break;
            case SocialChatType.Friends: detailType = ChatDetailType.Friend; break;
            case SocialChatType.GS: detailType = ChatDetailType.GS; break;
        }
        SocialInformation socialInfo = DataShortcut.M_MsgSocialData.GetInfomationByIndex(index);
        m_View.OnDetailsPopup(detailType, socialInfo.userIndex, socialInfo.nickName, socialInfo.M_GSCode);
        // 刷新message列表选中框
        OnFriendsChatClick(index);
    }
    /// <summary>
    /// True when gsCode is not the player's own M_MyGSCode. This picks the world-private send path
    /// in the text, emoji and voice handlers.
    /// </summary>
    private bool HasGS(int userIndex, int gsCode)
    {
        SocialInformation socialInfo = GetSocialInfoByUserIndex(userIndex, gsCode);
        return gsCode != Singleton<ServerManager>.instance.M_MyGSCode;
    }
    /// <summary>
    /// Looks in the local store when gsCode is the player's own, otherwise in the cross-server
    /// store. Some callers guard against a null result: RefreshUserInfo checks it, and
    /// OnChatSendClick falls back with ??.
    /// </summary>
    private SocialInformation GetSocialInfoByUserIndex(int userIndex, int gsCode)
    {
        bool isLocalGS = gsCode == Singleton<ServerManager>.instance.M_MyGSCode;
        SocialData socialData = isLocalGS ? DataShortcut.M_SocialData : DataShortcut.M_GSSocialData;
        return socialData.GetInfomationByUserIndex(userIndex);
    }

    /// <summary>
    /// Opens details for the current selection. The type depends only on the server, Friend for
    /// this one and GS otherwise, whereas OnFriendsMenuClick follows the active tab.
    /// </summary>
    private void OnSelectMenuClick(params object[] objs)
    {
        SocialInformation socialInfo = DataShortcut.M_MsgSocialData.GetSelectInfomation();
        ChatDetailType detailType = socialInfo.M_GSCode == Singleton<ServerManager>.instance.M_MyGSCode ? ChatDetailType.Friend : ChatDetailType.GS;
        m_View.OnDetailsPopup(detailType, socialInfo.userIndex, socialInfo.nickName, socialInfo.M_GSCode);
    }
    #endregion
    #region ChatItem
    private void OnChatItemClick(params object[] objs)
    {
        // objs are (ChatInfo, clicked object name). "role" opens details for another player,
        // "AttentionBtn" adds a friend on the right server, and "ReSendFloweBtn" opens the flower
        // sender again. Any other click on a message with a voice record downloads or plays it.
        ChatInfo chatInfo = (ChatInfo)objs[0];
        string objName = (string)objs[1];
        // Clicking the player's own avatar does nothing. A second check on the sender through
        // GetMyDatail also skips the popup.
        if (objName == "role" && chatInfo.nickname != DataShortcut.GetMyDetail().M_NickName)
        {
            if (chatInfo.sender != DataShortcut.GetMyDatail().M_NickName)
            {
                // A player on the same server opens as Stranger details; a player on another
                // server opens as GS.
                ChatDetailType detailType = chatInfo.gsCode == Singleton<ServerManager>.instance.M_MyGSCode ? ChatDetailType.Stranger : ChatDetailType.GS;
                m_View.OnDetailsPopup(detailType, chatInfo.userIndex, chatInfo.nickname, chatInfo.gsCode);
            }
        }
        else if (objName == "AttentionBtn")
        {
            // 添加好友
            if (chatInfo.gsCode == Singleton<ServerManager>.instance.M_MyGSCode)
            {
                OnClickAddFriend(chatInfo.nickname);
            }
            else
            {
                OnWorldFriendAddClick(chatInfo.gsCode, (uint)chatInfo.userIndex, chatInfo.nickname);
            }
        }
        else if (objName == "ReSendFloweBtn")
        {
            // 重送鲜花
            OnSendFlower(chatInfo.nickname);
        }
        else if (chatInfo.recordID > 0)
        {
            // Voice record state None starts a download. Success builds an AudioClip from the
            // stored record and plays it. Any other state is ignored.
            ChatRecord record = chatInfo.chatRecord;
            switch (record.chatRecordState)
            {
                case ChatRecordState.None:
                    Singleton<ChatManager>.instance.OnRecordDownload(record.id);
                    break;
                case ChatRecordState.Success:
                    AudioClip audioClip = Singleton<ChatRecordManager>.instance.CreateAudioClip(record.id);
                    Singleton<ChatManager>.instance.OnRecordPlay(audioClip);
                    break;
            }
        }
    }
    #endregion
    /// <summary> 好友点击 </summary>
    private void OnFriendsTitleClick(params object[] objs)
    {
        // objs[0] is the clicked title index. The GS tab updates the cross-server store and every
        // other tab the local store. The list is redrawn only when UpdateRangeInfo returns true.
        int index = (int)objs[0];
        SocialChatType chatType = DataShortcut.M_MsgSocialData.M_SocialChatType;
        bool updateText = (chatType == SocialChatType.GS) ? DataShortcut.M_GSSocialData.UpdateRangeInfo(index) :
                                                            DataShortcut.M_SocialData.UpdateRangeInfo(index);
        if (updateText)
        {
            m_View.RefreshDataView(chatType);
        }
    }
    #region Send Massage
    /// <summary> 点击聊天内容发送按钮 </summary>
    private void OnChatSendClick(params object[] objs)
    {
        // Sends typed text to the selected user. Empty text, or no selected user (userIndex 0), is
        // dropped without a prompt. If PreloadSend fails, a prompt is shown and the input is left
        // as it is.
        string sendMessage = (string)objs[0];
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        int userIndex = msgData.M_SelectUserIndex;
        int gsCode = msgData.M_SelectGSCode;
        if (string.IsNullOrEmpty(sendMessage) || userIndex == 0)
        {
            return;
        }
        if (!Singleton<ChatManager>.instance.PreloadSend())
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_311);
            return;
        }
        // The text is processed and the input cleared before sending, so the box is empty even if
        // the send below fails.
        string sendText = Singleton<ChatManager>.instance.ProcessInputText(sendMessage);
        m_View.ClearInputContent();
        // Falls back to the message entry at GetMsgSelectIndex when neither friend store holds
        // this user.
        SocialInformation socialInfo = GetSocialInfoByUserIndex(userIndex, gsCode) ?? msgData.GetInfomationByIndex(msgData.GetMsgSelectIndex());
        bool sendResult = false;
        // Cross-server users go through the world private chat request with gsCode and userIndex;
        // local users through the private chat request with userIndex and nickname. A false result
        // shows the private-chat level limit prompt with ChatManager.private_chat_limit_level.
        if (HasGS(userIndex, gsCode))
        {
            sendResult = Singleton<ChatManager>.instance.OnWorldPrivateChatReq(socialInfo.M_GSCode, socialInfo.userIndex, sendText);
        }
        else
        {
            sendResult = Singleton<ChatManager>.instance.OnXGPrivateChatReq(userIndex, socialInfo.nickName, sendText);
        }
        if (!sendResult)
        {
            PromptDlg.getInstance.initSimpleWithParams(LanguageKey.CHAT_PTE_LIM_ERR_1, ChatManager.private_chat_limit_level);
        }
    }
    #endregion
    /// <summary> 刷新聊天左边Userlist </summary>
    private void RefreshMsgDataCollcetion(params object[] objs)
    {
        // Shows the empty-message hint only on the Message tab with no chat users; any other tab
        // hides it.
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        m_View.RefreshMsgResult((msgData.M_SocialChatType == SocialChatType.Message) && !msgData.M_HaveChatUser);
    }
    #region Emoji
    /// <summary> 选择了表情 </summary>
    private void OnEmojiSelected(object[] args)
    {
        // args are (emoji index, Popup). The view first confirms the popup is its own expression
        // popup, and any other popup ends the handler.
        Popup popup = (Popup)args[1];
        // 重新判断，判断不是表情popup那么退出
        if (!m_View.IsPopupExpression(popup))
        {
            return;
        }

        // 如果popup是表情才进行下一步逻辑
        int index = (int)args[0];
        ChatEmojiInfo emojiInfo = Singleton<ChatEmojiModel>.instance[index];
        if (emojiInfo != null)
        {
            // An emoji is sent as "/" followed by its shortcut. Mixed picture-text emoji are put
            // into the input box; the others are sent straight away as their own message.
            string text = "/" + emojiInfo.shortcut;
            if (emojiInfo.pictureTextMixed)
            {
                m_View.OnEmojiSelect(text, emojiInfo.shortcut);
            }
            else
            {
                MsgSocialData msgData = DataShortcut.M_MsgSocialData;
                // Uses GetSelectInfomation, falling back to the selected list entry when
                // HaveSelectUser is true. A userIndex of 0 or less shows the no-player prompt and
                // sends nothing.
                SocialInformation socialInfo = msgData.GetSelectInfomation() ?? (msgData.HaveSelectUser ? msgData.GetInfomationByIndex(msgData.GetMsgSelectIndex()) : null);
                int userIndex = socialInfo.userIndex;
                string nickname = socialInfo.nickName;
                bool sendResult = false;
                if (userIndex <= 0)
                {
                    PromptDlg.getInstance.initSimple(LanguageKey.CHAT_NONE_PLAYER);
                    return;
                }
                if (HasGS(userIndex, socialInfo.M_GSCode))
                {
                    sendResult = Singleton<ChatManager>.instance.OnWorldPrivateChatReq(socialInfo.M_GSCode, socialInfo.userIndex, text);
                }
                else
                {
                    sendResult = Singleton<ChatManager>.instance.OnXGPrivateChatReq(userIndex, socialInfo.nickName, text);
                }
                if (!sendResult)
                {
                    PromptDlg.getInstance.initSimpleWithParams(LanguageKey.CHAT_PTE_LIM_ERR_1, ChatManager.private_chat_limit_level);
                }
                // Tells the view the input is empty after a direct send, whether or not the send
                // succeeded.
                m_View.InputHasChange(string.Empty);
            }
        }
    }
    /// <summary> 表情商店 </summary>
    private void OnEmojiPackAdd(object[] args)
    {
        // args[0] is the popup that asked for the emoji shop; the view opens the dress-up view
        // from it.
        Popup popup = (Popup)args[0];
        m_View.OpenDressUpView(popup);
    }
    #endregion
    #region menu功能请求
    /// <summary> 刷新好友备注 </summary>
    private void RefreshRemark(params object[] objs)
    {
        // objs are (userIndex, remark, gsCode). Redrawing goes through RefreshUserInfo type 0,
        // which changes the screen only when this user is the current selection.
        int userIndex = (int)objs[0];
        string remark = (string)objs[1];
        int gsCode = (int)objs[2];
        RefreshUserInfo(0, userIndex, gsCode);
    }
    private void OnMenuAddFriendClick(params object[] objs)
    {
        // objs are (nickname, userIndex, gsCode). This toggles friendship: a user already in the
        // matching store's friend list is deleted, otherwise added.
        string nickname = (string)objs[0];
        int userIndex = (int)objs[1];
        int gsCode = (int)objs[2];
        // Cross-server is decided by comparing gsCode with the GSCode of the server record for
        // Msg.serverID.
        bool isWorldGS = gsCode != Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;
        SocialData socialData = isWorldGS ? DataShortcut.M_GSSocialData : DataShortcut.M_SocialData;
        bool hasAdd = socialData.FriendContains(userIndex);
        if (isWorldGS)
        {
            if (!hasAdd)
            {
                // World friend requests take an unsigned userIndex, so the int is cast to uint
                // here.
                OnWorldFriendAddClick(gsCode, (uint)userIndex, nickname);
            }
            else
            {
                OnWorldFriendDelClick((uint)userIndex, nickname);
            }
        }
        else
        {
            if (hasAdd)
            {
                OnClickDeleteFriend(nickname);
            }
            else
            {
                OnClickAddFriend(nickname);
            }
        }
    }
    /// <summary> 加好友 </summary>
    private void OnClickAddFriend(params object[] objs)
    {
        // objs[0] is the nickname; local friends are added by nickname alone.
        string nickname = (string)objs[0];
        SocialMessage.XG_FRIENDADD_REQ(nickname);
    }
    /// <summary> 加好友返回 </summary>
    private void OnAddFriendAck(params object[] objs)
    {
        // Redraws the active tab and the chat data, then re-selects the current entry so its
        // header and chat channel are rebuilt.
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        m_View.RefreshDataView(msgData.M_SocialChatType);
        m_View.RefreshChatDataView();
        OnFriendsChatClick(msgData.GetSelectIndex());
    }
    private void OnClickDeleteFriend(params object[] objs)
    {
        string nickname = (string)objs[0];
        SocialMessage.XG_FRIENDDEL_REQ(nickname);
    }
    /// <summary>
    /// Same redraw as OnAddFriendAck, without re-selecting the entry.
    /// </summary>
    private void OnDelFriendAck(params object[] objs)
    {
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        m_View.RefreshDataView(msgData.M_SocialChatType);
        m_View.RefreshChatDataView();
    }
    /// <summary> 调戏 </summary>
    private void OnTeaseClick(params object[] objs)
    {
        // objs[0] is the target userIndex. Time is taken in whole seconds (10,000,000 ticks per
        // second) and compared with the last tease sent. Example: M_TeaseTime 300, last tease at
        // 1000 s, now 1120 s gives an interval of 120. Because 120 < 300, the prompt shows 180
        // seconds left, unless the last tease failed.
        int userIndex = (int)objs[0];
        long ticksNow = DateTime.Now.Ticks / 10000000;
        long timeInterval = ticksNow - m_TeaseTime;
        int teaseTime = Singleton<GlobalManager>.instance.M_TeaseTime;
        if (timeInterval >= teaseTime || !m_TeaseSuccess)
        {
            // The timestamp is stored when the request is sent. m_TeaseSuccess starts false and is
            // set by OnTeaseAck, so the first click, or one after a failed tease, always sends.
            m_TeaseTime = ticksNow;
            PlayerInfoMessage.OnTeaseReq(userIndex);
        }
        else
        {
            PromptDlg.getInstance.initSimple(string.Format(UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_TEASE_CD], teaseTime - timeInterval));
        }
    }
    private void OnTeaseAck(params object[] objs)
    {
        // objs are (gold gained, result code). Code 0 counts as success, and any gold is shown and
        // added to the player's gold locally. Codes 1 and 2 share one error text and 3 has its
        // own; other codes use the generic error string with a "Notice" title.
        int getGold = (int)objs[0];
        int resultCode = (int)objs[1];
        m_TeaseSuccess = resultCode == 0;
        if (resultCode == 0)
        {
            if (getGold > 0)
            {
                PromptDlg.getInstance.initSimple(string.Format(UserMgr.getInstance.languageReader[LanguageKey.TEASE_SUC_0], getGold));
                DataShortcut.GetMyDatail().AddGoldCash(getGold);
            }
            else
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TEASE_SUC_1]);
            }
        }
        else
        {
            if (resultCode == 1 || resultCode == 2)
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TEASE_ERR_1]);
            }
            else if (resultCode == 3)
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TEASE_ERR_3]);
            }
            else
            {
                PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(resultCode), "Notice");
            }
        }
    }
    #endregion
    #region ChatList Operator
    private void OnStickTopClick(params object[] objs)
    {
        int index = (int)objs[0];
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        msgData.UpdateStickTop();
    }
    #endregion

    #region WatchCard
    /// <summary>
    /// objs[0] is the details view that was just shown. Its watch and flower callbacks are routed
    /// to this controller.
    /// </summary>
    private void OnDetailsOpen(params object[] objs)
    {
        ChatDetailNewView detailView = (ChatDetailNewView)objs[0];
        if (detailView != null)
        {
            detailView.onPlayerWatch += OnPlayerWatch;
            detailView.onSendFlower += OnSendFlower;
        }
    }
    /// <summary>
    /// Adapts the details view's (nickname, gsCode) callback to the object[] form of
    /// OnWatchPlayerClick.
    /// </summary>
    private void OnPlayerWatch(string nickname, int gsCode)
    {
        OnWatchPlayerClick(nickname, gsCode);
    }
    /// <summary>
    /// Raises the flower-view creation event with the nickname, then has the view open the flower
    /// panel. The resend button on chat items uses this as well.
    /// </summary>
    private void OnSendFlower(string nickname)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.GIVEFLOWER_VIEW_CREATE, nickname);
        m_View.OpenSendFlower();
    }
    /// <summary> 查看名片 </summary>
    private void OnWatchPlayerClick(params object[] objs)
    {
        // objs are (nickname, gsCode). The player info view is created through the event first and
        // then opened by the view.
        string nickname = (string)objs[0];
        int gsCode = (int)objs[1];
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, nickname, gsCode);
        m_View.OpenPlayerInfoView();
    }
    #endregion
    #region FindFriends
    /// <summary> 打开好友/gs房间 </summary>
    private void OnChaseRoomClick(params object[] objs)
    {
        SocialData socialData = DataShortcut.M_SocialData;
        SocialInformation info = DataShortcut.M_MsgSocialData.GetSelectInfomation();
        // Asks to go to the room of the selected message entry, passing its nickname and gsCode.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.CHASEROOM_ONCLICK_GOROOM, info.nickName, info.M_GSCode);
    }
    #endregion
    #region DeleteChat
    private void DeleteLocalChatUser(params object[] objs)
    {
        // objs are (userIndex, gsCode). The user is found in the local or cross-server store by
        // gsCode and removed from the local chat users, then the message data commits the change.
        int userIndex = (int)objs[0];
        int gameCode = (int)objs[1];
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        msgData.RemoveLocalChatUser(GetSocialInfoByUserIndex(userIndex, gameCode));
        int index = msgData.GetSelectIndex();
        msgData.AcceptChanges();
    }
    private void OnDeleteChatClick(params object[] objs)
    {
        // Only asks for confirmation; nothing is removed until OnDeleteChatConfirmClick runs.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_CLEAR_CHAT], OnDeleteChatConfirmClick);
    }
    private void OnDeleteChatConfirmClick()
    {
        // Removes the selected entry's local chat and re-selects whatever GetSelectIndex now
        // returns; a negative index does nothing. The chat view stays open only if chat users
        // remain.
        MsgSocialData mdata = DataShortcut.M_MsgSocialData;
        SocialInformation socialInfo = mdata.GetSelectInfomation();
        mdata.RemoveLocalChat(socialInfo);
        OnFriendsChatClick(mdata.GetSelectIndex());

        m_View.RefreshChatView(mdata.M_HaveChatUser);
    }
    #endregion
    #region 设置
    /// <summary> 自定义设置 </summary>
    private void OnSettingClick(params object[] objs)
    {
        // Packs the flags into one bit mask, with bit i set when settings[i] is true. Example:
        // {true, false, true} gives 1 | 4 = 5, sent in a single auth request.
        bool[] settings = (bool[])objs[0];
        int[] settingsValue = new int[settings.Length];
        int sumValue = 0;
        for (int i = 0; i < settings.Length; i++)
        {
            sumValue |= settings[i] ? (int)Mathf.Pow(2, i) : 0;
        }
        SocialMessage.OnSetAuthReq(sumValue);
    }
    /// <summary>
    /// objs are (result type, code). Type 0 unpacks code into six flags for the view. Any other
    /// type is shown as an error string.
    /// </summary>
    private void RefreshSettingAuth(params object[] objs)
    {
        int dataRefreshType = (int)objs[0];
        int code = (int)objs[1];
        if (dataRefreshType == 0)
        {
            bool[] auths = new bool[6];
            // Decodes greedily from 32 down to 1: a flag is set when the remaining code is at
            // least its value, which is then subtracted. Example: 37 sets index 5 (37-32=5), then
            // index 2 (5-4=1), then index 0. A code of 0 or less leaves all six flags false.
            for (int i = 5; i >= 0; i--)
            {
                int auth = (int)Mathf.Pow(2, i);
                // code等于0表是所有对玩家都设置禁止
                // 2取整可以左移
                bool has = code > 0 && (code >= auth);
                auths[i] = has ? Mathf.IsPowerOfTwo(auth) : false;
                if (has)
                {
                    code -= auth;
                }
            }

            m_View.RefreshSettingAuth(auths);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(dataRefreshType), "Notice");
        }
    }
    #endregion
    #region Invite
    private void OnInviteClick(params object[] objs)
    {
        // objs are (userIndex, nickname, gsCode). The player's current room type is mapped to the
        // matching invite type, and an unlisted type stays BaseRoom. The event carries (roomType,
        // gsCode, userIndex, nickname).
        int userIndex = (int)objs[0];
        string nickname = (string)objs[1];
        int gameCode = (int)objs[2];
        InviteRoomType roomType = InviteRoomType.BaseRoom;
        switch (DataShortcut.GetMyDetail().M_CurRoomType)
        {
            case ChaseRoomType.BaseRoom:
                roomType = InviteRoomType.BaseRoom; break;
            case ChaseRoomType.MJRoom:
                roomType = InviteRoomType.MJRoom; break;
            case ChaseRoomType.InterActiveCommunity:
                roomType = InviteRoomType.InterActiveCommunity; break;
            case ChaseRoomType.WorldRoom:
                roomType = InviteRoomType.WorldRoom; break;
        }

        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.ROOMINVITE_GS_REQ_CLICK, roomType, gameCode, userIndex, nickname);
    }
    #endregion
    #region OnlineState
    /// <summary> 刷新在线人数 </summary>
    /// <param name="socialType">几类活动对象表</param>
    /// <param name="isadd">加或减</param>
    /// <param name="gsCode">代码编号</param>
    private void RefreshOnlineState(params object[] objs)
    {
        // objs are (SocialType as int, add flag, gsCode). The gsCode picks the store, which raises
        // or lowers its online count for that list type.
        SocialType type = (SocialType)(int)objs[0];
        bool isadd = (bool)objs[1];
        int gsCode = (int)objs[2];

        SocialData socialData = gsCode == Singleton<ServerManager>.instance.M_MyGSCode ? DataShortcut.M_SocialData : DataShortcut.M_GSSocialData;
        socialData.SetOnlineCount(type, isadd);
    }
    #endregion
    #region first load
    /// <summary> 进入社交界面初始化状态 </summary>
    private void OnInitFristState(params object[] objs)
    {
        // Passes the starting tab, given as an int, straight to the view.
        m_View.InitFristState((SocialChatType)(int)objs[0]);
    }
    #endregion

    #region voice
    /// <summary>
    /// Needs a selected player with a nickname, otherwise it prompts and stops. objs[0] true starts
    /// recording. On release the clip is sent on the world or local private channel, or cancelled
    /// if m_VoiceCanneling was set by OnVoiceCanceling.
    /// </summary>
    private void OnVoicePress(params object[] objs)
    {
        SocialData xgData = DataShortcut.M_SocialData;
        SocialInformation playerInfo = DataShortcut.M_MsgSocialData.GetSelectInfomation();
        if (playerInfo == null || string.IsNullOrEmpty(playerInfo.nickName))
        {
            PromptDlg.getInstance.initSimple(LanguageKey.CHAT_NONE_PLAYER);
            return;
        }
        bool start = (bool)objs[0];
        if (start)
        {
            Singleton<ChatManager>.instance.OnRecordStart();
        }
        else if (!m_VoiceCanneling)
        {
            bool haveGS = HasGS(playerInfo.userIndex, playerInfo.M_GSCode);
            Singleton<ChatManager>.instance.OnRecordEnd(haveGS ? ChatInfoType.WorldPrivate : ChatInfoType.Private, playerInfo.M_GSCode, playerInfo.userIndex, playerInfo.nickName);
        }
        else
        {
            // Cancelling also clears m_VoiceCanneling, so the next recording starts in the normal
            // state.
            OnVoiceCanneled(null);
        }
    }
    private void OnVoiceCanneled(params object[] objs)
    {
        Singleton<ChatManager>.instance.OnRecordCanceled();
        m_VoiceCanneling = false;
    }
    /// <summary>
    /// objs[0] is the cancelling state. It needs the same selected player as OnVoicePress, is
    /// stored for the release in that handler, and is forwarded to ChatManager.
    /// </summary>
    private void OnVoiceCanceling(params object[] objs)
    {
        SocialData xgData = DataShortcut.M_SocialData;
        SocialInformation playerInfo = DataShortcut.M_MsgSocialData.GetSelectInfomation();
        if (playerInfo == null || string.IsNullOrEmpty(playerInfo.nickName))
        {
            PromptDlg.getInstance.initSimple(LanguageKey.CHAT_NONE_PLAYER);
            return;
        }
        m_VoiceCanneling = (bool)objs[0];

        Singleton<ChatManager>.instance.OnRecordCanceling(m_VoiceCanneling);
    }
    #endregion

    #region 世界好友
    /// <summary> 向逻辑服务器请求世界好友列表 </summary>
    private void OnWorldFriendListClick(params object[] objs)
    {
        // objs[0] is a Relation as an int; this sends the world friend list request for that
        // relation.
        Relation type = (Relation)(int)objs[0];
        SocialMessage.OnWorldFriendListReq(type);
    }
    /// <summary> 返回世界好友列表消息 </summary>
    private void OnWorldFriendListAck(params object[] objs)
    {
        // objs are (result code, Relation). Each success for a type other than Friend requests the
        // next value (++type), so the chain ends only when Friend arrives or a non-zero code stops
        // it. When Friend arrives, the cross-server store commits its changes.
        int resultCode = (int)objs[0];
        if (resultCode == 0)
        {
            Relation type = (Relation)(int)objs[1];
            if (type == Relation.Friend)
            {
                DataShortcut.M_GSSocialData.AcceptChanges();
            }
            else
            {
                OnWorldFriendListClick(++type);
            }
        }
    }
    /// <summary>
    /// objs are (gsCode, userIndex, nickname), and userIndex must be boxed as uint for the unboxing
    /// cast to work. Callers in this class cast it before the call.
    /// </summary>
    private void OnWorldFriendAddClick(params object[] objs)
    {
        int gsCode = (int)objs[0];
        uint userIndex = (uint)objs[1];
        string nickname = (string)objs[2];

        Singleton<LogManager>.instance.DebugLog("AddFriend gsCode : " + gsCode + " ;memId: " + userIndex + " ;nickname: " + nickname);

        SocialMessage.OnWorldFriendAddReq(gsCode, userIndex, nickname);
    }
    /// <summary>
    /// objs are (uint userIndex, nickname). Unlike the add request, no gsCode is sent.
    /// </summary>
    private void OnWorldFriendDelClick(params object[] objs)
    {
        uint userIndex = (uint)objs[0];
        string nickname = (string)objs[1];

        Singleton<LogManager>.instance.DebugLog("DelFriend memId: " + userIndex + " ;nickname: " + nickname);

        SocialMessage.OnWorldFriendDelReq(userIndex, nickname);
    }

    #endregion
}
