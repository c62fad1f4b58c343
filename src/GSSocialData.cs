/*
 * Keeps the social list for users on other GS servers and sorts each user into friend, fans and
 * attention sections by relation. Adds and removals both go through OperSelectUserInfo. It takes
 * the user out of the old section and online tally and files them under the type mapped from the
 * relation byte. It copies state from search results, then makes the message view find its
 * selected row again and publishes m_FriendsDataColl and the chat manager. GetFriendList builds a
 * separate online-sorted list of friend and attention users and caches its "online/total" text for
 * GetOnlineAndAllCount.
 */
using System;
using System.Collections.Generic;

public class GSSocialData : SocialData
{
    /// <summary>
    /// Empty until GetFriendList runs, so GetOnlineAndAllCount returns an empty string before then.
    /// </summary>
    private string m_FriendOnlineCount = string.Empty;
    private bool m_HasReqMsg = false;
    public bool M_HasReqMsg { get { return m_HasReqMsg; } }

    public override void InitTitleInfo()
    {
        // Sections are initialised in the same order SearchInfos adds them: count row, friends,
        // fans, attention.
        InitTitleInfo(SocialType.Count, true);
        InitTitleInfo(SocialType.FriendAndAttention, true);
        InitTitleInfo(SocialType.Fans, true);
        InitTitleInfo(SocialType.Attention, true);
    }

    /// <summary>
    /// True for Attention as well as Friend relations; Fans, None and users absent from m_DicUsers
    /// give false.
    /// </summary>
    public bool IsFriendRelation(int userIndex)
    {
        if (m_DicUsers.ContainsKey(userIndex))
        {
            return m_DicUsers[userIndex].M_Relation == Relation.Attention || m_DicUsers[userIndex].M_Relation == Relation.Friend;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the list from scratch and publishes once at the end; the count row always gets
    /// false, while the three relation sections honour isSearch.
    /// </summary>
    public override void SearchInfos(bool isSearch, string content)
    {
        m_SearchContent = content;
        m_FriendsDataColl.Clear();

        AddTitleInfo(SocialType.Count, false, content);
        AddTitleInfo(SocialType.FriendAndAttention, isSearch, content);
        AddTitleInfo(SocialType.Fans, isSearch, content);
        AddTitleInfo(SocialType.Attention, isSearch, content);

        m_FriendsDataColl.AcceptChanges();
    }
    /// <summary>
    /// Removing from a section that does not exist or does not hold the user does nothing.
    /// </summary>
    private void RemoveTypeInfo(int userIndex, SocialType socialType)
    {
        if (m_DicTypeUsers.ContainsKey(socialType))
        {
            if (m_DicTypeUsers[socialType].Contains(userIndex))
            {
                m_DicTypeUsers[socialType].Remove(userIndex);
            }
        }
    }
    /// <summary>
    /// Drops the user from the given section and from m_DicUsers; other sections are not touched.
    /// </summary>
    private void RemoveInfo(int userIndex, SocialType socialType)
    {
        RemoveTypeInfo(userIndex, socialType);
        if (m_DicUsers.ContainsKey(userIndex))
        {
            m_DicUsers.Remove(userIndex);
        }
    }
    public void AddFriendInfo(int memId, string nickname, byte relation, int gsCode)
    {
        OperSelectUserInfo(true, memId, relation, gsCode, nickname);
    }
    public void RemoveFriend(int memId, byte relation, int gsCode)
    {
        OperSelectUserInfo(false, memId, relation, gsCode);
    }

    /// <summary>
    /// The old section and online flag must be read before AddInfo replaces the entry; a user not
    /// yet known is passed to ReduceOnlineCount as section All and offline. Removal also goes
    /// through AddInfo: the relation byte decides where the user now lives, e.g. None files them
    /// under All.
    /// </summary>
    private void OperSelectUserInfo(bool isAddFriend, int memId, byte relation, int gsCode, string nickname = "")
    {
        SocialType oldSocialType = Contains(memId) ? m_DicUsers[memId].m_FriendsType : SocialType.All;
        bool oldOnline = Contains(memId) ? m_DicUsers[memId].M_IsOnline : false;
        RemoveTypeInfo(memId, oldSocialType);
        ReduceOnlineCount(oldSocialType, oldOnline);

        SocialType newSocialType = GetSocialTypeByRelation(relation);
        AddInfo(memId, newSocialType);
        SocialInformation socialInfo = DataShortcut.M_SocialSearchUserData.GetInfomationByUserIndex(memId);

        // The state is copied only when the search data knows this user; otherwise the existing
        // state stays.
        if (socialInfo != null)
        {
            m_DicUsers[memId].state = socialInfo.state;
        }
        bool newOnline = m_DicUsers[memId].M_IsOnline;
        AddOnlineCount(newSocialType, newOnline);

        UpdateSelectInfo(isAddFriend, m_DicUsers[memId]);
        // Set to 1 after an add and 0 after a removal.
        m_DicUsers[memId].m_AttentionApply = (byte)(isAddFriend ? 1 : 0);

        if (!string.IsNullOrEmpty(nickname))
        {
            m_DicUsers[memId].nickName = nickname;
        }
        m_DicUsers[memId].UpdateGSCode(gsCode);
        m_DicUsers[memId].m_FriendsType = newSocialType;

        // Rows may have moved, so the message view finds its selected row again before anything is
        // published.
        DataShortcut.M_MsgSocialData.GetSelectIndex();
        m_FriendsDataColl.AcceptChanges();
        Singleton<ChatInfoManager>.instance.AcceptChanges();
    }

    /// <summary>
    /// Unknown relation values fall back to All, the same as None; Friend files the user under the
    /// combined friend-and-attention section.
    /// </summary>
    private SocialType GetSocialTypeByRelation(byte relation)
    {
        Relation newRelation = (Relation)relation;
        switch (newRelation)
        {
            case Relation.None: return SocialType.All;
            case Relation.Attention: return SocialType.Attention;
            case Relation.Fans: return SocialType.Fans;
            case Relation.Friend: return SocialType.FriendAndAttention;
            default: return SocialType.All;
        }
    }

    public override void UpdateAllFriendUnread()
    {
        UpdateFriendUnread(SocialType.FriendAndAttention);
        UpdateFriendUnread(SocialType.Fans);
        UpdateFriendUnread(SocialType.Attention);
        m_FriendsDataColl.AcceptChanges();
    }

    public void SetReqMsg(bool hasReq)
    {
        m_HasReqMsg = hasReq;
    }


    /// <summary>
    /// Merges friends and attention users into m_AttentionFriendsDataColl; a null list is skipped.
    /// With 3 of 7 friends and 1 of 4 attention users online, the cached text is "4/11".
    /// </summary>
    public void GetFriendList()
    {
        List<SocialInformation> friendList = GetSocialInfosByType(SocialType.FriendAndAttention);
        List<SocialInformation> attentionList = GetSocialInfosByType(SocialType.Attention);
        int tmpCount = 0;   // 对方在线人数
        int tmpAllCount = 0; // 对方好友总人数

        // copy数据到新的集合中,并且拍好序
        m_AttentionFriendsDataColl.Clear();
        if (friendList != null)
        {
            tmpAllCount = friendList.Count;
            m_AttentionFriendsDataColl.AddRangeInfo(friendList);
            for (int i = 0; i < friendList.Count; i++)
            {
                if (friendList[i].M_IsOnline)
                {
                    tmpCount++;
                }
            }
        }

        if (attentionList != null)
        {
            tmpAllCount += attentionList.Count;
            m_AttentionFriendsDataColl.AddRangeInfo(attentionList);
            for (int i = 0; i < attentionList.Count; i++)
            {
                if (attentionList[i].M_IsOnline)
                {
                    tmpCount++;
                }
            }
        }

        // 设置全部好友数量
        m_FriendOnlineCount = tmpCount.ToString() + @"/" + tmpAllCount;
        // Sorting runs after both lists are added, so the online order covers the whole merged
        // list.
        m_AttentionFriendsDataColl.SortByOnline();
        m_AttentionFriendsDataColl.AcceptChanges();
    }

    public override string GetOnlineAndAllCount()
    {
        return m_FriendOnlineCount;
    }
}
