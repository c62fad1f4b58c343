/*
 * Controller for the gift ranking panel: it reacts to game events, requests server pages and user
 * details, and fills the shared collection the view displays. OnInitView binds the view to
 * FriendsGiftRankData's collection, empties it, installs the cell-resource callback, records the
 * selected member and picks the "my" or "other" tab titles. A tab opens through OpenRankList, then
 * OpenListPanel, which either requests the list from the server (the reply reaches
 * UserGiftRankListAck and OnUserGet) or calls OnUserAck directly when data is cached. OnUserAck
 * rebuilds the collection and sends the top head photos and a total to the home page.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友赠送礼物服务器方式: 8-1
/// long:  用户ID, byte: 0--收到的礼物 ; 1--送出的礼物
/// </summary>
public class FriendsGiftRankControl : PagingViewControl<FriendsGiftRankView>
{
    /// <summary>
    /// Typed shorthand for the view kept in the base class field acn; OnInitView checks it for
    /// null.
    /// </summary>
    FriendsGiftRankView m_BaseView { get { return acn; } }
    #region Private Fields
    private enum ReqType
    {
        ReceIveGiftRank,
        SendGiftRank,
        IceBoxList,
        Last
    }
    private GiftRankListType m_SelectGiftRankType;
    private bool m_isOpenRankList;
    private string m_IceBoxSingleTitle = string.Empty;
    private int m_IceBoxPage;
    /// <summary>
    /// Member whose gifts are shown. It is set in OnInitView and read later by the paging tasks and
    /// OnUserAck, so it does not follow later selection changes until the view is initialised
    /// again.
    /// </summary>
    private long m_MemberId;
    private List<GiftRankInfo> m_reqList;
    #endregion

    #region Override Methods
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRIENDSGIFTRANK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSGIFTRANK_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN_RANKLIST, OpenRankList);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_GIFTRANK_CLICK, GiftItemClick);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_GIFT_USERGIFTLISTACK, UserGiftRankListAck);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, OnUserAck);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_GIFT_ICEBOXTOUCH, OnIceBoxItemTouch);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_GIFT_CLOSEICEBOXSINGLE, OnCloseIceBoxSinglePanel);
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_ITEMTOUCH, OnItemTouch);
        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_VIEW_SET_DATAVIEW_ACTIVE, SetDataViewActive);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        if (m_BaseView != null)
        {
            // The view is bound first, then the collection is emptied and AcceptChanges is called,
            // so rows from a previous member are gone before anything is drawn.
            m_BaseView.SetRankListDataCollection(DataShortcut.M_FriendsGiftRankData.GetFriendsGiftRankCollection());
            DataShortcut.M_FriendsGiftRankData.ClearDataCollection();
            DataShortcut.M_FriendsGiftRankData.AcceptChanges();
            // The view calls this for each cell. The answer depends on the data's selected type
            // and remind flag at the time of the call, not when the callback is installed.
            m_BaseView.OnResourceHandler(index =>
                {
                    return DataShortcut.M_FriendsGiftRankData.GetResouceByCellIndex(index);
                });
            m_MemberId = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId();
            DataShortcut.M_FriendsGiftRankData.UpdateCurrentId(m_MemberId);
            // Your own page gets the "my" titles and a red dot that mirrors M_IsRemind; for other
            // members the dot is left as it is here.
            if (m_MemberId == DataShortcut.M_FriendsBlogData.GetMyMemberID())
            {
                m_BaseView.SetRankTitle(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_RANKLIST_MYSEND],
                    UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_RANKLIST_MYRECEIVE],
                    UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_RANKLIST_MYICEBOX]);
                m_BaseView.SetDotActive(DataShortcut.M_FriendsGiftRankData.M_IsRemind);
            }
            else
            {
                m_BaseView.SetRankTitle(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_RANKLIST_OTHERSEND],
                    UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_RANKLIST_OTHERRECEIVE],
                    UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_RANKLIST_OTHERICEBOX]);
            }
            AddTasksEventById(m_MemberId);
            // Restores the tab stored in the data's M_SelectType, which ClearData resets to
            // Receive.
            m_BaseView.SetCheckboxSend(DataShortcut.M_FriendsGiftRankData.M_SelectType);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsGiftRank View Missing!");
        }
    }
    protected override void OnUpdate()
    {
    }
    #endregion

    #region Data Request Methods

    #region Commom
    public override void Reset()
    {

    }

    private void ResetCurPage()
    {

    }
    #endregion

    #region Paging

    public override void AddAllTask()
    {
        // Send and Receive each register a client task backed by GiftRankListReq and a server task
        // that calls userGiftInfoListReq with flag 1 for Send and 0 for Receive; all four tasks
        // count entries with a null member.
        AddCTask(GiftRankListType.Send, (page, index, count) => GiftRankListReq(page, index, count, GiftRankListType.Send),
            () => DataShortcut.M_FriendsGiftRankData.GetDataInformationCount(GiftRankListType.Send, null), 10, 0);
        AddSTask(GiftRankListType.Send, page =>
        {
            FriendsBlogMsg.userGiftInfoListReq(m_MemberId, 1, page, 0, (s, count) =>
            {
                CheckAfterSever(GiftRankListType.Send, s, count > 0);
            });
        }, () => DataShortcut.M_FriendsGiftRankData.GetDataInformationCount(GiftRankListType.Send, null), 0);
        AddCTask(GiftRankListType.Receive, (page, index, count) => GiftRankListReq(page, index, count, GiftRankListType.Receive),
            () => DataShortcut.M_FriendsGiftRankData.GetDataInformationCount(GiftRankListType.Receive, null), 10, 0);
        AddSTask(GiftRankListType.Receive, page =>
        {
            FriendsBlogMsg.userGiftInfoListReq(m_MemberId, 0, page, 0, (s, count) =>
            {
                // Both server tasks pass the same condition (count greater than 0) as
                // CheckAfterSever's third argument.
                CheckAfterSever(GiftRankListType.Receive, s, count > 0);
            });
        }, () => DataShortcut.M_FriendsGiftRankData.GetDataInformationCount(GiftRankListType.Receive, null), 0);
    }

    private void GiftRankListReq(int page, int index, int count, GiftRankListType type)
    {
        // Takes the requested slice of cached entries and collects each distinct member id once;
        // for example, members 5, 7, 5 give [5, 7]. It then asks for their user details, with this
        // controller as the reply tag.
        m_reqList = DataShortcut.M_FriendsGiftRankData.GetDataInformationsRange(type, index, count, null);
        List<long> reqIdLists = new List<long>();
        foreach (var item in m_reqList)
        {
            if (false == reqIdLists.Contains(item.M_MemberId))
            {
                reqIdLists.Add(item.M_MemberId);
            }
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER, reqIdLists, this);
    }
    #endregion
    #endregion

    #region Paging Template Methods
    protected override Dictionary<object, CPagingTask> GetCTasks(object id)
    {
        return DataShortcut.M_FriendsGiftRankData.GetCTaskDic(id);
    }

    protected override Dictionary<object, SPagingTask> GetSTasks(object id)
    {
        return DataShortcut.M_FriendsGiftRankData.GetSTaskDic(id);
    }
    #endregion

    private void OpenRankList(params object[] objs)        //打开各种排行榜
    {
        Singleton<LogManager>.instance.DebugLogError("--------------OpenRankList");
        // objs[0] must be a GiftRankListType. The choice is kept in m_SelectGiftRankType, which
        // OnUserGet and OnUserAck read later.
        m_SelectGiftRankType = (GiftRankListType)objs[0];
        m_isOpenRankList = true;
        OpenListPanel(m_SelectGiftRankType);
    }

    private void OpenListPanel(GiftRankListType type)
    {
        FriendsGiftRankData data = DataShortcut.M_FriendsGiftRankData;
        // The data's selected type changes before the clear, so the resource callback already
        // answers for the new type when the view redraws.
        data.SetRankType(type);
        data.ClearDataCollection();
        data.AcceptChanges();

        long memberId = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId();

        // A count of 0 for this member and type sends a server request, and its reply arrives
        // through UserGiftRankListAck. Otherwise the view resets and OnUserAck runs directly, with
        // this passed so its sender check succeeds. The request uses the member read again from
        // the home page, while the check uses m_MemberId.
        if ((DataShortcut.M_FriendsGiftRankData.GetDataInformationCount(type, m_MemberId)) == 0)
        {
            FriendsBlogMsg.userGiftInfoListReq(memberId, (byte)type, 0, 0, null);
        }
        else
        {
            m_BaseView.ResetView();
            OnUserAck(null, this);
        }
    }

    private void UserGiftRankListAck(params object[] objs)        //包过来了
    {
        FriendsGiftRankData data = DataShortcut.M_FriendsGiftRankData;

        // objs carries the list-type byte, the page number and a last-page value. Only the reply
        // for m_InitPage resets the view and looks up users for the first m_CPer entries.
        byte tempType = (byte)objs[0];
        GiftRankListType grltype = (GiftRankListType)tempType;
        int isCurPage = (int)objs[1];
        int isLastPage = (int)objs[2];
        if (isCurPage == m_InitPage)
        {
            m_BaseView.ResetView();
            OnUserGet(isCurPage, 0, m_CPer);
        }
    }

    private void OnUserGet(int page, int index, int count)
    {
        List<GiftRankInfo> infos = DataShortcut.M_FriendsGiftRankData.
            GetDataInformationsRange(m_SelectGiftRankType, index, count, m_MemberId);
        List<long> reqIdLists = new List<long>();
        foreach (var info in infos)
        {
            // Unlike GiftRankListReq, this skips ids of -1, so they are never requested.
            if (reqIdLists.Contains(info.M_MemberId) == false && info.M_MemberId != -1)
            {
                reqIdLists.Add(info.M_MemberId);
            }
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER, reqIdLists, this);
    }

    private void GiftItemTouch(params object[] objs)        //触摸具体的界面
    {

    }

    private void GiftItemClick(params object[] objs)         //点击roleid关联到好友详细界面
    {
        int click = (int)objs[0];
        // The index is resolved through the collection, so for Send and Receive it counts the
        // header row at index 0.
        long clickId = DataShortcut.M_FriendsGiftRankData.GetClickMemberIdByIndex(click);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, clickId);
    }

    void _OnClientPageReq(int page, int count)        //对于本地显示界面的分页请求
    {
    }

    void OnUserAck(params object[] objs)
    {
        // Acknowledgements for other requesters are ignored; objs needs at least two entries or
        // this index throws.
        if (!ReferenceEquals(objs[1], this))
        {
            return;
        }
        // Rebuilds the collection for the current member and type. The head photos come from the
        // data layer's first three entries, not from the collection, so the header row is not
        // among them; fewer entries give a shorter array.
        DataShortcut.M_FriendsGiftRankData.AddToDataCollection(m_MemberId, m_SelectGiftRankType);
        DataShortcut.M_FriendsGiftRankData.AcceptChanges();

        List<GiftRankInfo> info = DataShortcut.M_FriendsGiftRankData.GetDataInformationsRange(m_SelectGiftRankType, 0, 3, m_MemberId);
        string[] headLists = new string[info.Count];
        for (int i = 0; i < info.Count; i++)
        {
            headLists[i] = info[i].M_HeadPhoto;
        }

        FriendsBlogHomePageUserDetail data = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage();
        // Send uses the member's total feeding and every other type uses the total weight, the
        // same choice AddToDataCollection makes for its header row.
        int giftInfo = m_SelectGiftRankType == GiftRankListType.Send ? data.M_TotalFeeding : data.M_TotalWeight;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_GIFTINFO_CHANGE, giftInfo, m_SelectGiftRankType, headLists);
    }

    void OnIceBoxItemTouch(params object[] objs)
    {
        int index = (int)objs[0];
        FriendsGiftRankData data = DataShortcut.M_FriendsGiftRankData;
    }

    void OnCloseIceBoxSinglePanel(params object[] objs)
    {
        // true means the single icebox panel was showing (as reported by CloseIceBoxPanel), so it
        // is hidden and the icebox list reopened. false closes the whole panel and resets the home
        // page.
        bool temp = (bool)objs[0];
        if (temp)
        {
            m_BaseView.SetDataViewActive(false);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN_ICEBOX);
        }

        else
        {
            m_BaseView.ClosePanel();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_RESET_VIEW);
        }
    }

    /// <summary>
    /// 小红点设置
    /// </summary>
    public void GiftRemindReq()
    {
    }

    private void SetDataViewActive(params object[] objs)
    {
        bool temp = (bool)objs[0];
        m_BaseView.SetDataViewActive(temp);
    }
}
