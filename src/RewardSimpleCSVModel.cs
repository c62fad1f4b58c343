using System.Collections.Generic;

/// <summary>
/// The reward table, keyed by row id. A reward key groups rows; each row gives the item and the
/// number a male and a female player get.
/// </summary>
public class RewardSimpleCSVModel : CollectionSingleton<RewardSimpleCSVModel, RewardSimpleCSVNode, int>
{
    public class RewardNode
    {
        public int itemCode;
        public int itemCount;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public bool ContainsRewardKey(int rewardKey)
    {
        foreach (int key in keys)
        {
            if (this[key].rewardkey == rewardKey)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The items of a reward key for the given gender, in row order. A row whose item for that
    /// gender is empty or not a number gives nothing.
    /// </summary>
    public List<RewardNode> GetItemCodeByID(int rewardKey, Gender gender)
    {
        List<RewardNode> rewards = new List<RewardNode>();
        foreach (int key in keys)
        {
            RewardSimpleCSVNode node = this[key];
            if (node.rewardkey != rewardKey)
            {
                continue;
            }
            bool male = gender == Gender.Male;
            int itemCode;
            if (int.TryParse(male ? node.item_m : node.item_f, out itemCode))
            {
                RewardNode reward = new RewardNode();
                reward.itemCode = itemCode;
                reward.itemCount = male ? node.number_m : node.number_f;
                rewards.Add(reward);
            }
        }
        return rewards;
    }
}
