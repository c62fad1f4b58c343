/// <summary>
/// The bonus table rows (LadderCSVBonus) of one season, in table order, for the season reward
/// list.
/// </summary>
public class LadderBonusSeasonData : CollectionSingleton<LadderBonusSeasonData, LadderCSVBonusNode, int>
{
    protected override int indexerFieldID
    {
        get { return 0; }
    }

    public void SetSeasonInfo(int seasonID)
    {
        Clear();
        LadderCSVBonus bonus = Singleton<LadderCSVBonus>.instance;
        for (int i = 0; i < bonus.count; i++)
        {
            LadderCSVBonusNode node = bonus.GetDataValueAt(i);
            if (node.season == seasonID)
            {
                AddInformation(count, node);
            }
        }
    }
}
