/// <summary>
/// Facade over RewardItemControl: shows the rewards queued in DataShortcut.M_RewardItemData.
/// </summary>
public class RewardItemSystem : BaseSystem<RewardItemControl>
{
    public RewardItemSystem(RewardItemControl rewardItemControl)
        : base(rewardItemControl)
    {
    }

    /// <summary>
    /// finishCallBack runs once the rewards are shown; showResolved lists resolved items as what
    /// they became.
    /// </summary>
    public void ShowRewardItems(System.Action finishCallBack = null, bool showResolved = true)
    {
        control.ShowRewardItems(finishCallBack, showResolved);
    }
}
