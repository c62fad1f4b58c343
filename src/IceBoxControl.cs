
/// <summary>
/// Runs the ice box tab of the gift rank screen for the selected member. Opening the list fills it
/// from stored data or asks the server. UserGiftBoxAck then publishes the first three item codes to
/// the home page before committing the list to the view. Clicking a gift or the reminder row
/// switches to the detail data view, clears that list and requests it. Reminder-count replies set
/// the reminder flag, and they refresh the list only when the ice box tab is selected on the user's
/// own page.
/// </summary>
public class IceBoxControl : BaseViewControl<IceBoxView>
{
    /// <summary>
    /// Max id from the last reminder-count reply, sent with the next reminder list request; -1
    /// until a reply arrives.
    /// </summary>
    private int m_Maxid = -1;

    protected override void OnInit()
    {
        
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ICEBOX_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ICEBOX_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ICEBOX_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN_ICEBOX, OpenIceBoxList);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_ICEBOX_CLICK, IceBoxItemClick);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_ICEBOXREMIND_CLICK, IceBoxRemindClick);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_GIFT_USERGIFTBOXACK, UserGiftBoxAck);
        AddCustomerEvent(GameEvent.FRIENDSGIFTRANK_GIFT_GETREMINDCOUNTACK, GiftRemindAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
        
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.SetRankListDataCollection(DataShortcut.M_FriendsGiftRankData.GetFriendsGiftRankCollection());
            SetActive(true);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("IceBox View Missing!");
        }
    }

    protected override void OnUpdate()
    {
        
    }

    public override void Reset()
    {
        
    }

    private void OpenIceBoxList(params object[] objs)
    {
        FriendsGiftRankData fData = DataShortcut.M_FriendsGiftRankData;
        fData.SetRankType(GiftRankListType.IceBox);
        // The server is asked only when no ice box entries are stored for the member; otherwise
        // the stored ones are shown by calling the ack handler directly.
        if (fData.GetDataInformationCount(GiftRankListType.IceBox, DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId()) == 0)
        {
            FriendsBlogMsg.userGiftBoxListReq(DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId());
        }
        else
        {
            UserGiftBoxAck();
        }       
    }

    private void UserGiftBoxAck(params object[] objs)
    {
        /////////////////////  for home page top three  //////////////////////
        var top3List = DataShortcut.M_FriendsGiftRankData.GetDataInformationsRange(
                        GiftRankListType.IceBox, 0, 3, DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId());
        FriendsBlogHomePageUserDetail data = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage();
        // Takes the item codes of at most the first three entries, so with two stored gifts the
        // array holds two codes.
        string[] items = new string[top3List.Count];
        for (int i = 0; i < top3List.Count; i++)
        {
            items[i] = top3List[i].M_ItemCode;
        }
        int type = 0;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_GIFTINFO_CHANGE, type, GiftRankListType.IceBox, items);
        DataShortcut.M_FriendsGiftRankData.AddToDataCollection(DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId(), GiftRankListType.IceBox);
        // The collection is updated and the view reset before the commit, so the redraw sees the
        // member's current list.
        acn.ResetView();
        DataShortcut.M_FriendsGiftRankData.AcceptChanges();
    }

    void IceBoxItemClick(params object[] objs)
    {
        int index = (int)objs[0];
        int id;
        string title;
        int num;
        // Looks up the gift id, title and count for the clicked row; the title suffix is "X" plus
        // the count, for example X5.
        DataShortcut.M_FriendsGiftRankData.GetIceBoxInfoByIndex(index, out id, out title, out num);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_SET_DATAVIEW_ACTIVE, true);
        acn.SetTitle(title, "X" + num);
        // Clears the single-gift data for this gift and member before the request, so old entries
        // do not mix with the reply.
        DataShortcut.M_IceBoxSingleData.Reset();
        DataShortcut.M_IceBoxSingleData.ClearDataInformation(id, DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId());
        FriendsBlogMsg.UserSingleGiftDetailReq(DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId(), id, 0, 0);
    }

    private void IceBoxRemindClick(params object[] objs)
    {
        string title = UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_RANKLIST_RECEIVEINFO];
        // Opening the reminder list clears the reminder flag and count.
        DataShortcut.M_FriendsGiftRankData.SetIsRemind(false, 0);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_SET_DATAVIEW_ACTIVE, true);
        acn.SetTitle(title);
        DataShortcut.M_IceBoxSingleData.Reset();
        DataShortcut.M_IceBoxSingleData.ClearDataInformation(BoxGiftListType.GiftRemind, DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId());                      // regist data
        // The request uses the user's own member id rather than the selected member's, together
        // with m_Maxid from the last reminder-count reply.
        FriendsBlogMsg.giftMessageListReq(m_Maxid, DataShortcut.M_FriendsBlogData.GetMyMemberID());                                             // msg  
    }

    private void GiftRemindAck(params object[] objs)
    {
        int count = (int)objs[0];
        m_Maxid = (int)objs[1];
        // A count of 0 leaves the reminder flag untouched but still updates m_Maxid.
        if (count > 0)
        {
            // The list is redrawn only when the ice box tab is selected and the selected member is
            // the user; otherwise only the flag is stored.
            if (DataShortcut.M_FriendsGiftRankData.M_SelectType == GiftRankListType.IceBox && DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId())
            {
                DataShortcut.M_FriendsGiftRankData.SetIsRemind(true, count);
                DataShortcut.M_FriendsGiftRankData.AddToDataCollection(DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId(), GiftRankListType.IceBox);
                acn.ResetView();
                DataShortcut.M_FriendsGiftRankData.AcceptChanges();
            }
            else
            {
                DataShortcut.M_FriendsGiftRankData.SetIsRemind(true, count);
            }
        }
    }

}
