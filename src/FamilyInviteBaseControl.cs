/// <summary>
/// Generic base control for invite popups. It registers the apply-click and apply-ack events and
/// routes them to virtual handlers, which do nothing at this level. Subclasses override these
/// handlers and call base.AddEvent so the registrations are kept.
/// </summary>
public abstract class FamilyInviteBaseControl<T> : BaseViewControl<T> where T : FamilyIniviteBaseView
{

    protected override void OnInit() { }

    #region Event

    protected override void AddEvent()
    {
        AddSingleViewEvent(GameEvent.FAMILYINVITE_APPLY_CLICK, OnApplyClick);
        AddSingleViewEvent(GameEvent.FAMILYINVITE_APPLY_ACK, OnApplyAck);
    }
    protected override void OnCreateView(params object[] objs)
    {
    }
    /// <summary>
    /// Logs an error when no view is attached; otherwise does nothing at this level.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FamilyBaseInvite View Missing!");
        }
    }

    protected override void OnUpdate() { }

    public override void Reset() { }
    protected virtual void OnApplyClick(params object[] objs) { }
    protected virtual void OnApplyAck(params object[] objs) { }



    #endregion
}
