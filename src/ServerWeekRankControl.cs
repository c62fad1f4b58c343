/// <summary>
/// 服务器周排行
/// </summary>
public class ServerWeekRankControl : StateRankBaseControl<ServerWeekRankView> 
{
    public ServerWeekRankControl()
        : base()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        
        AddCreateViewEvent(GameEvent.SERVERWEEKRANK_VIEW_CREATE);

        // add the view Open/close Event
        AddOpenViewEvent(GameEvent.SERVERWEEKRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SERVERWEEKRANK_VIEW_CLOSE);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        // Forces the shared list type to consumption before the base init runs, so the base setup
        // and SendReq use it regardless of the list shown earlier.
        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Consumption;
        base.OnInitView(objs);
    }

    protected override void SendReq(int page)
    {
        // The page argument is not sent; the request carries only the current list type.
        WeekRankMessage.OnServerWeekRankInfoReq(DataShortcut.M_StateRankData.CurRankType);
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        // Fixed here, unlike WeekRankControl, which reads the sort from shared rank data.
        return StateRankData.RankSort.ServerWeek;
    }
}
