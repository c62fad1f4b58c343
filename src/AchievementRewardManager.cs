/// <summary>
/// The achievement reward table, keyed by reward id: the kind of reward and its amount.
/// </summary>
public class AchievementRewardManager : CollectionSingleton<AchievementRewardManager, AchievementRewardManager.AchievementReward, int>
{
    public enum AchievementRewardType : byte
    {
        GCash = RewardItem.GCash,
        MCash = RewardItem.MCash,
    }

    public class AchievementReward
    {
        public int ID;
        public AchievementRewardType type;
        public int rewardValue;
    }

    protected override int indexerFieldID { get { return 1; } }
}
