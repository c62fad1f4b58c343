/*
 * Controller for the contribution panel: it registers the create, open and close events for
 * FamilyContributionView and turns the view's confirm event into a family donate request.
 */
using UnityEngine;

public class FamilyContributionControl : BaseViewControl<FamilyContributionView>
{
    protected override void OnInit()
    {
     
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FAMILYCONTRIBUTION_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FAMILYCONTRIBUTION_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FAMILYCONTRIBUTION_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FAMILYCONTRIBUTION_CONFIRM_CLICK, OnContributionClick);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FamilyContribution View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    private void OnContributionClick(params object[] objs)
    {
        // The confirm event must carry a byte type and then an int amount, in that order; boxed
        // values of other types make these casts throw InvalidCastException.
        byte type = (byte)objs[0];
        int cost = (int)objs[1];

        FamilyMessage.OnFamilyDonateReq(type, cost);
    }
}
