/*
 * Shared base for the dress-up controllers. Each subclass gets the item-select event, a default
 * refresh that hands the slot list to the view, and a helper that shows a localized error for a
 * failed server reply.
 */
using UnityEngine;

public abstract class SuperTeamDressUpBaseControl<T> : BaseViewControl<T> where T : SuperTeamDressUpBaseView
{
    protected SuperTeamDressUpBaseControl()
        : base()
    {
    }

    protected override void AddEvent()
    {
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_ITEM_SELECT, OnItemSelect);
    }

     protected virtual void OnItemSelect(params object[] objs)
     {

     }

    protected virtual void RefreshItemList()
    {
        acn.RefreshItemList(DataShortcut.M_SuperTeamDressUpData.GetDressUpList());
    }

    protected void MSGErrorCodeDialog(int nRet)
    {
        // Zero means success and shows nothing; any other value is looked up as an error string.
        if (nRet != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(nRet), -250f);
        }
    }
}
