using System.Collections.Generic;

/// <summary>
/// The player's social relations on this game server: every known user by index, the users of
/// each SocialType, and the list shown by the social view, which is made of a title row per type
/// (userIndex 0) followed, while the title is open or a search runs, by that type's users.
/// </summary>
public partial class SocialData : BaseData
{
    protected Dictionary<int, SocialInformation> m_DicUsers = new Dictionary<int, SocialInformation>();
    protected Dictionary<SocialType, List<int>> m_DicTypeUsers = new Dictionary<SocialType, List<int>>();
    protected Dictionary<SocialType, SocialInformation> m_DicTitles = new Dictionary<SocialType, SocialInformation>();
    protected SocialDataCollection m_FriendsDataColl = new SocialDataCollection();
    protected SocialDataCollection m_AttentionFriendsDataColl = new SocialDataCollection();
    protected string m_SearchContent = string.Empty;

    private List<int> m_ReceiveFlowerUsers = new List<int>();
    private byte m_AttentionApply;

    public byte M_AttentionApply { get { return m_AttentionApply; } }

    public virtual void Reset()
    {
        m_DicUsers.Clear();
        m_DicTypeUsers.Clear();
        m_FriendsDataColl.Clear();
        m_AttentionFriendsDataColl.Clear();
        m_ReceiveFlowerUsers.Clear();
        m_SearchContent = string.Empty;
        foreach (SocialInformation title in m_DicTitles.Values)
        {
            title.M_OnlineCount = 0;
            title.M_UnreadCount = 0;
        }
    }

    #region title
    public virtual void InitTitleInfo()
    {
        InitTitleInfo(SocialType.Count, true);
        InitTitleInfo(SocialType.FriendAndAttention, true);
        InitTitleInfo(SocialType.Attention, true);
        InitTitleInfo(SocialType.Fans, true);
        InitTitleInfo(SocialType.Family, true);
    }

    protected void InitTitleInfo(SocialType socialType, bool isOpen)
    {
        SocialInformation title;
        if (!m_DicTitles.TryGetValue(socialType, out title))
        {
            title = new SocialInformation();
            title.m_FriendsType = socialType;
            m_DicTitles.Add(socialType, title);
        }
        title.M_IsOpen = isOpen;
    }

    /// <summary>
    /// Adds the type's title row and then its users: all of them while the title is open, or,
    /// during a search, those whose name holds the searched text.
    /// </summary>
    protected void AddTitleInfo(SocialType socialType, bool isSearch, string content)
    {
        SocialInformation title;
        if (!m_DicTitles.TryGetValue(socialType, out title))
        {
            return;
        }
        List<SocialInformation> infos = GetSocialInfosByType(socialType);
        title.M_AllCount = infos == null ? 0 : infos.Count;
        m_FriendsDataColl.AddInfo(title);
        if (infos == null || (!title.M_IsOpen && !isSearch))
        {
            return;
        }
        List<SocialInformation> online = new List<SocialInformation>();
        List<SocialInformation> offline = new List<SocialInformation>();
        for (int i = 0; i < infos.Count; i++)
        {
            SocialInformation info = infos[i];
            if (isSearch && !string.IsNullOrEmpty(content) && !info.nickName.Contains(content) && !info.M_Nickname.Contains(content))
            {
                continue;
            }
            (info.M_IsOnline ? online : offline).Add(info);
        }
        m_FriendsDataColl.AddRangeInfo(online);
        m_FriendsDataColl.AddRangeInfo(offline);
    }

    public virtual void SearchInfos(bool isSearch, string content)
    {
        m_SearchContent = content;
        m_FriendsDataColl.Clear();

        AddTitleInfo(SocialType.Count, false, content);
        AddTitleInfo(SocialType.FriendAndAttention, isSearch, content);
        AddTitleInfo(SocialType.Attention, isSearch, content);
        AddTitleInfo(SocialType.Fans, isSearch, content);
        AddTitleInfo(SocialType.Family, isSearch, content);

        m_FriendsDataColl.AcceptChanges();
    }

    /// <summary>
    /// True when the list shows at least one user row.
    /// </summary>
    public bool HasSearchResult()
    {
        for (int i = 0; i < m_FriendsDataColl.count; i++)
        {
            if (!m_FriendsDataColl.GetDataValueAt(i).M_IsTitle)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A click on a title row opens or closes its group and rebuilds the list; a click on a user
    /// row changes nothing and returns false.
    /// </summary>
    public bool UpdateRangeInfo(int index)
    {
        SocialInformation info = m_FriendsDataColl.GetDataValueAt(index);
        if (info == null || !info.M_IsTitle || info.m_FriendsType == SocialType.Count)
        {
            return false;
        }
        info.M_IsOpen = !info.M_IsOpen;
        SearchInfos(!string.IsNullOrEmpty(m_SearchContent), m_SearchContent);
        return true;
    }

    /// <summary> Resource 0 draws a title row, 1 a user row. </summary>
    public int GetResouceIndex(int index)
    {
        SocialInformation info = m_FriendsDataColl.GetDataValueAt(index);
        return (info == null || info.M_IsTitle) ? 0 : 1;
    }
    #endregion

    #region users
    public bool Contains(int userIndex)
    {
        return m_DicUsers.ContainsKey(userIndex);
    }

    /// <summary>
    /// Players this player follows: mutual friends and attention.
    /// </summary>
    public bool FriendContains(int userIndex)
    {
        SocialInformation info;
        if (m_DicUsers.TryGetValue(userIndex, out info))
        {
            return info.m_FriendsType == SocialType.FriendAndAttention || info.m_FriendsType == SocialType.Attention;
        }
        return false;
    }

    /// <summary>
    /// Registers the user under the type, creating the entry when the user is new; a known user
    /// keeps its data and is moved to the type.
    /// </summary>
    public void AddInfo(int userIndex, SocialType socialType)
    {
        SocialInformation info;
        if (!m_DicUsers.TryGetValue(userIndex, out info))
        {
            info = new SocialInformation();
            info.userIndex = userIndex;
            m_DicUsers.Add(userIndex, info);
        }
        else if (info.m_FriendsType != socialType && m_DicTypeUsers.ContainsKey(info.m_FriendsType))
        {
            m_DicTypeUsers[info.m_FriendsType].Remove(userIndex);
        }
        info.m_FriendsType = socialType;
        if (!m_DicTypeUsers.ContainsKey(socialType))
        {
            m_DicTypeUsers.Add(socialType, new List<int>());
        }
        if (!m_DicTypeUsers[socialType].Contains(userIndex))
        {
            m_DicTypeUsers[socialType].Add(userIndex);
        }
    }

    /// <summary>
    /// Before a full list of the type is read again: its users leave the type (they stay known)
    /// and its title counts nobody online.
    /// </summary>
    public void ClearType(SocialType socialType)
    {
        List<int> ids;
        if (m_DicTypeUsers.TryGetValue(socialType, out ids))
        {
            for (int i = 0; i < ids.Count; i++)
            {
                m_DicUsers[ids[i]].m_FriendsType = SocialType.All;
            }
            ids.Clear();
        }
        SocialInformation title;
        if (m_DicTitles.TryGetValue(socialType, out title))
        {
            title.M_OnlineCount = 0;
        }
    }

    public SocialInformation GetInfomationByUserIndex(int userIndex)
    {
        SocialInformation info;
        return m_DicUsers.TryGetValue(userIndex, out info) ? info : null;
    }

    public SocialInformation GetInfomationByIndex(int index)
    {
        return m_FriendsDataColl.GetDataValueAt(index);
    }

    /// <summary> Row of the user in the shown list, -1 when absent. </summary>
    public int GetSelectIndex(int userIndex)
    {
        for (int i = 0; i < m_FriendsDataColl.count; i++)
        {
            SocialInformation info = m_FriendsDataColl.GetDataValueAt(i);
            if (!info.M_IsTitle && info.userIndex == userIndex)
            {
                m_FriendsDataColl.selectIndex = i;
                return i;
            }
        }
        m_FriendsDataColl.selectIndex = -1;
        return -1;
    }

    /// <summary> The users of a type, or null when the type has none registered. </summary>
    public List<SocialInformation> GetSocialInfosByType(SocialType socialType)
    {
        List<int> ids;
        if (!m_DicTypeUsers.TryGetValue(socialType, out ids))
        {
            return null;
        }
        List<SocialInformation> infos = new List<SocialInformation>();
        for (int i = 0; i < ids.Count; i++)
        {
            SocialInformation info;
            if (m_DicUsers.TryGetValue(ids[i], out info))
            {
                infos.Add(info);
            }
        }
        return infos;
    }

    public void UpdateRemark(int userIndex, string remark)
    {
        SocialInformation info = GetInfomationByUserIndex(userIndex);
        if (info != null)
        {
            info.M_Remark = remark;
            m_FriendsDataColl.AcceptChanges();
        }
    }

    /// <summary>
    /// After a relation change, the open chat with that user is redrawn.
    /// </summary>
    protected void UpdateSelectInfo(bool isAdd, SocialInformation info)
    {
        MsgSocialData msgData = DataShortcut.M_MsgSocialData;
        if (msgData.M_SelectUserIndex == info.userIndex)
        {
            msgData.AcceptChanges();
        }
    }
    #endregion

    #region online and unread
    protected void AddOnlineCount(SocialType socialType, bool isOnline)
    {
        SocialInformation title;
        if (isOnline && m_DicTitles.TryGetValue(socialType, out title))
        {
            title.M_OnlineCount++;
        }
    }

    protected void ReduceOnlineCount(SocialType socialType, bool isOnline)
    {
        SocialInformation title;
        if (isOnline && m_DicTitles.TryGetValue(socialType, out title) && title.M_OnlineCount > 0)
        {
            title.M_OnlineCount--;
        }
    }

    public void SetOnlineCount(SocialType socialType, bool isAdd)
    {
        if (isAdd)
        {
            AddOnlineCount(socialType, true);
        }
        else
        {
            ReduceOnlineCount(socialType, true);
        }
        m_FriendsDataColl.AcceptChanges();
    }

    /// <summary> The title's unread count is the sum of its users' unread counts. </summary>
    protected void UpdateFriendUnread(SocialType socialType)
    {
        SocialInformation title;
        if (!m_DicTitles.TryGetValue(socialType, out title))
        {
            return;
        }
        int unread = 0;
        List<SocialInformation> infos = GetSocialInfosByType(socialType);
        if (infos != null)
        {
            for (int i = 0; i < infos.Count; i++)
            {
                unread += infos[i].M_UnreadCount;
            }
        }
        title.M_UnreadCount = unread;
    }

    public virtual void UpdateAllFriendUnread()
    {
        UpdateFriendUnread(SocialType.FriendAndAttention);
        UpdateFriendUnread(SocialType.Attention);
        UpdateFriendUnread(SocialType.Fans);
        UpdateFriendUnread(SocialType.Family);
        m_FriendsDataColl.AcceptChanges();
    }

    /// <summary> "online/total" over friends and attention. </summary>
    public virtual string GetOnlineAndAllCount()
    {
        int online = 0;
        int all = 0;
        SocialType[] types = { SocialType.FriendAndAttention, SocialType.Attention };
        for (int t = 0; t < types.Length; t++)
        {
            List<SocialInformation> infos = GetSocialInfosByType(types[t]);
            if (infos == null)
            {
                continue;
            }
            all += infos.Count;
            online += infos.FindAll(x => x.M_IsOnline).Count;
        }
        return online + "/" + all;
    }

    public void ClearOfflineTime()
    {
        foreach (SocialInformation info in m_DicUsers.Values)
        {
            info.ClearOfflineTime();
        }
    }

    public void CloseReqOfflineTime(int userIndex)
    {
        SocialInformation info = GetInfomationByUserIndex(userIndex);
        if (info != null)
        {
            info.CloseReqOfflineTime();
        }
    }
    #endregion

    #region collections
    public SocialDataCollection GetFriendsDataCollection()
    {
        return m_FriendsDataColl;
    }

    public SocialDataCollection GetAttentionFriendsDataCollection()
    {
        return m_AttentionFriendsDataColl;
    }

    public SocialInformation GetAttentionFriendInfoByIndex(int index)
    {
        return m_AttentionFriendsDataColl.GetDataValueAt(index);
    }

    public void AcceptChanges()
    {
        m_FriendsDataColl.AcceptChanges();
    }

    /// <summary>
    /// Fills the friend picker: the users of the given type, or with All the mutual friends and
    /// attention, online first.
    /// </summary>
    public void AttentionFriendsAcceptChanges(SocialType socialType = SocialType.All)
    {
        m_AttentionFriendsDataColl.Clear();
        if (socialType == SocialType.All)
        {
            AddAttentionFriends(SocialType.FriendAndAttention);
            AddAttentionFriends(SocialType.Attention);
        }
        else
        {
            AddAttentionFriends(socialType);
        }
        m_AttentionFriendsDataColl.SortByOnline();
        m_AttentionFriendsDataColl.AcceptChanges();
    }

    private void AddAttentionFriends(SocialType socialType)
    {
        List<SocialInformation> infos = GetSocialInfosByType(socialType);
        if (infos != null)
        {
            m_AttentionFriendsDataColl.AddRangeInfo(infos);
        }
    }

    /// <summary>
    /// Fills the search list with the recommended players (SocialType.Recommend).
    /// </summary>
    public void GetRecommendInfos()
    {
        List<SocialInformation> infos = GetSocialInfosByType(SocialType.Recommend);
        DataShortcut.M_SocialSearchUserData.SetInfos(infos ?? new List<SocialInformation>());
    }
    #endregion

    #region flower, attention apply
    public void AddReceiveFlowerUser(int userIndex)
    {
        if (!m_ReceiveFlowerUsers.Contains(userIndex))
        {
            m_ReceiveFlowerUsers.Add(userIndex);
        }
    }

    public bool ContansReceiveFlowerUser(int userIndex)
    {
        return m_ReceiveFlowerUsers.Contains(userIndex);
    }

    public void SetAttentionApply(byte attentionApply)
    {
        m_AttentionApply = attentionApply;
    }
    #endregion
}
