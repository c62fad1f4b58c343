/*
 * Controller for the recharge entry view. It registers the view's create, open and close events
 * and toggles the VIP red point from the reward count in the VIP recharge data whenever
 * RECHARGEENTRY_RED_POINT_REFRESH fires.
 */
using UnityEngine;

public class RechargeEntryControl : BaseViewControl<RechargeEntryView>
{
	#region base method

	public RechargeEntryControl()
    {
    }

    /// <summary>
    /// create data progress
    /// </summary>
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
		AddCreateViewEvent(GameEvent.RECHARGEENTRY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.RECHARGEENTRY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.RECHARGEENTRY_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.RECHARGEENTRY_RED_POINT_REFRESH, OnRefreshRedPoint);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
		if(acn != null)
		{

		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("RechargeEntry View Missing!");
		}
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    #endregion

	private void OnRefreshRedPoint(params object[] objs)
	{
		// The red point shows when at least one reward is available. A count of 0 hides it.
		acn.RefreshRedPoint(DataShortcut.M_VipRechargeData.GetRewardCount() > 0);
	}
}
