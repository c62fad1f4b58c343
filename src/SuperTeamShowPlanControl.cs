/// <summary>
/// Controller for the match plan view. It registers the view's create, open and close events. When
/// the view is initialised it requests the plan from the server, whose reply fills
/// SuperTeamShowPlanData; if the view is absent it logs an error instead.
/// </summary>
public class SuperTeamShowPlanControl : BaseViewControl<SuperTeamShowPlanView> {
    SuperTeamShowPlanView m_view { get { return acn; } }

    protected override void OnInit() {

    }

    protected override void AddEvent() {
        AddCreateViewEvent(GameEvent.SUPERTEAMSHOWPLAN_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMSHOWPLAN_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMSHOWPLAN_VIEW_CLOSE);
    }

    protected override void OnCreateView(params object[] objs) {

    }

    protected override void OnInitView(params object[] objs) {
        if (m_view != null) {
            SuperTeamShowMsg.OnMatchPlanReq();
        }
        else {
            Singleton<LogManager>.instance.DebugLogError("SuperTeamShowPlan View Missing!");
        }
    }

    protected override void OnUpdate() {

    }

    public override void Reset() {

    }
}
