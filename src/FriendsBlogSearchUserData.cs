/*
 * Holds the single search-result collection that the search view binds to. It exposes thin
 * wrappers for clearing the collection, filling it from member ids, committing changes and testing
 * for results.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 功能描述: FriendsBlogSearchUser数据类
/// </summary>
public class FriendsBlogSearchUserData : BaseData
{
    private FriendsBlogSearchUserDataCollection m_SearchUser = new FriendsBlogSearchUserDataCollection();

    public FriendsBlogSearchUserData()
    {
    }

    public void Reset()
    {
    }

    public FriendsBlogSearchUserDataCollection GetSearchUserDataCollection()
    {
        return m_SearchUser;
    }

    public long GetMemberId(int index)
    {
        // Returns 0 when the index is at or past the end; index 3 with two results gives 0.
        return m_SearchUser.GetDataValueAt(index) != null ? m_SearchUser.GetDataValueAt(index).M_MemberId : 0L;
    }

    public void ClearSearchUser()
    {
        m_SearchUser.Clear();
    }

    public void SetInfo(List<long> memberIds)
    {
        m_SearchUser.SetInfos(memberIds);
    }

    public void AcceptChanges()
    {
        m_SearchUser.AcceptChanges();
    }

    public bool HasSearchUser()
    {
        // Used by the controller to decide whether the no-result label shows.
        return m_SearchUser.count > 0;
    }
}
