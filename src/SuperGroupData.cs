/*
 * Keeps the client-side data for the super group (team) feature: the group being viewed, last
 * week's group, pending join requests, a slot-based member list and a set of team flags. Callers
 * fill the SuperGroupInfo objects through the OnInit*, Init*, Add* and Set* methods, and the UI
 * reads them back through the getters. m_MyGroupID is compared with the viewed group's ID to tell
 * whether the player is looking at their own group. SuperGroupUserInfoColletion stores only slot
 * numbers and looks each record up again through DataShortcut.M_SuperGroupData, so it always
 * follows the currently selected group. GroupUserInfo is the per-person record used for both
 * members and applicants.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class SuperGroupData : BaseData
{
    /// <summary>
    /// Pending join requests, keyed by the applicant's user index.
    /// </summary>
    SuperGroupApplyInfoCollection m_ApplyInfoCollection = new SuperGroupApplyInfoCollection();

    /// <summary>
    /// List view over member slots; it holds slot numbers only and reads the records from
    /// m_SelectGroupInfo.
    /// </summary>
    SuperGroupUserInfoColletion m_MyUserInfoColletion = new SuperGroupUserInfoColletion();

    /// <summary>
    /// Stays null until OnInitBaseGroupID creates it, and Reset sets it back to null; every
    /// last-week method dereferences it without a check, so none may run before that call.
    /// </summary>
    SuperGroupInfo m_LastWeekSuperGroupInfo;

    /// <summary>
    /// The group currently shown, which may be the player's own or another player's; the member,
    /// praise and match-status methods all act on it.
    /// </summary>
    SuperGroupInfo m_SelectGroupInfo = new SuperGroupInfo();

    SuperTeamFlagCollection m_FlagCollection = new SuperTeamFlagCollection();

    /// <summary>
    /// -1 means the player has no group; HasMyGroup tests for &gt;= 0.
    /// </summary>
    int m_MyGroupID = -1;

    /// <summary>
    /// Clears the collections and the selected group and drops last week's group, but leaves
    /// m_MyGroupID and m_MatchStatus unchanged; ClearMyGroup is the call that resets the group ID.
    /// </summary>
    public void Reset()
    {
        m_ApplyInfoCollection.Clear();
        m_MyUserInfoColletion.Clear();
        m_LastWeekSuperGroupInfo = null;
        m_SelectGroupInfo.Clear();
        m_FlagCollection.Clear();
    }

    public void ClearMyGroup()
    {
        m_MyGroupID = -1;
        m_MyUserInfoColletion.Clear();
    }

    #region 组队比赛

    /// <summary>
    /// Last week's group is created and given lastGroupID only on the first call, or the first call
    /// after Reset; later calls keep its existing ID. The selected group is cleared every time, so
    /// no earlier browse data is left in it.
    /// </summary>
    public void OnInitBaseGroupID(int lastGroupID, int myGroupID)
    {
        if (m_LastWeekSuperGroupInfo == null)
        {
            m_LastWeekSuperGroupInfo = new SuperGroupInfo();
            m_LastWeekSuperGroupInfo.SetGroupID(lastGroupID);
        }
        if (m_MyGroupID != myGroupID)
        {
            m_MyGroupID = myGroupID;
        }

        m_SelectGroupInfo.Clear();
    }

    /// <summary>
    /// Stores the group name with scene 0 and registers the local user's index from
    /// DataShortcut.GetMyDetail() as master of the selected group.
    /// </summary>
    public void OnInitMyGroupName(int groupID, string groupName)
    {
        m_MyGroupID = groupID;
        m_SelectGroupInfo.AddGroupInfo(groupName, 0);
        m_SelectGroupInfo.AddMasterIndex(DataShortcut.GetMyDetail().userIndex);
    }

    /// <summary>
    /// Needs OnInitBaseGroupID to have run first, because m_LastWeekSuperGroupInfo is used without
    /// a null check.
    /// </summary>
    public void OnInitLastWeekGroupInfo(int lastGroupID, string groupName, int sceneID)
    {
        m_LastWeekSuperGroupInfo.SetGroupID(lastGroupID);
        m_LastWeekSuperGroupInfo.AddCurUserCount();
        m_LastWeekSuperGroupInfo.AddGroupInfo(groupName, sceneID);
    }

    public void SetLastWeekTeamShowStatus(string flag, byte rank, int score, string replay)
    {
        m_LastWeekSuperGroupInfo.SetTeamFlag(flag);
        m_LastWeekSuperGroupInfo.SetTeamScoreRank(rank, score, replay);
    }

    /// <summary>
    /// OnInitMyUserInfo runs first, so the group ID is set and the member list is rebuilt with one
    /// key per possible slot before the name, scene and master are stored.
    /// </summary>
    public void InitMyGroup(int groupID, string groupName, int sceneID, int masterIndex)
    {
        OnInitMyUserInfo(groupID);
        m_SelectGroupInfo.AddGroupInfo(groupName, sceneID, masterIndex);
    }

    public void SetTeamShowStatus(string flag, byte teamStatus, int matchTime, byte rank, int score, byte matchStatus, string replay)
    {
        m_SelectGroupInfo.SetTeamShowState(matchTime, teamStatus, matchStatus);
        m_SelectGroupInfo.SetTeamFlag(flag);
        m_SelectGroupInfo.SetTeamScoreRank(rank, score, replay);
    }

    public void SetTeamTime(int filtrateTime, int nextSignUpTime, string strNextSignUpTime)
    {
        m_SelectGroupInfo.SetTeamTime(filtrateTime, nextSignUpTime, strNextSignUpTime);
    }

    public void SetTeamShowStatus(byte teamStatus, int matchTime, byte matchStatus)
    {
        m_SelectGroupInfo.SetTeamShowState(matchTime, teamStatus, matchStatus);
    }

    public void SetMyGroupStatus(byte teamStatus)
    {
        m_SelectGroupInfo.SetTeamState(teamStatus);
    }

    /// <summary>
    /// The photo-update event fires only when the viewed group is the player's own. Changing
    /// another group's flag updates the data without raising the event.
    /// </summary>
    public void SetTeamFlag(string flag)
    {
        m_SelectGroupInfo.SetTeamFlag(flag);
        if (m_SelectGroupInfo.GetGroupID() == m_MyGroupID)
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMFLAG_PHOTO_UPDATE, new object[] { flag });
    }
    #endregion

    #region 添加队员
    public void AddLastWeekGroupInfo(byte slot, string nickName, int userIndex, byte position = 0, string appellation = "", int praiseCount = 0, int time = 0)
    {
        // The raw position code and the seconds offline are turned into localized text here.
        // Last-week members are stored with an empty photo and zeros for frame and gender.
        m_LastWeekSuperGroupInfo.AddUserInfo(slot, nickName, userIndex, InfoPosition(position), appellation, praiseCount, OnlineTime(time),string.Empty,0,0);
    }

    public void AddMyGroupInfo(byte slot, string nickName, int userIndex, byte position = 0, string appellation = "", int praiseCount = 0, int time = 0, byte gender = 0)
    {
        m_SelectGroupInfo.AddUserInfo(slot, nickName, userIndex, InfoPosition(position), appellation, praiseCount, OnlineTime(time),string.Empty,0, gender);
    }

    /// <summary>
    /// Writes into the selected group in the same way as AddMyGroupInfo, but also passes the photo
    /// and photo frame.
    /// </summary>
    public void UpdateMyGroupInfo(int groupID, byte slot, string nickName, int userIndex, byte position = 0, string appellation = "",
                                         int praiseCount = 0, int time = 0, string photo = "", int phtotoRect = 0, byte gender = 0)
    {
        m_SelectGroupInfo.AddUserInfo(slot, nickName, userIndex, InfoPosition(position), appellation, praiseCount, OnlineTime(time), photo, phtotoRect, gender);
    }
    
    public byte GetLastWeekUserSlot(int userIndex)
    {
        return m_LastWeekSuperGroupInfo.GetSlot(userIndex);
    }

    public void UpdateLastWeekRole()
    {
        m_LastWeekSuperGroupInfo.UpdateAllRole();
    }

    public int GetLastWeekSceneID()
    {
        return m_LastWeekSuperGroupInfo.GetSceneID();
    }

    /// <summary>
    /// selectIndex is reset to -1 so no list entry stays selected once the member is gone, and then
    /// AcceptChanges is called on the member list.
    /// </summary>
    public void RemoveMyUser(int userIndex)
    {
        m_SelectGroupInfo.RemoveUser(userIndex);
        m_MyUserInfoColletion.selectIndex = -1;
        MyUserInfoChangeAccept();
    }

    public void ChangeAppellation(int userIndex, string appell)
    {
        m_SelectGroupInfo.ChangeAppellation(userIndex, appell);
        MyUserInfoChangeAccept();
    }

    public void TransferMaster(int userIndex)
    {
        // The chosen user is given the localized label for position code 0 through
        // ExchangePosition.
        m_SelectGroupInfo.ExchangePosition(userIndex, InfoPosition(0));
        MyUserInfoChangeAccept();
    }

    public void Move(byte curSlot, byte moveSlot)
    {
        m_SelectGroupInfo.ExChangeUser(curSlot, moveSlot);
        // The selection follows the member into the slot it moved to.
        m_MyUserInfoColletion.selectIndex = moveSlot;
        MyUserInfoChangeAccept();
    }

    /// <summary>
    /// Sets the selected group's ID and rebuilds the member list with keys from 0 to
    /// M_SuperGroupMemberMaxCount - 1, so empty slots also appear as entries.
    /// </summary>
    public void OnInitMyUserInfo(int value)
    {
        m_SelectGroupInfo.SetGroupID(value);
        m_SelectGroupInfo.AddCurUserCount();
        m_MyUserInfoColletion.Clear();
        m_MyUserInfoColletion.OnInit();
    }

    public int GetMyGroupID()
    {
        return m_MyGroupID;
    }

    public bool IsMaster()
    {
        return m_SelectGroupInfo.IsMaster();
    }

    public bool HasMyGroup()
    {
        return m_MyGroupID >= 0;
    }

    /// <summary>
    /// True when the viewed group carries the player's group ID. If the player has no group (-1),
    /// it is true only when the viewed group's ID is also -1.
    /// </summary>
    public bool IsSelectMyGroup()
    {
        return m_MyGroupID == m_SelectGroupInfo.GetGroupID();
    }

    public string GetLastGroupName()
    {
        return m_LastWeekSuperGroupInfo.M_GroupName;
    }

    /// <summary>
    /// Needs OnInitBaseGroupID first. A negative ID means there was no group last week.
    /// </summary>
    public bool HasLastWeekGroup()
    {
        return m_LastWeekSuperGroupInfo.GetGroupID() >= 0;
    }

    /// <summary>
    /// A score of zero or less counts as no result.
    /// </summary>
    public bool HasLastWeekTeamShowScore()
    {
        return m_LastWeekSuperGroupInfo.M_TeamMatchScore > 0;
    }

    public int GetLastWeekTeamShowScore()
    {
        return m_LastWeekSuperGroupInfo.M_TeamMatchScore;
    }

    public int GetLastWeekTeamShowRank()
    {
        return m_LastWeekSuperGroupInfo.M_TeamMatchRank;
    }

    public string GetLastWeekTeamFlag()
    {
        return m_LastWeekSuperGroupInfo.M_TeamFlag;
    }

    public string GetLastWeekReplay()
    {
        return m_LastWeekSuperGroupInfo.M_Replay;
    }

    public string GetMyGroupName()
    {
        return m_SelectGroupInfo.M_GroupName;
    }

    public bool IsApplyFullInfo()
    {
        return m_SelectGroupInfo.IsFullInfo();
    }

    public bool HasApply()
    {
        return m_ApplyInfoCollection.count > 0;
    }

    public byte GetUserSlot(int userIndex)
    {
        return m_SelectGroupInfo.GetSlot(userIndex);
    }

    public void SetSelectUserIndex(int selectUserIndex)
    {
        m_SelectGroupInfo.SetSelectUserIndex(selectUserIndex);
    }

    /// <summary>
    /// The group ID, selected user index and group praise are stored before GetUserInfo() is read.
    /// The per-user praise counters, rank, appellation and praise flag are then written into the
    /// record it returns.
    /// </summary>
    public void SetSelectUserInfo(int groupID, int userIndex, int groupPraiseValue, int praisedValue, int parsedValue1Cnt,int parsedValue10Cnt, int groupRank, string appellation,byte canPraise)
    {
        m_SelectGroupInfo.SetGroupID(groupID);
        SetSelectUserIndex(userIndex);
        m_SelectGroupInfo.SetGroupPraise(groupPraiseValue);
        m_SelectGroupInfo.GetUserInfo().UpdateUserInfo(groupID, userIndex, praisedValue, parsedValue1Cnt, parsedValue10Cnt, groupRank, appellation,canPraise);
    }

    public void UpdatePraiseValue(int praiseValue)
    {
        m_SelectGroupInfo.GetUserInfo().UpdatePraiseValue(praiseValue);
    }

    /// <summary>
    /// Always stores canPraise as 1, which makes GroupUserInfo.CanPraise return false for that
    /// record, since it returns true only for 0.
    /// </summary>
    public void UpdatePraisedValue1Cnt(int parsedValue1Cnt)
    {
        byte canPraise = 1;
        m_SelectGroupInfo.GetUserInfo().UpdatePraiseValue1Cnt(parsedValue1Cnt, canPraise);
    }
    public void UpdatePraisedValue10Cnt(int parsedValue10Cnt)
    {
        m_SelectGroupInfo.GetUserInfo().UpdatePraiseValue10Cnt(parsedValue10Cnt);
    }

    public int GetSelectSuperGroupID()
    {
        return m_SelectGroupInfo.GetUserInfo().GetSuperGroupID();
    }

    public string GetSelectAppellation()
    {
        return m_SelectGroupInfo.GetUserInfo().GetAppellation();
    }

    /// <summary>
    /// A negative group ID on the selected user's record means they have no super group.
    /// </summary>
    public bool HasSelectSuperGroup()
    {
        return GetSelectSuperGroupID() >= 0;
    }

    public int GetSelectUserIndex()
    {
        return m_SelectGroupInfo.GetSelectUserIndex();
    }

    public int GetSelectGroupPraiseValue()
    {
        return m_SelectGroupInfo.GetGroupPraise();
    }

    public int GetSelectPraiseCount()
    {
        return m_SelectGroupInfo.GetUserInfo().GetPraiseCount();
    }

    public string GetNickname(int userIndex)
    {
        return m_SelectGroupInfo.GetUserName(userIndex);
    }

    public Gender GetUserGender(int userIndex)
    {
        return m_SelectGroupInfo.GetUserGender(userIndex);
    }

    public void SetApplyDotState(byte state)
    {
        m_SelectGroupInfo.SetApplyDotState(state);
    }

    public bool ShowApplyDot()
    {
        return m_SelectGroupInfo.ShowApplyDot();
    }

    public SuperTeamMatchStatus GetTeamStatus()
    {
        return m_SelectGroupInfo.M_TeamStatus;
    }

    public SuperTeamMatchStatus GetMatchStatus()
    {
        return m_SelectGroupInfo.M_MatchStatus;
    }

    public int GetMatchStartTime()
    {
        return m_SelectGroupInfo.M_MatchStartTime;
    }

    public int GetMatchFiltrateTime()
    {
        return m_SelectGroupInfo.M_MatchFiltrateTime;
    }

    public string GetGroupReplay()
    {
        return m_SelectGroupInfo.M_Replay;
    }

    public string GetStrMatchSignUpTime()
    {
        return m_SelectGroupInfo.GetStrNextSignUpTime();
    }

    public string GetMatchNextSignUpTime()
    {
        return m_SelectGroupInfo.GetMatchNextSignUpTime();
    }

    public int GetMatchSignUpTime()
    {
        return m_SelectGroupInfo.GetNextSignUpTime();
    }

    public int GetGroupShowRank()
    {
        return m_SelectGroupInfo.M_TeamMatchRank;
    }

    /// <summary>
    /// The byte is appended to the key, so position 2 looks up "SUPER_GROUP_INFO_POSITION2".
    /// </summary>
    string InfoPosition(byte position)
    {
        return UserMgr.getInstance.languageReader["SUPER_GROUP_INFO_POSITION" + position];
    }

    /// <summary>
    /// Maps seconds offline to a localized label. span comes out at about `second`, since the two
    /// DateTime.Now reads are close together. The buckets are: more than 3 whole days, 1 to 3 days,
    /// 4 to 23 hours, 3 hours, 2 hours, and under 2 hours. For example, 10800 s gives Hours 3,
    /// which picks THREEHOURSIN. 3.5 days gives Days 3, which is not over 3, so it picks
    /// ONEDAYSOUT. Zero or negative input falls through to ONEHOURSIN.
    /// </summary>
    string OnlineTime(int second)
    {
        DateTime startTime = DateTime.Now.AddSeconds(-second);
        TimeSpan span = DateTime.Now - startTime;

        if (span.Days > 3) //超过三天
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_OTHERDAYSOUT];
        }
        else if (span.Days >= 1)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_ONEDAYSOUT];
        }
        else if (span.Hours > 3)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_THREEHOURSOUT];
        }
        else if (span.Hours > 2)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_THREEHOURSIN];
        }
        else if (span.Hours > 1)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_TWOHOURSIN];
        }
        else
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_ONEHOURSIN];
    }

    #endregion

    #region 申请
    public void AddApplyDataInfo(int userIndex, string nickName, int level, int fashionValue)
    {
        GroupUserInfo applyInfo = new GroupUserInfo();
        applyInfo.AddApplyInfo(userIndex, nickName, level, fashionValue);
        m_ApplyInfoCollection.AddInformation(userIndex, applyInfo);
    }

    public void AddApplyMyGroupInfo(byte slot, int userIndex,byte gender)
    {
        // The nickname is read from the applicant record before RemoveApplyDataInfo deletes it, so
        // swapping these two lines would lose the name. The new member joins with position 0, no
        // appellation, zero praise, and an offline time of 0, which gives ONEHOURSIN.
        AddMyGroupInfo(slot, m_ApplyInfoCollection[userIndex].M_NickName, userIndex, 0, string.Empty, 0, 0, gender);
        RemoveApplyDataInfo(userIndex);
    }

    /// <summary>
    /// Commits the removal with AcceptChanges straight away.
    /// </summary>
    public void RemoveApplyDataInfo(int userIndex)
    {
        m_ApplyInfoCollection.Remove(userIndex);
        m_ApplyInfoCollection.AcceptChanges();
    }

    public void RemoveAllApplyDataInfo()
    {
        m_ApplyInfoCollection.Clear();
        m_ApplyInfoCollection.AcceptChanges();
    }

    /// <summary>
    /// index is a position in the apply collection, not a user index.
    /// </summary>
    public int GetUserIndex(int index)
    {
        return m_ApplyInfoCollection.GetDataValueAt(index).GetUserIndex();
    }

    /// <summary>
    /// Unlike RemoveAllApplyDataInfo, this empties the list without calling AcceptChanges.
    /// </summary>
    public void GroupApplyClear()
    {
        m_ApplyInfoCollection.Clear();
    }

    #endregion


    #region 超级队伍成员
    /// <summary>
    /// index is a list position; the collection maps it to a slot and then to the selected group's
    /// member in that slot.
    /// </summary>
    public int GetMyUserIndex(int index)
    {
        return m_MyUserInfoColletion.GetDataValueAt(index).GetUserIndex();
    }

    public string GetMyUserName(int index)
    {
        return m_MyUserInfoColletion.GetDataValueAt(index).M_NickName;
    }

    public byte GetMyUserSlot(int index)
    {
        return m_MyUserInfoColletion.GetDataValueAt(index).GetSlot();
    }

    public string GetAppellation(int index)
    {
        return m_MyUserInfoColletion.GetDataValueAt(index).GetAppellation();
    }

    public string GetLastWeekAppellation(int slot)
    {
        return m_LastWeekSuperGroupInfo.GetUserInfo(slot).GetAppellation();
    }

    public string GetSelectAppellation(int slot)
    {
        return m_SelectGroupInfo.GetUserInfo(slot).GetAppellation();
    }

    public SuperGroupUserInfoColletion GetGroupData()
    {
        return m_MyUserInfoColletion;
    }

    public void MyUserInfoChangeAccept()
    {
        m_MyUserInfoColletion.AcceptChanges();
    }

    /// <summary>
    /// True when pending applications outnumber the places left in the selected group, for example
    /// 4 applicants against 3 free places.
    /// </summary>
    public bool ApplyListExceedMyUser()
    {
        return m_ApplyInfoCollection.count > m_SelectGroupInfo.GetSurplusUserCount();
    }
    #endregion

    public SuperGroupApplyInfoCollection GetApplyData()
    {
        return m_ApplyInfoCollection;
    }

    public void ApplyChangeAccept()
    {
        m_ApplyInfoCollection.AcceptChanges();
    }

    public bool HasFreeTimes()
    {
        return m_SelectGroupInfo.HasSuperGroupFreeTimes();
    }

    public bool HasDiamondTimes()
    {
        return m_SelectGroupInfo.HasSuperGroupSDiamondTimes();
    }

    public bool CanPraise()
    {
        return m_SelectGroupInfo.CanPraise();
    }

    public GroupUserInfo GetMyUserInfo(int slot)
    {
        return m_SelectGroupInfo.GetUserInfo(slot);
    }
    #region 浏览玩家组队信息
    public void InitSelectGroupInfo(int groupID, string groupName, int sceneID, int masterIndex)
    {
        m_SelectGroupInfo.SetGroupID(groupID);
        m_SelectGroupInfo.AddCurUserCount();
        m_SelectGroupInfo.AddGroupInfo(groupID, groupName, sceneID, masterIndex);
    }

    public void AddSelectUserInfo(byte slot, string nickName, int userIndex, byte position = 0, string appellation = "", int praiseCount = 0, int time = 0)
    {
        m_SelectGroupInfo.AddUserInfo(slot, nickName, userIndex, InfoPosition(position), appellation, praiseCount, OnlineTime(time),string.Empty, 0, 0);
    }

    public bool IsSameSelectSuperGroupID(int groupID)
    {
        return m_SelectGroupInfo.GetGroupID() == groupID;
    }

    public int GetSelectGroupID()
    {
        return m_SelectGroupInfo.GetGroupID();
    }

    public SuperGroupInfo GetSelectGroup()
    {
        return m_SelectGroupInfo;
    }

    public string GetSelectSuperGroupName()
    {
        return m_SelectGroupInfo.M_GroupName;
    }

    public string GetSelectTeamFlag()
    {
        return m_SelectGroupInfo.M_TeamFlag;
    }

    public int GetSelectSuperGroupSceneID()
    {
        return m_SelectGroupInfo.GetSceneID();
    }

    public List<int> GetSelectUserIndexs()
    {
        return m_SelectGroupInfo.GetUserIndexs();
    }

    public List<int> GetSelectUserSlots()
    {
        return m_SelectGroupInfo.GetUserSlots();
    }

    public GroupUserInfo GetGroupUserInfo(int userIndex)
    {
        return m_SelectGroupInfo.GetUserInfoByUserIndex(userIndex);
    }

    #endregion

    public SuperTeamFlagCollection GetFlagCollection()
    {
        return m_FlagCollection;
    }

    public string GetFlag(int index)
    {
        return m_FlagCollection.GetDataValueAt(index).M_Flag;

    }

    /// <summary>
    /// Adds one flag for each of M_SuperTeamCount, keyed "Flag0", "Flag1" and so on; with a count
    /// of 3 it adds Flag0 to Flag2. It does not clear the collection first, so repeat calls add to
    /// whatever is already there unless Reset ran in between.
    /// </summary>
    public void OnInitFlagData()
    {
        int flagCount = Singleton<GlobalManager>.instance.M_SuperTeamCount;
        for (int i = 0; i < flagCount; i++)
        {
            SuperTeamFlag flag = new SuperTeamFlag();
            string key = "Flag" + i;
            flag.SetFlag(key);
            m_FlagCollection.AddInformation(key, flag);
        }
    }

    #region 发起人操作提醒
    /// <summary>
    /// The byte is cast straight to the enum with no range check. This status is separate from the
    /// selected group's M_MatchStatus.
    /// </summary>
    public void SetMatchStatus(byte matchStatus)
    {
        m_MatchStatus = (SuperTeamMatchStatus)matchStatus;
    }

    public bool IsMating()
    {
        return m_MatchStatus == SuperTeamMatchStatus.Matching;
    }

    public bool IsHelp()
    {
        return m_MatchStatus == SuperTeamMatchStatus.HELP;
    }

    /// <summary>
    /// Holds the enum's default value until SetMatchStatus runs; Reset does not change it.
    /// </summary>
    private SuperTeamMatchStatus m_MatchStatus;
    #endregion
}

/// <summary>
/// Member list whose keys are slot numbers. Records are fetched on demand from
/// DataShortcut.M_SuperGroupData's selected group, so the list follows that group even after it
/// changes.
/// </summary>
public class SuperGroupUserInfoColletion : DataCollection<GroupUserInfo>
{
    public SuperGroupUserInfoColletion()
    {

    }

    /// <summary>
    /// Only the keys are emptied; selectIndex keeps its value.
    /// </summary>
    public void Clear()
    {
        m_Keys.Clear();
    }

    public override int count
    {
        get { return m_Keys.Count; }
    }

    List<int> m_Keys = new List<int>();

    /// <summary>
    /// An index outside m_Keys throws ArgumentOutOfRangeException from the list. With keys 0 to 4,
    /// index 2 returns the member in slot 2.
    /// </summary>
    public override GroupUserInfo GetDataValueAt(int index)
    {
        GroupUserInfo groupUserInfo = DataShortcut.M_SuperGroupData.GetMyUserInfo(m_Keys[index]);
        return groupUserInfo;
    }

    public void AddInformation(int slot)
    {
        m_Keys.Add(slot);
    }

    /// <summary>
    /// Keeps only the slots reported by GetSelectUserSlots, so count equals the number of occupied
    /// members rather than the maximum.
    /// </summary>
    public void OnInitRealCount()
    {
        m_Keys.Clear();
        List<int> selectUserSlot = DataShortcut.M_SuperGroupData.GetSelectUserSlots();
        for (int i = 0; i < selectUserSlot.Count; i++)
        {
            m_Keys.Add(selectUserSlot[i]);
        }
    }

    /// <summary>
    /// With a maximum of 5, the keys are 0 to 4 and count is 5 whether or not those slots are
    /// filled.
    /// </summary>
    public void OnInit()
    {
        m_Keys.Clear();
        int maxMemberCount = Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
        for (int i = 0; i < maxMemberCount; i++)
        {
            m_Keys.Add(i);
        }
    }

    /// <summary>
    /// -1 means nothing is selected.
    /// </summary>
    int m_SelectIndex = -1;

    public override int selectIndex
    {
        get { return m_SelectIndex; }
        set { m_SelectIndex = value; }
    }
}

/// <summary>
/// Applicant records keyed by user index; all behaviour comes from the base DataCollection.
/// </summary>
public class SuperGroupApplyInfoCollection : DataCollection<GroupUserInfo, int>
{
    public SuperGroupApplyInfoCollection()
    {

    }
}

public class SuperGroupSceneTable : CollectionSingleton<SuperGroupSceneTable, SuperGroupSceneInfo, int>
{
    public SuperGroupSceneTable()
    {

    }


    protected override int indexerFieldID
    {
        get { return 1; }
    }
}

/// <summary>
/// One member or applicant record. Applicants fill only user index, nickname, level and fashion
/// value, while members fill the slot, display and praise fields.
/// </summary>
public class GroupUserInfo
{
    private byte m_Slot;

    private string m_Nickname;
    private Gender m_Gender;

    private string m_Appellation;

    private int m_PraiseCount;

    private int m_UserIndex;

    private string m_Position;

    private string m_Time;

    private int m_Level;

    private int m_FashionValue;

    private int m_GroupID;

    private int m_PraisedValue1Cnt;

    private int m_PraisedValue10Cnt;

    private int m_GroupRank;

    private byte m_CanPraise;
    private string m_Photo;

    private int m_PhotoFrame;

    public GroupUserInfo()
    {

    }

    /// <summary>
    /// Resets every field except m_Slot. m_GroupID becomes 0, so HasSuperGroup returns true
    /// afterward.
    /// </summary>
    public void Clear()
    {
        m_Nickname = string.Empty;
        m_Appellation = string.Empty;
        m_PraiseCount = 0;
        m_UserIndex = 0;
        m_Position = string.Empty;
        m_Time = string.Empty;
        m_Level = 0;
        m_FashionValue = 0;
        m_GroupID = 0;
        m_PraisedValue1Cnt = 0;
        m_PraisedValue10Cnt = 0;
        m_GroupRank = 0;
        m_CanPraise = 0;
        m_Photo = string.Empty;
        m_PhotoFrame = 0;
        m_Gender = Gender._NONE;
    }

    /// <summary>
    /// A slot counts as empty when its record has no nickname.
    /// </summary>
    public bool HasRole
    {
        get { return !string.IsNullOrEmpty(m_Nickname); }
    }

    public bool NoHasRole
    {
        get { return !(HasRole); }
    }

    public void SetSlot(byte slot)
    {
        m_Slot = slot;
    }

    public byte GetSlot()
    {
        return m_Slot;
    }

    /// <summary>
    /// One-based display number: slot 0 shows "1".
    /// </summary>
    public string M_Slot
    {
        get { return (m_Slot + 1).ToString(); }
    }

    public string M_NickName
    {
        get { return m_Nickname; }
    }

    public string GetAppellation()
    {
        return m_Appellation;
    }

    /// <summary>
    /// Falls back to the localized default appellation when none is set; GetAppellation returns the
    /// raw value instead.
    /// </summary>
    public string M_Appellation
    {
        get 
        {
            if (string.IsNullOrEmpty(m_Appellation))
            {
                return UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPELL_VALUE];
            }

            return m_Appellation;
        }
    }

    public string M_Position
    {
        get { return m_Position; }
    }

    public string M_PraiseCount
    {
        get { return m_PraiseCount.ToString(); }
    }

    public int GetPraiseCount()
    {
        return m_PraiseCount;
    }

    public string M_Time
    {
        get { return m_Time; }
    }

    public string M_FashionValue
    {
        get { return m_FashionValue.ToString(); }
    }

    /// <summary>
    /// For example, level 12 shows "Lv.12".
    /// </summary>
    public string M_Level
    {
        get { return "Lv." + m_Level;}
    }

    public string M_Photo
    {
        get { return m_Photo; }
    }

    public int M_PhotoFrame
    {
        get { return m_PhotoFrame; }
    }

    public int GetUserIndex()
    {
        return m_UserIndex;
    }


    public void InitData(byte slot)
    {
        m_Slot = slot;
    }

    /// <summary>
    /// Overwrites the slot and display fields and casts the gender byte to Gender. Level, fashion
    /// value, group ID and the praise counters keep their previous values.
    /// </summary>
    public void UpdateUserInfo(byte slot, string nickName, int userIndex, string position, string appellation,
                               int praiseCount, string strTime,string photo = "",int photoRect = 0, byte gender = 0)
    {
        m_Slot = slot;
        m_Nickname = nickName;
        m_Appellation = appellation;
        m_PraiseCount = praiseCount;
        m_UserIndex = userIndex;
        m_Position = position;
        m_Time = strTime;
        m_Photo = photo;
        m_PhotoFrame = photoRect;
        m_Gender = (Gender)gender;
    }

    public void AddApplyInfo(int userIndex, string nickName, int level, int fashionValue)
    {
        m_UserIndex = userIndex;
        m_Nickname = nickName;
        m_Level = level;
        m_FashionValue = fashionValue;
    }

    /// <summary>
    /// Overwrites the group, praise and rank fields plus the appellation; nickname, slot, position
    /// and photo keep their values.
    /// </summary>
    public void UpdateUserInfo(int groupID, int userIndex, int praiseValue, int parsedValue1Cnt,int parsedValue10Cnt, int groupRank, string appellation,byte canPraise)
    {
        m_GroupID = groupID;
        m_UserIndex = userIndex;
        m_PraiseCount = praiseValue;
        m_GroupRank = groupRank;
        m_PraisedValue1Cnt = parsedValue1Cnt;
        m_PraisedValue10Cnt = parsedValue10Cnt;
        m_Appellation = appellation;
        m_CanPraise = canPraise;
    }

    public void UpdatePraiseValue(int praiseValue)
    {
        m_PraiseCount = praiseValue;
    }

    public void UpdatePraiseValue1Cnt(int praisedValue1Cnt,byte canPraise)
    {
        m_PraisedValue1Cnt = praisedValue1Cnt;
        m_CanPraise = canPraise;
    }

    public void UpdatePraiseValue10Cnt(int praisedValue10Cnt)
    {
        m_PraisedValue10Cnt = praisedValue10Cnt;
    }

    public void ExchangeUserInfo(string position)
    {
        m_Position = position;
    }

    /// <summary>
    /// Stores the new text first, then raises SUPERGROUPINFO_CHANGE_APPELLATION with this record's
    /// slot and that text.
    /// </summary>
    public void ChangeAppellation(string appellation)
    {
        m_Appellation = appellation;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_CHANGE_APPELLATION, new object[] { m_Slot, appellation});
    }

    public int GetSuperGroupID()
    {
        return m_GroupID;
    }

    public bool HasSuperGroup()
    {
        return m_GroupID >= 0;
    }

    /// <summary>
    /// Compared against a global cap: with a cap of 3, counts 0 to 2 allow a free praise and a
    /// count of 3 does not.
    /// </summary>
    public bool HasSuperGroupFreeTimes()
    {
        return m_PraisedValue1Cnt < Singleton<GlobalManager>.instance.M_SuperGroupPraiseFreeMaxTimes;
    }

    public bool HasSuperGroupSDiamondTimes()
    {
        return m_PraisedValue10Cnt < Singleton<GlobalManager>.instance.M_SuperGroupPraiseSMaxTimes;
    }

    /// <summary>
    /// 0 means praising is allowed; UpdatePraisedValue1Cnt in SuperGroupData stores 1.
    /// </summary>
    public bool CanPraise()
    {
        return m_CanPraise == 0;
    }

    public Gender M_Gender
    {
        get { return m_Gender; }
    }
}
