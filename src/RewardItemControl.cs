using System.Collections.Generic;

/// <summary>
/// Shows the rewards queued in RewardItemData, one prompt line each, then empties the queue and
/// calls the caller back. A system controller: it lasts for the whole run.
/// </summary>
public class RewardItemControl : BaseControl
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        DataShortcut.M_RewardItemData.Reset();
    }

    /// <summary>
    /// With showResolved an item that was turned into another (resolveItemCode not 0) is listed
    /// as what it became, resolveTimes of it; otherwise as the item given.
    /// </summary>
    public void ShowRewardItems(System.Action finishCallBack, bool showResolved)
    {
        List<RewardItemData.RewardItem> items = DataShortcut.M_RewardItemData.M_RewardItems;
        for (int i = 0; i < items.Count; i++)
        {
            RewardItemData.RewardItem item = items[i];
            string message = showResolved && item.resolveItemCode != 0
                ? CommonUtil.GetRewardMessage(item.resolveItemCode, item.resolveTimes)
                : CommonUtil.GetRewardMessage(item.itemCode, item.days, item.count);
            PromptDlg.getInstance.initSimple(message, "Notice");
        }
        Reset();
        if (finishCallBack != null)
        {
            finishCallBack();
        }
    }
}
