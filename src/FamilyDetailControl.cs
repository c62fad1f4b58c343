/*
 * Drives the family detail popup: OnCreateView picks a family from the total ranking by index, and
 * OnInitView fills the view's header labels and binds its member list. Member data for a family is
 * requested only once. Both OnInitView and the member ack handler call UserAcceptChanges for that
 * family's id.
 */
using System;
public class FamilyDetailControl : BaseViewControl<FamilyDetailView> {
    private RankInfo m_FamilyInfo;
    public FamilyDetailControl () {}
    protected override void OnInit () {}

    #region Event
    protected override void AddEvent () {
        AddCreateViewEvent (GameEvent.FAMILYDETAIL_VIEW_CREATE);
        AddOpenViewEvent (GameEvent.FAMILYDETAIL_VIEW_OPEN);
        AddCloseViewEvent (GameEvent.FAMILYDETAIL_VIEW_CLOSE);
        AddSingleViewEvent (GameEvent.FAMILY_MEMBER_ACK, new EventHandler (OnFamilyMemberAck));
    }
    protected override void OnCreateView (params object[] objs) {
        // objs[0] must be a boxed int or the cast throws; the index selects from the Total
        // ranking, and the chosen entry is kept for OnInitView.
        int index = (int)objs[0];
        m_FamilyInfo = DataShortcut.M_StateRankData.GetRankInfoByIndex (StateRankData.RankSort.Total, index);
        
    }
    protected override void OnInitView (params object[] objs) {
        if (acn != null) {
            // M_id must be numeric text or int.Parse throws.
            int id = int.Parse (m_FamilyInfo.M_id);
            // M_VAL0 feeds two arguments: for "12/30" the count label gets "12" and the last
            // argument gets the whole string.
            acn.RefreshWidget (m_FamilyInfo.M_VAL1, m_FamilyInfo.M_Rank, m_FamilyInfo.M_VAL0.Split('/')[0], m_FamilyInfo.M_VAL2, m_FamilyInfo.M_Media, m_FamilyInfo.M_VAL0);

            FamilyData fm_data = DataShortcut.M_FamilyData;
            // Only the first open for an id creates the collection and sends the request; later
            // opens reuse what is already stored.
            if (!fm_data.HasMemberReq (id)) {
                fm_data.InitUserColletion (id);
                FamilyMessage.OnFamilyGetMemberListReq (id);
            }
            // The collection is bound straight away, even while the request sent above is still
            // pending.
            acn.OnRefreshDataView (fm_data.GetUserColletion (id));
            fm_data.UserAcceptChanges (id);
        } else {
            Singleton<LogManager>.instance.DebugLogError ("FamilyWatch View Missing!");
        }
    }

    protected override void OnUpdate () { }

    public override void Reset () { }

    private void OnFamilyMemberAck (params object[] objs) {
        int id = (int)objs[0];
        DataShortcut.M_FamilyData.UserAcceptChanges (id);
    }

    #endregion
}
