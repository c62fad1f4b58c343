/*
 * An in-memory list of GiftRankInfo entries that the DataCollection base reads through count and
 * GetDataValueAt. SetGiftRankList replaces the contents with the given list's entries. The insert
 * methods put one entry at the front, which the data layer uses to add a header row.
 */
using System;
using System.Collections.Generic;

public class FriendsGiftRankCollection : DataCollection<GiftRankInfo>
{
    List<GiftRankInfo> m_GiftRankLists = new List<GiftRankInfo>();

    public override int count
    {
        get
        {
            // A null list reports 0 rows instead of throwing.
            return m_GiftRankLists == null ? 0 : m_GiftRankLists.Count;
        }
    }

    public override GiftRankInfo GetDataValueAt(int index)
    {
        // Every read sets the entry's background sprite from its current position, so the sprite
        // follows the row it is shown in. An index out of range throws from the list indexer.
        m_GiftRankLists[index].SetSpriteName(index);
        return m_GiftRankLists[index];
    }

    public void AddIceboxRankInfo(GiftRankInfo info)
    {
        m_GiftRankLists.Add(info);
    }

    public void InsertGiftRankInfo(GiftRankInfo info)
    {
        // Inserting at 0 shifts every row down one, so the entry that was at index 1 is now read
        // at index 2 and picks up that position's sprite.
        m_GiftRankLists.Insert(0, info);
    }

    public int GetCount()
    {
        return m_GiftRankLists.Count;
    }

    public int GetGiftIdByIndex(int index)
    {
        return m_GiftRankLists[index].M_GiftId;
    }

    public System.String GetGiftNameByIndex(int index)
    {
        return m_GiftRankLists[index].M_GiftName;
    }

    public void InsertIceBoxInfo(GiftRankInfo info)
    {
        m_GiftRankLists.Insert(0, info);
    }

    public void SetGiftRankList(List<GiftRankInfo> list, GiftRankListType type)
    {
        // Clears the list and then copies each element, so the collection does not alias the
        // caller's list; the GiftRankInfo objects themselves are shared.
        m_GiftRankLists.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            m_GiftRankLists.Add(list[i]);
        }
    }

    public void ClearData()
    {
        m_GiftRankLists.Clear();
    }
}
