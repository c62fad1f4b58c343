/*
 * Defines one daily active-reward row and a singleton collection of such rows keyed by an int
 * field.
 */
using UnityEngine;

public class DailyActiveRewardInfo
{
    public int m_ID;
    public string m_Rewards;
    public int m_Quantity;
    public int m_AvtiveValue;
}

public class DailyActiveRewardModel : CollectionSingleton<DailyActiveRewardModel, DailyActiveRewardInfo, int>
{
    protected override int indexerFieldID { get { return 1; } }
}
