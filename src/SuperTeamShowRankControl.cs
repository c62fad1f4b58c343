/*
 * Drives the super team show ranking screen: it opens on the total ranking, switches sort on
 * request, and starts a playback request for a chosen entry. SendReq picks the server request by
 * the current sort, and OnRefreshView chooses which empty-state mark to show before accepting the
 * changed data for that sort.
 */
using System;
using UnityEngine;

public class SuperTeamShowRankControl : StateRankBaseControl<SuperTeamShowRankView>
{
    private StateRankData.RankSort curSort = StateRankData.RankSort.Total;

    public SuperTeamShowRankControl() : base()
    { 
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        AddCreateViewEvent(GameEvent.SUPERTEAMSHOWRANK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMSHOWRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMSHOWRANK_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWRANK_CHANGESORT_CLICK, new EventHandler(ChangeSort));
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWRANK_ITEM_SELECT, new EventHandler(OnItemSelect));
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.InitDataView();
            // The sort is reset to Total each time the view is set up, so a reopened screen starts
            // on the total list from page 0.
            curSort = StateRankData.RankSort.Total;
            SendListQuery(0, StateRankData.RankListType.SuperTeamShow);
        }
        else
        {
            LogManager.instance.DebugLogError("SuperTeamShowRank View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    protected override void SendReq(int page)
    {
        if (GetCurSort() == StateRankData.RankSort.Total)
        {
            // Only the total ranking is paged; the other sort sends OnSGCurRankReq with no page.
            SuperGroupMessage.OnSGMatchTotalRankReq(page);
        }
        else
        {
            SuperGroupMessage.OnSGCurRankReq();
        }
    }

    protected override void OnRefreshView(params object[] objs)
    {
        // Three cases: no group shows the no-group mark; a self entry at index 0 for the current
        // sort hides both marks; otherwise the no-rank panel is shown.
        if (!DataShortcut.M_SuperGroupData.HasMyGroup())
        {
            acn.ShowNoGroup(true);
            acn.HideNoRankPanel();
        }
        else if (DataShortcut.M_StateRankData.GetSelfRankInfoByIndex(GetCurSort(), 0) != null)
        {
            acn.HideNoRankPanel();
            acn.ShowNoGroup(false);
        }
        else
        {
            acn.ShowNoRankPanel();
            acn.ShowNoGroup(false);
        }
        DataShortcut.M_StateRankData.AcceptChangeAll(GetCurSort());
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return curSort;
    }

    private void ChangeSort(params object[] objs)
    {
        curSort = (StateRankData.RankSort)objs[0];
        acn.SetDataCollection(curSort);
        SendListQuery(0, StateRankData.RankListType.SuperTeamShow);
        // Total shows the apply-count text, any other sort the CHUCHANG text.
        string tip = curSort == StateRankData.RankSort.Total ? "SUPERTEAMSHOW_TEXT_APPLY_COUNT" : "SUPERTEAMSHOW_TEXT_CHUCHANG";
        acn.ShowTitleText(UserMgr.getInstance.languageReader[tip]);
    }

    private void OnItemSelect(params object[] objs)
    {
        int index = (int)objs[0];
        // The index is a position in the current sort's list, so the same index picks a different
        // entry after a sort change.
        RankInfo info = DataShortcut.M_StateRankData.GetRankInfoByIndex(GetCurSort(), index);
        SuperGroupMessage.SGPlaybackReq("download/sgrecord?file=" + info.M_VAL3);
    }
}
