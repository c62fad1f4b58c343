/*
 * Holds client-side gift state: the viewed player's ticket, fan and rank figures, one friend list
 * per rank sort, per-gift-type counts keyed by gift level, and two skip-dialog flags. Level keys
 * come from GlobalManager.M_GiftTopLevel, a semicolon-separated list. TopInit seeds every listed
 * level with zero for Send and Get, and the high, mid and low getters read positions 0, 1 and 2 of
 * that same list. InitFriendsColletion must run before friend data is used, since add, get and
 * accept index the dictionary directly and throw on a missing sort.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 礼物数据
/// </summary>
public class GiftData : BaseData
{
    private int m_TicketCount;
    private int m_FansCounts;
    private int m_Rank;

    /// <summary>
    /// One collection per RankSort; InitFriendsColletion creates them, and Reset only clears them,
    /// so the keys stay in place.
    /// </summary>
    private Dictionary<StateRankData.RankSort, GiftFriendsColletion> m_GiftFriendsColletion = new Dictionary<StateRankData.RankSort, GiftFriendsColletion>();

    /// <summary>
    /// Maps gift type to a map from gift level to count.
    /// </summary>
    private Dictionary<GiftType, Dictionary<int, int>> m_GiftInfomation = new Dictionary<GiftType, Dictionary<int, int>>();

    public GiftData() { }

    public void TopInit()
    {
        string[] strLs = Singleton<GlobalManager>.instance.M_GiftTopLevel.Split(';');
        for (int i = 0; i < strLs.Length; i++)
        {
            // For a setting such as "5;3;1", levels 5, 3 and 1 get a zero count for both types; an
            // empty entry, such as one after a trailing semicolon, makes Int32.Parse throw.
            AddGiftsInfo(GiftType.Send, Int32.Parse(strLs[i]), 0);
            AddGiftsInfo(GiftType.Get, Int32.Parse(strLs[i]), 0);
        }
    }

    public void SetGiftInfo(int ticketCount, int fansCount, int rank)
    {
        m_TicketCount = ticketCount;
        m_FansCounts = fansCount;
        // The server rank is zero-based, so 0 is stored as 1; a server value of -1 becomes 0 and
        // M_Rank then shows the no-rank text.
        m_Rank = rank + 1;
    }

    public GiftFriendsColletion GetGiftFriendsColletion(StateRankData.RankSort rankSort)
    {
        return m_GiftFriendsColletion[rankSort];
    }

    public void AddGiftFriendsInfo(StateRankData.RankSort rankSort, int rank, string nickName, string head, int headFrame, int friendValue)
    {
        m_GiftFriendsColletion[rankSort].AddGiftFriendsInfo(rank, nickName, head, headFrame, friendValue);
    }

    public void InitFriendsColletion()
    {
        foreach (StateRankData.RankSort item in Enum.GetValues(typeof(StateRankData.RankSort)))
        {
            if (!m_GiftFriendsColletion.ContainsKey(item))
                m_GiftFriendsColletion.Add(item, new GiftFriendsColletion());
        }
    }

    public void AcceptChanges(StateRankData.RankSort rankSort)
    {
        m_GiftFriendsColletion[rankSort].AcceptChanges();
    }

    public void AddGiftsInfo(GiftType type, int itemLv, int itemCount)
    {
        if (!m_GiftInfomation.ContainsKey(type))
            m_GiftInfomation.Add(type, new Dictionary<int, int>());

        // Inserts or overwrites, so a level reported twice keeps the last count.
        if (!m_GiftInfomation[type].ContainsKey(itemLv))
            m_GiftInfomation[type].Add(itemLv, itemCount);
        else
            m_GiftInfomation[type][itemLv] = itemCount;
    }

    private int GetLevel(int index)
    {
        string[] strLs = Singleton<GlobalManager>.instance.M_GiftTopLevel.Split(';');
        // The global string is split again on every call; an index past the last entry throws, so
        // the three count getters need at least three levels.
        return Int32.Parse(strLs[index]);
    }

    public int GetHighCount(GiftType type)
    {
        // Throws KeyNotFoundException if the type or level was never added; TopInit prevents this
        // for Send and Get.
        return m_GiftInfomation[type][GetLevel(0)];
    }

    public int GetMidCount(GiftType type)
    {
        return m_GiftInfomation[type][GetLevel(1)];
    }

    public int GetLowCount(GiftType type)
    {
        return m_GiftInfomation[type][GetLevel(2)];
    }

    public void Reset()
    {
        ResetGiftFriendsColletion();
        ResetAllGiftInfomation();
    }

    public void ResetGiftFriendsColletion()
    {
        foreach (StateRankData.RankSort item in Enum.GetValues(typeof(StateRankData.RankSort)))
        {
            // Lists are emptied but dictionary entries are kept, so later AddGiftFriendsInfo calls
            // still find their collection.
            if (m_GiftFriendsColletion.ContainsKey(item))
                m_GiftFriendsColletion[item].Clear();
        }
    }

    public void ResetAllGiftInfomation()
    {
        foreach (GiftType item in Enum.GetValues(typeof(GiftType)))
            ResetGiftInfomation(item);
    }

    public void ResetGiftInfomation(GiftType giftType)
    {
        if (m_GiftInfomation.ContainsKey(giftType))
        {
            // The keys are copied first because assigning through the dictionary while enumerating
            // Keys would invalidate the enumerator; counts are zeroed but keys are kept so the
            // getters do not throw.
            List<int> levels = new List<int>(m_GiftInfomation[giftType].Keys);
            for (int i = 0; i < levels.Count; i++)
                m_GiftInfomation[giftType][levels[i]] = 0;
        }
    }

    public int M_TicketCount
    {
        get { return m_TicketCount; }
    }

    public int M_FansCount
    {
        get { return m_FansCounts; }
    }

    public string M_Rank
    {
        // A stored rank of 3 shows "3"; 0 or less shows the localized no-rank text.
        get { return m_Rank > 0 ? m_Rank.ToString() : UserMgr.getInstance.languageReader["SEND_PRESENT_NO_RANK"]; }
    }

    private bool m_BuyHint;
    public void SetBuyHint(bool value)
    {
        m_BuyHint = value;
    }
    public bool M_BuyHint
    {
        get { return m_BuyHint; }
    }

    private bool m_UseHint;
    public void SetUseHint(bool value)
    {
        m_UseHint = value;
    }
    public bool M_UseHint
    {
        get { return m_UseHint; }
    }
}
