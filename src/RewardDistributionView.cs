/*
 * Relays the reward-distribution panel's input to the global game event bus, and exposes setters
 * through which the handler of those events fills the panel back in. Enabling the panel wires the
 * buttons, scroll bar and member grid, then announces itself with REWARDDISTRIBUTION_VIEW_OPEN,
 * passing this view. Disabling raises the close event first and then unwires the same handlers.
 * Each handler only forwards a GameEvent, so the panel keeps no distribution state of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardDistributionView : BaseView
{
    [SerializeField]
    UILabel   m_LabelNotDis;
    [SerializeField]
    UILabel   m_LabelDis;
    [SerializeField]
    UILabel   m_LabelTotal;
    [SerializeField]
    UIScrollBar m_ScrollBarDis;
    [SerializeField]
    UIResourceGrid   m_GridMemberCell;
    [SerializeField]
    UIEventListener m_ButtonCancle;
    [SerializeField]
    UIEventListener m_ButtonEverage;
    [SerializeField]
    UIEventListener m_ButtonConfirm;
    [SerializeField]
    PopupClose m_ClosePanel;

    GridIntContents    m_GridContent;

    void OnEnable()
    {
        m_GridMemberCell.ItemSelected += OnMemberListClick;
        // The int list that RefreshList writes into sits on the grid's own GameObject. It is
        // looked up on every enable, so it is cached before RefreshList can use it.
        m_GridContent = m_GridMemberCell.GetComponent<GridIntContents>();
        m_ButtonCancle.onClick += OnButtonCancleClick;
        m_ButtonEverage.onClick += OnButtonEverageClick;
        m_ButtonConfirm.onClick += OnButtonConfirmClick;
        m_ScrollBarDis.onChange += OnScrollBarChange;

        // Raised after all handlers are attached, so a listener that calls straight back into this
        // view finds it fully wired.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.REWARDDISTRIBUTION_VIEW_OPEN,this);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.REWARDDISTRIBUTION_VIEW_CLOSE);

        m_ButtonCancle.onClick -= OnButtonCancleClick;
        m_ButtonEverage.onClick -= OnButtonEverageClick;
        m_ButtonConfirm.onClick -= OnButtonConfirmClick;
        m_GridMemberCell.ItemSelected -= OnMemberListClick;
        m_ScrollBarDis.onChange -= OnScrollBarChange;
    }

    void OnScrollBarChange(UIScrollBar scrollBar)
    {
        // Forwards the raw scroll position, not a reward amount, and leaves any conversion to the
        // listener.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.REWARDDISTRIBUTION_SCROLLBARREWARD_CHANGE,scrollBar.scrollValue);
    }

    public void SetRewardDis(int count)
    {
        m_LabelDis.text = count.ToString();
    }

    public void SetRewardNotDis(int count)
    {
        m_LabelNotDis.text = count.ToString();
    }
    public void SetRewardTotal(int total)
    {
        m_LabelTotal.text = total.ToString();
    }

    public void SetSliderValue(float value)
    {
        m_ScrollBarDis.scrollValue = value;
    }

    public void RefreshList(List<int> dataList)
    {
        // A null list is ignored, so the grid keeps showing what it showed before.
        if(dataList == null)
        {
            return;
        }

        // The new list is stored first, then the grid is reset and given one cell per entry; an
        // empty list gives zero cells.
        m_GridContent.intContents = dataList;
        m_GridMemberCell.Reset();
        m_GridMemberCell.refreshCount = dataList.Count;
    }
    public void RefreshMemberCells()
    {
        m_GridMemberCell.RefreshCells();
    }

    public void ClosePanel()
    {
        m_ClosePanel.Close();
    }

    void OnMemberListClick(object content,Transform trans)
    {
        // The selected content is unboxed to int, so the grid must hand out boxed ints, such as
        // the values placed in intContents.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.REWARDDISTRIBUTION_MEMBERCELL_CLICK,(int)content);
    }

    void OnButtonCancleClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.REWARDDISTRIBUTION_BUTTONCANCLE_CLICK);
    }

    void OnButtonEverageClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.REWARDDISTRIBUTION_BUTTONEVERAGE_CLICK);
    }

    void OnButtonConfirmClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.REWARDDISTRIBUTION_BUTTONCONFIRM_CLICK);
    }
}
