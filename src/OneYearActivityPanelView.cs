/*
 * Shows the activity panel: a data view of tabs, a default sprite taken from row 0, and a group of
 * big-image sprites of which one is shown at a time. Start registers the view, then selects row 1
 * and shows its image. A tab click clears all selections and hides every big image before raising
 * the tab event. The control answers by marking the chosen row and calling ShowCurrentSelectInfo.
 */
using UnityEngine;
using System.Collections.Generic;
public class OneYearActivityPanelView : BaseView
{
    [SerializeField]
    private UIDataView m_dataview;
    [SerializeField]
    private UISprite m_defaultURLSP;
    [SerializeField]
    private UISprite[] m_bigGroup;

    private void Start()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_OPEN, this);
        m_dataview.ItemSelected += ButtonClick;
        OneYearActivityPanelInfo info = OneYearActivityPanelModel.instance[0];
        m_defaultURLSP.spriteName = info.bigImage;

        // Row 1 must exist, and its altasIndex must be a valid index into m_bigGroup.
        OneYearActivityPanelInfo firstinfo = OneYearActivityPanelModel.instance[1];
        firstinfo.isSelect = true;
        m_bigGroup[firstinfo.altasIndex].gameObject.SetActive(true);
        m_bigGroup[firstinfo.altasIndex].spriteName = firstinfo.bigImage;




    }

    private void ResetSelect()
    {
        List<int> keyList = OneYearActivityPanelModel.instance.keys;
        for (int i = 0; i < keyList.Count; i++)
        {
            OneYearActivityPanelInfo info = OneYearActivityPanelModel.instance[keyList[i]];
            info.isSelect = false;
        }

    }
    private void RestBigImage()
    {
        for (int i = 0; i < m_bigGroup.Length; i++)
        {
            m_bigGroup[i].gameObject.SetActive(false);
        }

    }

    private void ButtonClick(int cellindex, int dataIndex, string msg)
    {
        // Clearing comes before the event, because the control's tab handler only turns the chosen
        // image back on and never hides the others.
        ResetSelect();
        RestBigImage();
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_TAB_CLICKED, dataIndex);




    }

    public void ShowCurrentSelectInfo(int index, string spname, string url)
    {
        m_bigGroup[index].gameObject.SetActive(true);
        m_bigGroup[index].spriteName = spname;
        // The control calls this after setting isSelect on the chosen row, so AcceptChanges
        // follows that change.
        OneYearActivityPanelModel.instance.AcceptChanges();



    }
    private void OpenURL()
    {
        // Raised without arguments, because the control looks up the last selected row itself.
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_BIGIMAGE_CLICKED);
    }
    private void HomePageURL()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_HOMEPAGE_CLICKED);
    }

    private void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_CLOSE);
    }
}
