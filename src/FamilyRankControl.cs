/*
 * Drives the family ranking screen by reacting to game events: the view announces itself open or
 * closed, button clicks arrive as events, and server acknowledgements come back as events carrying
 * result codes in their object arrays. Most outcomes end in one of two actions, a prompt built
 * from a language-table key or clearing the cached Total-sort family rank data and requesting page
 * 0 of the family list again. The current sort and the last submitted search keyword are the only
 * state kept here. View work goes through acn, which the init and refresh paths check or use
 * before calling FamilyRankView methods.
 */
using UnityEngine;

public class FamilyRankControl : StateRankBaseControl<FamilyRankView>
{
    /// <summary>
    /// Sort passed to the rank data on refresh and to the view; both assignments in this class set
    /// Total.
    /// </summary>
    private StateRankData.RankSort m_CurRankSort = StateRankData.RankSort.Total;
    /// <summary>
    /// Holds the last keyword submitted from the search input; the search button reads only this,
    /// so text typed but not submitted is never searched.
    /// </summary>
    private string m_SearchKeyword = string.Empty;
    protected override void OnInit()
    {

    }

    /// <summary>
    /// Each handler pairs a UI click event with the server acknowledgement event that answers it;
    /// base registration runs after these.
    /// </summary>
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FAMILYRANK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FAMILYRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FAMILYRANK_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FAMILY_QUICK_ENTER_CLICK, OnQuickEnterClick);
        AddSingleViewEvent(GameEvent.FAMILY_QUICK_ENTER_ACK, OnQuickEnterAck);
        AddSingleViewEvent(GameEvent.FAMILY_INVITE_LIST_CLICK, OnFamilyInviteListClick);
        AddSingleViewEvent(GameEvent.FAMILYINVITE_APPLY_ACK, OnApplyAck);
        AddSingleViewEvent(GameEvent.FAMILY_RANK_LIST_CLICK, OnRankListClick);
        AddSingleViewEvent(GameEvent.FAMILYRANK_ACCEPT_INVITE_CLICK, OnAcceptInviteClick);
        AddSingleViewEvent(GameEvent.FAMILYRANK_ACCEPT_INVITE_ACK, OnAcceptInviteAck);
        AddSingleViewEvent(GameEvent.FAMILY_SEARCH_SUBMIT, OnSearchSubmit);
        AddSingleViewEvent(GameEvent.FAMILY_SEARCH_BUTTON_CLICK, OnSearchBtnClick);
        AddSingleViewEvent(GameEvent.FAMILY_SEARCH_ACK, OnFamilySearchAck);
        
        base.AddEvent();
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        // The view may not exist yet when init runs, so the data views are bound only when acn is
        // set and a missing view is logged instead.
        if (acn != null)
        {
            acn.InitDataView();
            // Binds the invite collection at init time; the view keeps that list hidden until the
            // invite tab is chosen.
            acn.OnRefreshInviteListDataView(DataShortcut.M_FamilyData.GetInviteColletion());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FamilyRank View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    protected override void OnRefreshView(params object[] objs)
    {
        // Applies pending rank changes for the current sort before checking whether the player has
        // a rank entry.
        DataShortcut.M_StateRankData.AcceptChangeAll(GetCurSort());

        // A null first self-rank entry means no rank to show, so the empty panel appears and the
        // tab event is sent false.
        if (DataShortcut.M_StateRankData.GetSelfRankInfoByIndex(GetCurSort(), 0) != null)
        {
            acn.HideNoRankPanel();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYRANK_REFRESH_TAB, true);
        }
        else
        {
            acn.ShowNoRankPanel();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYRANK_REFRESH_TAB, false);
        }
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return m_CurRankSort;
    }

    /// <summary>
    /// Every page request goes out as a family list request, whichever sort is current.
    /// </summary>
    protected override void SendReq(int page)
    {
        FamilyMessage.FamilyGetFamilyListReq(page);
    }

    void OnRankListClick(params object[] objs)
    {
        // Switching back to the rank list resets to Total, clears its cached family data and asks
        // for page 0.
        m_CurRankSort = StateRankData.RankSort.Total;
        acn.ChangeRankSort(m_CurRankSort);
        DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
        SendListQuery(0, StateRankData.RankListType.Family);
    }

    void OnFamilyInviteListClick(params object[] objs)
    {
        // Hides the rank lists and empty panel before asking for invites, so the invite list view
        // is what remains shown.
        acn.HideNoRankPanel();
        acn.OnHideDataView();
        FamilyMessage.OnFamilyInviteListReq();
    }

    void OnQuickEnterClick(params object[] objs)
    {
        // A positive family id on the player's detail blocks the quick-apply request and shows a
        // prompt instead.
        if ( DataShortcut.GetMyDetail().GetFamilyID() > 0 )
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_1], -250F);
            return;
        }
        FamilyMessage.OnFamilyQuickApplyReq();
    }

    void OnQuickEnterAck(params object[] objs)
    {
        // Expected payload order is result code, auto-refuse flag, family name.
        int result = (int)objs[0];
        byte isAutoRefuse = (byte)objs[1];
        string familyName = (string)objs[2];

        if ( result == 0)
        {
            // The key is built by string concatenation: isAutoRefuse 0 gives "FMLY_CS_21", 1 gives
            // "FMLY_CS_22", followed by the family name.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_2" + (isAutoRefuse + 1)] + familyName, -250F);
            DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
            SendListQuery(0, StateRankData.RankListType.Family);
        }
        else if (result > 0 && result < 5)
        {
            // Results 1 to 4 map to keys "FMLY_CS_23" through "FMLY_CS_26".
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (22 + result)], -250F);
        }
        else if (result == 9)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FAMILY_FULL_BE_INVITED], -250F);
        }
        else
        {
            // Any other result, including negatives and 5 to 8, falls back to one generic message.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250F);
        }
    }

    void OnApplyAck(params object[] objs)
    {
        int result = (int)objs[0];
        byte isAutoRefuse = (byte)objs[1];
        byte isAutoInto = (byte)objs[2];

        // The list is reloaded only on success without auto-refuse; the auto-into flag is read but
        // does not affect the branch.
        if (result == 0 && isAutoRefuse == 0)
        {
            DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
            SendListQuery(0, StateRankData.RankListType.Family);
        }
    }

    void OnAcceptInviteClick(params object[] objs)
    {
        int cellIndex = (int)objs[0];

        // The clicked row index is turned into a family id through the invite collection held in
        // family data.
        int familyId = DataShortcut.M_FamilyData.GetInviteCollFamilyID(cellIndex);
        FamilyMessage.FAMILY_ACCEPT_INVITE_REQ(familyId);
    }

    void OnAcceptInviteAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result < 6)
        {
            // String concatenation, not addition: result 0 gives "FMLY_CS_101" and result 5 gives
            // "FMLY_CS_106"; results 6 and above show nothing.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_10" + (result + 1)], -250F);
        }
    }

    void OnSearchSubmit(params object[] objs)
    {
        m_SearchKeyword = (string)objs[0];
    }

    void OnSearchBtnClick(params object[] objs)
    {
        // An empty keyword restores the full Total-sort family list rather than sending a search.
        if (string.Empty == m_SearchKeyword)
        {
            DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
            SendListQuery(0, StateRankData.RankListType.Family);
            return;
        }

        FamilyMessage.OnFamliySearchReq(m_SearchKeyword);
    }

    void OnFamilySearchAck(params object[] objs)
    {
        // Any non-zero byte counts as found; the view shows its not-found panel only when this is
        // false.
        bool found = (byte)objs[0] > 0;
        acn.OnRefreshSearchListDataView(found);
    }

}
