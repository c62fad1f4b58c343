/*
 * Handles the super-group apply list by reacting to open, refresh, per-applicant and
 * bulk-operation events. It reads SuperGroupData, sends requests through SuperGroupMessage and
 * updates SuperGroupApplyView. A click event carries a list index, which is turned into a user id
 * before the request goes out. Each acknowledgement shows a prompt and then re-runs the refresh
 * that opening the view performs, so the bulk buttons follow the latest data.
 */
using UnityEngine;

public class SuperGroupApplyControl : BaseViewControl<SuperGroupApplyView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.SUPERGROUPAPPLY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERGROUPAPPLY_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_REFRESH_LIST, OnRefreshApplyList);
        AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_OPER_CLICK, OnApplyOperClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_OPER_ACK, OnApplyOperAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_OPER_ALL_ACK, OnApplyOperAllAck);
        AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_OPER_All_AGREE_CLICK, OnApplyOperAllAgreeClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_OPER_All_DELETE_CLICK, OnApplyOperAllDeleteClick);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // The view is bound to the apply collection before the first refresh, so its rows and
            // its button states come from the same data.
            acn.InitDataView(DataShortcut.M_SuperGroupData.GetApplyData());
            OnRefreshApplyList();
        }
        else
        {
            LogManager.instance.DebugLogError("SuperGroupApply View Missing!");
        }
    }

    protected override void OnUpdate()
    {
        
    }

    public override void Reset()
    {
    }

    void OnRefreshApplyList(params object[] objs)
    {
        SuperGroupData d = DataShortcut.M_SuperGroupData;
        d.ApplyChangeAccept();
        // Passes two flags, whether the list is full and whether any application exists; the view
        // derives both bulk button states from them.
        acn.RefreshWidget(d.IsApplyFullInfo(), d.HasApply());       
    }

    void OnApplyOperClick(params object[] objs)
    {
        // objs[0] is the data index and objs[1] is a boxed byte, 0 for agree and 1 for any other
        // action, as SuperGroupApplyView sends them. Unboxing any other type throws
        // InvalidCastException.
        int index = (int)objs[0];
        byte oper = (byte)objs[1];
        int userid = DataShortcut.M_SuperGroupData.GetUserIndex(index);
        SuperGroupMessage.OnSuperGroupApplyOperReq(oper, userid);       
    }

    void OnApplyOperAck(params object[] objs)
    {
        byte result = (byte)objs[0];
        int index = (int)objs[1];
        // A result of 0 names the handled applicant in the prompt; any other result shows one
        // generic message.
        if (result == 0)
        { 
            string nickname = DataShortcut.M_SuperGroupData.GetNickname(index);
            
            string notice = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPLY_GROUP],
                                nickname);
            PromptDlg.getInstance.initSimple(notice, -250);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER, -250);
        }

        OnRefreshApplyList();
    }

    void OnApplyOperAllAgreeClick(params object[] objs)
    {        
        // When ApplyListExceedMyUser reports true, agree-all is sent only after the player
        // confirms the notice dialog, which calls OnCallAllApplyAgreeClick. Otherwise the request
        // goes out at once.
        if (DataShortcut.M_SuperGroupData.ApplyListExceedMyUser())
        {
            string notice = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_INFO_APPLY_LIST_NOTICE]);
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, notice,
            OnCallAllApplyAgreeClick, null, false, string.Empty, string.Empty);
        }
        else
        {
            OnCallAllApplyAgreeClick();
        }
    }

    void OnCallAllApplyAgreeClick()
    {
        // Operation code 0 agrees to all, and OnApplyOperAllDeleteClick sends 1 to remove all.
        // These match the codes the single-applicant path uses.
        SuperGroupMessage.OnSuperGroupApplyOperAllReq(0);     
    }

    void OnApplyOperAllDeleteClick(params object[] objs)
    {
        SuperGroupMessage.OnSuperGroupApplyOperAllReq(1);
    }

    void OnApplyOperAllAck(params object[] objs)
    {
        byte result = (byte)objs[0];
        // The second argument is a string inserted into the success message. In the
        // single-applicant acknowledgement, the second argument is an index instead.
        string info = (string)objs[1];
        if (result == 0)
        {            
            string notice = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPLY_ALL_GROUP],
                                info);
            PromptDlg.getInstance.initSimple(notice, -250);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER, -250);
        }

        OnRefreshApplyList();
    }

}
