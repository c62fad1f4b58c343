/// <summary>
/// The wedding room's guest list ranked by the blessing each guest has spent. The list is built
/// from the room's seats when the view opens (RoomData.ChangeUserDetailToWatchPlayerData), so
/// the control only binds the view.
/// </summary>
public class WeddingRankControl : BaseViewControl<WeddingWatchListView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.WEDDINGRANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEDDINGRANK_VIEW_CLOSE);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn == null)
        {
            Singleton<LogManager>.instance.DebugLogError("WeddingRank View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
