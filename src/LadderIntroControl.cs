/// <summary>
/// Controller of the ladder introduction screen: it asks for the season on open, and turns the
/// screen's clicks into LadderMessage requests (create a team, season reward, ranking). A team
/// once created, the ladder room opens.
/// </summary>
public class LadderIntroControl : BaseViewControl<BaseView>
{
    public LadderIntroControl()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LADDER_INTRO_OPEN);
        AddCloseViewEvent(GameEvent.LADDER_INTRO_ClOSE);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_CLOSE, OnClickClose);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_CREATETRAM, OnClickCreateTeam);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_MSG_CREATETEAM, OnCreateTeamAck);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_SEASONPRIZE, OnClickSeasonPrize);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_CLICK_Rankinglist, OnClickRankingList);
        AddSingleViewEvent(GameEvent.LADDER_INTRO_COUNTDOWN_ZERO, OnCountDownZero);
    }

    public override void Reset()
    {
        acn = null;
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            LadderMessage.LM_STARTVIEW_REQ();
        }
    }

    protected override void OnUpdate()
    {
    }

    private void OnClickClose(params object[] objs)
    {
        acn.gameObject.SetActive(false);
    }

    private void OnClickCreateTeam(params object[] objs)
    {
        LadderMessage.LM_CREATEM_TEAM_REQ();
    }

    /// <summary>
    /// objs[0] is the reply's result; 0 opens the ladder room with the new team.
    /// </summary>
    private void OnCreateTeamAck(params object[] objs)
    {
        if ((int)objs[0] == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLadder);
        }
    }

    private void OnClickSeasonPrize(params object[] objs)
    {
        LadderMessage.LM_REWARD_REQ();
    }

    private void OnClickRankingList(params object[] objs)
    {
        LadderMessage.LM_RANKLIST_REQ(0);
    }

    /// <summary>
    /// The season's start has come: the start view is asked for again.
    /// </summary>
    private void OnCountDownZero(params object[] objs)
    {
        LadderMessage.LM_STARTVIEW_REQ();
    }
}
