/*
 * Backs the search results as a list of FriendsBlogFriendInfo built from member ids, providing the
 * count and indexed access the data view reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 功能描述: FriendsBlogSearchUser数据集合类
/// </summary>
public class FriendsBlogSearchUserDataCollection : DataCollection<FriendsBlogFriendInfo>
{
    private List<FriendsBlogFriendInfo> m_Infos = new List<FriendsBlogFriendInfo>();

    public FriendsBlogSearchUserDataCollection()
    {
    }

    public override int count
    {
        get { return m_Infos.Count; }
    }

    public override FriendsBlogFriendInfo GetDataValueAt(int index)
    {
        // An index at or past Count returns null instead of throwing.
        return m_Infos.Count > index ? m_Infos[index] : null;
    }

    public void SetInfos(List<long> memberIds)
    {
        // Replaces the previous results. Each id gets the Count social type, its relation looked
        // up in the social data, and 0 for both trailing values; AcceptChanges is not called here.
        m_Infos.Clear();
        for (int i = 0; i < memberIds.Count; ++i)
        {
            FriendsBlogFriendInfo info = new FriendsBlogFriendInfo();
            info.SetInfo(memberIds[i], FriendsBlogSocialType.Count, DataShortcut.M_FriendsBlogSocialData.GetInMyRelation(memberIds[i]), 0, 0);
            m_Infos.Add(info);
        }
    }

    public void Clear()
    {
        m_Infos.Clear();
        // Unlike SetInfos, clearing also calls AcceptChanges right away.
        AcceptChanges();
    }
}
