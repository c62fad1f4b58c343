/*
 * Controller for the create-family panel: it shows the creation cost from family data when the
 * view initialises and validates the name from the create click before sending a create request.
 * It maps the create ack code to a prompt. On success it raises FAMILY_INTO_MY_FAMILY, which
 * FamilyControl handles by showing its my-family page.
 */
using UnityEngine;

public class FamilyCreateControl : BaseViewControl<FamilyCreateView>
{
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FAMILYCREATE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FAMILYCREATE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FAMILYCREATE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FAMILYCREATE_CLICK, OnCreateClick);

        AddCustomerEvent(GameEvent.FAMILYCREATE_ACK, OnCreateAck);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.OnRefreshValue(DataShortcut.M_FamilyData.GetFamilyCost());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FamilyCreate View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    private void OnCreateClick(params object[] objs)
    {
        string strName = (string)objs[0];
        byte iconId = (byte)objs[1];
        // A null or empty name and any name containing an asterisk are rejected here with a
        // prompt, so no request is sent.
        if (string.IsNullOrEmpty(strName))
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_2], -250);
            return;
        }

        if (strName.Contains("*"))
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_FAMILY_CREATE_ERROR], -250);
            return;
        }
        FamilyMessage.OnFamilyCreateReq(strName, iconId);
    }

    private void OnCreateAck(params object[] objs)
    {
        int code = (int)objs[0];
        if (code == 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_27], -250);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_INTO_MY_FAMILY);
            return;
        }
        else if (code > 0 && code < 6)
        {
            // Codes 1 to 5 map by offset, e.g. code 2 reads FMLY_CS_29; code 0 has already
            // returned, and all other codes show the generic error.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (code + 27)], -250);
            return;
        }
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250);
    }
}
