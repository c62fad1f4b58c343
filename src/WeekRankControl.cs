/// <summary>
/// 本服周排行
/// </summary>
public class WeekRankControl : StateRankBaseControl<WeekRankView> 
{
    /// <summary>
    /// Index of the rank list type last requested, kept as an int so a sort change can replay the
    /// same list request.
    /// </summary>
    private int m_CurIndex;

    public WeekRankControl()
        : base()
    {
    }

   
    protected override void AddEvent()
    {
        // add the view Open/close Event
        AddOpenViewEvent(GameEvent.WEEKRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEEKRANK_VIEW_CLOSE);
        AddCreateViewEvent(GameEvent.WEEKRANK_VIEW_CREATE);
        AddSingleViewEvent(GameEvent.WEEKRANK_CHANGE_RANKSORT, OnChangeRankSort);
        base.AddEvent();
    }

    protected override void OnInitView(params object[] objs)
    {
        m_CurIndex = (int)DataShortcut.M_StateRankData.CurRankType;
        // Every open starts in the local week sort, even if server week was chosen last time,
        // because the sort lives in shared rank data.
        DataShortcut.M_StateRankData.CurRanakSort = StateRankData.RankSort.Week;
        base.OnInitView(objs);
    }

    protected override void SendReq(int page)
    {
        // In week sort each list type has its own request, and SongStar and Star send nothing; in
        // server week sort a single request carries the list type. The page is not sent in either
        // branch.
        if (GetCurSort() == StateRankData.RankSort.Week)
        {
            switch (DataShortcut.M_StateRankData.CurRankType)
            {
                case StateRankData.RankListType.LV:
                    WeekRankMessage.OnWeekLvReq();
                    break;
                case StateRankData.RankListType.Charm:
                    WeekRankMessage.OnWeekCharmReq();
                    break;
                case StateRankData.RankListType.Couple:
                    WeekRankMessage.OnWeekCoupleReq();
                    break;
                case StateRankData.RankListType.SongStar:
                    break;
                case StateRankData.RankListType.Consumption:
                    WeekRankMessage.OnWeekConsumeReq();
                    break;
                case StateRankData.RankListType.Wedding:
                    WeekRankMessage.OnWeekWeedingReq();
                    break;
                case StateRankData.RankListType.Speak:
                    WeekRankMessage.OnWeekSpeakReq();
                    break;
                case StateRankData.RankListType.Star:
                    break;
                case StateRankData.RankListType.Family:
                    WeekRankMessage.OnWeekFamilyReq();
                    break;
                default:
                    break;
            }
        }
        else
        {
            WeekRankMessage.OnServerWeekRankInfoReq(DataShortcut.M_StateRankData.CurRankType);
        }
    }

    protected override void OnRankListReq(params object[] objs)
    {
        // The first argument must be the list type as an int; it is remembered for
        // OnChangeRankSort.
        m_CurIndex = (int)objs[0];
        base.OnRankListReq(objs);
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        // Read from shared data rather than fixed, so SendReq follows whatever OnChangeRankSort
        // last set.
        return DataShortcut.M_StateRankData.CurRanakSort;
    }

    /// <summary>
    /// Toggles the shared sort between Week and ServerWeek, refreshes the sort UI, then replays
    /// OnRankListReq with the remembered index; for example, from Week with the Charm index stored,
    /// it switches to ServerWeek and requests again with Charm.
    /// </summary>
    private void OnChangeRankSort(params object[] objs)
    {
        if (DataShortcut.M_StateRankData.CurRanakSort == StateRankData.RankSort.Week)
        {
            DataShortcut.M_StateRankData.CurRanakSort = StateRankData.RankSort.ServerWeek;
        }
        else
        {
            DataShortcut.M_StateRankData.CurRanakSort = StateRankData.RankSort.Week;
        }
        acn.RefreshRankSortUI(DataShortcut.M_StateRankData.CurRanakSort);
        OnRankListReq(new object[1] { m_CurIndex });
    }
}
