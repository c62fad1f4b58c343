/*
 * Registers the bag filter view's create, open and close events with the base view control. Reset
 * sets the condition flag back to 0, and the other hooks do nothing.
 */
using UnityEngine;

public class BagFilterControl : BaseViewControl<BagFilterView>
{
    private long m_ConditionFlag;
    private string m_Message = string.Empty;

    protected override void AddEvent()
    {
        base.AddCreateViewEvent(GameEvent.BAGFILTER_VIEW_CREATE);
        base.AddOpenViewEvent(GameEvent.BAGFILTER_VIEW_OPEN);
        base.AddCloseViewEvent(GameEvent.BAGFILTER_VIEW_CLOSE);
    }
    protected override void OnInit()
    {
    }
    protected override void OnInitView(params object[] objs)
    {
    }
    protected override void OnUpdate()
    {
    }
    public override void Reset()
    {
        this.m_ConditionFlag = 0L;
    }
}
