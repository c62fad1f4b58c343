/// <summary>
/// Controller for the user search screen. It binds the search results and the server list to its
/// view, and turns view clicks into search, add-friend and watch-player requests. Replies are
/// applied to the shared SocialSearchUserData. m_GSCode holds the server code that a search
/// targets: it starts as the player's own server in OnInitView and changes when a server is
/// confirmed in the server panel.
/// </summary>
public class SocialSearchUserControl : BaseViewControl<SocialSearchUserView>
{
    private int m_GSCode = 0;

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SOCIALSEARCHUSER_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SOCIALSEARCHUSER_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SOCIALSEARCHUSER_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SOCIALSEARCHUSER_ATTENTION_CLICK, OnAttentionClick);
        AddSingleViewEvent(GameEvent.SOCIALSEARCHUSER_WATCH_PLAYER_CLICK, OnWathcPlayerClick);
        AddSingleViewEvent(GameEvent.SOCIAL_RECOMMEND_ACK, OnRecommendAck);
        AddSingleViewEvent(GameEvent.SOCIALSEARCHUSER_SEARCH_CLICK, OnSearchClick);
        AddSingleViewEvent(GameEvent.SOCIALSEARCHUSER_REFRESH_SEARCH, RefreshSearch);
        AddSingleViewEvent(GameEvent.ADD_FRIEND_ACK, OnAddFriendAck);
        AddSingleViewEvent(GameEvent.SOCIALSEARCHUSER_SERVER_CONFIRM_CLICK, OnServerConfirmClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.InitDataView(DataShortcut.M_SocialSearchUserData.GetDataCollection(), Singleton<ServerManager>.instance.GetServerDataCollection());
            acn.RefreshServerName(Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).name);
            Singleton<ServerManager>.instance.SetMyServerInfoSelectIndex();
            SocialMessage.RECOMMEND_FRIEND_LIST_REQ();
            m_GSCode = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;
        }
        else
            Singleton<LogManager>.instance.DebugLogError("SocialSearchUser View Missing!");
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    private void OnRecommendAck(params object[] objs)
    {
        DataShortcut.M_SocialData.GetRecommendInfos();
    }

    private void OnAttentionClick(params object[] objs)
    {
        int dataIndex = (int)objs[0];
        SocialInformation socialInfo = DataShortcut.M_SocialSearchUserData.GetInfomation(dataIndex);
        // The codes differ when the entry belongs to another server. Cross-server adds go through
        // the world friend event with the blog id, while same-server adds pass only the nickname.
        bool isOtherServer = (socialInfo.M_GSCode != Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode);
        if (isOtherServer)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLD_FRIEND_ADD_CLICK, socialInfo. M_GSCode, (uint)socialInfo. M_FriendsBlogId, socialInfo. nickName);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, socialInfo.nickName);
        }
    }

    private void OnWathcPlayerClick(params object[] objs)
    {
        int dataIndex = (int)objs[0];
        SocialInformation socialInfo = DataShortcut.M_SocialSearchUserData.GetInfomation(dataIndex);
        int gsCode = socialInfo.M_GSCode;
        string nickName = socialInfo.nickName;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_WATCH_PLAYER_CLICK, nickName, gsCode);
    }

    private void OnSearchClick(params object[] objs)
    {
        string content = (string)objs[0];
        DataShortcut.M_SocialSearchUserData.ClearDataCollection();
        if (!string.IsNullOrEmpty(content))
        {
            int idValue = -1;
            // Only a string that int.TryParse accepts and that is at least 8 characters long
            // counts as an id. "12345678" is an id search, while "1234567" parses but is searched
            // as a name.
            bool isId = (int.TryParse(content, out idValue) && content.Length >= 8);
            if (isId)
            {
                // Id searches use the world search even when the selected server is the player's
                // own.
                SocialMessage.OnWorldSearchReq(1, m_GSCode, content, idValue);
            }
            else if (m_GSCode == Singleton<ServerManager>.instance.M_MyGSCode)
            {
                SocialMessage.OnSearchReq(content);
            }
            else
            {
                // A name search on another server also goes to the world search, with the id
                // argument set to 0.
                SocialMessage.OnWorldSearchReq(0, m_GSCode, content, 0);
            }
        }
        else
        {
            // Empty input reloads recommended players in place of search results and passes false
            // to the result label.
            DataShortcut.M_SocialData.GetRecommendInfos();
            acn.RefreshSearchResult(false);
        }
    }

    private void RefreshSearch(params object[] objs)
    {
        int result = (int)objs[0];
        DataShortcut.M_SocialSearchUserData.AcceptChanges();
        // A nonzero result code is an error: the result label is shown and the error text for that
        // code is prompted.
        acn.RefreshSearchResult(result != 0);
        if (0 != result)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
        }
    }

    private void OnAddFriendAck(params object[] objs)
    {
        int result = (int)objs[0];
        int memberId = (int)objs[1];
        byte isFriend = (byte)objs[2];
        // The method takes (memberId, gsCode, attention). Players added through this event are on the
        // player's own server.
        DataShortcut.M_SocialSearchUserData. UpdateInformation(memberId, Singleton<ServerManager>.instance.M_MyGSCode, isFriend);
        // UpdateInformation does not commit by itself, so the change is accepted here, as
        // RefreshSearch does after a search.
        DataShortcut.M_SocialSearchUserData.AcceptChanges();
    }

    private void OnServerConfirmClick(params object[] objs)
    {
        int selectIndex = (int)objs[0];
        ServerInfo info = Singleton<ServerManager>.instance.GetServerInfoByIndex(selectIndex);
        // Only the target server changes; existing results stay until the next search clears them.
        m_GSCode = info.GSCode;
        acn.RefreshServerName(Singleton<ServerManager>.instance.ReadServerInfoByID(info.serverID).name);
    }
}
