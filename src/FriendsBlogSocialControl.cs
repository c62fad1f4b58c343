/*
 * Drives the social lists shown on a friends blog homepage: recent visitors, followed users, fans
 * and common follows of the selected member. FriendsBlogSocialControl reacts to view events,
 * usually asks FriendsBlogMsg for a list, then raises FRIENDSBLOGUSER_GETUSER for the cached
 * member ids of the first page; the matching ack rebuilds the display collection from that cache.
 * FriendsBlogSocialData keeps per-member, per-type FriendsBlogSocialListInfo entries plus the
 * current tab in m_SocialType, which the requests, acks and relation updates all read.
 * FriendsBlogFriendDataCollection is the row list the view binds to, and FriendsBlogFriendInfo
 * holds one row's relation, check flag, red point and button states.
 */
using System;
using System.Collections.Generic;

public class FriendsBlogSocialControl : PagingViewControl<FriendsBlogSocialView>
{
    /// <summary>
    /// Member whose lists are shown, recorded at the end of OnInitView; Reset clears that member's
    /// cached lists, and the Fans server task requests pages for it.
    /// </summary>
    private long m_MemberId;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        // system
        this.AddCreateViewEvent(GameEvent.FRIENDSBLOGSOCIAL_VIEW_CREATE);
        this.AddOpenViewEvent(GameEvent.FRIENDSBLOGSOCIAL_VIEW_OPEN);
        this.AddCloseViewEvent(GameEvent.FRIENDSBLOGSOCIAL_VIEW_CLOSE);

        // OnOperClick casts objs[0] to long, so whoever raises this event must pass a boxed long
        // member id.
        this.AddCustomerEvent(GameEvent.FRIENDSBLOGSOCIAL_OPER_CLICK, this.OnOperClick);
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGSOCIAL_SOCIAL_TYPE_CLICK, this.OnSocialTypeClick);
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGSOCIAL_OPER_ATTENTION_CLICK, this.OnOperAttentionClick);
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGSOCIAL_DEL_RECENTLY_VISIT_CLICK, this.OnDelRecentlyVisitClick);
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGSOCIAL_SWTCH_USER_CLICK, this.OnSwitchUserClick);
        // OnGetUserAck ignores acks whose owner argument is not this control or whose type is not
        // the current tab.
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, this.OnGetUserAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
       
    }

    protected override void OnInitView(params object[] objs)
    {
        // acn is the bound view; without it nothing is initialised and only an error is logged.
        if (this.acn != null)
        {
            // Clearing and resetting the view first drops rows left from the previous member
            // before the new collection is bound.
            this.acn.ClearView();
            this.acn.ResetView();
            FriendsBlogHomePageData homepage = DataShortcut.M_FriendsBlogHomePageData;
            BlogUser user = DataShortcut.M_FriendsBlogUserData.GetInformation(homepage.GetSelectMemberId());
            // The common-attention tab is shown only when the selected member is not the local
            // user.
            this.acn.InitWidget(user.NickName, !homepage.IsSelfSelectMemberId());
            FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;
            // UpdateCurrentId runs before Init and AddTasksEventById, so the data side already has
            // the new member id when the collection and the paging tasks for that id are set up.
            socialData.UpdateCurrentId(homepage.GetSelectMemberId());
            this.acn.Init(socialData.GetSocialDataCollection());
            this.AddTasksEventById(homepage.GetSelectMemberId());
            this.acn.SetObj(FriendsBlogSocialType.RecentlyVisit);
            // The view's OnRecentlyUserCheck raises FRIENDSBLOGSOCIAL_SOCIAL_TYPE_CLICK for
            // RecentlyVisit when it receives true, which is what loads the first list.
            this.acn.OnRecentlyVisitCheck();
            // Stored last; Reset relies on it to know whose cached lists to clear.
            m_MemberId = homepage.GetSelectMemberId();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogSocial View Missing!");
        }
    }
    protected override void OnUpdate()
    {
    }
    /// <summary>
    /// Drops the selected row, clears the cached lists of m_MemberId (ClearDataByMemberID keeps
    /// Attention and anything of the local user), zeroes the fans red point and raises
    /// FRIENDSBLOGHOMEPAGE_FANSREDPOINT so listeners can refresh it.
    /// </summary>
    public override void Reset()
    {
        DataShortcut.M_FriendsBlogSocialData.ClearSocialSelectIndex();
        DataShortcut.M_FriendsBlogSocialData.ClearDataByMemberID(m_MemberId);
        DataShortcut.M_FriendsBlogHomePageData.SetFansRed(0, 0);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_FANSREDPOINT);
    }
    /// <summary>
    /// Sends a follow operation for the member in objs[0], passing whether that member is in the
    /// local user's Attention cache with a relation other than None; a member missing from the
    /// cache counts as not followed.
    /// </summary>
    private void OnOperClick(params object[] objs)
    {
        long memberId = (long)objs[0];
        bool isAttention = DataShortcut.M_FriendsBlogSocialData.HasInMyAttention(memberId);
        FriendsBlogMsg.OnOperAttentionReq(memberId, isAttention);
    }
    /// <summary>
    /// Switches tabs: the visible collection is emptied first, so old rows vanish while the request
    /// is pending, and the new type is stored in both the data and the view before any request is
    /// sent.
    /// </summary>
    private void OnSocialTypeClick(params object[] objs)
    {
        // The payload is unboxed as int and then cast to the enum; the view raises it with a
        // FriendsBlogSocialType value.
        FriendsBlogSocialType socialType = (FriendsBlogSocialType)(int)objs[0];
        DataShortcut.M_FriendsBlogSocialData.ClearDataCollection();

        FriendsBlogHomePageData homepageData = DataShortcut.M_FriendsBlogHomePageData;
        FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;
        socialData.SetSocialType(socialType);
        this.acn.SetObj(socialType);
        switch (socialType)
        {
            case FriendsBlogSocialType.RecentlyVisit:
                // Each success callback passes the first page, index 0 and m_CPer rows to
                // OnUserGet, which requests user details only for ids already in the cache.
                FriendsBlogMsg.OnLastVisitListReq(homepageData.GetSelectMemberId(), delegate(bool success)
                {
                    if (success)
                    {
                        OnUserGet(m_InitPage, 0, m_CPer, socialType);
                    }

                });
                break;
            case FriendsBlogSocialType.Attention:
                // On the local user's own homepage a non-empty Attention cache is reused without a
                // request; otherwise, including an empty own list, the list is fetched.
                if (homepageData.IsSelfSelectMemberId() && socialData.HasAttentionUser())
                {
                    OnUserGet(m_InitPage, 0, m_CPer, socialType);
                }
                else
                {
                    FriendsBlogMsg.OnAttentionListPageReq(homepageData.GetSelectMemberId(), delegate(bool success)
                    {
                        if (success)
                        {
                            OnUserGet(m_InitPage, 0, m_CPer, socialType);
                        }
                    });
                }
                break;
            case FriendsBlogSocialType.Fans:
                // Fans are fetched with a cursor: GetPosStart gives the id of the last cached fan,
                // or 0 when no fans are cached.
                FriendsBlogMsg.OnFansListReq(homepageData.GetSelectMemberId(), this.m_InitPage, socialData.GetPosStart(), delegate(bool _success, int count)
                {
                    if (_success)
                    {
                        OnUserGet(m_InitPage, 0, m_CPer, socialType);
                    }
                });
                break;

            case FriendsBlogSocialType.CommonAttention:
                FriendsBlogMsg.OnCommonAttentionReq(homepageData.GetSelectMemberId(), delegate(bool success)
                {
                    if (success)
                    {
                        OnUserGet(m_InitPage, 0, m_CPer, socialType);
                    }

                });
                break;
        }

    }

    /// <summary>
    /// Collects the member ids of cached entries of type starting at index for count entries, and
    /// raises FRIENDSBLOGUSER_GETUSER with them, this control as owner and the current tab; nothing
    /// is raised when the range is empty.
    /// </summary>
    private void OnUserGet(int page, int index, int count, FriendsBlogSocialType type)
    {
        FriendsBlogHomePageData homepageData = DataShortcut.M_FriendsBlogHomePageData;
        FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;

        List<FriendsBlogSocialListInfo> list = socialData.GetDataInformationsRange(type, index, count);

        List<long> indexs = new List<long>();
        foreach (FriendsBlogSocialListInfo spInfo in list)
        {
            indexs.Add(spInfo.GetMemberId());
        }
        if (indexs.Count > 0)
        {
            // The current tab from the data is sent rather than type, and OnGetUserAck compares
            // the returned value against the current tab again.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER, indexs, this, DataShortcut.M_FriendsBlogSocialData.GetSocialType());
        }
    }
    /// <summary>
    /// dataIndex from the view is mapped to a member id through the displayed collection; an index
    /// at or past its end yields member id 0.
    /// </summary>
    private void OnOperAttentionClick(params object[] objs)
    {
        int index = (int)objs[0];
        long memberId = DataShortcut.M_FriendsBlogSocialData.GetMemberIdByIndex(index);

        // The long is boxed into the params array, which matches the cast OnOperClick performs.
        this.OnOperClick(memberId);
    }
    private void OnDelRecentlyVisitClick(params object[] objs)
    {
        int index = (int)objs[0];
        long memberId = DataShortcut.M_FriendsBlogSocialData.GetMemberIdByIndex(index);

        // Only the request is sent here; neither the cache nor the collection is changed by this
        // method.
        FriendsBlogMsg.OnDelVisitRecordReq(memberId);
    }
    private void OnSwitchUserClick(params object[] objs)
    {
        int index = (int)objs[0];
        long memberId = DataShortcut.M_FriendsBlogSocialData.GetMemberIdByIndex(index);

        // Opens the homepage view for the clicked member.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, memberId);
    }
    /// <summary>
    /// Rebuilds the displayed rows when user details arrive: objs[1] must be this control and
    /// objs[2] the current tab, so acks for other requesters or for a tab already left are dropped.
    /// </summary>
    private void OnGetUserAck(params object[] objs)
    {
        if (objs[1] != this)
        {
            return;
        }
        if ((int)objs[2] != (int)DataShortcut.M_FriendsBlogSocialData.GetSocialType())
        {
            return;
        }
        // Only entries whose info reports M_HaveUser are added, so a row appears once its info has
        // that flag.
        DataShortcut.M_FriendsBlogSocialData.RefreshDataCollection();
    }
    protected override Dictionary<object, SPagingTask> GetSTasks(object id)
    {
        return DataShortcut.M_FriendsBlogSocialData.GetSTaskDic(id);
    }

    protected override Dictionary<object, CPagingTask> GetCTasks(object id)
    {
        return DataShortcut.M_FriendsBlogSocialData.GetCTaskDic(id);
    }
    /// <summary>
    /// Every tab gets a client task that pages through cached entries; only Fans also gets a server
    /// task that loads further pages from the server.
    /// </summary>
    public override void AddAllTask()
    {
        AddTask(FriendsBlogSocialType.RecentlyVisit);
        AddTask(FriendsBlogSocialType.Attention);
        AddTask(FriendsBlogSocialType.Fans);
        AddTask(FriendsBlogSocialType.CommonAttention);

        FriendsBlogHomePageData homepageData = DataShortcut.M_FriendsBlogHomePageData;
        FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;
        // The server task requests the given page for m_MemberId with the GetPosStart cursor and
        // reports to CheckAfterSever whether it succeeded and whether any fans came back; the
        // second delegate gives the cached fans count.
        AddSTask(FriendsBlogSocialType.Fans, delegate(int page)
            {
                FriendsBlogMsg.OnFansListReq(this.m_MemberId, page, socialData.GetPosStart(), delegate(bool success, int count)
                    {
                        CheckAfterSever(FriendsBlogSocialType.Fans, success, count > 0);
                    });
            }, delegate
                {
                    return socialData.GetDataInformationCount(FriendsBlogSocialType.Fans);
                }, 0);
    }

    private void AddTask(FriendsBlogSocialType type)
    {
        // type is a parameter, so each closure keeps its own tab; the task fetches user details
        // for the requested slice and reports the cached count for that tab.
        AddCTask(type, delegate(int page, int index, int count)
        {
            OnUserGet(page, index, count, type);
        }, delegate
        {
            return DataShortcut.M_FriendsBlogSocialData.GetDataInformationCount(type);
        });
    }
}


/// <summary>
/// Wraps the FriendsBlogFriendInfo of one cached entry and forwards each call to it.
/// </summary>
public class FriendsBlogSocialListInfo
{
    private FriendsBlogFriendInfo m_Info = new FriendsBlogFriendInfo();
    public void AddAttentionInfo(long memberIndex, FriendsBlogSocialType type, FriendsBlogRelation relation, int visitTime, int id)
    {
        m_Info.SetInfo(memberIndex, type, relation, visitTime, id);
    }
    public void SetRedPoint(bool red)
    {
        m_Info.SetRed(red);
    }
    public FriendsBlogFriendInfo GetInfo()
    {
        return m_Info;
    }
    /// <summary>
    /// Toggles the wrapped check flag.
    /// </summary>
    public void UpdateAttentionCheck(long userIndex)
    {
        m_Info.UpdateCheck();
    }
    public void ResetAttentionSelect()
    {
        m_Info.SetCheck(false);
    }
    /// <summary>
    /// True when the relation is anything but None.
    /// </summary>
    public bool HasAttentionUser()
    {
        return !m_Info.NoAttention;
    }
    public FriendsBlogRelation GetRelation()
    {
        return m_Info.M_Relation;
    }
    public string GetRelationSprite(long memberId)
    {
        return m_Info.M_SpriteRelation;
    }
    public void UpdateRelation(long memberId, FriendsBlogRelation relation, FriendsBlogSocialType type)
    {
        m_Info.SetRelation(memberId, relation, type);
    }
    public long GetMemberId()
    {
        return m_Info.M_MemberId;
    }
}

/// <summary>
/// Per-member, per-type cache of social entries kept through FriendsBlogPerBaseData, plus the
/// collection the view shows and the current tab.
/// </summary>
public class FriendsBlogSocialData : FriendsBlogPerBaseData<FriendsBlogSocialListInfo>
{
    /// <summary>
    /// Rows the view shows, rebuilt from the cache by the Refresh methods and edited by the
    /// relation and removal methods.
    /// </summary>
    private FriendsBlogFriendDataCollection m_SocialDataCollection = new FriendsBlogFriendDataCollection();

    /// <summary>
    /// Count marks that no tab is selected yet; it is also the end bound of the loop in
    /// ClearDataByMemberID.
    /// </summary>
    private FriendsBlogSocialType m_SocialType = FriendsBlogSocialType.Count;

    /// <summary>
    /// Adds an entry under selectMember for the given type, or, when one for memberIndex already
    /// exists, only updates its relation, leaving visit time, id and red point unchanged.
    /// </summary>
    public void AddInfo(long selectMember, FriendsBlogSocialType type, long memberIndex, FriendsBlogRelation relation, int visitTime = 0,
        int id = 0)
    {
        FriendsBlogSocialListInfo info = GetDataInformationByObj(type, memberIndex, selectMember);
        if (info == null)
        {
            FriendsBlogSocialListInfo attention = new FriendsBlogSocialListInfo();
            attention.AddAttentionInfo(memberIndex, type, relation, visitTime, id);
            // Red is set only on the local user's own homepage with the fans red flag on and a
            // nonzero FansRedId below the entry id: with FansRedId 120, id 125 is red while 118 or
            // 120 is not.
            attention.SetRedPoint(DataShortcut.M_FriendsBlogData.GetMyMemberID() == DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId() &&
                DataShortcut.M_FriendsBlogHomePageData.HasFansRed() && DataShortcut.M_FriendsBlogHomePageData.FansRedId() < id && DataShortcut.M_FriendsBlogHomePageData.FansRedId() != 0);
            AddDataInformation(type, attention, memberIndex, selectMember);
        }
        else
        {
            info.UpdateRelation(memberIndex, relation, type);
        }
    }
    /// <summary>
    /// Clears each type from RecentlyVisit up to, not including, Count except Attention, and clears
    /// nothing when memberId is the local user, so the local user's lists and every Attention list
    /// stay cached.
    /// </summary>
    public void ClearDataByMemberID(long memberId)
    {
        for (FriendsBlogSocialType i = FriendsBlogSocialType.RecentlyVisit; i < FriendsBlogSocialType.Count; i++)
        {
            if (i != FriendsBlogSocialType.Attention && memberId != DataShortcut.M_FriendsBlogData.GetMyMemberID())
            {
                ClearDataInformation(i, memberId);
            }
        }
    }
    public bool HasAttentionUser()
    {
        // Checks the local user's own Attention list, whichever member is being viewed.
        return GetDataInformationCount(FriendsBlogSocialType.Attention, DataShortcut.M_FriendsBlogData.GetMyMemberID()) > 0;
    }
    /// <summary>
    /// Looks the member up in the local user's Attention list; a missing entry yields false.
    /// </summary>
    public bool HasCommonAttention(long member)
    {
        FriendsBlogSocialListInfo info = GetDataInformationByObj(FriendsBlogSocialType.Attention, member, DataShortcut.M_FriendsBlogData.GetMyMemberID());
        return info != null ? info.GetInfo().IsCommentAttention : false;
    }
    /// <summary>
    /// Case-sensitive substring match over the local user's Attention list; an empty search string
    /// matches every entry.
    /// </summary>
    public List<FriendsBlogFriendInfo> SearchAttentionNickname(string searchContent)
    {
        long member = DataShortcut.M_FriendsBlogData.GetMyMemberID();
        List<FriendsBlogFriendInfo> tmpInfos = new List<FriendsBlogFriendInfo>();
        List<FriendsBlogSocialListInfo> listInfos = GetDataInformationsRange(FriendsBlogSocialType.Attention, 0, GetDataInformationCount(FriendsBlogSocialType.Attention, member), member);
        for (int i = 0; i < listInfos.Count; i++)
        {
            FriendsBlogFriendInfo info = listInfos[i].GetInfo();
            if (info.M_NickName.Contains(searchContent))
            {
                tmpInfos.Add(info);
            }
        }
        return tmpInfos;
    }
    public void UpdateAttentionCheck(FriendsBlogSocialType type, long memberId)
    {
        // The lookup passes a null owner key, unlike the methods that pass the local user's id.
        FriendsBlogSocialListInfo info = GetDataInformationByObj(type, memberId, null);
        info.UpdateAttentionCheck(memberId);
    }
    public void ResetAttentionSelect()
    {
        List<FriendsBlogSocialListInfo> listInfos = GetDataInformationsRange(FriendsBlogSocialType.Attention, 0, GetDataInformationCount(FriendsBlogSocialType.Attention));
        for (int i = 0; i < listInfos.Count; i++)
        {
            listInfos[i].ResetAttentionSelect();
        }
    }
    /// <summary>
    /// Checks exactly the Attention entries whose member id is in members and unchecks the rest;
    /// each lookup scans members, so the cost grows with both list lengths.
    /// </summary>
    public void ReselectedAttention(List<long> members)
    {
        List<FriendsBlogSocialListInfo> listInfos = GetDataInformationsRange(FriendsBlogSocialType.Attention, 0, GetDataInformationCount(FriendsBlogSocialType.Attention));
        for (int i = 0; i < listInfos.Count; i++)
        {
            listInfos[i].GetInfo().SetCheck(members.Contains(listInfos[i].GetMemberId()));
        }
    }
    public bool HasInMyAttention(long memberId)
    {
        FriendsBlogSocialListInfo info = GetDataInformationByObj(FriendsBlogSocialType.Attention, memberId, DataShortcut.M_FriendsBlogData.GetMyMemberID());
        return info != null ? info.HasAttentionUser() : false;
    }
    public FriendsBlogSocialListInfo GetSocialInfo(FriendsBlogSocialType type, long memberId)
    {
        return GetDataInformationByObj(type, memberId, DataShortcut.M_FriendsBlogData.GetMyMemberID());
    }
    /// <summary>
    /// Cursor for the Fans server request: the id of the last cached fan, or 0 when the fans cache
    /// is empty; cached ids 40, 37, 31 in that order give 31.
    /// </summary>
    public int GetPosStart()
    {
        int count = GetDataInformationCount(FriendsBlogSocialType.Fans);
        FriendsBlogSocialListInfo info = count > 0 ? GetDataInformation(FriendsBlogSocialType.Fans, count - 1) : null;
        return info != null ? info.GetInfo().M_id : 0;
    }
    public FriendsBlogRelation GetRelation(FriendsBlogSocialType type, long memberId)
    {
        FriendsBlogSocialListInfo info = GetDataInformationByObj(FriendsBlogSocialType.Attention, memberId, DataShortcut.M_FriendsBlogData.GetMyMemberID());
        return info != null ? info.GetRelation() : FriendsBlogRelation.None;
    }
    public FriendsBlogRelation GetInMyRelation(long memberId)
    {
        FriendsBlogSocialListInfo info = GetDataInformationByObj(FriendsBlogSocialType.Attention, memberId, DataShortcut.M_FriendsBlogData.GetMyMemberID());
        return info != null ? info.GetRelation() : FriendsBlogRelation.None;
    }
    /// <summary>
    /// The lookup passes a null owner key; a missing entry gets "Bt_guanzhu0", the same sprite
    /// M_SpriteRelation gives for relation None.
    /// </summary>
    public string GetRelationSprite(long memberId)
    {
        FriendsBlogSocialListInfo info = GetDataInformationByObj(FriendsBlogSocialType.Attention, memberId, null);
        return info != null ? info.GetRelationSprite(memberId) : "Bt_guanzhu0";
    }
    public string GetMySocialRelationSprite(long memberId)
    {
        FriendsBlogSocialListInfo info = GetDataInformationByObj(FriendsBlogSocialType.Attention, memberId, DataShortcut.M_FriendsBlogData.GetMyMemberID());
        return (info != null ? info.GetRelationSprite(memberId) : "Bt_guanzhu0");
    }
    public List<long> GetMemberIds(FriendsBlogSocialType type)
    {
        List<long> ids = new List<long>();
        List<FriendsBlogSocialListInfo> listInfos = GetDataInformationsRange(type, 0, GetDataInformationCount(type));
        for (int i = 0; i < listInfos.Count; i++)
        {
            ids.Add(listInfos[i].GetMemberId());
        }
        return ids;
    }
    public void SetSocialType(FriendsBlogSocialType type)
    {
        m_SocialType = type;
    }
    public FriendsBlogSocialType GetSocialType()
    {
        return m_SocialType;
    }
    public bool IsRecentlyVisitSocialType()
    {
        return m_SocialType == FriendsBlogSocialType.RecentlyVisit;
    }
    public bool IsFansSocialType()
    {
        return m_SocialType == FriendsBlogSocialType.Fans;
    }
    public FriendsBlogFriendDataCollection GetSocialDataCollection()
    {
        return m_SocialDataCollection;
    }
    /// <summary>
    /// -1 means no row selected; UpdateSocialRelationDataCollection only touches the selected row
    /// when the index is 0 or more.
    /// </summary>
    public void ClearSocialSelectIndex()
    {
        m_SocialDataCollection.selectIndex = -1;
    }
    /// <summary>
    /// Rebuilds the rows from every cached entry of the current tab, skipping entries without
    /// M_HaveUser, and calls AcceptChanges once after the whole rebuild.
    /// </summary>
    public void RefreshDataCollection()
    {
        m_SocialDataCollection.Clear();
        List<FriendsBlogSocialListInfo> list = GetDataInformations(m_SocialType);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].GetInfo().M_HaveUser)
            {
                m_SocialDataCollection.AddInfo(list[i].GetInfo());
            }
        }
        m_SocialDataCollection.AcceptChanges();
    }
    /// <summary>
    /// Unlike the overload above, this reads the given type and keeps entries without M_HaveUser.
    /// </summary>
    public void RefreshDataCollection(FriendsBlogSocialType type)
    {
        m_SocialDataCollection.Clear();
        List<FriendsBlogSocialListInfo> list = GetDataInformationsRange(type, 0, GetDataInformationCount(type));
        for (int i = 0; i < list.Count; i++)
        {
            m_SocialDataCollection.AddInfo(list[i].GetInfo());
        }
        m_SocialDataCollection.AcceptChanges();
    }
    /// <summary>
    /// Empties the rows and signals the change, leaving the cached entries intact.
    /// </summary>
    public void ClearDataCollection()
    {
        m_SocialDataCollection.Clear();
        m_SocialDataCollection.AcceptChanges();
    }
    public void AcceptChanges()
    {
        m_SocialDataCollection.AcceptChanges();
    }
    /// <summary>
    /// Maps a row index to its member id; an index at or past the row count gives 0.
    /// </summary>
    public long GetMemberIdByIndex(int index)
    {
        return m_SocialDataCollection.count > index ? m_SocialDataCollection.GetDataValueAt(index).M_MemberId : 0;
    }
    /// <summary>
    /// On the local user's own Attention tab the member is dropped from both the cache and the
    /// rows; otherwise the local Attention cache and any matching selected row are updated.
    /// FRIENDSBLOGSOCIAL_REFRESH_RELATION is raised in every case.
    /// </summary>
    public void UpdateRelation(long memberId, FriendsBlogRelation relation)
    {
        if (DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId())
        {
            if (m_SocialType != FriendsBlogSocialType.Attention)
            {
                UpdateSocialRelationDataCollection(memberId, relation);
            }
            else
            {
                RemoveDataInformation(FriendsBlogSocialType.Attention, memberId,
                                      DataShortcut.M_FriendsBlogData.GetMyMemberID());
                m_SocialDataCollection.Remove(memberId);
                m_SocialDataCollection.AcceptChanges();
            }
        }
        else
        {
            UpdateSocialRelationDataCollection(memberId, relation);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_REFRESH_RELATION);
    }
    /// <summary>
    /// Toggles memberId in the local user's Attention cache: a missing entry is added with
    /// relation, an existing one is removed. The selected row, if it is that member, gets the new
    /// relation and the current tab type.
    /// </summary>
    private void UpdateSocialRelationDataCollection(long memberId, FriendsBlogRelation relation)
    {
        long myMemberId = DataShortcut.M_FriendsBlogData.GetMyMemberID();
        FriendsBlogSocialListInfo info = GetDataInformationByObj(FriendsBlogSocialType.Attention, memberId, myMemberId);
        if (info == null)
        {
            AddInfo(myMemberId, FriendsBlogSocialType.Attention, memberId, relation);
        }
        else
        {
            RemoveDataInformation(FriendsBlogSocialType.Attention, memberId, myMemberId);
        }
    
        FriendsBlogFriendInfo selected = m_SocialDataCollection.selectIndex >= 0 ? m_SocialDataCollection.GetDataValueAt(m_SocialDataCollection.selectIndex) : null;
        if (selected != null && selected.M_MemberId == memberId)
        {
            selected.SetRelation(memberId, relation, m_SocialType);
            m_SocialDataCollection.AcceptChanges();
        }
    }

    /// <summary>
    /// Removes the first entry with memberId from the list returned for type, then that member's
    /// row from the collection.
    /// </summary>
    public void RemoveRecentlyInfo(FriendsBlogSocialType type, long memberId)
    {
        List<FriendsBlogSocialListInfo> list = GetDataInformationsRange(type, 0, GetDataInformationCount(type));
        for (int i = 0; i < list.Count; i++)
        {
            if (memberId == list[i].GetMemberId())
            {
                list.RemoveAt(i);
                break;
            }
        }
        m_SocialDataCollection.Remove(memberId);
        m_SocialDataCollection.AcceptChanges();

    }
    public void Reset()
    {

    }
}

/// <summary>
/// Flat row list the view pages through, with the selected row index, where -1 means none.
/// </summary>
public class FriendsBlogFriendDataCollection : DataCollection<FriendsBlogFriendInfo>
{
    private List<FriendsBlogFriendInfo> m_FriendInfos = new List<FriendsBlogFriendInfo>();

    private int m_SelectIndex = -1;

    public override int count
    {
        get { return this.m_FriendInfos.Count; }
    }

    public override int selectIndex
    {
        get
        {
            return this.m_SelectIndex;
        }
        set
        {
            this.m_SelectIndex = value;
        }
    }
    /// <summary>
    /// Returns null for an index at or past the end.
    /// </summary>
    public override FriendsBlogFriendInfo GetDataValueAt(int index)
    {
        return this.m_FriendInfos.Count > index ? this.m_FriendInfos[index] : null;
    }
    public void Clear()
    {
        m_FriendInfos.Clear();
    }
    public void AddInfo(FriendsBlogFriendInfo info)
    {
        m_FriendInfos.Add(info);
    }
    /// <summary>
    /// Adopts the caller's list object itself, so later changes to it show in the collection, and
    /// signals the change.
    /// </summary>
    public void SetInfos(List<FriendsBlogFriendInfo> infos)
    {
        m_FriendInfos.Clear();
        m_FriendInfos = infos;
        AcceptChanges();
    }
    /// <summary>
    /// Removes only the first row with the id; a missing id leaves the list unchanged.
    /// </summary>
    public void Remove(long memberId)
    {
        for (int i = 0; i < m_FriendInfos.Count; i++)
        {
            if (m_FriendInfos[i].M_MemberId == memberId)
            {
                m_FriendInfos.Remove(m_FriendInfos[i]);
                return;
            }
        }
    }
    public List<long> GetUserIndexs()
    {
        List<long> indexs = new List<long>();
        for (int i = 0; i < m_FriendInfos.Count; i++)
        {
            indexs.Add(m_FriendInfos[i].M_MemberId);
        }
        return indexs;
    }
}

/// <summary>
/// Row model for one social entry; the member id is held in the inherited m_memberid.
/// </summary>
public class FriendsBlogFriendInfo : BlogBase
{
    private bool m_Check = false;
    private FriendsBlogRelation m_Relation;
    private FriendsBlogSocialType m_SocialType;
    private int m_id;
    /// <summary>
    /// Visit time is kept as the text from CommonUtil.GetTimeString, not as the raw number.
    /// </summary>
    private string m_VisitTime;
    private bool m_HasRed = false;

    public void SetInfo(long memberId, FriendsBlogSocialType type, FriendsBlogRelation relation, int visitTime = 0, int id = 0)
    {
        m_memberid = memberId;
        m_Relation = relation;
        m_SocialType = type;
        m_VisitTime = CommonUtil.GetTimeString(visitTime);
        m_id = id;

    }
    public void SetRed(bool red)
    {
        m_HasRed = red;

    }
    public void UpdateCheck()
    {
        m_Check = !M_Check;
    }
    public void SetCheck(bool check)
    {
        if (m_Check != check)
        {
            m_Check = check;
        }
    }
    /// <summary>
    /// Unlike SetInfo, leaves visit time and id as they were.
    /// </summary>
    public void SetRelation(long memberId, FriendsBlogRelation relation, FriendsBlogSocialType type)
    {
        m_memberid = memberId;
        m_Relation = relation;
        m_SocialType = type;

    }
    public FriendsBlogRelation M_Relation { get { return m_Relation; } }
    public bool M_Check
    {
        get { return m_Check; }
    }
    public string M_SpriteRelation
    {
        get
        {
            return m_Relation == FriendsBlogRelation.None ? "Bt_guanzhu0" : "Bt_yiguanzhu";
        }
    }
    /// <summary>
    /// Hides the relation button on the local user's own row.
    /// </summary>
    public bool M_RelationBtnState
    {
        get
        {
            return m_memberid != DataShortcut.M_FriendsBlogData.GetMyMemberID();
        }
    }
    /// <summary>
    /// &amp;&amp; binds tighter than ||: a Forbidden row always shows delete, and a RecentlyVisit
    /// row shows it when it is the local user or the homepage is the local user's own; a visitor
    /// row on someone else's homepage gets false.
    /// </summary>
    public bool M_DelBtnState
    {
        get
        {
            return
            (m_memberid == DataShortcut.M_FriendsBlogData.GetMyMemberID() || DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId()) && m_SocialType == FriendsBlogSocialType.RecentlyVisit ||
             m_SocialType == FriendsBlogSocialType.Forbidden;
        }
    }

    public bool NoAttention
    {
        get { return m_Relation == FriendsBlogRelation.None; }
    }
    public bool IsAttention
    {
        get { return m_Relation == FriendsBlogRelation.Attention; }
    }
    /// <summary>
    /// True only for CommonAttention, which HasCommonAttention reads.
    /// </summary>
    public bool IsCommentAttention
    {
        get { return m_Relation == FriendsBlogRelation.CommonAttention; }
    }
    public int M_id
    {
        get { return m_id; }
    }
    public bool M_HasRed
    {
        get { return m_HasRed; }
    }
}
