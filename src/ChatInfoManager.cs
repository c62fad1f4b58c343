/*
 * Keeps chat lines in a shared ID-keyed store and shows filtered, ordered slices of it in
 * scrolling lists. ChatInfoManager gives each line an increasing integer ID, answers filter
 * queries with lists of IDs, and raises DataEnqueued and DataDeleted as single lines arrive or are
 * removed. Each ChatInfoView builds its ID list from one of those queries when enabled or switched
 * to another channel. After that it follows the manager's events, and it can hold new lines in a
 * queue to reveal them one at a time. ChatInfoViewAuthControl and ChatInfoViewAuthView show and
 * edit which channel types a room view includes. Confirming raises a game event with the checked
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store of chat lines keyed by their ID. Every query method returns matching IDs, never the
/// ChatInfo objects, so callers look lines up again through the indexer.
/// </summary>
public class ChatInfoManager : CollectionSingleton<ChatInfoManager, ChatInfo, int>
{
    /// <summary>
    /// Raised by Enqueue for each single line; EnqueueList raises neither event.
    /// </summary>
    public Action<ChatInfo> DataEnqueued;
    public Action<int> DataDeleted;

    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Highest ID handed out so far. IDs are pre-incremented from it, so the first line gets 1, and
    /// it never goes down when lines are removed.
    /// </summary>
    int maxID = 0;

    /// <summary>
    /// Stamps the line with the next ID before storing it, so listeners that receive it see the
    /// final ID.
    /// </summary>
    public void Enqueue(ChatInfo chatInfo)
    {
        chatInfo.id = ++maxID;
        _informations.Add(chatInfo.id, chatInfo);
        OnDataEnqueue(chatInfo);
    }

    /// <summary>
    /// Replaces the stored lines for this channel and userIndex that have a zero recordID with the
    /// given batch. It reuses their IDs first and takes new IDs after that. Example: if the old
    /// lines were 4, 7 and 9 and five lines arrive, they get 4, 7, 9, maxID+1 and maxID+2. An empty
    /// batch leaves the old lines in place.
    /// </summary>
    public void EnqueueList(ChatInfoType chatInfoType, int userIndex, List<ChatInfo> chatInfos)
    {
        if (chatInfos.Count > 0)
        {
            // Passing false keeps lines with a nonzero recordID out of the replacement, so they
            // stay stored.
            List<int> reusedIDs = FillData(chatInfoType, userIndex, false);
            int reusedCount = 0;
            for (int i = 0; i < reusedIDs.Count; i++)
            {
                _informations.Remove(reusedIDs[i]);
            }
            for (int i = 0; i < chatInfos.Count; i++)
            {
                int chatID = 0;
                if (reusedIDs.Count > reusedCount)
                {
                    // In this branch reusedCount always equals i, so indexing by i takes the
                    // reused IDs in the order FillData returned them.
                    chatInfos[i].id = reusedIDs[i];
                    chatID = chatInfos[i].id;
                    _informations.Add(chatID, chatInfos[i]);
                    reusedCount++;
                }
                else
                {
                    chatInfos[i].id = ++maxID;
                    chatID = chatInfos[i].id;
                    _informations.Add(chatID, chatInfos[i]);
                }
                // Tells the user list which line is this user's latest; the loaded history counts
                // as read on this channel.
                ChatListNode node = new ChatListNode();
                node.nickname = chatInfos[i].nickname;
                node.gsCode = chatInfos[i].gsCode;
                node.lateChatID = chatID;
                Singleton<ChatUserListManager>.instance.Update(node);
                Singleton<ChatUserListManager>.instance.SelectUserChatListNodeUnread(chatInfoType, node.nickname);
            }
        }
    }

    void OnDataEnqueue(ChatInfo chatInfo)
    {
        if (DataEnqueued != null)
        {
            DataEnqueued(chatInfo);
        }
    }

    void OnDataDeleted(int id)
    {
        if (DataDeleted != null)
        {
            DataDeleted(id);
        }
    }

    /// <summary>
    /// For PRIVATE or GS the condition tests the parameter itself and is false, so those types
    /// always get an empty list here. Passing false for voiceHolder also leaves out lines with a
    /// nonzero recordID, as in every overload below.
    /// </summary>
    public List<int> FillData(ChatInfoType chatInfoType, bool voiceHolder = true)
    {
        if (voiceHolder)
        {
            return DictionaryExtensions.FindAll(_informations, x => x.Value.chatInfoType == chatInfoType && chatInfoType != ChatInfoType.PRIVATE && chatInfoType != ChatInfoType.GS);
        }
        return DictionaryExtensions.FindAll(_informations, x => x.Value.chatInfoType == chatInfoType && chatInfoType != ChatInfoType.PRIVATE && chatInfoType != ChatInfoType.GS && x.Value.recordID == 0);
    }

    public List<int> FillData(ChatInfoType chatInfoType, string nickname, bool voiceHolder = true)
    {
        if (voiceHolder)
        {
            return DictionaryExtensions.FindAll(_informations, x => x.Value.chatInfoType == chatInfoType && x.Value.nickname == nickname);
        }
        return DictionaryExtensions.FindAll(_informations, x => x.Value.chatInfoType == chatInfoType && x.Value.nickname == nickname && x.Value.recordID == 0);
    }

    /// <summary>
    /// Filters on userIndex, not nickname. EnqueueList uses this overload to find the IDs it may
    /// reuse.
    /// </summary>
    public List<int> FillData(ChatInfoType chatInfoType, int userIndex, bool voiceHolder = true)
    {
        if (voiceHolder)
        {
            return DictionaryExtensions.FindAll(_informations, x => x.Value.chatInfoType == chatInfoType && x.Value.userIndex == userIndex);
        }
        return DictionaryExtensions.FindAll(_informations, x => x.Value.chatInfoType == chatInfoType && x.Value.userIndex == userIndex && x.Value.recordID == 0);
    }

    /// <summary>
    /// Lines of the given type plus every SYSTEM line, whoever sent it.
    /// </summary>
    public List<int> FillDataWithSystem(ChatInfoType chatInfoType, bool voiceHolder = true)
    {
        if (voiceHolder)
        {
            return DictionaryExtensions.FindAll(_informations, x => x.Value.chatInfoType == chatInfoType || x.Value.chatInfoType == ChatInfoType.SYSTEM);
        }
        return DictionaryExtensions.FindAll(_informations, x => (x.Value.chatInfoType == chatInfoType || x.Value.chatInfoType == ChatInfoType.SYSTEM) && x.Value.recordID == 0);
    }

    public List<int> FillDataWithSystem(ChatInfoType chatInfoType, string nickname, bool voiceHolder = true)
    {
        if (voiceHolder)
        {
            return DictionaryExtensions.FindAll(_informations, x => (x.Value.chatInfoType == chatInfoType && x.Value.nickname == nickname) || x.Value.chatInfoType == ChatInfoType.SYSTEM);
        }
        return DictionaryExtensions.FindAll(_informations, x => ((x.Value.chatInfoType == chatInfoType && x.Value.nickname == nickname) || x.Value.chatInfoType == ChatInfoType.SYSTEM) && x.Value.recordID == 0);
    }

    /// <summary>
    /// Adds every SYSTEM, PRIVATE and COUPLE line to the channel's own lines. GS lines are not
    /// included here, unlike the ByTime overload that takes a single type.
    /// </summary>
    public List<int> FillDataWithAll(ChatInfoType chatInfoType, bool voiceHolder = true)
    {
        if (voiceHolder)
        {
            return DictionaryExtensions.FindAll(_informations, x => x.Value.chatInfoType == chatInfoType || x.Value.chatInfoType == ChatInfoType.SYSTEM || x.Value.chatInfoType == ChatInfoType.PRIVATE || x.Value.chatInfoType == ChatInfoType.COUPLE);
        }
        return DictionaryExtensions.FindAll(_informations, x => (x.Value.chatInfoType == chatInfoType || x.Value.chatInfoType == ChatInfoType.SYSTEM || x.Value.chatInfoType == ChatInfoType.PRIVATE || x.Value.chatInfoType == ChatInfoType.COUPLE) && x.Value.recordID == 0);
    }

    /// <summary>
    /// Matches any type in the list, counting only lines with a datetime strictly after the given
    /// time.
    /// </summary>
    public List<int> FillDataWithAllByTime(List<ChatInfoType> chatInfoTypes, DateTime dateTime, bool voiceHolder = true)
    {
        if (voiceHolder)
        {
            return DictionaryExtensions.FindAll(_informations, x => chatInfoTypes.Contains(x.Value.chatInfoType) && x.Value.datetime > dateTime);
        }
        return DictionaryExtensions.FindAll(_informations, x => chatInfoTypes.Contains(x.Value.chatInfoType) && x.Value.recordID == 0 && x.Value.datetime > dateTime);
    }

    public List<int> FillDataWithAllByTime(ChatInfoType chatInfoType, DateTime dateTime, bool voiceHolder = true)
    {
        if (voiceHolder)
        {
            return DictionaryExtensions.FindAll(_informations, x => (x.Value.chatInfoType == chatInfoType || x.Value.chatInfoType == ChatInfoType.SYSTEM || x.Value.chatInfoType == ChatInfoType.PRIVATE || x.Value.chatInfoType == ChatInfoType.GS || x.Value.chatInfoType == ChatInfoType.COUPLE) && x.Value.datetime > dateTime);
        }
        return DictionaryExtensions.FindAll(_informations, x => (x.Value.chatInfoType == chatInfoType || x.Value.chatInfoType == ChatInfoType.SYSTEM || x.Value.chatInfoType == ChatInfoType.PRIVATE || x.Value.chatInfoType == ChatInfoType.GS || x.Value.chatInfoType == ChatInfoType.COUPLE) && x.Value.recordID == 0 && x.Value.datetime > dateTime);
    }

    /// <summary>
    /// The nickname filter applies only to the channel's own lines; SYSTEM, PRIVATE and COUPLE
    /// lines are included whatever their nickname.
    /// </summary>
    public List<int> FillDataWithAll(ChatInfoType chatInfoType, string nickname, bool voiceHolder = true)
    {
        if (voiceHolder)
        {
            return DictionaryExtensions.FindAll(_informations, x => (x.Value.chatInfoType == chatInfoType && x.Value.nickname == nickname) || x.Value.chatInfoType == ChatInfoType.SYSTEM || x.Value.chatInfoType == ChatInfoType.PRIVATE || x.Value.chatInfoType == ChatInfoType.COUPLE);
        }
        return DictionaryExtensions.FindAll(_informations, x => ((x.Value.chatInfoType == chatInfoType && x.Value.nickname == nickname) || x.Value.chatInfoType == ChatInfoType.SYSTEM || x.Value.chatInfoType == ChatInfoType.PRIVATE || x.Value.chatInfoType == ChatInfoType.COUPLE) && x.Value.recordID == 0);
    }

    /// <summary>
    /// For ROOM only lines older than dateTime are dropped. For any other type every line of that
    /// type is dropped, and dateTime is ignored.
    /// </summary>
    public void RemoveAll(ChatInfoType chatInfoType, DateTime dateTime)
    {
        List<int> removeIDs = DictionaryExtensions.FindAll(_informations, x => chatInfoType == ChatInfoType.ROOM
            ? x.Value.chatInfoType == chatInfoType && x.Value.datetime < dateTime
            : x.Value.chatInfoType == chatInfoType);
        for (int i = 0; i < removeIDs.Count; i++)
        {
            _informations.Remove(removeIDs[i]);
            OnDataDeleted(removeIDs[i]);
        }
    }

    /// <summary>
    /// Drops the PRIVATE, COUPLE and GS lines that match both userIndex and gsCode, raising
    /// DataDeleted once per removed ID.
    /// </summary>
    public void RemoveChat(int userIndex, int gsCode)
    {
        List<int> removeIDs = new List<int>();
        foreach (KeyValuePair<int, ChatInfo> pair in _informations)
        {
            if (pair.Value.chatInfoType == ChatInfoType.PRIVATE || pair.Value.chatInfoType == ChatInfoType.COUPLE || pair.Value.chatInfoType == ChatInfoType.GS)
            {
                if (pair.Value.userIndex == userIndex && gsCode == pair.Value.gsCode)
                {
                    removeIDs.Add(pair.Key);
                }
            }
        }
        for (int i = 0; i < removeIDs.Count; i++)
        {
            _informations.Remove(removeIDs[i]);
            OnDataDeleted(removeIDs[i]);
        }
    }

    /// <summary>
    /// Trims the store down to chat_top_limit entries by dropping the lowest IDs. Example: with a
    /// limit of 100 and 105 entries, min is the sixth-smallest ID, so the five smaller IDs go and
    /// 100 remain.
    /// </summary>
    public void CleanUp()
    {
        if (_informations.Count > ChatManager.chat_top_limit)
        {
            List<int> ids = new List<int>(_informations.Keys);
            ids.Sort();
            int min = ids[_informations.Count - ChatManager.chat_top_limit];
            DictionaryExtensions.RemoveAll(_informations, x => x.Key < min);
            // ids is still the full sorted key list from before the removal, so this walks exactly
            // the removed IDs and stops at min.
            for (int i = 0; i < ids.Count && ids[i] < min; i++)
            {
                OnDataDeleted(ids[i]);
            }
        }
    }
}

/// <summary>
/// Feeds a UIDataView through IDataCollection. Position i in the view maps to the i-th smallest ID
/// in chatInfoList, and the line itself is fetched from ChatInfoManager each time.
/// </summary>
[RequireComponent(typeof(UIDataView))]
public class ChatInfoView : MonoBehaviour, IDataCollection
{
    Action dataChanged;
    public Action<ChatInfo, string> ChatInfoClicked;

    [SerializeField]
    UIDataView dataView;
    [SerializeField]
    ChatInfoType chatInfoType;
    [SerializeField]
    string nickname;
    [SerializeField]
    bool systemHolder;
    [SerializeField]
    bool privateHolder;
    [SerializeField]
    bool voiceHolder;
    [SerializeField]
    bool allHolder;

    UIDraggablePanel draggablePanel;
    /// <summary>
    /// Build state. 0 means the ID list must be refilled, 1 means it is filled but the view has not
    /// been notified, and 2 means the view has been notified.
    /// </summary>
    int viewCreated;
    /// <summary>
    /// Set whenever chatInfoList may be out of order; the keys getter sorts lazily on the next
    /// read.
    /// </summary>
    bool hasChange;
    /// <summary>
    /// Time.time of the last line revealed from cachedList; 0 lets the next queued line through on
    /// the next check.
    /// </summary>
    float times;
    /// <summary>
    /// IDs of lines that have arrived but are not yet shown. Update drains it when
    /// speaker_limit_queue is nonzero.
    /// </summary>
    List<int> cachedList = new List<int>();
    List<int> chatInfoList = new List<int>();
    /// <summary>
    /// Keys of the form nickname_gsCode for senders shown here, so a user-info update refreshes the
    /// view only when it concerns one of them.
    /// </summary>
    List<string> chatUserInfoList = new List<string>();
    /// <summary>
    /// Channel types shown when the view is a ROOM view with allHolder set.
    /// </summary>
    List<ChatInfoType> m_ChatInfoTypeSettings = new List<ChatInfoType>();

    public Action DataChanged
    {
        get { return dataChanged; }
        set { dataChanged = value; }
    }

    public int count
    {
        get { return chatInfoList.Count; }
    }

    public int capacity
    {
        get { return count; }
    }

    /// <summary>
    /// Selection is not supported: it always reads -1 and ignores writes.
    /// </summary>
    public int selectIndex
    {
        get { return -1; }
        set { }
    }

    public bool FillData()
    {
        return false;
    }

    /// <summary>
    /// Goes through keys so the list is sorted before indexing. Indexes past the end give null.
    /// </summary>
    public object GetDataValueAt(int index)
    {
        return index < count ? Singleton<ChatInfoManager>.instance[keys[index]] : null;
    }

    /// <summary>
    /// Counts back from the end. With 10 lines, lastIndex 0 gives position 9, and lastIndex 10 or
    /// more gives null.
    /// </summary>
    public object GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return index < 0 ? null : GetDataValueAt(index);
    }

    public UIDataView DataView
    {
        get
        {
            if (dataView == null)
            {
                dataView = GetComponent<UIDataView>();
            }
            return dataView;
        }
    }

    public UIDraggablePanel DraggablePanel
    {
        get
        {
            if (draggablePanel == null)
            {
                draggablePanel = GetComponent<UIDraggablePanel>();
            }
            return draggablePanel;
        }
    }

    List<int> keys
    {
        get
        {
            if (hasChange)
            {
                chatInfoList.Sort();
                hasChange = false;
            }
            return chatInfoList;
        }
    }

    void Awake()
    {
        Singleton<ChatInfoManager>.instance.DataEnqueued += HandleChatInfoEnqueued;
        Singleton<ChatInfoManager>.instance.DataDeleted += HandleChatInfoDeleted;
        Singleton<ChatUserInfoManager>.instance.DataUpdated += HandleUserInfoUpdated;
        DataView.ItemClicked += HandleItemClicked;
        // A view that shows private lines always shows system lines as well. Code below tests
        // systemHolder on its own.
        if (privateHolder)
        {
            systemHolder = true;
        }
        // Only these views redraw when ChatRecordManager changes, and OnDestroy unsubscribes under
        // the same flag.
        if (voiceHolder)
        {
            ChatRecordManager recordManager = Singleton<ChatRecordManager>.instance;
            recordManager.DataChanged += OnDataChange;
        }
    }

    void OnEnable()
    {
        OnViewCreate();
        DraggablePanel.enabled = true;
        times = 0f;
    }

    /// <summary>
    /// Drops all shown and queued IDs and resets the build state, so OnEnable rebuilds from the
    /// store.
    /// </summary>
    void OnDisable()
    {
        DataView.ViewClear();
        chatInfoList.Clear();
        cachedList.Clear();
        viewCreated = 0;
        DraggablePanel.enabled = false;
        times = 0f;
    }

    /// <summary>
    /// speaker_limit_queue is in milliseconds, so 500 lets one queued line through every 0.5
    /// seconds.
    /// </summary>
    void Update()
    {
        if (ChatManager.speaker_limit_queue == 0)
        {
            return;
        }
        if (cachedList.Count > 0 && Time.time - times > ChatManager.speaker_limit_queue / 1000f)
        {
            ChatInfo chatInfo = null;
            // Skips queued IDs whose line lookup gives null, so one tick reveals at most one line,
            // and times only moves when a line is revealed.
            do
            {
                int chatID = cachedList[0];
                cachedList.RemoveAt(0);
                chatInfo = Singleton<ChatInfoManager>.instance[chatID];
            } while (chatInfo == null && cachedList.Count > 0);

            if (chatInfo != null)
            {
                chatInfoList.Add(chatInfo.id);
                UpdateChatInfo(chatInfo);
                times = Time.time;
            }
        }
    }

    void OnDestroy()
    {
        Singleton<ChatInfoManager>.instance.DataEnqueued -= HandleChatInfoEnqueued;
        Singleton<ChatInfoManager>.instance.DataDeleted -= HandleChatInfoDeleted;
        Singleton<ChatUserInfoManager>.instance.DataUpdated -= HandleUserInfoUpdated;
        if (voiceHolder)
        {
            ChatRecordManager recordManager = Singleton<ChatRecordManager>.instance;
            recordManager.DataChanged -= OnDataChange;
        }
        chatInfoList.Clear();
        cachedList.Clear();
    }

    public void ChangeChatState(ChatInfoType chatInfoType)
    {
        ChangeChatState(chatInfoType, null);
    }

    /// <summary>
    /// A null or empty nickname shows the whole channel. The queue is emptied because its IDs were
    /// chosen by the old filter.
    /// </summary>
    public void ChangeChatState(ChatInfoType chatInfoType, string nickname)
    {
        this.chatInfoType = chatInfoType;
        this.nickname = nickname;
        cachedList.Clear();
        if (viewCreated != 0)
        {
            DataView.ViewClear();
            viewCreated = 0;
        }
        OnViewCreate();
    }

    public void SetChatInfoTypes(List<ChatInfoType> chatInfoTypes)
    {
        m_ChatInfoTypeSettings = chatInfoTypes;
        if (viewCreated != 0)
        {
            DataView.ViewClear();
            viewCreated = 0;
        }
        OnViewCreate();
    }

    /// <summary>
    /// Fills the list only from state 0, and notifies the view only once the component is enabled
    /// and active. A list filled while the object is inactive is shown when OnEnable calls this
    /// again.
    /// </summary>
    void OnViewCreate()
    {
        if (viewCreated == 0)
        {
            ChatInfoManager manager = Singleton<ChatInfoManager>.instance;
            // The branch order matters: ROOM with allHolder uses the configured type list, and
            // ROOM with both flags uses enter-time filtering. Both ROOM branches keep only lines
            // after M_EnterDate, and they are tested before the plain private and system filters.
            if (string.IsNullOrEmpty(nickname))
            {
                if (chatInfoType == ChatInfoType.ROOM && allHolder)
                {
                    chatInfoList = manager.FillDataWithAllByTime(m_ChatInfoTypeSettings, DataShortcut.M_ChatNewDialogData.M_EnterDate, voiceHolder);
                }
                else if (chatInfoType == ChatInfoType.ROOM && privateHolder && systemHolder)
                {
                    chatInfoList = manager.FillDataWithAllByTime(chatInfoType, DataShortcut.M_ChatNewDialogData.M_EnterDate, voiceHolder);
                }
                else if (privateHolder)
                {
                    chatInfoList = manager.FillDataWithAll(chatInfoType, voiceHolder);
                }
                else if (systemHolder)
                {
                    chatInfoList = manager.FillDataWithSystem(chatInfoType, voiceHolder);
                }
                else
                {
                    chatInfoList = manager.FillData(chatInfoType, voiceHolder);
                }
            }
            else if (privateHolder)
            {
                chatInfoList = manager.FillDataWithAll(chatInfoType, nickname, voiceHolder);
            }
            else if (systemHolder)
            {
                chatInfoList = manager.FillDataWithSystem(chatInfoType, nickname, voiceHolder);
            }
            else
            {
                chatInfoList = manager.FillData(chatInfoType, nickname, voiceHolder);
            }
            hasChange = true;
            viewCreated = 1;
        }
        // With an empty list the view is not notified but the state still moves to 2.
        if (viewCreated == 1 && enabled && gameObject.activeInHierarchy)
        {
            if (chatInfoList.Count > 0)
            {
                OnDataChange();
            }
            viewCreated = 2;
        }
    }

    void OnDataChange()
    {
        if (enabled && gameObject.activeInHierarchy && DataChanged != null)
        {
            DataChanged();
        }
    }

    /// <summary>
    /// Lines that arrive while the view is disabled or inactive are dropped. OnDisable clears
    /// everything, and OnEnable rebuilds from the store.
    /// </summary>
    void HandleChatInfoEnqueued(ChatInfo chatInfo)
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        // SYSTEM lines pass when systemHolder is set, and PRIVATE, COUPLE and GS lines pass when
        // privateHolder is set. Any other line must match the channel type, and the nickname too
        // when one is set.
        if (!systemHolder || chatInfo.chatInfoType != ChatInfoType.SYSTEM)
        {
            if (!privateHolder || (chatInfo.chatInfoType != ChatInfoType.PRIVATE && chatInfo.chatInfoType != ChatInfoType.COUPLE && chatInfo.chatInfoType != ChatInfoType.GS))
            {
                if (chatInfo.chatInfoType != chatInfoType)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(nickname) && chatInfo.nickname != nickname)
                {
                    return;
                }
            }
        }
        // These later checks apply to every line, including SYSTEM and private lines that skipped
        // the channel test.
        if (!voiceHolder && chatInfo.recordID > 0)
        {
            return;
        }
        if (chatInfoType == ChatInfoType.ROOM && allHolder && !m_ChatInfoTypeSettings.Contains(chatInfo.chatInfoType))
        {
            return;
        }
        // Zero means no throttling, so the line is shown at once; otherwise it waits in cachedList
        // for Update.
        if (ChatManager.speaker_limit_queue == 0)
        {
            chatInfoList.Add(chatInfo.id);
            UpdateChatInfo(chatInfo);
        }
        else
        {
            cachedList.Add(chatInfo.id);
            // When the player's own sent line is the only one waiting, times is reset so the next
            // Update tick can show it rather than waiting a full interval.
            if (chatInfo.send && cachedList.Count == 1)
            {
                times = 0f;
            }
        }
    }

    void HandleUserInfoUpdated(ChatUserInfo chatUserInfo)
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        string key = FormatKey(chatUserInfo.nickname, chatUserInfo.gsCode);
        if (chatUserInfoList.Contains(key))
        {
            OnDataChange();
        }
    }

    /// <summary>
    /// Called for every deletion, whatever the view's state; the view is redrawn only when a shown
    /// ID goes.
    /// </summary>
    void HandleChatInfoDeleted(int chatID)
    {
        if (cachedList.Contains(chatID))
        {
            cachedList.Remove(chatID);
        }
        if (chatInfoList.Contains(chatID))
        {
            chatInfoList.Remove(chatID);
            hasChange = true;
            OnDataChange();
        }
    }

    void HandleItemClicked(int cellIndex, int dataIndex, string message)
    {
        if (enabled && gameObject.activeInHierarchy && ChatInfoClicked != null)
        {
            ChatInfo chatInfo = DataView.GetViewDataAt(cellIndex) as ChatInfo;
            ChatInfoClicked(chatInfo, message);
        }
    }

    /// <summary>
    /// Callers add the ID to chatInfoList first, so the view notified here already contains the new
    /// line.
    /// </summary>
    void UpdateChatInfo(ChatInfo chatInfo)
    {
        hasChange = true;
        if (chatInfo.chatInfoType == ChatInfoType.SYSTEM)
        {
            OnDataChange();
        }
        else
        {
            string key = FormatKey(chatInfo.nickname, chatInfo.gsCode);
            // Lines from the local player (own nickname on own gsCode) are not tracked for
            // user-info updates.
            if ((chatInfo.nickname != DataShortcut.GetMyDatail().M_NickName || chatInfo.gsCode != Singleton<ServerManager>.instance.M_MyGSCode) && !chatUserInfoList.Contains(key))
            {
                chatUserInfoList.Add(key);
            }
            // Other lines redraw the view only when the sender's user info is already known;
            // otherwise HandleUserInfoUpdated redraws once that info arrives.
            if (chatInfo.send || Singleton<ChatUserInfoManager>.instance.ContainsKey(key))
            {
                OnDataChange();
            }
        }
    }

    /// <summary>
    /// For example, nickname "abc" with gsCode 3 gives "abc_3".
    /// </summary>
    string FormatKey(string nickname, int gsCode)
    {
        return nickname + "_" + gsCode;
    }
}

/// <summary>
/// Holds the list of checked channel types between view creation and view initialisation.
/// </summary>
public class ChatInfoViewAuthControl : BaseViewControl<ChatInfoViewAuthView>
{
    List<ChatInfoType> m_ChatRoomAuths = new List<ChatInfoType>();

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.CHATINFOVIEWAUTH_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.CHATINFOVIEWAUTH_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.CHATINFOVIEWAUTH_VIEW_CLOSE);
    }

    /// <summary>
    /// The first argument must be a List&lt;ChatInfoType&gt;; the cast throws for any other type.
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {
        m_ChatRoomAuths = (List<ChatInfoType>)objs[0];
    }

    /// <summary>
    /// Pushes the stored types into the checkboxes once the view is initialised.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.RefreshCheckBox(m_ChatRoomAuths);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ChatInfoViewAuth View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}

/// <summary>
/// One checkbox per channel type. The view announces itself through the OPEN event when it wakes
/// and raises CLOSE when destroyed.
/// </summary>
public class ChatInfoViewAuthView : BaseView
{
    [SerializeField]
    UICheckbox m_AuthRoom;
    [SerializeField]
    UICheckbox m_AuthFamily;
    [SerializeField]
    UICheckbox m_AuthCouple;
    [SerializeField]
    UICheckbox m_AuthPrivate;
    [SerializeField]
    UICheckbox m_AuthGS;
    [SerializeField]
    UICheckbox m_AuthSysteam;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATINFOVIEWAUTH_VIEW_OPEN, new object[] { this });
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATINFOVIEWAUTH_VIEW_CLOSE, new object[0]);
    }

    public void RefreshCheckBox(List<ChatInfoType> chatInfoAuths)
    {
        m_AuthRoom.isChecked = chatInfoAuths.Contains(ChatInfoType.ROOM);
        m_AuthFamily.isChecked = chatInfoAuths.Contains(ChatInfoType.FAMILY);
        m_AuthCouple.isChecked = chatInfoAuths.Contains(ChatInfoType.COUPLE);
        m_AuthPrivate.isChecked = chatInfoAuths.Contains(ChatInfoType.PRIVATE);
        m_AuthGS.isChecked = chatInfoAuths.Contains(ChatInfoType.GS);
        m_AuthSysteam.isChecked = chatInfoAuths.Contains(ChatInfoType.SYSTEM);
    }

    /// <summary>
    /// Builds the checked types in a fixed order, ROOM first and SYSTEM last, and sends them with
    /// CHATINFOVIEWAUTH_REFRESH_ROOM_AUTH. An empty list is sent when nothing is checked.
    /// </summary>
    void OnConfirmClick()
    {
        List<ChatInfoType> auths = new List<ChatInfoType>();
        if (m_AuthRoom.isChecked)
        {
            auths.Add(ChatInfoType.ROOM);
        }
        if (m_AuthFamily.isChecked)
        {
            auths.Add(ChatInfoType.FAMILY);
        }
        if (m_AuthCouple.isChecked)
        {
            auths.Add(ChatInfoType.COUPLE);
        }
        if (m_AuthPrivate.isChecked)
        {
            auths.Add(ChatInfoType.PRIVATE);
        }
        if (m_AuthGS.isChecked)
        {
            auths.Add(ChatInfoType.GS);
        }
        if (m_AuthSysteam.isChecked)
        {
            auths.Add(ChatInfoType.SYSTEM);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATINFOVIEWAUTH_REFRESH_ROOM_AUTH, new object[] { auths });
    }
}
