/*
 * Controller for the main family panel: it wires family, property and ack events to FamilyView and
 * keeps the money display and the my-family button state current. OnInitView fills both currency
 * amounts from the local user detail and enables the my-family button when the family ID is
 * positive. Later acks re-derive that state from the same detail or from a flag passed in the
 * event, and apply acks become prompts chosen by result code.
 */
using UnityEngine;

public class FamilyControl : BaseViewControl<FamilyView>
{
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.FAMILY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FAMILY_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FAMILY_BASE_INFO, RefreshBaseInfo);
        AddSingleViewEvent(GameEvent.FAMILYTASKNOTICE_ACK, RefreshNoticeAck);
        AddSingleViewEvent(GameEvent.FAMILY_INTO_MY_FAMILY, OnIntoMyFamily);

        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, PropertyChange);

        AddSingleViewEvent(GameEvent.FAMILY_QUICK_ENTER_ACK, OnQuickEnterAck);

        AddSingleViewEvent(GameEvent.FAMILYCREATE_ACK, OnFamilyCreateOk);

        // Registered with AddCustomerEvent rather than AddSingleViewEvent, and OnApplyAck checks
        // acn for null before updating the button.
        AddCustomerEvent(GameEvent.FAMILYINVITE_APPLY_ACK, OnApplyAck);
        AddSingleViewEvent(GameEvent.FAMILYRANK_ACCEPT_INVITE_ACK, OnAcceptInviteAck);

        AddSingleViewEvent(GameEvent.FAMILYRANK_REFRESH_TAB, OnRefreshTab);
    }

    protected override void OnInitView(params object[] objs)
    {
        UserDetail detail = DataShortcut.GetMyDetail();
        acn.RefreshMoney(userProperty.GCash, detail.M_GoldCash);
        acn.RefreshMoney(userProperty.MCash, detail.M_DiamondCash);
        acn.RefreshMyFamilyBtnState(detail.GetFamilyID() > 0);

          HideSceneLoad.ShowScene = true;
    }

    public override void Reset()
    {

    }

    protected override void OnUpdate()
    {

    }

    private void RefreshNoticeAck(params object[] objs)
    {
        acn.RefreshTaskRedDot(objs);
    }

    private void RefreshBaseInfo(params object[] objs)
    {
        acn.RefreshInfo((int)objs[0]);
    }

    private void OnIntoMyFamily(params object[] objs)
    {
        acn.ShowMyFamily();
    }

    private void PropertyChange(params object[] objs)
    {
        int type = (int)objs[0];
        // The event carries the property type as an int, cast here to userProperty, followed by
        // the new amount.
        int count = (int)objs[1];

        acn.RefreshMoney((userProperty)type, count);
    }

    private void OnFamilyCreateOk(params object[] objs)
    {
        int result = (int)objs[0];

        if (result == 0)
        {
            acn.RefreshMyFamilyBtnState(true);
            // Called with no arguments, so objs is an empty array; OnIntoMyFamily does not read
            // it.
            OnIntoMyFamily();
        }
    }

    private void OnQuickEnterAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            acn.RefreshMyFamilyBtnState(DataShortcut.GetMyDetail().HasFamily());
        }
    }

    private void OnApplyAck(params object[] objs)
    {
        // Result code 0 is success, where type and state pick the prompt; any other code picks an
        // error prompt.
        int isOk = (int)objs[0];
        byte type = (byte)objs[1];
        byte state = (byte)objs[2];

        if (isOk == 0)//Ok
        {
            if (type == 0)//Apply
            {
                if (acn != null)
                {
                    acn.RefreshMyFamilyBtnState(DataShortcut.GetMyDetail().GetFamilyID() > 0);
                }
                PromptDlg.getInstance.initSimple(LanguageKey.FMLY_CS_73, -250);
            }
            else if (type == 1)//Get Invite
            {
                if (state == 0)
                {
                    PromptDlg.getInstance.initSimple(LanguageKey.FMLY_CS_74, -250);
                }
                else if (state == 1)
                {
                    PromptDlg.getInstance.initSimple(LanguageKey.FMLY_CS_75, -250);
                }
            }
        }
        else if (isOk >= 1 && isOk < 7)
        {
            // Codes 1 to 6 map to language keys by offset, e.g. isOk 3 reads FMLY_CS_78.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FMLY_CS_" + (75 + isOk)], -250);
        }
        else if (isOk == 9)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.FAMILY_FULL_BE_INVITED, -250);
        }
        else
        {
            // Codes 7 and 8, negative codes and codes above 9 all fall through to the generic
            // error prompt.
            PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250);
        }
    }

    private void OnAcceptInviteAck(params object[] objs)
    {
        int isOk = (int)objs[0];
        if (isOk == 0)
        {
            acn.ShowFamilyList();
            // The button state is re-derived from the stored user detail, not taken from the ack.
            acn.RefreshMyFamilyBtnState(DataShortcut.GetMyDetail().GetFamilyID() > 0);
        }
    }

    private void OnRefreshTab(params object[] objs)
    {
        bool hasFamily = (bool)objs[0];
        acn.RefreshMyFamilyBtnState(hasFamily);
    }
}
