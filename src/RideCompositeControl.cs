/// <summary>
/// Composes a ride's licence. A click on a ride without one (RIDECOMPOSITE_POPUP_CLICK with the
/// ride's item code) keeps the ride and opens the compose popup; the compose click sends the
/// material held and the ride; the reply shows success or the error.
/// </summary>
public class RideCompositeControl : BaseControl
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.RIDECOMPOSITE_POPUP_CLICK, OnPopupClick);
        AddCustomerEvent(GameEvent.RIDECOMPOSITE_CLICK, OnCompositeClick);
        AddCustomerEvent(GameEvent.RIDECOMPOSITE_ACK, OnCompositeAck);
    }

    private void OnPopupClick(params object[] objs)
    {
        DataShortcut.M_RideCompositeData.SetRideItemCode((int)objs[0]);
        GameEventControl.instance.TriggerEvent(GameEvent.RIDECOMPOSITE_POPUP_OPEN);
    }

    private void OnCompositeClick(params object[] objs)
    {
        RideCompositeData data = DataShortcut.M_RideCompositeData;
        BackPackMessage.OnItemsCompositeRideReq(data.M_MatItemCode, data.M_RideItemCode);
    }

    private void OnCompositeAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
