using System.Collections.Generic;

/// <summary>
/// The badge table, keyed by badge id, with the style tab chosen in the badge scene, the order of
/// that tab's badges, and the player's bonus totals that the summary reply gives.
/// </summary>
public class BadgeCSVData : CollectionSingleton<BadgeCSVData, BadgeCSVInfo, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Style tab shown: 1 normal, 2 private, 3 extreme.
    /// </summary>
    public int selectTypeID = 1;

    /// <summary>
    /// Bonus totals in the order of the scene's tip rows: gold, experience, two growth times,
    /// fashion value.
    /// </summary>
    public int[] badgeAllAttributeValue = new int[5];

    /// <summary>
    /// Ids of the chosen tab's badges in the order MakeBadgeOrder gives.
    /// </summary>
    public List<int> badgeOrderIds = new List<int>();

    /// <summary>
    /// Orders the badges of one style tab by state, then BadgeOrder, then id (ListCompare).
    /// </summary>
    public void MakeBadgeOrder(int typeID)
    {
        List<BadgeCSVInfo> infos = new List<BadgeCSVInfo>();
        foreach (BadgeCSVInfo info in _informations.Values)
        {
            if (info.badgeType == typeID)
            {
                infos.Add(info);
            }
        }
        infos.Sort(new ListCompare());
        badgeOrderIds.Clear();
        for (int i = 0; i < infos.Count; i++)
        {
            badgeOrderIds.Add(infos[i].BadgeId);
        }
    }
}
