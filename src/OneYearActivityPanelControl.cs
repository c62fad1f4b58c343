/*
 * Handles the activity panel's events. A tab click selects a model row and has the view show that
 * row's big image. The big-image and home-page clicks pass the website of the selected row, or of
 * row 0, to ImportExternalDll.PopupBox0.
 */
using UnityEngine;

public class OneYearActivityPanelControl : BaseViewControl<OneYearActivityPanelView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_TAB_CLICKED, OnrTabClicked);
        AddSingleViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_BIGIMAGE_CLICKED, OnBigImageClicked);
        AddSingleViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_HOMEPAGE_CLICKED, OnHomePageClicked);
    }


    public override void Reset()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.COMMUNITYHALL_CLOSE_ACTIVITY);
        // The selection returns to row 1, which is the row the view selects in Start.
        m_currenttabIndex = 1;
    }

    protected override void OnInitView(params object[] objs)
    {
    }

    protected override void OnUpdate()
    {


    }
    private int m_currenttabIndex = 1;

    protected void OnrTabClicked(params object[] objs)
    {
        int index = ((int)objs[0]);
        // The data-view index is mapped through keys, which leaves out row 0, so index 0 selects
        // the first row after it.
        int id = OneYearActivityPanelModel.instance.keys[index];
        m_currenttabIndex = id;


        OneYearActivityPanelInfo info = OneYearActivityPanelModel.instance[id];
        info.isSelect = true;

        if (acn)
        {
            // The view has already cleared every selection and hidden every big image before
            // raising this event, so only this row's image becomes visible.
            acn.ShowCurrentSelectInfo(info.altasIndex, info.bigImage, info.website);
        }
    }
    protected void OnBigImageClicked(params object[] objs)
    {
        // m_currenttabIndex is the row ID of the tab clicked last, or the reset value of 1, the
        // row the view shows first.
        OneYearActivityPanelInfo info = OneYearActivityPanelModel.instance[m_currenttabIndex];
        ImportExternalDll.PopupBox0(info.website);

    }
    protected void OnHomePageClicked(params object[] objs)
    {
        // Row 0 is kept out of the tab keys and supplies the home-page link.
        OneYearActivityPanelInfo info = OneYearActivityPanelModel.instance[0];
        ImportExternalDll.PopupBox0(info.website);
    }

}
