/// <summary>
/// The first-pay offer: PAY_FP_GETINFO asks the server for it (the reply fills PropleManager).
/// Paying goes through the platform, never through this controller.
/// </summary>
public class PayControl : BaseControl
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.PAY_FP_GETINFO, OnGetInfo);
    }

    private void OnGetInfo(params object[] objs)
    {
        PayMessage.FP_GETINFO_REQ();
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
