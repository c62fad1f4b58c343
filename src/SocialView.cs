/*
 * Builds the social screen, which turns every widget input into a game event carrying the data it
 * needs. That data is the tab as an int, the search or chat text, the voice press state, the
 * setting flags, or a list data index. The widgets are subscribed while the screen is enabled and
 * released on disable. The controller answers SOCIAL_VIEW_OPEN by handing in the three list
 * collections and the resource handlers. It then drives the display through the public methods.
 * Tabs are never switched locally: a tab click raises an event, and RefreshDataView shows the list
 * the answer names.
 */
using System;
using UnityEngine;

/// <summary>
/// The social screen: tabs for the message list, the friends of this server and the friends of
/// other servers; the chosen player's header and chat with an input, emojis and voice; search and
/// the social settings. It raises SOCIAL_VIEW_OPEN with itself when enabled and the click events
/// that SocialControl answers.
/// </summary>
public class SocialView : BaseView
{
    [SerializeField]
    private UIEventListener m_BtnClose;
    [SerializeField]
    private UIEventListener m_BtnMessageTab;
    [SerializeField]
    private UIEventListener m_BtnFriendsTab;
    [SerializeField]
    private UIEventListener m_BtnGSTab;
    [SerializeField]
    private UIDataView m_MsgDataView;
    [SerializeField]
    private UIExtendDataView m_FriendsDataView;
    [SerializeField]
    private UIExtendDataView m_GSDataView;
    [SerializeField]
    private UIInput m_InputSearch;
    [SerializeField]
    private UIEventListener m_BtnSearch;
    [SerializeField]
    private GameObject m_SearchNoResult;
    [SerializeField]
    private GameObject m_MsgNoResult;
    [SerializeField]
    private GameObject m_Welcome;
    [SerializeField]
    private GameObject m_ChatPanel;
    [SerializeField]
    private GameObject m_ReturnToTop;
    [SerializeField]
    private ChatInfoView m_ChatInfoView;
    [SerializeField]
    private UIInput m_InputChat;
    [SerializeField]
    private UIEventListener m_BtnSend;
    [SerializeField]
    private UIEventListener m_BtnVoice;
    [SerializeField]
    private Popup m_ExpressionPopup;
    [SerializeField]
    private UIPhoto m_SelectHead;
    [SerializeField]
    private UISprite m_SelectHeadFrame;
    [SerializeField]
    private UILabel m_LblSelectNickname;
    [SerializeField]
    private UILabel m_LblOfflineTime;
    [SerializeField]
    private UILabel m_LblServerName;
    [SerializeField]
    private UILabel m_LblRoomID;
    [SerializeField]
    private GameObject m_ChaseRoom;
    [SerializeField]
    private UICheckbox[] m_SettingChecks;
    [SerializeField]
    private UIEventListener m_BtnSetting;

    /// <summary>
    /// Tab last shown by RefreshDataView; it starts on the message tab.
    /// </summary>
    private SocialChatType m_ChatType = SocialChatType.Message;
    /// <summary>
    /// These map a data index to the row's resource kind for the friends list and the other-server
    /// list. While they are null, every row click is treated as a player row.
    /// </summary>
    private Func<int, int> m_ResourceHandler;
    private Func<int, int> m_GSResourceHandler;

    private void OnEnable()
    {
        m_BtnClose.onClick += OnCloseClick;
        m_BtnMessageTab.onClick += OnMessageTabClick;
        m_BtnFriendsTab.onClick += OnFriendsTabClick;
        m_BtnGSTab.onClick += OnGSTabClick;
        m_BtnSearch.onClick += OnSearchClick;
        m_BtnSend.onClick += OnSendClick;
        // Voice uses onPress, so both pressing and releasing raise SOCIAL_VOICE_PRESS with the new
        // state.
        m_BtnVoice.onPress += OnVoicePress;
        m_BtnSetting.onClick += OnSettingClick;
        m_MsgDataView.ItemClicked += OnMsgItemClick;
        m_FriendsDataView.ItemClicked += OnFriendsItemClick;
        m_GSDataView.ItemClicked += OnGSItemClick;
        m_ChatInfoView.ChatInfoClicked += OnChatInfoClick;
        Trigger(GameEvent.SOCIAL_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        m_BtnClose.onClick -= OnCloseClick;
        m_BtnMessageTab.onClick -= OnMessageTabClick;
        m_BtnFriendsTab.onClick -= OnFriendsTabClick;
        m_BtnGSTab.onClick -= OnGSTabClick;
        m_BtnSearch.onClick -= OnSearchClick;
        m_BtnSend.onClick -= OnSendClick;
        m_BtnVoice.onPress -= OnVoicePress;
        m_BtnSetting.onClick -= OnSettingClick;
        m_MsgDataView.ItemClicked -= OnMsgItemClick;
        m_FriendsDataView.ItemClicked -= OnFriendsItemClick;
        m_GSDataView.ItemClicked -= OnGSItemClick;
        m_ChatInfoView.ChatInfoClicked -= OnChatInfoClick;
        // Raised after every handler is removed, so no widget event can follow the close.
        Trigger(GameEvent.SOCIAL_VIEW_CLOSE);
    }

    private static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    #region called by SocialControl
    /// <summary>
    /// Only assigns the collections; the lists show them once the controller refreshes or resets
    /// the views.
    /// </summary>
    public void InitDataView(SocialDataCollection msgData, SocialDataCollection friendsData, SocialDataCollection gsData)
    {
        m_MsgDataView.DataCollection = msgData;
        m_FriendsDataView.DataCollection = friendsData;
        m_GSDataView.DataCollection = gsData;
    }

    /// <summary>
    /// The same handler routes clicks here and is handed to the list view, so the row kind used for
    /// display and the one used for clicks always agree.
    /// </summary>
    public void OnResourceHandler(Func<int, int> handler)
    {
        m_ResourceHandler = handler;
        m_FriendsDataView.OnResourceHandler = handler;
    }

    public void OnGSResHandler(Func<int, int> handler)
    {
        m_GSResourceHandler = handler;
        m_GSDataView.OnResourceHandler = handler;
    }

    /// <summary> Opens the tab, as the screen was asked to open on it. </summary>
    public void InitFristState(SocialChatType chatType)
    {
        // Goes through the same event as a tab click, so the first tab is handled exactly like a
        // user's choice.
        Trigger(GameEvent.SOCIAL_CHAT_TYPE_CLICK, (int)chatType);
    }

    public void RefreshDataView(SocialChatType chatType)
    {
        m_ChatType = chatType;
        // Exactly one list is active for each of the three tabs; any other value hides all three.
        m_MsgDataView.gameObject.SetActive(chatType == SocialChatType.Message);
        m_FriendsDataView.gameObject.SetActive(chatType == SocialChatType.Friends);
        m_GSDataView.gameObject.SetActive(chatType == SocialChatType.GS);
    }

    /// <summary> The chat with the chosen player, or the welcome page when there is none. </summary>
    public void RefreshChatView(bool hasChat)
    {
        m_ChatPanel.SetActive(hasChat);
        m_Welcome.SetActive(!hasChat);
    }

    public void RefreshChatDataView()
    {
        // Rebuilds the chat list from its current collection, for example after a different player
        // is chosen.
        m_ChatInfoView.DataView.ViewReset();
    }

    public void ChangeChatState(ChatInfoType chatInfoType, string nickname)
    {
        m_ChatInfoView.ChangeChatState(chatInfoType, nickname);
    }

    public void RefreshMsgResult(bool noResult)
    {
        m_MsgNoResult.SetActive(noResult);
    }

    public void RefreshSearchResult(bool noResult)
    {
        m_SearchNoResult.SetActive(noResult);
    }

    public void SetReturnToTopObj(bool active)
    {
        m_ReturnToTop.SetActive(active);
    }

    public void RefreshSelectPlayer(string nickname, string head, int headFrame, ChaseRoomType chaseRoomType, string offlineTime, Color offlineColor, string serverName, bool isOnline, string roomID)
    {
        m_LblSelectNickname.text = nickname;
        m_SelectHead.textureName = head;
        // The frame sprite is named by the number itself; for example, frame 3 uses sprite "3".
        m_SelectHeadFrame.spriteName = headFrame.ToString();
        m_LblOfflineTime.text = offlineTime;
        m_LblOfflineTime.color = offlineColor;
        m_LblServerName.text = serverName;
        m_LblRoomID.text = roomID;
        // The chase room marker needs both conditions, so an offline player with a room type keeps
        // it hidden.
        m_ChaseRoom.SetActive(isOnline && chaseRoomType != ChaseRoomType.None);
    }

    /// <summary> Shows the six social settings (bit 0 first). </summary>
    public void RefreshSettingAuth(bool[] auths)
    {
        // The loop stops at the shorter array. Extra flags are ignored, and extra checkboxes keep
        // their current state.
        for (int i = 0; i < m_SettingChecks.Length && i < auths.Length; i++)
        {
            m_SettingChecks[i].isChecked = auths[i];
        }
    }

    /// <summary> Opens the chat detail menu of a player. </summary>
    public void OnDetailsPopup(ChatDetailType chatDetailType, int userIndex, string nickname, int gsCode)
    {
        // Arguments go out in this order: the detail type as an int, then the user index, nickname
        // and GS code.
        Trigger(GameEvent.CHATDETAILNEW_VIEW_CREATE, (int)chatDetailType, userIndex, nickname, gsCode);
    }

    public void ClearInputContent()
    {
        m_InputChat.text = string.Empty;
    }

    public void InputHasChange(string text)
    {
        m_InputChat.text = text;
    }

    public bool IsPopupExpression(Popup popup)
    {
        return popup == m_ExpressionPopup;
    }

    /// <summary> An emoji mixed into the text is written into the input as "/shortcut". </summary>
    public void OnEmojiSelect(string text, string shortcut)
    {
        // For example, input text "hi" with shortcut "smile" becomes "hi/smile"; the previous
        // input is replaced by what the caller passes.
        m_InputChat.text = text + "/" + shortcut;
    }

    /// <summary> Adding an emoji pack goes to the dress-up screen; the emoji popup closes. </summary>
    public void OpenDressUpView(Popup popup)
    {
        popup.gameObject.SetActive(false);
    }

    public void OpenSendFlower()
    {
        // Here the send-flower and player-info openers only close the emoji popup; no other screen
        // is opened from this view.
        m_ExpressionPopup.gameObject.SetActive(false);
    }

    public void OpenPlayerInfoView()
    {
        m_ExpressionPopup.gameObject.SetActive(false);
    }
    #endregion

    #region widgets
    private void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

    private void OnMessageTabClick(GameObject go)
    {
        Trigger(GameEvent.SOCIAL_CHAT_TYPE_CLICK, (int)SocialChatType.Message);
    }

    private void OnFriendsTabClick(GameObject go)
    {
        Trigger(GameEvent.SOCIAL_CHAT_TYPE_CLICK, (int)SocialChatType.Friends);
    }

    private void OnGSTabClick(GameObject go)
    {
        Trigger(GameEvent.SOCIAL_CHAT_TYPE_CLICK, (int)SocialChatType.GS);
    }

    private void OnSearchClick(GameObject go)
    {
        Trigger(GameEvent.SOCIAL_FRIENDS_SEARCH_CLICK, m_InputSearch.text);
    }

    private void OnSendClick(GameObject go)
    {
        Trigger(GameEvent.SOCIAL_CHAT_SEND_CLICK, m_InputChat.text);
    }

    private void OnVoicePress(GameObject go, bool pressed)
    {
        Trigger(GameEvent.SOCIAL_VOICE_PRESS, pressed);
    }

    private void OnSettingClick(GameObject go)
    {
        // The array's length follows the checkboxes, and each flag sits at its checkbox's index,
        // which RefreshSettingAuth reads back the same way.
        bool[] settings = new bool[m_SettingChecks.Length];
        for (int i = 0; i < settings.Length; i++)
        {
            settings[i] = m_SettingChecks[i].isChecked;
        }
        Trigger(GameEvent.SOCIAL_SETTING_CLICK, settings);
    }

    private void OnMsgItemClick(int cellIndex, int dataIndex, string message)
    {
        // The message list has no title rows, so every click opens a chat.
        Trigger(GameEvent.SOCIAL_FRIENDS_CHAT_CLICK, dataIndex);
    }

    /// <summary> A title row (resource 0) opens or closes its group; a player row opens the chat. </summary>
    private void OnFriendsItemClick(int cellIndex, int dataIndex, string message)
    {
        OnListItemClick(m_ResourceHandler, dataIndex);
    }

    private void OnGSItemClick(int cellIndex, int dataIndex, string message)
    {
        OnListItemClick(m_GSResourceHandler, dataIndex);
    }

    private void OnListItemClick(Func<int, int> resourceHandler, int dataIndex)
    {
        // Resource 0 marks a title row. For example, a handler returning 0 for index 4 turns a
        // click on data index 4 into a title click, while any other value, or a missing handler,
        // opens the chat.
        if (resourceHandler != null && resourceHandler(dataIndex) == 0)
        {
            Trigger(GameEvent.SOCIAL_FRIENDS_TITLE_CLICK, dataIndex);
        }
        else
        {
            Trigger(GameEvent.SOCIAL_FRIENDS_CHAT_CLICK, dataIndex);
        }
    }

    private void OnChatInfoClick(ChatInfo chatInfo, string objName)
    {
        // The clicked object's name goes with the chat item, so the controller can tell which part
        // of the item was touched.
        Trigger(GameEvent.SOCIAL_CHAT_ITEM_CLICK, chatInfo, objName);
    }
    #endregion
}
