/// <summary>
/// The achievement condition table, keyed by condition id: the text that tells what to do.
/// </summary>
public class AchievementConditionManager : CollectionSingleton<AchievementConditionManager, AchievementConditionManager.AchievementCondition, int>
{
    public class AchievementCondition
    {
        public int ID;
        public string description;
    }

    protected override int indexerFieldID { get { return 1; } }
}
