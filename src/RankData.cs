/// <summary>
/// Holds the wedding rank list keyed by nickname; ClearWeddingRank empties it and
/// AddWeddingRankInfo adds or updates rows.
/// </summary>
public class RankData
{
    #region MemberVariable
    RankDataCollection m_WeddingRankDataCollection = new RankDataCollection();
    #endregion MemberVariable

    public RankDataCollection this[RANKKIND rankKind]
    {
        get
        {
            // Only RANKKIND.WEDDING has a collection; any other kind returns null.
            if (rankKind == RANKKIND.WEDDING)
                return m_WeddingRankDataCollection;
            return null;
        }
    }

    public RankDataCollection M_WeddingRankDataCollection
    {
        get
        {
            return m_WeddingRankDataCollection;
        }
    }

    public void ClearWeddingRank()
    {
        m_WeddingRankDataCollection.Clear();
    }
    public void AddWeddingRankInfo(string nickName, string coupleName, int blessing, string weddingTime, int index)
    {
        RankDataCell cell;
        // A row is matched by either name, so a couple listed in either order updates one cell.
        // For example, with key "A" stored, the row ("B", "A") updates that cell, which stays
        // keyed "A" while its m_NickName becomes "B".
        if (m_WeddingRankDataCollection.ContainsKey(nickName))
            cell = m_WeddingRankDataCollection[nickName];
        else if (m_WeddingRankDataCollection.ContainsKey(coupleName))
            cell = m_WeddingRankDataCollection[coupleName];
        else
        {
            cell = new RankDataCell();
            // New cells are keyed by nickname only.
            m_WeddingRankDataCollection.AddInformation(nickName, cell);
        }
        cell.m_Index = index;
        cell.m_NickName = nickName;
        cell.m_NickNameCouple = coupleName;
        cell.m_Blessing = blessing;
        cell.m_WeddingTime = weddingTime;
    }
}
