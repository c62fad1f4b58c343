/*
 * Steps through tutorial pages: the start page arrives with the create event, page buttons move it
 * forward or back, and each change is redrawn through acn.RefreshView as a byte page number.
 */
using System;
using UnityEngine;

public class SuperTeamShowTutorialControl : BaseViewControl<SuperTeamShowTutorialView>
{
    private SuperTeamShowTutorial m_CurTutorial;

    public SuperTeamShowTutorialControl()
        : base()
    {
    }

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_PAGE_BTN_CLICK, new EventHandler(OnPageBtnClick));
    }

    protected override void OnCreateView(params object[] objs)
    {
        // The start page comes in as objs[0] and is converted to the enum.
        m_CurTutorial = (SuperTeamShowTutorial)(int)objs[0];
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_SHOW_VIEW);
    }

    protected override void OnInitView(params object[] objs)
    {
        if(acn != null)
        {
            RefreshView();
        }
        else
        {
            LogManager.instance.DebugLogError("SuperTeamShowTutorial View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    private void OnPageBtnClick(params object[] objs)
    {
        bool isAdd = (bool)objs[0];
        // Forward steps happen only below End; every other case goes to the second test, which
        // steps back whenever the page is above 0.
        if(isAdd && m_CurTutorial != SuperTeamShowTutorial.End)
        {
            m_CurTutorial += 1;
        }
        else if(m_CurTutorial != 0)
        {
            m_CurTutorial -= 1;
        }
        RefreshView();
    }

    private void RefreshView()
    {
        acn.RefreshView((byte)m_CurTutorial);
    }
}
