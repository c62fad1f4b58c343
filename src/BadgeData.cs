using System.Collections.Generic;
using System;

/// <summary>
/// Orders badges ascending by badgestate, then BadgeOrder, then BadgeId; it returns 0 only when all
/// three are equal, e.g. equal states with orders 2 and 3 give -1.
/// </summary>
public class ListCompare : IComparer<BadgeCSVInfo>
{
    public ListCompare()
    {
    }

    public int Compare(BadgeCSVInfo badge1, BadgeCSVInfo badge2)
    {
        if (badge1.badgestate < badge2.badgestate)
            return -1;
        else if (badge1.badgestate > badge2.badgestate)
            return 1;

        if (badge1.BadgeOrder < badge2.BadgeOrder)
            return -1;
        else if (badge1.BadgeOrder > badge2.BadgeOrder)
            return 1;

        if(badge1.BadgeId < badge2.BadgeId)
        {
            return -1;
        }
        else if (badge1.BadgeId > badge2.BadgeId)
        {
            return 1;
        }

        return 0;
    }
}

public class BadgeDetail
{
    string m_UserName = string.Empty;

    /// <summary>
    /// Badge ids kept in ascending headShowPos order, as looked up in BadgeCSVData, after every
    /// change made through this class.
    /// </summary>
    private List<int> m_BadgesEquiped = new List<int>();

    /// <summary>
    /// Copies the ids into a new list, so later edits to either instance do not affect the other.
    /// </summary>
    public BadgeDetail(BadgeDetail badgeDetail)
    {
        m_BadgesEquiped = null;
        m_BadgesEquiped = new List<int>();
        for (int i = 0; i < badgeDetail.m_BadgesEquiped.Count; i++)
        {
            m_BadgesEquiped.Add(badgeDetail.m_BadgesEquiped[i]);
        }
        SortByPosition();
    }

    public BadgeDetail()
    {
    }

    void SortByPosition()
    {
        // List.Sort is unstable, so ids that share a headShowPos may end up in any relative order.
        m_BadgesEquiped.Sort((item1, item2) => {
            var pos1 = Singleton<BadgeCSVData>.instance[item1].headShowPos;
            var pos2 = Singleton<BadgeCSVData>.instance[item2].headShowPos;
            if (pos1 > pos2)
            {
                return 1;
            }

            if (pos1 < pos2)
            {
                return -1;
            }

            return 0;
        });
    }

    public List<int> GetBadgesEquiped()
    {
        // Returns the live list, so edits made by callers skip the re-sort.
        return m_BadgesEquiped;
    }

    public void Add(int value)
    {
        m_BadgesEquiped.Add(value);
        SortByPosition();
    }

    public int GetEquipCount()
    {
        return m_BadgesEquiped.Count;
    }

    public void ResetBadgesEquiped(List<int> value)
    {
        if(value != null)
        {
            // Keeps the caller's list itself rather than a copy, so the caller sees the reordering
            // and any later Add.
            m_BadgesEquiped = value;
            SortByPosition();
        }
    }
}

public class BadgeData : BaseData
{
    public BadgeData()
    {
    }

    public void Reset()
    {
    }
}
