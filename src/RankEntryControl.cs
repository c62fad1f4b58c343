/// <summary>
/// Drives the rank entry screen by turning its events into navigation. It registers the view's
/// create, open and close events plus four button events. Each button handler raises one more
/// event: total and week create their rank views, star moves to State.StateStarRank through
/// ROOM_GOTO, and back returns to the last main scene.
/// </summary>
public class RankEntryControl : BaseViewControl<RankEntryView>
{
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.RANKENTRY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.RANKENTRY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.RANKENTRY_VIEW_CLOSE);

        // RankEntryView raises the three rank events once its tweens finish, while the exit event
        // comes straight from the button press.
        AddSingleViewEvent(GameEvent.RANKENTRY_TOTALRANK_CLICK, OnTotalRankBtnClick);
        AddSingleViewEvent(GameEvent.RANKENTRY_STARRANK_CLICK, OnStarRankBtnClik);
        AddSingleViewEvent(GameEvent.RANKENTRY_WEEKRANK_CLICK, OnWeekRankBtnClick);
        AddSingleViewEvent(GameEvent.RANKENTRY_EXIST_CLICK, OnBackBtnClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {  
        if (acn != null)
        {
            // Set only when the view exists; a missing view is only logged.
            HideSceneLoad.ShowScene = true;
         }
        else
            Singleton<LogManager>.instance.DebugLogError("RankEntry View Missing!");
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }
    void OnTotalRankBtnClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_VIEW_CREATE);
    }

    void OnWeekRankBtnClick(params object[] objs)
    {      
         Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEEKRANK_VIEW_CREATE);
    }
    void OnStarRankBtnClik(params object[] objs)
    {    
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateStarRank);
    }
    void OnBackBtnClick(params object[] objs)
    {  
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_MAIN);
    }
}
