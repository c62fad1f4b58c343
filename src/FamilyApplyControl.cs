/*
 * Controller for the family application list, linking view clicks, server replies and the money
 * display through GameEventControl. On open it shows the cached applications, requests a fresh
 * list, clears the auto-check box and fills in the gold and diamond amounts. Accept or refuse
 * clicks send a check request for one applicant or for all of them. List and check replies refresh
 * the member count and call ApplyAcceptChanges. Closing sends the checkbox state as the auto-pass
 * setting.
 */
using UnityEngine;

public class FamilyApplyControl : BaseViewControl<FamilyApplyView> 
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // create event
        AddCreateViewEvent(GameEvent.FAMILYAPPLY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FAMILYAPPLY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FAMILYAPPLY_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, PropertyChange);
        AddSingleViewEvent(GameEvent.MYFAMILY_APPLY_LIST_ACK, OnApplyListAck);
        AddSingleViewEvent(GameEvent.FAMILYAPPLY_OPER_CLICK, OnApplyOperClick);
        AddSingleViewEvent(GameEvent.MYFAMILY_APPLY_CHECK_ACK, OnApplyCheckAck);
        AddSingleViewEvent(GameEvent.FAMILYAPPLY_ALL_OPER_CLICK, OnApplyAllOperClick);
        AddSingleViewEvent(GameEvent.FAMILYAPPLY_CLOSE_CLICK, OnCloseClick);

    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.OnRefreshDataView(DataShortcut.M_FamilyData.GetApplyColletion());
            FamilyMessage.OnFamilyApplyListReq();

            // The box stays unchecked until the list reply supplies the server's setting.
            acn.OnAutoCheck(false);

            acn.OnRefreshMoney(userProperty.GCash, DataShortcut.GetMyDetail().M_GoldCash);
            acn.OnRefreshMoney(userProperty.MCash, DataShortcut.GetMyDetail().M_DiamondCash);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FamilyApply View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnApplyListAck(params object[] objs)
    {
        int err = (int)objs[0];
        // A value of 1 ticks the box; any other value clears it.
        byte autoCheck = (byte)objs[1];
        if (err == 0)
        {
            #region 刷新面板
            FamilyData data = DataShortcut.M_FamilyData;
            acn.OnRefreshMemberCount(data.GetFamilyMemberCount());
            DataShortcut.M_FamilyData.ApplyAcceptChanges();
            acn.OnAutoCheck(autoCheck == 1);
            #endregion
        }
    }

    private void PropertyChange(params object[] objs)
    {
        int property = (int)objs[0];
        int value = (int)objs[1];
        acn.OnRefreshMoney((userProperty)property, value);
    }

    private void OnApplyOperClick(params object[] objs)
    {
        int cellIndex = (int)objs[0];
        bool accept = (bool)objs[1];
        // The view sends the data index here, which is used to find the applicant whose nickname
        // goes into the request.
        FamilyUserInfomation membersInfo = DataShortcut.M_FamilyData.GetApplyColletion().GetDataValueAt(cellIndex);

        FamilyMessage.OnFamilyApplyCheckReq(accept, membersInfo.M_NickName);
    }

    private void OnApplyAllOperClick(params object[] objs)
    {
        bool all = (bool)objs[0];
        // The request gets the negation of the view's flag: accept-all sends false and refuse-all
        // sends true.
        FamilyMessage.OnFamilyAllApplyCheckReq(!all);
    }

    private void OnApplyCheckAck(params object[] objs)
    {
        int err = (int)objs[0];
        if (err == 0)
        {
            #region 刷新面板
            FamilyData data = DataShortcut.M_FamilyData;
            acn.OnRefreshMemberCount(data.GetFamilyMemberCount());
            data.ApplyAcceptChanges();

            #endregion
        }
    }

    private void OnCloseClick(params object[] objs)
    {
        bool check = (bool)objs[0];

        FamilyMessage.OnFamilySetAutoPassReq(check);
    }

}
