/*
 * Runs the my-family screen by reacting to game events: it shows cached family data, chains server
 * requests, and turns each server reply code into a prompt plus, on success, a view or data
 * update. Opening resets the sort state, rebuilds and binds the member collection for the player's
 * family ID, and requests base info. The base info handler then refreshes the header and requests
 * the member list and sign state. Click events send a request, open a sub-panel after a permission
 * or level check, or re-sort members. All family data is read and changed in
 * DataShortcut.M_FamilyData.
 */
using UnityEngine;
using System;

public class MyFamilyControl : BaseViewControl<MyFamilyView>
{
    MyFamilyView m_View { get { return acn; } }
    /// <summary>
    /// Remembers the last sort applied to the member list so a repeated click on the same column
    /// flips direction; NONE means no sort since the view opened or Reset ran.
    /// </summary>
    private enum FamilyMemberOrder
    {
        NONE,
        DUTY_ASC,
        DUTY_DESC,
        DONATE_ASC,
        DONATE_DESC
    }

    #region Info
    FamilyMemberOrder m_FamilyMemberOrder;
    #endregion

    #region Method
    protected override void OnInit()
    {

    }
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MYFAMILY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MYFAMILY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MYFAMILY_VIEW_CLOSE);
        // FAMILY_BASE_INFO and FAMILY_MEMBER_ACK answer the requests sent from OnInitView and
        // OnFamilyBaseInfo, which together form the load chain for the screen.
        AddSingleViewEvent(GameEvent.FAMILY_BASE_INFO, new EventHandler(OnFamilyBaseInfo));
        AddSingleViewEvent(GameEvent.FAMILY_MEMBER_ACK, new EventHandler(OnFamilyMemberAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_SIGN_CLICK, new EventHandler(OnFamilySignClick));
        AddSingleViewEvent(GameEvent.MYFAMILY_GET_SIGN_ACK, new EventHandler(OnGetSignAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_SIGN_ACK, new EventHandler(OnSignAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_ALTER_MEDAL_ACK, new EventHandler(OnAlterMedalAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_ALTER_NOTICE_ACK, new EventHandler(OnAlterNoticeAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_DONATE_ACK, new EventHandler(OnDonateAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_QUIT_CLICK, new EventHandler(OnQuitClick));
        AddSingleViewEvent(GameEvent.MYFAMILY_DISMISS_ACK, new EventHandler(OnDismissAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_QUIT_ACK, new EventHandler(OnQuitAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_APPLY_LIST_ACK, new EventHandler(OnApplyListAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_APPLY_CHECK_ACK, new EventHandler(OnApplyCheckAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_ALL_APPLY_CHECK_ACK, new EventHandler(OnAllApplyCheckAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_SET_AUTO_PASS_ACK, new EventHandler(OnSetAutoPassAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_TRANSFER_MASTER_ACK, new EventHandler(OnTransferMasterAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_CANCEL_TRANSFER_ACK, new EventHandler(OnCancelTransferAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_PROMOTED_TO_MANAGER_ACK, new EventHandler(OnPromotedToManagerAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_REDUCEED_TO_MEMBER_ACK, new EventHandler(OnReduceedToMemberAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_KICK_MEMBER_ACK, new EventHandler(OnKickMemberAck));
        AddSingleViewEvent(GameEvent.MYFAMILY_ARPU_CLICK, new EventHandler(OnArpuClick));
        AddSingleViewEvent(GameEvent.MYFAMILY_APPLY_LIST_CLICK, new EventHandler(OnApplyClick));
        AddSingleViewEvent(GameEvent.MYFAMILY_MANAGER_CLICK, new EventHandler(OnManagerClick));
        AddSingleViewEvent(GameEvent.MYFAMILY_ORDER_BY_DUTY_CLICK, new EventHandler(OnOrderByDutyClick));
        AddSingleViewEvent(GameEvent.MYFAMILY_ORDER_BY_DONATE_CLICK, new EventHandler(OnOrderByDonateClick));
    }
    protected override void OnCreateView(params object[] objs)
    {
    }
    protected override void OnInitView(params object[] objs)
    {
        if (m_View != null)
        {
            // The sort state is cleared on every open, so the first column click afterwards starts
            // from that column's default direction.
            m_FamilyMemberOrder = FamilyMemberOrder.NONE;
            int familyID = DataShortcut.GetMyDetail().GetFamilyID();
            FamilyData familyData = DataShortcut.M_FamilyData;
            // The collection is rebuilt and bound to the view before any reply arrives; the base
            // info request below starts the chain that fills it.
            familyData.InitUserColletion(familyID);
            m_View.OnRefreshDataView(familyData.GetUserColletion(familyID));
            FamilyMessage.OnFamilyBaseInfoReq(familyID);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MyFamily View Missing!");
        }
    }
    protected override void OnUpdate()
    {

    }
    public override void Reset()
    {
        // Only the sort state is cleared; the bound collection and the view are left as they are.
        m_FamilyMemberOrder = FamilyMemberOrder.NONE;
    }
    private void OnFamilyBaseInfo(params object[] objs)
    {
        // Base info is shown first, then the member list and sign state are requested for the same
        // family ID.
        OnRefreshBaseInfo();
        FamilyMessage.OnFamilyGetMemberListReq(DataShortcut.GetMyDetail().GetFamilyID());
        FamilyMessage.OnFamilyGetSignStateReq();
    }
    private void OnRefreshBaseInfo()
    {
        // Every header field is read from cached family data for the player's current family ID.
        // Sign and donate replies also call this, so their changes show without a new base info
        // request.
        FamilyData familyData = DataShortcut.M_FamilyData;
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        m_View.OnRefreshWidget(familyData.GetFamilyName(familyID),
        familyData.GetFamilyMasterName(familyID),
        familyData.GetFamilyRank(familyID),
        familyData.GetFamilyLevel(familyID),
        familyData.GetFamilyMemberCount(familyID),
        familyData.GetFamilyExp(familyID),
        familyData.GetFamilySliderExp(familyID),
        familyData.GetFamilyIcon(familyID),
        familyData.GetFamilyNotice(familyID),
        familyData.IsMaster(familyID));
    }
    private void OnFamilyMemberAck(params object[] objs)
    {
        // Commits pending member changes for this family in the shared data. The same call also
        // follows a donation, an apply check with type 0, and any demotion reply code from 0 to 4.
        DataShortcut.M_FamilyData.UserAcceptChanges(DataShortcut.GetMyDetail().GetFamilyID());
    }
    private void OnFamilySignClick(params object[] objs)
    {
        FamilyMessage.OnFamilySignReq();
    }
    private void OnGetSignAck(params object[] objs)
    {
        // Payloads are read by position and unboxed by cast, so the sender must box exactly these
        // types; a boxed int arriving where a byte is cast throws InvalidCastException.
        int result = (int)objs[0];
        byte value = (byte)objs[1];
        int count = (int)objs[2];
        if (result == 0)
        {
            // Byte value 1 marks the player as signed and any other byte as unsigned; a count
            // above 0 lights the apply red dot, and 0 or a negative count clears it.
            m_View.OnRefreshSignState(value == 1);
            m_View.OnRefreshApplyRedState(count > 0);
        }
        else
        {
            // Any nonzero result shows one fixed prompt and leaves both states unchanged.
            PromptDlg.getInstance.initSimple(LanguageKey.FMLY_CS_95, -250f);
        }
    }
    private void OnSignAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            // On success, the family task notice is raised with a boxed byte 1 before the header
            // is refreshed. The sign state is then set to signed without another request.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYTASKNOTICE_ACK, new object[] { (byte)1 });
            OnRefreshBaseInfo();
            m_View.OnRefreshSignState(true);
        }
        else
        {
            // Codes 1 and 2 have their own text keys; every other failure falls back to
            // DATE_ERROR.
            if (result == 1)
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_38], -250f);
            
            else if (result == 2)
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_39], -250f);
            else
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
        }
    }
    private void OnAlterMedalAck(params object[] objs)
    {
        int result = (int)objs[0];
        // Codes 0 and 1 both refresh the medal. The key is built by concatenation, e.g. result 1
        // gives "FMLY_CS_3" + 7 = "FMLY_CS_37".
        if (result >= 0 && result <= 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_3" + (6 + result)], -250f);
            m_View.OnRefreshMedal(DataShortcut.M_FamilyData.GetFamilyIcon(DataShortcut.GetMyDetail().GetFamilyID()));
        }
        else if (result == 2)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.STATE_FAMILY_MONEY_NO_ENOUGH, -250f);
        }
        else if (result == 3)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.STATE_FAMILY_ALTER_MEDAL_ERROR, -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnAlterNoticeAck(params object[] objs)
    {
        int result = (int)objs[0];
        string notice = (string)objs[1];
        // Codes 0 to 2 map to keys FMLY_CS_33 to FMLY_CS_35, and each of them shows the returned
        // notice text; other codes leave the shown notice unchanged.
        if (result >= 0 && result <= 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (33 + result)], -250f);
            m_View.OnRefreshNotice(notice);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnDonateAck(params object[] objs)
    {
        int point = (int)objs[0];
        byte type = (byte)objs[1];
        int num = (int)objs[2];
        // point is the reply code. 0 applies the donation locally; 1 to 6 map to FMLY_CS_42 to
        // FMLY_CS_47 (e.g. 3 + 41 = 44); 9 has its own key; 7, 8, negatives and values above 9
        // fall to DATE_ERROR.
        if (point == 0)
        {
            // The prompt joins the type key (FMLY_CS_40 for type 0, FMLY_CS_41 for type 1), a tip
            // text and the donated amount num.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (40 + type)] 
                + UserMgr.getInstance.languageReader[LanguageKey.STATE_FAMILY_DONATE_ACK_TIP1] + num, -250f);
            OnRefreshBaseInfo();
            DataShortcut.M_FamilyData.UserAcceptChanges(DataShortcut.GetMyDetail().GetFamilyID());
            // Local currency is deducted here rather than fetched again. Type 0 removes num times
            // 100 gold, so num 5 costs 500; type 1 removes num diamonds; any other type deducts
            // nothing.
            switch (type)
            {
                case 0:
                    DataShortcut.GetMyDetail().AddGoldCash(-num * 100);
                    break;
                case 1:
                    DataShortcut.GetMyDetail().AddDiamondCash(-num);
                    break;
            }
        }
        else if (point > 0 && point < 7)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (point + 41)], -250f);
        }
        else if (point == 9)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.ONLY_VIP_CAN_DO, -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnQuitClick(params object[] objs)
    {
        // The master gets the dismiss confirmation, whose callback sends a dismiss request;
        // everyone else gets the quit confirmation and a quit request. Nothing is sent until the
        // callback runs.
        if (DataShortcut.M_FamilyData.IsMaster(DataShortcut.GetMyDetail().GetFamilyID()))
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_100],
                       new NoticeDlgControl.NoticeBtnClick(OnFamilyDismissCallBack), null, false, string.Empty, string.Empty, null, null);
        }
        else
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_99],
                       new NoticeDlgControl.NoticeBtnClick(OnFamilyQuitCallBack), null, false, string.Empty, string.Empty, null, null);
        }
    }
    private void OnFamilyDismissCallBack()
    {
        FamilyMessage.OnFamilyDismissReq();
    }
    private void OnFamilyQuitCallBack()
    {
        FamilyMessage.OnFamilyQuitReq();
    }
    private void OnDismissAck(params object[] objs)
    {
        int result = (int)objs[0];
        // Success leaves the family view and still falls through to the prompt below, so code 0
        // shows FMLY_CS_56; codes 1 to 3 show FMLY_CS_57 to FMLY_CS_59.
        if (result == 0)
        {
            m_View.OnLeaveFamily();
        }
        if (result >= 0 && result < 4)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (56 + result)], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnQuitAck(params object[] objs)
    {
        int result = (int)objs[0];
        // Code 0 leaves the family and also prompts FMLY_CS_53; codes 1 and 2 show FMLY_CS_54 and
        // FMLY_CS_55.
        if (result == 0)
        {
            m_View.OnLeaveFamily();
        }
        if (result >= 0 && result <= 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (53 + result)], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnApplyListAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            // The red dot follows whether the shared apply collection still holds any entry, not a
            // count sent with the reply.
            m_View.OnRefreshApplyRedState(DataShortcut.M_FamilyData.GetApplyColletion().HasApplyInfo());
        }
        else if (result == 1)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.FMLY_CS_93, -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnApplyCheckAck(params object[] objs)
    {
        int result = (int)objs[0];
        // Only type 0 commits member changes. The success key is 48 + type, e.g. type 1 gives
        // FMLY_CS_49.
        byte type = (byte)objs[1];
        if (result == 0)
        {
            m_View.OnRefreshApplyRedState(DataShortcut.M_FamilyData.GetApplyColletion().HasApplyInfo());
            if (type == 0)
            {
                DataShortcut.M_FamilyData.UserAcceptChanges(DataShortcut.GetMyDetail().GetFamilyID());
            }
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (48 + type)], -250f);
        }
        else if (result > 0 && result < 4)
        {
            // Failure codes 1 to 3 map to FMLY_CS_50 to FMLY_CS_52.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (result + 49)], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnAllApplyCheckAck(params object[] objs)
    {
        int result = (int)objs[0];
        byte type = (byte)objs[1];
        if (result == 0)
        {
            // With type 0, the member collection is rebuilt and the whole member list is requested
            // again, rather than changes being committed locally.
            if (type == 0)
            {
                int familyID = DataShortcut.GetMyDetail().GetFamilyID();
                DataShortcut.M_FamilyData.InitUserColletion(familyID);
                FamilyMessage.OnFamilyGetMemberListReq(familyID);
            }
            m_View.OnRefreshApplyRedState(DataShortcut.M_FamilyData.GetApplyColletion().HasApplyInfo());
           
        }
        // Codes 0 and 1 both prompt (FMLY_CS_96 and FMLY_CS_97), but only 0 reloads members and
        // refreshes the red dot above.
        if (result == 0 || result == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (96 + result)], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnSetAutoPassAck(params object[] objs)
    {
        // Whatever the reply code, the member collection is rebuilt and the member list is
        // requested again.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        DataShortcut.M_FamilyData.InitUserColletion(familyID);
        FamilyMessage.OnFamilyGetMemberListReq(familyID);
    }
    private void OnTransferMasterAck(params object[] objs)
    {
        int result = (int)objs[0];
        // Codes 0 to 4 map to FMLY_CS_60 to FMLY_CS_64. Only a prompt is shown here;
        // MyFamilyManagerControl registers its own handler for this event, which updates the
        // shared data on code 0.
        if (result >= 0 && result < 5)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (60 + result)], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnCancelTransferAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result >= 0 && result < 4)
        {
            // Codes 0 to 3 map to FMLY_CS_65 to FMLY_CS_68; no data changes here.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (65 + result)], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnPromotedToManagerAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result >= 0 && result < 6)
        {
            // Codes 0 to 5 map to FMLY_CS_82 to FMLY_CS_87; no member data is committed here, even
            // on success.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (result + 82)], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
        }
    }
    private void OnKickMemberAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result >= 0 && result < 4)
        {
            // Codes 0 to 3 map to FMLY_CS_69 to FMLY_CS_72; removing the member is left to the
            // manager controller's handler.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (69 + result)], -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
        }
    }
    private void OnReduceedToMemberAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result >= 0 && result < 5)
        {
            // Codes 0 to 4 map to FMLY_CS_88 to FMLY_CS_92, and every one of them commits member
            // changes, not only code 0.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (result + 88)], -250f);
            DataShortcut.M_FamilyData.UserAcceptChanges(DataShortcut.GetMyDetail().GetFamilyID());
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
        }
    }
    private void OnArpuClick(params object[] objs)
    {
        // Level 10 or higher opens the panel; lower levels see FMLY_CS_47 instead.
        if (DataShortcut.GetMyDetail().M_Level >= 10)
        {
            m_View.OnOpenArpu();
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.FMLY_CS_47, -250f);
        }
    }
    private void OnApplyClick(params object[] objs)
    {
        // Both the apply and the manager panels are gated on IsManager(); anyone else sees
        // FMLY_CS_5.
        if (DataShortcut.M_FamilyData.IsManager())
        {
            m_View.OnOpenApply();
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.FMLY_CS_5, -250f);
        }
    }
    private void OnManagerClick(params object[] objs)
    {
        if (DataShortcut.M_FamilyData.IsManager())
        {
            m_View.OnOpenManager();
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.FMLY_CS_5, -250f);
        }
    }
    private void OnOrderByDutyClick(params object[] objs)
    {       
        // From NONE or any donate sort, the first click passes true and records DUTY_ASC; a repeat
        // passes false and records DUTY_DESC. Trace: NONE, then DUTY_ASC, then DUTY_DESC, then
        // DUTY_ASC again.
        if (m_FamilyMemberOrder != FamilyMemberOrder.DUTY_ASC)
        {
            DataShortcut.M_FamilyData.OrderByDuty(true);
            m_FamilyMemberOrder = FamilyMemberOrder.DUTY_ASC;
        }
        else
        {
            DataShortcut.M_FamilyData.OrderByDuty(false);
            m_FamilyMemberOrder = FamilyMemberOrder.DUTY_DESC;
        }
    }
    private void OnOrderByDonateClick(params object[] objs)
    {
        // Donate sorting starts the other way. The first click passes false and records
        // DONATE_DESC, a repeat passes true and records DONATE_ASC, and a third click returns to
        // DONATE_DESC.
        if (m_FamilyMemberOrder != FamilyMemberOrder.DONATE_DESC)
        {
            DataShortcut.M_FamilyData.OrderByDonate(false);
            m_FamilyMemberOrder = FamilyMemberOrder.DONATE_DESC;
        }
        else
        {
            DataShortcut.M_FamilyData.OrderByDonate(true);
            m_FamilyMemberOrder = FamilyMemberOrder.DONATE_ASC;
        }
    }
    #endregion
}
