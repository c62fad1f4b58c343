using System.Collections.Generic;

/// <summary>
/// Rewards queued for the reward popup (RewardItemSystem.ShowRewardItems shows them), in the order
/// they were added. A resolved reward names the item it was turned into.
/// </summary>
public class RewardItemData : BaseData
{
    public class RewardItem
    {
        public int itemCode;
        public int count;
        /// <summary>
        /// -1 for an item without a time limit.
        /// </summary>
        public int days;
        public int resolveItemCode;
        public int resolveTimes;
    }

    private List<RewardItem> m_RewardItems = new List<RewardItem>();

    public List<RewardItem> M_RewardItems { get { return m_RewardItems; } }

    public void AddRewardItem(int itemCode, int count, int days = -1, int resolveItemCode = 0, int resolveTimes = 0)
    {
        RewardItem item = new RewardItem();
        item.itemCode = itemCode;
        item.count = count;
        item.days = days;
        item.resolveItemCode = resolveItemCode;
        item.resolveTimes = resolveTimes;
        m_RewardItems.Add(item);
    }

    public void Reset()
    {
        m_RewardItems.Clear();
    }
}
