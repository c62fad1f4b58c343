/*
 * Controller for changing the family medal. A click opens a confirmation dialog with the current
 * medal as its parameter, and the OK callback sends a change request only when the chosen medal
 * differs from the family's current one.
 */
using UnityEngine;

public class FamilyChangeMedalControl : BaseViewControl<FamilyChangeMedalView> 
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // create event
        AddCreateViewEvent(GameEvent.FAMILYCHANGEMEDAL_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FAMILYCHANGEMEDAL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FAMILYCHANGEMEDAL_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FAMILYCHANGEMEDAL_CLICK, OnChangeMedalClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FamilyChangeMedal View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }




    private void OnChangeMedalClick(params object[] objs)
    {
        byte curMedal = (byte)objs[0];
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.STATE_FAMILY_CHANGE_MEDAL_TIP],
            MedalCallBackOk, null);
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().SetParam(curMedal.ToString());
        
    }

    /// <summary>
    /// what must be a number from 0 to 255 that byte.Parse accepts; any other text throws.
    /// </summary>
    private void MedalCallBackOk(string what)
    {
        byte newMedal = byte.Parse(what);
        byte preMedal = DataShortcut.M_FamilyData.GetFamilyMedal(DataShortcut.GetMyDetail().GetFamilyID());
        // CompareTo returns 0 for equal values, so choosing the same medal sends nothing.
        if(preMedal.CompareTo(newMedal) != 0)
        {
            FamilyMessage.OnFamilyAlterMedalReq(newMedal);
        }
    }


}
