/// <summary>
/// Runs the super team rank screen and keeps its two lists, total and weekly, in step. View init
/// binds the view's lists, sets the sort to Total and queries page 0. Sort clicks change curSort
/// and query again, and SendReq sends the total or the weekly request depending on curSort. Apply
/// click saves dataIndex before it sends the request; the ack reads dataIndex back to mark that
/// row, then finds the same group by id in the other sort's list. Refresh sets the no-group and
/// no-rank panels, then accepts changes for the current sort.
/// </summary>
public class SuperTeamRankControl : StateRankBaseControl<SuperTeamRankView>
{
    /// <summary>
    /// Selects the list (Total or Week) that every request, lookup and refresh uses; init sets it
    /// to Total and ChangeSort replaces it.
    /// </summary>
    private StateRankData.RankSort curSort;
    /// <summary>
    /// Row index saved by OnApplyClick and read back by OnApplyACK, so the ack marks whichever row
    /// sits at this index in the current sort's list when the ack arrives.
    /// </summary>
    private int dataIndex;

    protected override void OnInit()
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        // acn is the bound view; when it is null only an error is logged and no list query is
        // sent.
        if (acn != null)
        {
            acn.InitDataView();
            // Set before the query so that SendReq and GetCurSort report Total for this first
            // page.
            curSort = StateRankData.RankSort.Total;
            SendListQuery(0, StateRankData.RankListType.SuperTeam);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("StateRank View Missing!");
        }
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SUPERTEAMRANK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMRANK_VIEW_CLOSE);

        // Each of these handlers reads objs[0]: an int sort flag or row index, except the apply
        // ack, which turns it into a group id string.
        AddSingleViewEvent(GameEvent.SUPERTEAMRANK_CHANGESORT_CLICK, ChangeSort);
        AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_CLICK, OnApplyClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_ACK, OnApplyACK);
        AddSingleViewEvent(GameEvent.SUPERTEAMRANK_GROUP_INFO_CLICK, OnGroupInfoClick);

        base.AddEvent();
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void SendReq(int page)
    {
        // Total sends the overall rank list request; any other sort sends the weekly one.
        if (curSort == StateRankData.RankSort.Total)
        {
            SuperGroupMessage.OnSuperGroupRankListReq(page);
        }
        else
        {
            SuperGroupMessage.OnSuperGroupWeekRankListReq(page);
        }
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return curSort;
    }

    protected override void OnRefreshView(params object[] objs)
    {
        // Without a group, the no-group sprite shows and the no-rank panel is hidden; with a group
        // but no self rank entry at index 0, the no-rank panel is shown instead.
        if (!DataShortcut.M_SuperGroupData.HasMyGroup())
        {
            acn.ShowNoGroupPanel(true);
            acn.HideNoRankPanel();
        }
        else if (DataShortcut.M_StateRankData.GetSelfRankInfoByIndex(GetCurSort(), 0) == null)
        {
            acn.ShowNoRankPanel();
            acn.ShowNoGroupPanel(false);
        }
        else
        {
            acn.HideNoRankPanel();
            acn.ShowNoGroupPanel(false);
        }

        // Runs on every refresh after the panels are set, and only for the sort now on screen.
        DataShortcut.M_StateRankData.AcceptChangeAll(GetCurSort());
    }

    private void ChangeSort(params object[] objs)
    {
        // The view sends 1 for the Total button and 0 for the Week button; any value other than 1
        // falls to Week.
        int n = (int)objs[0];
        curSort = n == 1 ? StateRankData.RankSort.Total : StateRankData.RankSort.Week;
        // The view records the sort first so that its refresh shows the matching list pair, then
        // page 0 of the new sort is queried.
        acn.SetDataCollection(curSort);
        SendListQuery(0, StateRankData.RankListType.SuperTeam);
    }

    private void OnApplyClick(params object[] objs)
    {
        dataIndex = (int)objs[0];
        // M_id is a string, so int.Parse throws if the row's id is not numeric.
        int id = int.Parse(DataShortcut.M_StateRankData.GetRankInfoByIndex(GetCurSort(), dataIndex).M_id);
        SuperGroupMessage.OnSuperGroupApplyReq(id);
    }

    private void OnApplyACK(params object[] objs)
    {
        string groupId = objs[0].ToString();
        DataShortcut.M_StateRankData.GetRankInfoByIndex(GetCurSort(), dataIndex).SetValue3("1");
        // The ack searches the other sort for the same group: if the current sort is Week, the
        // Total list is searched, and the reverse.
        SetApplySucData(groupId, GetCurSort() == StateRankData.RankSort.Week ? StateRankData.RankSort.Total : StateRankData.RankSort.Week);

        // Both sorts may have changed above, so changes are accepted for both and not just the
        // current one.
        DataShortcut.M_StateRankData.AcceptChange(StateRankData.RankSort.Total);
        DataShortcut.M_StateRankData.AcceptChange(StateRankData.RankSort.Week);
    }

    private void SetApplySucData(string groupId, StateRankData.RankSort _rankSort)
    {
        // A linear scan that compares string ids and stops at the first match; if no id matches,
        // the list stays unchanged.
        for (int i = 0; i < DataShortcut.M_StateRankData.GetStateRankDataCollection(_rankSort, StateRankData.RankListType.SuperTeam).count; i++)
        {
            if (DataShortcut.M_StateRankData.GetRankInfoByIndex(_rankSort, i).M_id == groupId)
            {
                DataShortcut.M_StateRankData.GetRankInfoByIndex(_rankSort, i).SetValue3("1");
                break;
            }
        }
    }

    private void OnGroupInfoClick(params object[] objs)
    {
        int n = (int)objs[0];
        int id = int.Parse(DataShortcut.M_StateRankData.GetRankInfoByIndex(GetCurSort(), n).M_id);

        // Info is requested only for a group other than the one already selected; the popup closes
        // either way.
        if (!DataShortcut.M_SuperGroupData.IsSameSelectSuperGroupID(id))
        {
            SuperGroupMessage.OnSuperGroupInfoReq(id);
        }
        acn.OnPopupClose();
    }
}
