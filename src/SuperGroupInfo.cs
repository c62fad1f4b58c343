/*
 * Holds one super group's client-side state: id, name, scene, master, apply flags, members, a
 * selected user and super-team match data. Members live in two linked stores, a slot array sized
 * to the configured member max and a dictionary keyed by user index. Both stores point at the same
 * GroupUserInfo objects, and each object records its own slot. AddCurUserCount must build the
 * array before AddUserInfo, RemoveUser or slot lookups. Changes to scene, member roles and slots
 * are sent as game events, and match times are turned from received second offsets into absolute
 * Time.time values.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperGroupInfo
{
    //信息
    private int m_GroupID = -1;
    private string m_GroupName = string.Empty;
    /// <summary>
    /// Null until AddCurUserCount; entries are reused and cleared, never set back to null by the
    /// shown code.
    /// </summary>
    private GroupUserInfo[] m_ArrUserInfo;
    /// <summary>
    /// The members currently known; its count drives IsFullInfo, GetSurplusUserCount and HasRole.
    /// </summary>
    private Dictionary<int, GroupUserInfo> m_DicUserInfo = new Dictionary<int, GroupUserInfo>();
    private int m_MasterIndex;
    private int m_SceneID;
    private int m_Ranking;
    private string m_MasterName;
    private int m_CurMemberCount;
    private int m_PraiseValue;
    private byte m_Apply;
    /// <summary>
    /// -1 after Clear; it may name a user who is not cached, in which case m_SelectUserInfo stands
    /// in.
    /// </summary>
    private int m_SelectUserIndex;
    private GroupUserInfo m_SelectUserInfo;
    private byte m_ApplyDotState;
    private string m_TeamFlag;
    private SuperTeamMatchStatus m_TeamStatus;
    private SuperTeamMatchStatus m_MatchStatus;
    /// <summary>
    /// This and m_MatchFiltrateTime hold absolute Time.time seconds, not the received offsets.
    /// </summary>
    private int m_MatchStartTime;
    private byte m_MatchRank = 0;
    private int m_MatchScore = 0;
    private string m_Replay = null;

    private int m_MatchFiltrateTime;
    /// <summary>
    /// Zero means no next sign-up offset was received.
    /// </summary>
    private int m_MatchNextSignUpTime;
    private string m_StrMatchNextSignUpTime;
    #region 初始化相关
    public SuperGroupInfo()
    {
    }
    /// <summary>
    /// Resets the member stores and identity fields. Scene, apply-dot and team match fields are
    /// left as they are, and the array becomes null, so AddCurUserCount must run again before
    /// members are added.
    /// </summary>
    public void Clear()
    {
        m_DicUserInfo.Clear();
        m_ArrUserInfo = null;
        m_GroupID = -1;
        m_GroupName = string.Empty;
        m_MasterIndex = 0;
        m_Ranking = 0;
        m_MasterName = string.Empty;
        m_CurMemberCount = 0;
        m_PraiseValue = 0;
        m_Apply = 0;
        m_SelectUserIndex = -1;
        m_SelectUserInfo = null;
    }
    #endregion

    public int GetRanking()
    {
        return m_Ranking;
    }
    public string M_RankingText
    {
        get
        {
            return m_Ranking.ToString();
        }
    }
    public string M_RankingIconName
    {
        get
        {
            // A ranking of 2 gives "G_icon_no2".
            return "G_icon_no" + m_Ranking;
        }
    }
    public bool M_IsFormerThree
    {
        get
        {
            // Any ranking of 3 or less counts, including 0 after Clear.
            return m_Ranking <= 3;
        }
    }

    public bool M_NoFormerThree
    {
        get
        {
            return !M_IsFormerThree;
        }
    }

    public string M_GroupName
    {
        get
        {
            return m_GroupName;
        }
    }

    public string M_MasterName
    {
        get
        {
            return m_MasterName;
        }
    }

    public string M_MemberCount
    {
        get
        {
            // With 5 members and a max of 8 this reads "5/8".
            return m_CurMemberCount + "/" + Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
        }
    }

    public bool M_CanApply
    {
        get
        {
            // True only while the local player has no group and this group is below the member
            // max.
            bool canApply = !DataShortcut.M_SuperGroupData.HasMyGroup() && m_CurMemberCount < Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
            return canApply;
        }
    }

    public bool M_Apply
    {
        get
        {
            // True until SetApplied sets the flag to 1.
            return m_Apply == 0;
        }
    }

    public string M_ApplyText
    {
        get
        {
            return m_Apply == 0 ? UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_JOIN_APPLY] : UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPLIED];
        }
    }

    public void AddGroupInfo(string groupName, int sceneID)
    {
        m_GroupName = groupName;
        SetSceneID(sceneID);
    }

    public void AddMasterIndex(int masterIndex)
    {
        m_MasterIndex = masterIndex;
    }
    public void AddGroupInfo(string groupName, int sceneID, int masterIndex)
    {
        m_GroupName = groupName;
        SetSceneID(sceneID);
        m_MasterIndex = masterIndex;
    }
    public void AddGroupInfo(int groupID, string groupName, int sceneID, int masterIndex)
    {
        m_GroupID = groupID;
        m_GroupName = groupName;
        m_MasterIndex = masterIndex;
        SetSceneID(sceneID);
    }
    private void SetSceneID(int sceneID)
    {
        // Fires SUPERGROUP_REFRESH_SCENE on every call, even when the id is unchanged.
        m_SceneID = sceneID ;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_REFRESH_SCENE, m_SceneID);
    }
    public void AddCurUserCount()
    {
        // The array is built only once, with one GroupUserInfo per slot, each initialised with its
        // index; later calls do nothing.
        if (m_ArrUserInfo == null)
        {
            int maxCount = Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
            m_ArrUserInfo = new GroupUserInfo[maxCount];
            for (byte i = 0; i < maxCount; i++)
            {
                m_ArrUserInfo[i] = new GroupUserInfo();
                m_ArrUserInfo[i].InitData(i);
            }
        }
    }
    /// <summary>
    /// Needs the slot array; after the update it fires SUPERGROUP_UPDATE_ROLE with the nickname so
    /// the scene refreshes that role.
    /// </summary>
    public void AddUserInfo(byte slot, string nickName, int userIndex, string position, string appellation, int praiseCount, string strTime, string photo = "", int photoRect = 0, byte gender = 0)
    {
        GroupUserInfo userInfo = null;
        // A user already cached keeps its existing object; if the slot argument differs, that
        // object swaps places in the slot array with the one in the new slot.
        if (!m_DicUserInfo.ContainsKey(userIndex))
        {
            // Requires AddCurUserCount to have built the slot array first, and slot must be below
            // the member max count or this throws. The selected user's placeholder takes the slot.
            if (userIndex == m_SelectUserIndex && m_SelectUserInfo != null)
            {
                // The object that held this slot is dropped from the array, and clearing the
                // placeholder makes GetUserInfo() use the cached entry.
                m_ArrUserInfo[slot] = m_SelectUserInfo;
                m_SelectUserInfo = null;
            }
            userInfo = m_ArrUserInfo[slot];
            m_DicUserInfo.Add(userIndex, userInfo);
        }
        else
        {
            userInfo = m_DicUserInfo[userIndex];
            byte oldSlot = userInfo.GetSlot();
            // Example: a user cached at slot 2 arrives with slot 5; the object at 5 moves to 2 and
            // gets slot 2, and UpdateUserInfo below sets slot 5 on this user. The identity check
            // skips the swap if the array no longer holds this object at its old slot.
            if (oldSlot != slot && oldSlot < m_ArrUserInfo.Length && m_ArrUserInfo[oldSlot] == userInfo)
            {
                m_ArrUserInfo[oldSlot] = m_ArrUserInfo[slot];
                m_ArrUserInfo[oldSlot].SetSlot(oldSlot);
                m_ArrUserInfo[slot] = userInfo;
            }
        }
        userInfo.UpdateUserInfo(slot, nickName, userIndex, position, appellation, praiseCount, strTime, photo, photoRect, gender);
        //刷新界面
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, nickName);

    }
    /// <summary>
    /// 设置当前选择的userIndex
    /// </summary>
    /// <param name="selectUserIndex"></param>
    public void SetSelectUserIndex(int selectUserIndex)
    {
        m_SelectUserIndex = selectUserIndex;
        GroupUserInfo userInfo = null;
        // Keeps an empty placeholder, outside the member cache, for an unknown user so that the
        // praise checks and GetUserInfo() find an entry for the selection.
        if (!m_DicUserInfo.ContainsKey(selectUserIndex))
        {
            userInfo = new GroupUserInfo();
        }
        // For a cached user the placeholder becomes null and all lookups go to the cache entry.
        m_SelectUserInfo = userInfo;
    }
    /// <summary>
    /// 获取当前选择的userIndex
    /// </summary>
    /// <returns></returns>
    public int GetSelectUserIndex()
    {
        return m_SelectUserIndex;
    }
    public void UpdateAllRole()
    {
        // Fires one role update per cached user, in dictionary order.
        foreach (KeyValuePair<int, GroupUserInfo> data in m_DicUserInfo)
        {
            string nickName = data.Value.M_NickName;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, nickName);
        }
    }
    /// <summary>
    /// 设置commgroup中的groupid
    /// </summary>
    /// <param name="groupID"></param>
    public void SetGroupID(int groupID)
    {
        // Setting the same id again does nothing. A new id empties the cache and placeholder and
        // clears each slot object in place, but keeps m_SelectUserIndex.
        if (m_GroupID != groupID)
        {
            m_GroupID = groupID;
            m_DicUserInfo.Clear();
            m_SelectUserInfo = null;
            if (m_ArrUserInfo != null)
            {
                for (int i = 0; i < m_ArrUserInfo.Length; i++)
                {
                    m_ArrUserInfo[i].Clear();
                }
            }
        }
    }
    public void SetGroupPraise(int praise)
    {
        m_PraiseValue = praise;
    }
    public int GetGroupPraise()
    {
        return m_PraiseValue;
    }
    public int GetSceneID()
    {
        return m_SceneID;
    }

    public void SetApplied()
    {
        m_Apply = 1;
    }



    public void RemoveUser(int userIndex)
    {
        // The user must be cached and the array built, because GetSlot returns byte.MaxValue for
        // unknown users and that is then used as an array index.
        byte slot = GetSlot(userIndex);
        if (m_ArrUserInfo[slot] != null)
        {
            m_ArrUserInfo[slot].Clear();
        }
        if (m_DicUserInfo.ContainsKey(userIndex))
        {
            m_DicUserInfo.Remove(userIndex);
        }
        // The view is told by slot, since the slot object's data has just been cleared.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_REMOVE_ROLE, slot);
    }
    /// <summary>
    /// 修改自身称谓
    /// </summary>
    /// <param name="userIndex"></param>
    /// <param name="appell"></param>
    public void ChangeAppellation(int userIndex, string appell)
    {
        // The user must be cached; the dictionary indexer throws otherwise.
        m_DicUserInfo[userIndex].ChangeAppellation(appell);
    }


    #region 获取相关信息

    public int GetGroupID()
    {
        return m_GroupID;
    }
    public bool IsMaster()
    {
        // Compares with the local player's index from DataShortcut.
        return m_MasterIndex == DataShortcut.GetMyDetail().userIndex;
    }
    public int GetMasterIndex()
    {
        return m_MasterIndex;
    }
    public string GetUserName(int userIndex)
    {
        if (m_DicUserInfo.ContainsKey(userIndex))
        {
            return m_DicUserInfo[userIndex].M_NickName;
        }
        return string.Empty;
    }
    public Gender GetUserGender(int userIndex)
    {
        if (m_DicUserInfo.ContainsKey(userIndex))
        {
            return m_DicUserInfo[userIndex].M_Gender;
        }
        return Gender._NONE;
    }

    public bool IsFullInfo()
    {
        // Counts cached users.
        return m_DicUserInfo.Count >= Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
    }
    public int GetSurplusUserCount()
    {
        // Falls below zero if more users are cached than the configured max.
        return Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount - m_DicUserInfo.Count;
    }
    public bool HasRole()
    {
        return m_DicUserInfo.Count > 0;
    }
    public byte GetSlot(int userIndex)
    {
        if (m_DicUserInfo.ContainsKey(userIndex))
        {
            return m_DicUserInfo[userIndex].GetSlot();
        }
        // byte.MaxValue marks an uncached user.
        return byte.MaxValue;
    }

    public void SetApplyDotState(byte applyDotState)
    {
        m_ApplyDotState = applyDotState;
    }

    public bool ShowApplyDot()
    {
        // State 0 shows the dot; any other value hides it.
        return m_ApplyDotState == 0;
    }
    #endregion


    #region 操作接口
    public GroupUserInfo GetUserInfo(int slot)
    {
        // Indexes the array directly, so it needs AddCurUserCount and a slot below the member max.
        return m_ArrUserInfo[slot];
    }
    public GroupUserInfo GetUserInfoByUserIndex(int userIndex)
    {
        if (m_DicUserInfo.ContainsKey(userIndex))
        {
            return m_DicUserInfo[userIndex];
        }
        return null;
    }
    public GroupUserInfo GetUserInfo()
    {
        if (m_DicUserInfo.ContainsKey(m_SelectUserIndex))
        {
            return m_DicUserInfo[m_SelectUserIndex];
        }
        // Returns null when the selected user is cached under no entry and no placeholder exists.
        return m_SelectUserInfo;
    }
    public List<int> GetUserSlots()
    {
        List<int> lstSlots = new List<int>();
        // Slots are listed in dictionary order, not sorted.
        foreach (KeyValuePair<int, GroupUserInfo> data in m_DicUserInfo)
        {
            lstSlots.Add(data.Value.GetSlot());
        }
        return lstSlots;
    }
    public List<int> GetUserIndexs()
    {
        List<int> lstIndexs = new List<int>(m_DicUserInfo.Keys);
        return lstIndexs;
    }
    public bool HasSuperGroupFreeTimes()
    {
        // Each praise check asks the cached selected user first, then the placeholder, and is
        // false when neither exists.
        if (m_DicUserInfo.ContainsKey(m_SelectUserIndex))
        {
            return m_DicUserInfo[m_SelectUserIndex].HasSuperGroupFreeTimes();
        }
        return m_SelectUserInfo != null && m_SelectUserInfo.HasSuperGroupFreeTimes();
    }
    public bool HasSuperGroupSDiamondTimes()
    {
        if (m_DicUserInfo.ContainsKey(m_SelectUserIndex))
        {
            return m_DicUserInfo[m_SelectUserIndex].HasSuperGroupSDiamondTimes();
        }
        return m_SelectUserInfo != null && m_SelectUserInfo.HasSuperGroupSDiamondTimes();
    }
    public bool CanPraise()
    {
        if (m_DicUserInfo.ContainsKey(m_SelectUserIndex))
        {
            return m_DicUserInfo[m_SelectUserIndex].CanPraise();
        }
        return m_SelectUserInfo != null && m_SelectUserInfo.CanPraise();
    }
    #endregion

    public void ExchangePosition(int userIndex, string position)
    {
        // Both slots are read before AddMasterIndex, because after it GetSlot(m_MasterIndex) would
        // find the new master. The old position is saved before being overwritten, and both users
        // must be cached.
        byte curSlot = GetSlot(m_MasterIndex);
        byte changeSlot = GetSlot(userIndex);
        string curPosition = m_DicUserInfo[m_MasterIndex].M_Position;
        m_DicUserInfo[m_MasterIndex].ExchangeUserInfo(position);
        m_DicUserInfo[userIndex].ExchangeUserInfo(curPosition);
        // The target user becomes master and takes the old master's position string, and the old
        // master takes the one passed in.
        AddMasterIndex(userIndex);
        ExChangeUser(curSlot, changeSlot);
    }

    public void ExChangeUser(byte curSlot, byte changeSlot)
    {
        //自己的
        GroupUserInfo curUserInfo = m_ArrUserInfo[curSlot];
        //need change
        m_ArrUserInfo[curSlot] = m_ArrUserInfo[changeSlot];
        // Each moved object gets its new slot so GetSlot stays in step with the array.
        m_ArrUserInfo[curSlot].SetSlot(curSlot);
        //自己的
        m_ArrUserInfo[changeSlot] = curUserInfo;
        m_ArrUserInfo[changeSlot].SetSlot(changeSlot);
        // A slot holding a named user fires a role update; an empty slot fires a removal. For
        // example, a master in slot 0 swapped with empty slot 3 fires REMOVE_ROLE 0 and
        // UPDATE_ROLE with the master's name.
        if (!string.IsNullOrEmpty(m_ArrUserInfo[curSlot].M_NickName))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, m_ArrUserInfo[curSlot].M_NickName);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_REMOVE_ROLE, curSlot);
        }
        if (!string.IsNullOrEmpty(m_ArrUserInfo[changeSlot].M_NickName))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, m_ArrUserInfo[changeSlot].M_NickName);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_REMOVE_ROLE, changeSlot);
        }
    }

    #region 超级战队

    /// <summary>
    /// 设置状态信息
    /// </summary>
    /// <param name="matchTime">距开始时间后 秒</param>
    /// <param name="teamStatus"></param>
    /// <param name="matchStatus"></param>
    public void SetTeamShowState(int matchTime, byte teamStatus, byte matchStatus)
    {
        // The offset becomes an absolute time: 120 at Time.time 30.7 stores 150, since the cast
        // truncates 30.7 to 30.
        m_MatchStartTime = matchTime + (int)Time.time;
        m_TeamStatus = (SuperTeamMatchStatus)teamStatus;
        m_MatchStatus = (SuperTeamMatchStatus)matchStatus;

    }

    public void SetTeamTime(int filtrateTime, int nextSignUpTime, string strNextSignUpTime)
    {
        m_MatchFiltrateTime = filtrateTime + (int)Time.time;
        // A zero or negative offset is stored as 0, which GetStrNextSignUpTime treats as no next
        // sign-up.
        m_MatchNextSignUpTime = nextSignUpTime > 0 ? nextSignUpTime + (int)Time.time : 0;
        m_StrMatchNextSignUpTime = strNextSignUpTime;
    }
    public void SetTeamState(byte teamStatus)
    {
        m_TeamStatus = (SuperTeamMatchStatus)teamStatus;
    }
    public void SetTeamFlag(string flag)
    {
        m_TeamFlag = flag;
    }

    public void SetTeamScoreRank(byte rank, int score, string replay)
    {
        // The received rank is stored plus one, so 0 becomes 1; 255 wraps to 0 in the byte cast.
        m_MatchRank = (byte)(rank + 1);
        m_MatchScore = score;
        m_Replay = replay;
    }

    public SuperTeamMatchStatus M_TeamStatus
    {
        get
        {
            return m_TeamStatus;
        }
    }
    public SuperTeamMatchStatus M_MatchStatus
    {
        get
        {
            return m_MatchStatus;
        }
    }
    public string M_TeamFlag
    {
        get
        {
            // An empty or null flag falls back to "Flag0".
            return string.IsNullOrEmpty(m_TeamFlag) ? "Flag0" : m_TeamFlag;
        }
    }
    public byte M_TeamMatchRank
    {
        get
        {
            return m_MatchRank;
        }
    }
    public int M_TeamMatchScore
    {
        get
        {
            return m_MatchScore;
        }
    }
    public string M_Replay
    {
        get
        {
            return m_Replay;
        }
    }

    public int M_MatchStartTime
    {
        get
        {
            return m_MatchStartTime;
        }
    }
    public int M_MatchFiltrateTime
    {
        get
        {
            return m_MatchFiltrateTime;
        }
    }
    public string GetStrNextSignUpTime()
    {
        // Holds the received offset plus Time.time, or zero when no next sign-up offset was
        // received; zero gives empty text.
        if (m_MatchNextSignUpTime > 0)
        {
            string strFormat = UserMgr.getInstance.languageReader[LanguageKey.SUPERTEAM_MATCH_NEXT_APPLY_TIME];
            return string.Format(strFormat, m_StrMatchNextSignUpTime);
        }
        return string.Empty;
    }
    public string GetMatchNextSignUpTime()
    {
        return m_StrMatchNextSignUpTime;
    }
    public int GetNextSignUpTime()
    {
        // Returns the absolute Time.time second, or 0 when none was received.
        return m_MatchNextSignUpTime;
    }
    #endregion
}
