/// <summary>
/// Control for the family invitation popup. It registers the view's create, open and close events
/// along with the inherited apply events. It fills the view from the pending invite stored in
/// FamilyData, and when the apply event fires it sends an apply request for that invite's family.
/// </summary>
public class FamilyInviteControl : FamilyInviteBaseControl<FamilyInviteView> {
    
    public FamilyInviteControl () {}
    protected override void OnInit () {}

    #region Event

    protected override void AddEvent () {
        AddCreateViewEvent (GameEvent.FAMILYINVITE_VIEW_CREATE);
        AddOpenViewEvent (GameEvent.FAMILYINVITE_VIEW_OPEN);
        AddCloseViewEvent (GameEvent.FAMILYINVITE_VIEW_CLOSE);
        // Without this call the apply-click and apply-ack handlers would never be registered.
        base.AddEvent();
    }
    protected override void OnCreateView (params object[] objs) {
    }
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            FamilyData fl_data = DataShortcut.M_FamilyData;
            // Rank and level are turned into strings, and the invite's user name becomes the
            // content line through SetContent.
            acn.RefreshWidget(fl_data.GetInviteFamilyName(), fl_data.GetInviteFamilyRank().ToString(), 
                fl_data.GetInviteFamilyCount(), fl_data.GetInviteFamilyLevel().ToString(), fl_data.GetInviteFamilyIcon(), fl_data.GetInviteUserName());

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FamilyInvite View Missing!");
        }
    }

    protected override void OnApplyClick(params object[] objs)
    {
     FamilyMessage.OnFamilyApplyReq(DataShortcut.M_FamilyData.GetInviteFamilyID());
    }

    protected override void OnApplyAck(params object[] objs) { }

    #endregion
}
