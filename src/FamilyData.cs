/*
 * Keeps the client-side family data in memory: one FamilyInformation per family ID with its member
 * list, plus a list of join applicants, a list of non-master members for the manager screen,
 * invitation data, and family task and reward-box state. Callers fill the stores through the Add
 * and Set methods, then call the AcceptChanges wrappers, because adding a row does not call
 * AcceptChanges by itself. Most per-family operations act on the current player's family and look
 * up its ID through DataShortcut.GetMyDetail() on each call. A family entry has to exist before
 * the per-family setters have any effect; for an unknown ID they silently do nothing. The task
 * rows live in the FamilyTaskDataCollection singleton, and this class reads and writes them
 * through wrappers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lookups by family ID fall back to a default value when the ID has no entry. Methods without an
/// ID parameter use whatever family ID GetMyDetail reports at the moment of the call, so they
/// follow the player when the player changes family.
/// </summary>
public class FamilyData : BaseData
{
    /// <summary>
    /// Values stored per key in M_DicReward; this class only holds the dictionary and never reads
    /// or changes the flags itself.
    /// </summary>
    public enum eBoxRewardFlag
    {
        eBoxReward_NotOpen = 0,
        eBoxReward_Open,
        eBoxReward_Lock,
        eBoxReward_Reward
    }
    /// <summary>
    /// Drives the display properties of FamilyTaskDataInfo: Init and Finish each light up their own
    /// element, and Reward hides the task text.
    /// </summary>
    public enum eTaskFlag
    {
        eTaskFlag_Init = 0,
        eTaskFlag_Finish,
        eTaskFlag_Reward
    }

    private int m_iMinActivity;
    private int m_iMaxActivity;
    /// <summary>
    /// Exposed as M_byFaFangBoxFlag; AddData writes it together with m_byGetBoxIndex.
    /// </summary>
    private byte m_byShowBoxIndex;
    private byte m_byGetBoxIndex;
    private Dictionary<int, eBoxRewardFlag> m_dicReward = new Dictionary<int, eBoxRewardFlag>();
    /// <summary>
    /// Keyed by item ID; a second add for the same ID is merged into the first entry by
    /// AddDicItemData.
    /// </summary>
    private Dictionary<int, ItemData> m_dicItemData = new Dictionary<int, ItemData>();                        //奖励包箱子里的物品
    private int m_FamilyCost = 0;
    /// <summary>
    /// These four values are written together by SetTaskReward and read one by one through GetAct,
    /// GetCont, GetItemID and GetItemCnt.
    /// </summary>
    private int m_iAct;
    private int m_iCont;
    private int m_iItemId;
    private int m_iItemCnt;

    /// <summary>
    /// Entries are created on demand by InitUserColletion, AddFamilyInfo and AddFamilyMemberInfo,
    /// and are removed only when Reset clears the whole dictionary.
    /// </summary>
    private Dictionary<int, FamilyInformation> m_DicFamilyInfo = new Dictionary<int, FamilyInformation>();
    /// <summary>
    /// A single applicant list with no family key, so it always describes whichever family the last
    /// applicant batch belonged to.
    /// </summary>
    private FamilyUserColletion m_FamilyApplyColletion = new FamilyUserColletion();
    /// <summary>
    /// Filled by UpdateManagerColletion with the same member objects held in the own family's list,
    /// so member edits made through that list show up here too.
    /// </summary>
    private FamilyUserColletion m_FamilyManagerColletion = new FamilyUserColletion();
    /// <summary>
    /// One object that every AddInviteFamilyInfo call overwrites, so only the latest invitation is
    /// kept.
    /// </summary>
    private FamilyInformation m_FamilyInviteInfo = new FamilyInformation();
    private StateRankDataCollection m_FamilyInviteColletion = new StateRankDataCollection();

    private int m_FamilyNum = 0;                                        //家族馆数

    public int M_iMinActivity
    {
        get { return m_iMinActivity; }
        set { m_iMinActivity = value; }
    }
    /// <summary>
    /// Read-only from outside; only AddData writes it, while the minimum also has a public setter.
    /// </summary>
    public int M_iMaxActivity { get { return m_iMaxActivity; } }

    /// <summary>
    /// Keyed by task ID and read as text by FamilyTaskDataInfo.FinishCurCount.
    /// </summary>
    private Dictionary<int, int> m_dicTaskFinishCurCount = new Dictionary<int, int>();

    public byte M_byFaFangBoxFlag { get { return m_byShowBoxIndex; } set { m_byShowBoxIndex = value; } }         //哪个箱子开启了
    public byte M_byGetBoxIndex { get { return m_byGetBoxIndex; } set { m_byGetBoxIndex = value; } }             //开启的是哪个箱子

    /// <summary>
    /// 等级评分数据
    /// </summary>
    public Dictionary<int, eBoxRewardFlag> M_DicReward
    {
        get { return m_dicReward; }
        set { m_dicReward = value; }
    }

    /// <summary>
    /// Empties the family dictionary and the applicant, manager and invite lists. It leaves the
    /// invite object, the family cost, the task and box fields, the item dictionary and the finish
    /// counts untouched.
    /// </summary>
    public void Reset()
    {
        m_DicFamilyInfo.Clear();
        m_FamilyApplyColletion.Clear();
        m_FamilyManagerColletion.Clear();
        m_FamilyInviteColletion.Clear();
    }

	#region InformationData
	
	/// <summary>
	/// Adds an empty FamilyInformation that has no RankInfo yet; an existing entry is left as it
	/// is, so repeated calls do nothing. Until SetFamilyInfo runs on the entry, only the name and
	/// master-name getters cope with the missing RankInfo.
	/// </summary>
	public void InitUserColletion(int familyID)
    {
        if (!m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo.Add(familyID, new FamilyInformation());
        }
    }

    /// <summary>
    /// Empties the member list but keeps the entry. For the player's own family it also empties the
    /// manager list, so that the next UpdateManagerColletion rebuilds it, since that method
    /// rebuilds only an empty list.
    /// </summary>
    public void ClearUserColletion(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo[familyID].ClearUserCollection();
        }

        if (DataShortcut.GetMyDetail().GetFamilyID() == familyID)
        {
            m_FamilyManagerColletion.Clear();
        }
    }

    /// <summary>
    /// Returns null for an unknown ID, so callers must check the result before using it.
    /// </summary>
    public FamilyUserColletion GetUserColletion(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].GetUserColletion();
        }
        return null;
    }

    /// <summary>
    /// Also returns null for an entry that InitUserColletion or AddFamilyMemberInfo created before
    /// any family info arrived.
    /// </summary>
    public RankInfo GetFamilyInfo(int familyID)
    {
        RankInfo rank = null;
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            rank = m_DicFamilyInfo[familyID].GetRankInfo();
        }
        return rank;
    }    

	#endregion

    #region Collection
    /// <summary>
    /// Forwards to the member list's AcceptChanges; an unknown ID is ignored.
    /// </summary>
    public void UserAcceptChanges(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo[familyID].AcceptChanges();
        }
    }

    /// <summary>
    /// True once any of the three creating methods has made an entry, even when that entry has no
    /// members yet.
    /// </summary>
    public bool HasMemberReq(int familyID)
    {
        return m_DicFamilyInfo.ContainsKey(familyID);
    }

    /// <summary>
    /// 获取家族名称
    /// </summary>
    public string GetFamilyName(int familyID)
    {
        // This getter and the ones after it return a fallback for an unknown ID: an empty string
        // for text, 0 for numbers, 255 for the medal and false for the flag.
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].M_FamilyName;
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取家族公告
    /// </summary>
    public string GetFamilyNotice(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].M_FamilyNotice;
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取家族等级
    /// </summary>
    public int GetFamilyLevel(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            // M_FamilyLevel parses the RankInfo's M_VAL2 text, so the entry must already have
            // received SetFamilyInfo or the level must have been set by AddFamilyExp.
            return m_DicFamilyInfo[familyID].M_FamilyLevel;
        }
        return 0;
    }

    /// <summary>
    /// 获取家族排名
    /// </summary>
    public int GetFamilyRank(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].M_FamilyRank;
        }
        return 0;
    }

    /// <summary>
    /// 获取家族团长
    /// </summary>
    public string GetFamilyMasterName(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].M_MasterName;
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取家族经验
    /// </summary>
    public string GetFamilyExp(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            // Comes back as "current/max" text; for example, 350 and 1000 give "350/1000".
            return m_DicFamilyInfo[familyID].M_FamilyExp;
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取家族滑动条经验
    /// </summary>
    public float GetFamilySliderExp(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            // The ratio of the same two numbers; for example, 350 of 1000 gives 0.35.
            return m_DicFamilyInfo[familyID].M_FamilySliderExp;
        }
        return 0f;
    }

    /// <summary>
    /// 获取家族成员人数
    /// </summary>
    public string GetFamilyMemberCount(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].M_FamilyMemberCount;
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取家族Icon
    /// </summary>
    public string GetFamilyIcon(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].M_FamilyIcon;
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取家族徽章
    /// </summary>
    public byte GetFamilyMedal(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].M_FamilyMedal;
        }
        // An unknown family gives 255, the largest byte value, instead of a parsed medal.
        return 255;
    }

    /// <summary>
    /// 是否团长
    /// </summary>
    public bool IsMaster(int familyID)
    {
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            // M_IsMaster compares the current player's nickname with the master name, not the user
            // index.
            return m_DicFamilyInfo[familyID].M_IsMaster;
        }
        return false;
    }

    /// <summary>
    /// 提交家族任务增加贡献
    /// </summary>
    public void AddFamilyContribution(int value)
    {
        // Adds the value to the first member whose nickname equals the current player's and then
        // calls AcceptChanges on the member list. If no member matches, nothing changes.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo[familyID].AddUserDonate(DataShortcut.GetMyDetail().M_NickName, value);
        }
    }

    /// <summary>
    /// 提交家族任务增加经验
    /// </summary>
    public void AddFamilyExp(int curExp, int curMaxExp, int level)
    {
        // Despite the name, this overwrites rather than adds: the entry stores curExp, curMaxExp
        // and level exactly as given.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo[familyID].AddFamilyExp(curExp, curMaxExp, level);
        }
    }

    /// <summary>
    /// 设置建族费用
    /// </summary>
    /// <param name="familyCost">Family cost.</param>
    public void SetFamilyCost( int familyCost)
    {
        // Only stored here; GetFamilyCost returns the last value, or 0 before any call.
        m_FamilyCost = familyCost;
    }

    /// <summary>
    /// 获取建族费用
    /// </summary>
    public int GetFamilyCost()
    {
        return m_FamilyCost;
    }
    #endregion

    #region Other
    /// <summary>
    /// 修改公告
    /// </summary>
    public void ChangeNotice(string notice)
    {
        // Changes only the local copy of the notice in the player's own family entry.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo[familyID].ChangeNotice(notice);
        }
    }

    public void ChangeMedal(byte medal)
    {
        // The medal is stored as text in the RankInfo slot that M_FamilyMedal parses back; for
        // example, 3 becomes "3" and reads back as 3.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo[familyID].ChangeMedal(medal);
        }
    }	
    #endregion

    #region MyFamily

    public void SetFamilyMemberCount(int memberCount, int memberLimit)
    {
        // Rewrites the count text as "count/limit"; for example, 12 and 30 give "12/30". The
        // entry's RankInfo must already exist.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo[familyID].SetMemberCount(memberCount, memberLimit);
        }
    }

    /// <summary>
    /// 获取成员数量
    /// </summary>
    public string GetFamilyMemberCount()
    {
        // Same result as GetFamilyMemberCount(familyID) called with the player's own family ID.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();

        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].M_FamilyMemberCount;
        }
        return string.Empty;
    }

	#endregion

    #region Apply

    /// <summary>
    /// 审核频道Changes
    /// </summary>
    public void ApplyAcceptChanges()
    {
        // AddApplyInfo does not call AcceptChanges, so callers add the whole applicant batch and
        // then call this once.
        m_FamilyApplyColletion.AcceptChanges();
    }

    /// <summary>
    /// 删除申请角色
    /// </summary>
    public void ApplyRemoveInfo(string nickName)
    {
        // Removes only the first applicant with that nickname, and the removal calls AcceptChanges
        // itself.
        m_FamilyApplyColletion.RemoveInfomation(nickName);
    }

    /// <summary>
    /// 获取审核频道
    /// </summary>
    public FamilyUserColletion GetApplyColletion()
    {
        return m_FamilyApplyColletion;
    }

    /// <summary>
    /// 清除申请记录
    /// </summary>
    public void ClearApplyCollection()
    {
        m_FamilyApplyColletion.Clear();
    }

    /// <summary>
    /// 添加申请记录
    /// </summary>
    public void AddApplyInfo(byte gender, int userIndex, string nickName, int userExp)
    {
        // Applicant rows keep only gender, user index, nickname and experience; membership, VIP
        // level, duty, donations and online fields are set to 0.
        m_FamilyApplyColletion.AddInfomation(gender, userIndex, nickName, userExp);
    }

    #endregion

    #region FamilyManager

    /// <summary>
    /// 更新管理员频道
    /// </summary>
    public void UpdateManagerColletion()
    {
        // Rebuilds only when the list is empty, so later member additions are not picked up until
        // the list is emptied again, for example by ClearUserColletion for the player's own
        // family. AcceptChanges runs in every case.
        if (m_FamilyManagerColletion.count == 0)
        {
            int familyID = DataShortcut.GetMyDetail().GetFamilyID();
            if (m_DicFamilyInfo.ContainsKey(familyID))
            {
                string masterNickName = m_DicFamilyInfo[familyID].M_MasterName;
                FamilyUserColletion users = m_DicFamilyInfo[familyID].GetUserColletion();
                for (int i = 0; i < users.count; i++)
                {
                    FamilyUserInfomation info = users.GetDataValueAt(i);
                    // The master is left out by nickname, so a member who shares the master's
                    // nickname would be left out as well.
                    if (info.M_NickName != masterNickName)
                    {
                        // Adds the same object that the family list holds, not a copy.
                        m_FamilyManagerColletion.AddInfomation(info);
                    }
                }
            }
        }
        m_FamilyManagerColletion.AcceptChanges();
    }

    /// <summary>
    /// 获取管理员频道
    /// </summary>
    public FamilyUserColletion GetManagerColletion()
    {
        return m_FamilyManagerColletion;
    }
    /// <summary>
    /// 获取管理员频道成员信息
    /// </summary>
    public void GetManagerUserInfo(int index, out int userIndex, out string nickName)
    {
        // The index must lie inside the manager list; GetDataValueAt indexes the list directly, so
        // an out-of-range index throws ArgumentOutOfRangeException.
        FamilyUserInfomation info = m_FamilyManagerColletion.GetDataValueAt(index);
        userIndex = info.M_UserIndex;
        nickName = info.M_NickName;
    }

    /// <summary>
    /// 改变职位
    /// </summary>
    public void ChangeDuty(int userIndex, byte duty)
    {
        // Sets the duty on the first member with that user index and raises AcceptChanges, then
        // sorts both the family list and the manager list by duty in ascending order. The sort
        // runs even when the family is unknown.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            FamilyUserColletion users = m_DicFamilyInfo[familyID].GetUserColletion();
            users.ChangeDutyByIndex(userIndex, duty);
        }
        UserColletionSort(familyID);
    }

    /// <summary>
    /// 删除家族成员
    /// </summary>
    public void RemoveColletionByUserIndex(int userIndex)
    {
        // Removes the user from both the family list and the manager list; each list calls
        // AcceptChanges only if it held that user.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            FamilyUserColletion users = m_DicFamilyInfo[familyID].GetUserColletion();
            users.RemoveInfomationByUserIndex(userIndex);
        }
        m_FamilyManagerColletion.RemoveInfomationByUserIndex(userIndex);
    }

    /// <summary>
    /// 是否为家族管理员
    /// </summary>
    public bool IsManager()
    {
        // Looks up the current player's own row by user index and returns its manager flag, or
        // false when the player has no row.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            FamilyUserColletion users = m_DicFamilyInfo[familyID].GetUserColletion();
            return users.IsManager();
        }
        return false;
    }

    /// <summary>
    /// 是否为家族转让
    /// </summary>
    public bool IsTransferByUserIndex(int userIndex)
    {
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            // Compares the argument with the stored transfer candidate. ChangeTransferUserIndex
            // treats 0 as "no candidate" when it sets the minutes.
            return m_DicFamilyInfo[familyID].M_TransferUserIndex == userIndex;
        }
        return false;
    }

    /// <summary>
    /// 转让分钟
    /// </summary>
    public int TransferMinutes()
    {
        // Returns the minutes as last stored; nothing in this class counts them down.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            return m_DicFamilyInfo[familyID].M_TransferMinutes;
        }
        return 0;
    }

    /// <summary>
    /// 根据职位排序
    /// </summary>
    public void UserColletionSort(int familyID)
    {
        // Each OrderByDuty call ends with AcceptChanges on its own list, so both lists are
        // refreshed.
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo[familyID].GetUserColletion().OrderByDuty();
        }

        if (m_FamilyManagerColletion != null)
        {
            m_FamilyManagerColletion.OrderByDuty();
        }
    }

    /// <summary>
    /// 根据职位排序
    /// </summary>
    public void OrderByDuty(bool asc = true)
    {
        // There is no existence check here, so the dictionary indexer throws KeyNotFoundException
        // if the player's family has no entry yet. The same applies to OrderByDonate.
        m_DicFamilyInfo[DataShortcut.GetMyDetail().GetFamilyID()].GetUserColletion().OrderByDuty(asc);
    }

    /// <summary>
    /// 根据贡献排序
    /// </summary>
    public void OrderByDonate(bool asc = false)
    {
        // The default is descending, so the highest donor comes first.
        m_DicFamilyInfo[DataShortcut.GetMyDetail().GetFamilyID()].GetUserColletion().OrderByDonate(asc);
    }

    #endregion

    #region FamilyBasic

    /// <summary>
    /// 修改转让的用户Index
    /// </summary>
    public void ChangeTransferUserIndex(int userIndex)
    {
        // Stores the candidate and restarts the countdown, then calls AcceptChanges on the manager
        // list only, not on the full member list.
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        if (m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo[familyID].ChangeTransferUserIndex(userIndex);
            m_FamilyManagerColletion.AcceptChanges();
        }
    }

    /// <summary>
    /// 添加家族信息
    /// </summary>
    public void AddFamilyInfo(int familyID, string familyName, string familyNotice, int familyRank, int familyMasterIndex, string familyMasterName, int familyExp, int memberCount,int memberLimit, int transferUserIndex, int transferMinutes, byte insignia, byte applyState, int level, int curMaxExp)
    {
        // Creates the entry if it is missing, then overwrites every family field; the member list
        // already in the entry is kept.
        if (!m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo.Add(familyID, new FamilyInformation());
        }
        m_DicFamilyInfo[familyID].SetFamilyInfo(familyID, familyName, familyNotice, familyRank, familyMasterIndex, familyMasterName, familyExp, memberCount, memberLimit, transferUserIndex, transferMinutes, insignia, applyState, level, curMaxExp);
    }

    /// <summary>
    /// 添加邀请家族信息
    /// </summary>
    public void AddInviteFamilyInfo(int familyID, string familyName, int familyRank, int familyMasterIndex, string familyMasterName, int familyLevel, int memberCount, int memberLimit, byte insignia)
    {
        // Overwrites the single invite object. Fields this overload does not take, such as the
        // notice, experience and transfer data, keep whatever they held before.
        m_FamilyInviteInfo.SetFamilyInfo(familyID, familyName, familyRank, familyMasterIndex, familyMasterName, familyLevel, memberCount, memberLimit, insignia);
    }

    /// <summary>
    /// 添加家族成员信息
    /// </summary>
    public void AddFamilyMemberInfo(int familyID, byte memberShip, byte vipLevel, byte gender, int userIndex, string nickName, int userExp, byte duty, int donate, int yestodayDonate, byte onlineState, int minitues)
    {
        // Appends without checking for duplicates, so reloading a full member list needs
        // ClearUserColletion first. Nothing calls AcceptChanges here; callers follow with
        // UserAcceptChanges.
        if (!m_DicFamilyInfo.ContainsKey(familyID))
        {
            m_DicFamilyInfo.Add(familyID, new FamilyInformation());
        }
        FamilyUserColletion users = m_DicFamilyInfo[familyID].GetUserColletion();
        users.AddInfomation(memberShip, vipLevel, gender, userIndex, nickName, userExp, duty, donate, yestodayDonate, onlineState, minitues);
               
    }

    /// <summary>
    /// 获取家族ID
    /// </summary>
    public int GetInviteFamilyID()
    {
        // The invite getters from here on read the object that the last AddInviteFamilyInfo call
        // filled; the user name is the family master's name.
        return m_FamilyInviteInfo.M_FamilyID;
    }

    /// <summary>
    /// 获取家族名
    /// </summary>
    public string GetInviteFamilyName()
    {
        return m_FamilyInviteInfo.M_FamilyName;
    }

    /// <summary>
    /// 获取邀请用户名
    /// </summary>
    public string GetInviteUserName()
    {
        return m_FamilyInviteInfo.M_MasterName;
    }

    /// <summary>
    /// 获取家族成员
    /// </summary>
    public string GetInviteFamilyCount()
    {
        return m_FamilyInviteInfo.M_FamilyMemberCount;
    }

    /// <summary>
    /// 获取家族等级
    /// </summary>
    public int GetInviteFamilyLevel()
    {
        return m_FamilyInviteInfo.M_FamilyLevel;
    }

    /// <summary>
    /// 获取家族Icon
    /// </summary>
    public string GetInviteFamilyIcon()
    {
        return m_FamilyInviteInfo.M_FamilyIcon;
    }

    /// <summary>
    /// 获取家族排名
    /// </summary>
    public int GetInviteFamilyRank()
    {
        return m_FamilyInviteInfo.M_FamilyRank;
    }

    /// <summary>
    /// 获取家族邀请频道
    /// </summary>
    public StateRankDataCollection GetInviteColletion()
    {
        return m_FamilyInviteColletion;
    }

    /// <summary>
    /// 获取家族邀请的家族ID
    /// </summary>
    public int GetInviteCollFamilyID(int index)
    {
        // Parses the M_id text of the row at that index back to an int; the row must exist.
        return int.Parse(m_FamilyInviteColletion.GetDataValueAt(index).M_id);
    }

    /// <summary>
    /// 向邀请频道添加邀请家族
    /// </summary>
    public void AddInviteCollInfo(int familyID, string familyName, int familyRank, string familyMasterName, int familyLevel, int memberCount, int memberLimit, byte applyState)
    {
        // The rank is shifted up by one, so a family rank of 0 is shown as 1, while AddFamilyInfo
        // passes its rank through unchanged. Each call appends a row without checking for
        // duplicates and raises AcceptChanges at once.
        RankInfo info = new RankInfo();
        info.SetInformation(familyRank + 1, 0, 0, familyMasterName, Singleton<ServerManager>.instance.M_MyGSCode, memberCount + "/" + memberLimit, familyName, familyLevel, applyState, familyID, true);
        m_FamilyInviteColletion.AddInformation(info);
        m_FamilyInviteColletion.AcceptChanges();
    }

    #endregion

    #region FamilyTask

    	/// <summary>
    	/// Stores the activity range and both box indexes in one step, overwriting the earlier
    	/// values.
    	/// </summary>
    	public void AddData(int minActivity,int maxActivity,
            byte showBoxIndex,
            byte getBoxIndex)
        {
            m_iMinActivity = minActivity;
            m_iMaxActivity = maxActivity;
            m_byShowBoxIndex = showBoxIndex;
            m_byGetBoxIndex = getBoxIndex;
        }
        /// <summary>
        /// Stores the four task-reward values that the Get methods below return.
        /// </summary>
        public void SetTaskReward(int act,int cout,int itemID,int itemCnt)
        {
            m_iAct = act;
            m_iCont = cout;
            m_iItemId = itemID;
            m_iItemCnt = itemCnt;
        }
        //清除本地端物品数据,接收到消息后使用
        public void ClearDicItemData()
        {
            m_dicItemData.Clear();
        }
        //新增物品数据,接收到消息后使用
        public void AddDicItemData(int ItemID, ItemData data)
        {
            // A repeated ID adds its timeslimit to the stored entry; for example, 3 then 2 gives
            // 5. The first ItemData object passed in is kept and changed in place, and the itemId
            // and daylimit of later objects are ignored.
            if (!m_dicItemData.ContainsKey(ItemID))
            {
                m_dicItemData.Add(ItemID, data);
            }
            else
            {
                m_dicItemData[ItemID].timeslimit += data.timeslimit;
            }
        }		
        public int GetAct()
        {
            return m_iAct;
        }
        public int GetCont()
        {
            return m_iCont;
        }
        public int GetItemID()
        {
            return m_iItemId;
        }
        public int GetItemCnt()
        {
            return m_iItemCnt;
        }
        public ItemData GetDicItemData(int key)
        {
            // Indexes the dictionary directly, so an unknown key throws KeyNotFoundException.
            return m_dicItemData[key];
        }
        public int DicItemDataCount()
        {
            return m_dicItemData.Count;
        }        
        public string ItemContent()
        {
            // Builds one line per stored item from the language template, with the item's name and
            // its merged count, and ends each line with "\n". The result is empty when no items
            // are stored, and the line order follows dictionary enumeration, which is not
            // guaranteed to match insertion order.
            string str = string.Empty;

            foreach (int key in m_dicItemData.Keys)
            {
                str += string.Format(UserMgr.getInstance.languageReader[LanguageKey.FAMILYTASK_BOXREWARD], Singleton<ItemInformationManager>.instance[key].itemName, m_dicItemData[key].timeslimit) + "\n";
            }
            return str;
        }

    #region 家族任务数据

        public void ChangeFamilyTaskDataCollection()
        {
            // The task rows belong to the FamilyTaskDataCollection singleton, not to this object;
            // these methods only pass calls on to it.
            Singleton<FamilyTaskDataCollection>.instance.AcceptChanges();
        }

        public List<int> GetFamilyTaskDataCollectionKeys()
        {
            return Singleton<FamilyTaskDataCollection>.instance.keys;
        }

        public void AddFamilyTaskDataCollectionInfo(int index, FamilyTaskDataCollection.FamilyTaskDataInfo dataInfo)
        {
            Singleton<FamilyTaskDataCollection>.instance.AddInformation(index, dataInfo);
        }

        public void SetTaskDataInfo(int ID, FamilyData.eTaskFlag state)
        {
            // Changes the row object in place without calling AcceptChanges, so callers follow
            // with ChangeFamilyTaskDataCollection.
            FamilyTaskDataCollection.FamilyTaskDataInfo info = Singleton<FamilyTaskDataCollection>.instance[ID];
            info.State = state;
        }

        #endregion


        public void SetFamilyNum(int familyNum)
        {
            m_FamilyNum = familyNum;
        }

        public int GetFamilyNum()
        {
            return m_FamilyNum;
        }

        public string GetCurFinishCount(int id)
        {
            // Throws KeyNotFoundException when the task has no stored count;
            // FamilyTaskDataInfo.FinishCurCount depends on this lookup.
            return m_dicTaskFinishCurCount[id].ToString();
        }
        
        public void ClearTaskFinishCurCountDic()
        {
            m_dicTaskFinishCurCount.Clear();
        }

        public void SetTaskFinishCurCount(int key, int value)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so
            // ClearTaskFinishCurCountDic must run before a full reload.
            m_dicTaskFinishCurCount.Add(key, value);
        }

        #endregion
}

/// <summary>
/// Plain holder for one box-reward item; AddDicItemData sums timeslimit across duplicates and
/// ItemContent shows the sum.
/// </summary>
public class ItemData
{
    public int itemId;          // 物品key
    public int timeslimit;      // 数量
    public int daylimit;        // 天数
}

#region 家族任务数据

/// <summary>
/// Singleton table of task rows keyed by int, filled through
/// FamilyData.AddFamilyTaskDataCollectionInfo.
/// </summary>
public class FamilyTaskDataCollection : CollectionSingleton<FamilyTaskDataCollection, FamilyTaskDataCollection.FamilyTaskDataInfo, int>
{
    #region Info

    /// <summary>
    /// One task row whose properties turn State into alpha, active and color values, and whose
    /// counts come from FamilyData and FamilyTaskManager.
    /// </summary>
    public class FamilyTaskDataInfo
    {
        public int ID;
        public FamilyData.eTaskFlag State;
        public string Content;
        public string Activity;
        public string Contribute;
        public string ItemCode;
        public string ItemNum;

        /// <summary>
        /// Taken once, when the row object is constructed.
        /// </summary>
        private FamilyData data = DataShortcut.M_FamilyData;

        public float InitAlpha
        {
            get
            {
                // InitAlpha, FinishAlpha and RewardAlpha each test a different state, so exactly
                // one of the three is 1 at any time.
                return State == FamilyData.eTaskFlag.eTaskFlag_Init ? 1 : 0;
            }
        }

        public float FinishAlpha
        {
            get
            {
                return State == FamilyData.eTaskFlag.eTaskFlag_Finish ? 1 : 0;
            }
        }

        public bool FinishActive
        {
            get
            {
                return State == FamilyData.eTaskFlag.eTaskFlag_Finish ? true : false;
            }
        }

        public float RewardAlpha
        {
            get
            {
                return State == FamilyData.eTaskFlag.eTaskFlag_Reward ? 1 : 0;
            }
        }

        public float GetTextAlpha
        {
            get
            {
                // The inverse of RewardAlpha: 0 in the Reward state and 1 otherwise.
                return State == FamilyData.eTaskFlag.eTaskFlag_Reward ? 0 : 1;
            }
        }

        public string FinishCurCount
        {
            get
            {
                // Throws when FamilyData holds no count for this ID, because GetCurFinishCount
                // indexes its dictionary directly.
                return data.GetCurFinishCount(ID);
            }
        }

        public string FinishAllCount
        {
            get 
            {
                // Gives "/" followed by the required number from the FamilyTaskManager row with
                // the same ID; for example, num 5 gives "/5", which shows as "3/5" after a current
                // count of "3".
                return "/" + Singleton<FamilyTaskManager>.instance[ID].num.ToString();

            }
        }

        public Color FinishCurColor
        {
            get
            {
                // Finish and Reward show green (0, about 0.553, about 0.055), while Init shows
                // red.
                return State == FamilyData.eTaskFlag.eTaskFlag_Finish || State == FamilyData.eTaskFlag.eTaskFlag_Reward ? new Color(0, 141.0f / 255.0f, 14.0f / 255.0f) : Color.red;
            }
        }
    }

    #endregion

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}

#endregion

public class Family_boxCSV
{
    public byte chestID;
    public byte actparam;
    public string rewardkey;
}

public class Family_boxCSVModel : CollectionSingleton<Family_boxCSVModel, Family_boxCSV, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}

public class FamilyTaskManager : CollectionSingleton<FamilyTaskManager, FamilyTaskManager.FamilyTaskInformation, int>
{
    #region Info

    /// <summary>
    /// One task definition row; of its fields, only num is read in this document, by
    /// FinishAllCount.
    /// </summary>
    public class FamilyTaskInformation
    {
        public int taskID;
        public byte difficulty;
        public byte tasktype;
        public byte paramtype;
        public ushort num;
        public byte weight;
        public byte taskType1;
        public byte paramType1;
        public string num1;
        public byte taskType2;
        public byte paramType2;
        public string num2;
        public byte taskType3;
        public byte paramType3;
        public string num3;
        public byte taskType4;
        public byte paramType4;
        public string num4;
        public byte act;
        public byte contribute;
        public int itemID;
        public byte itemnum;
        public string desc;
    }

    #endregion

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}

/// <summary>
/// Stores only family IDs and resolves each row on read through GetFamilyInfo, so rows show the
/// latest stored family data, and a row is null for an ID with no RankInfo.
/// </summary>
public class FamilyInviteColletion : DataCollection<RankInfo>
{
    private List<int> m_Infomations = new List<int>();

    public void Clear()
    {
        m_Infomations.Clear();
    }

    public override int count
    {
        get
        {
            return m_Infomations.Count;
        }
    }

    public override RankInfo GetDataValueAt(int index)
    {
        return DataShortcut.M_FamilyData.GetFamilyInfo(m_Infomations[index]);
    }

    /// <summary>
    /// 设置列表集合
    /// </summary>
    public void SetInfomations(List<int> familyIDs)
    {
        // The field then refers to the caller's own list, not a copy, so later changes the caller
        // makes to that list show up here.
        m_Infomations.Clear();
        m_Infomations = familyIDs;
        AcceptChanges();
    }

    public int GetFamilyID(int index)
    {
        // An index past the end gives 0; a negative index still throws, because only the upper
        // bound is checked.
        if (index < m_Infomations.Count)
        {
            return m_Infomations[index];
        }
        return 0;
    }
}

/// <summary>
/// Ordered list of member rows, used for family members, applicants and the manager list. Adds do
/// not call AcceptChanges, while removals, duty changes and sorts do.
/// </summary>
public class FamilyUserColletion : DataCollection<FamilyUserInfomation>
{
    private List<FamilyUserInfomation> m_Infomations = new List<FamilyUserInfomation>();

    public void Clear()
    {
        m_Infomations.Clear();
    }

    public override int count
    {
        get
        {
            return m_Infomations.Count;
        }
    }

    /// <summary>
    /// 添加家族成员
    /// </summary>
    public void AddInfomation(byte memberShip, byte vipLevel, byte gender, int userIndex, string nickName, int userExp, byte duty, int donate, int yestodayDonate, byte onlineState, int minitues)
    {
        FamilyUserInfomation infomation = new FamilyUserInfomation();
        infomation.SetInfomation(memberShip, vipLevel, gender, userIndex, nickName, userExp, duty, donate, yestodayDonate, onlineState, minitues);
        m_Infomations.Add(infomation);
    }

    public void AddInfomation(FamilyUserInfomation infomation)
    {
        m_Infomations.Add(infomation);
    }

    /// <summary>
    /// 添加贡献
    /// </summary>
    public void AddUserDonate(string nickName, int value)
    {
        for (int i = 0; i < m_Infomations.Count; i++)
        {
            // Only the first member with a matching nickname gets the donation.
            if (m_Infomations[i].M_NickName.CompareTo(nickName) == 0)
            {
                m_Infomations[i].AddDonate(value);
                return;
            }
        }
    }

    /// <summary>
    /// 根据位置获取家族成员
    /// </summary>
    public override FamilyUserInfomation GetDataValueAt(int index)
    {
        return m_Infomations[index];
    }

    /// <summary>
    /// 是否有申请记录
    /// </summary>
    public bool HasApplyInfo()
    {
        // True as soon as the list holds any row, whatever the list is used for.
        return count > 0;
    }

    /// <summary>
    /// 添加审核家族成员
    /// </summary>
    public void AddInfomation(byte gender, int userIndex, string nickName, int userExp)
    {
        FamilyUserInfomation infomation = new FamilyUserInfomation();
        infomation.SetInfomation(0, 0, gender, userIndex, nickName, userExp, 0, 0, 0, 0, 0);
        m_Infomations.Add(infomation);
    }

    /// <summary>
    /// 删除申请记录
    /// </summary>
    public void RemoveInfomation(string nickName)
    {
        for (int i = 0; i < m_Infomations.Count; i++)
        {
            if (m_Infomations[i].M_NickName.CompareTo(nickName) == 0)
            {
                m_Infomations.Remove(m_Infomations[i]);
                AcceptChanges();
                return;
            }
        }
    }

    /// <summary>
    /// 根据UserIndex删除家族成员
    /// </summary>
    public void RemoveInfomationByUserIndex(int userIndex)
    {
        for (int i = 0; i < m_Infomations.Count; i++)
        {
            // Removes only the first row with the user index and then stops.
            if (m_Infomations[i].M_UserIndex.CompareTo(userIndex) == 0)
            {
                m_Infomations.Remove(m_Infomations[i]);
                AcceptChanges();
                return;
            }
        }
    }

    /// <summary>
    /// 根据UserIndex 修改职位
    /// </summary>
    public void ChangeDutyByIndex(int userIndex, byte duty)
    {
        for (int i = 0; i < m_Infomations.Count; i++)
        {
            if (m_Infomations[i].M_UserIndex.CompareTo(userIndex) == 0)
            {
                m_Infomations[i].SetDuty(duty);
                AcceptChanges();
                return;
            }
        }
    }

    /// <summary>
    /// 是否管理员
    /// </summary>
    public bool IsManager()
    {
        // Identifies the current player by user index, unlike AddUserDonate, which matches by
        // nickname.
        int userIndex = DataShortcut.GetMyDetail().userIndex;
        for (int i = 0; i < m_Infomations.Count; i++)
        {
            if (m_Infomations[i].M_UserIndex.CompareTo(userIndex) == 0)
            {
                return m_Infomations[i].IsManager;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据昵称获取数据
    /// </summary>
    public FamilyUserInfomation GetDataValueByNickName(string nickName)
    {
        for (int i = 0; i < m_Infomations.Count; i++)
        {
            if (m_Infomations[i].M_NickName.CompareTo(nickName) == 0)
            {
                return m_Infomations[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据职位排序
    /// </summary>
    public void OrderByDuty(bool asc = true)
    {
        // List.Sort is not stable, so members with the same duty can change their order on each
        // sort; asc reverses the comparison.
        m_Infomations.Sort(delegate(FamilyUserInfomation info1, FamilyUserInfomation info2) 
        {
            return asc ? info1.M_Duty.CompareTo(info2.M_Duty) : info2.M_Duty.CompareTo(info1.M_Duty);
        });
        AcceptChanges();
    }

    /// <summary>
    /// 根据贡献排序
    /// </summary>
    public void OrderByDonate(bool asc = false)
    {
        m_Infomations.Sort(delegate(FamilyUserInfomation info1, FamilyUserInfomation info2)
        {
            return asc ? info1.M_Donate.CompareTo(info2.M_Donate) : info2.M_Donate.CompareTo(info1.M_Donate);
        });
        AcceptChanges();
    }
}

/// <summary>
/// Holds one family: the rank, name, master, member count, level, icon, medal and ID live in a
/// RankInfo, while the notice, experience and transfer data have their own fields. The RankInfo
/// stays null until a SetFamilyInfo overload runs.
/// </summary>
public class FamilyInformation
{
    private RankInfo m_RankInfo;
    private string m_FamilyNotice;
    private int m_FamilyMasterIndex;
    private int m_FamilyExp;
    private int m_TransferUserIndex;
    private int m_TransferMinutes;
    private byte m_ApplyState;
    private int m_CurMaxExp;
    private FamilyUserColletion m_UsersColletion = new FamilyUserColletion();

    public void AcceptChanges()
    {
        m_UsersColletion.AcceptChanges();
    }

    /// <summary>
    /// 获取用户列表
    /// </summary>
    public FamilyUserColletion GetUserColletion()
    {
        return m_UsersColletion;
    }

    /// <summary>
    /// 清除成员列表
    /// </summary>
    public void ClearUserCollection()
    {
        m_UsersColletion.Clear();
    }

    /// <summary>
    /// 设置家族信息
    /// </summary>
    public void SetFamilyInfo(int familyID, string familyName, string familyNotice, int familyRank, int familyMasterIndex, string familyMasterName, int familyExp, int memberCount, int memberLimit, int transferUserIndex, int transferMinutes, byte insignia, byte applyState, int level, int curMaxExp)
    {
        // Each FamilyInformation keeps its own RankInfo, made on first use and overwritten in
        // place below on later calls.
        if (m_RankInfo == null)
        {
            m_RankInfo = new RankInfo();
        }
        m_RankInfo.SetInformation(familyRank, 0, 0, familyMasterName, Singleton<ServerManager>.instance.M_MyGSCode, memberCount + "/" + memberLimit, familyName, level, "100", familyID, true, insignia);

        m_FamilyNotice = familyNotice;
        m_FamilyMasterIndex = familyMasterIndex;
        m_FamilyExp = familyExp;
        m_CurMaxExp = curMaxExp;
        m_TransferUserIndex = transferUserIndex;
        m_TransferMinutes = transferMinutes;
        m_ApplyState = applyState;
    }

    /// <summary>
    /// 添加邀请家族信息
    /// </summary>
    public void SetFamilyInfo(int familyID, string familyName, int familyRank, int familyMasterIndex, string familyMasterName, int familyLevel, int memberCount, int memberLimit, byte insignia)
    {
        // Same per-object RankInfo as the other overload, so invite data is kept apart from
        // own-family data.
        if (m_RankInfo == null)
        {
            m_RankInfo = new RankInfo();
        }
        m_RankInfo.SetInformation(familyRank, 0, 0, familyMasterName, Singleton<ServerManager>.instance.M_MyGSCode, memberCount + "/" + memberLimit, familyName, familyLevel, "100", familyID, true, insignia);
        m_FamilyMasterIndex = familyMasterIndex;
    }

    /// <summary>
    /// 设置成员人数
    /// </summary>
    public void SetMemberCount(int memberCount, int memberLimit)
    {
        // Needs a RankInfo, so it only works after SetFamilyInfo; it rewrites the slot that
        // M_FamilyMemberCount reads.
        m_RankInfo.SetValue0(memberCount + "/" + memberLimit);
    }

    /// <summary>
    /// 获取家族信息
    /// </summary>
    public RankInfo GetRankInfo()
    {
        return m_RankInfo;
    }

    /// <summary>
    /// 修改公告
    /// </summary>
    public void ChangeNotice(string notice)
    {
        m_FamilyNotice = notice;
    }

    /// <summary>
    /// 修改徽章
    /// </summary>
    public void ChangeMedal(byte medal)
    {
        m_RankInfo.SetValue6(medal.ToString()); 
    }

    /// <summary>
    /// 添加家族经验
    /// </summary>
    public void AddFamilyExp(int curExp, int curMaxExp, int level)
    {
        m_FamilyExp = curExp;
        m_CurMaxExp = curMaxExp;
        m_RankInfo.SetValue2(level.ToString());
    }

    /// <summary>
    /// 添加持用户加贡献
    /// </summary>
    public void AddUserDonate(string nickName, int value)
    {
        m_UsersColletion.AddUserDonate(nickName, value);
        m_UsersColletion.AcceptChanges();
    }

    /// <summary>
    /// 更改转让的UserIndex
    /// </summary>
    public void ChangeTransferUserIndex(int userIndex)
    {
        m_TransferUserIndex = userIndex;
        // A user index of 0 clears the countdown to 0; any other index starts it at the configured
        // hours times 60, so 24 hours gives 1440 minutes.
        m_TransferMinutes = userIndex == 0 ? 0 : Singleton<GlobalManager>.instance.M_FamilyTransferHours * 60;
    }

    /// <summary>
    /// 更改转让剩余时间
    /// </summary>
    public void ChangeTransferMinutes(int value)
    {
        m_TransferMinutes = value;
    }

    #region 外界信息

    /// <summary>
    /// 家族名称
    /// </summary>
    public string M_FamilyName
    {
        get
        {
            // Only this getter and M_MasterName check for a missing RankInfo; the other RankInfo
            // getters expect SetFamilyInfo to have run.
            return m_RankInfo != null ? m_RankInfo.M_VAL1 : string.Empty;
        }
    }

    /// <summary>
    /// 家族公告
    /// </summary>
    public string M_FamilyNotice
    {
        get
        {
            return m_FamilyNotice;
        }
    }

    /// <summary>
    /// 家族ID
    /// </summary>
    public int M_FamilyID
    {
        get
        {
            // Parses the stored ID text back to an int.
            return int.Parse(m_RankInfo.M_id);
        }
    }

    /// <summary>
    /// 家族排名
    /// </summary>
    public int M_FamilyRank
    {
        get
        {
            return int.Parse(m_RankInfo.M_Rank);
        }
    }

    /// <summary>
    /// 族长名称
    /// </summary>
    public string M_MasterName
    {
        get
        {
            return m_RankInfo != null ? m_RankInfo.M_PlayerName : string.Empty;
        }
    }

    /// <summary>
    /// 家族等级
    /// </summary>
    public int M_FamilyLevel
    {
        get
        {
            return int.Parse(m_RankInfo.M_VAL2);
        }
    }

    /// <summary>
    /// 家族经验
    /// </summary>
    public string M_FamilyExp
    {
        get
        {
            return m_FamilyExp + "/" + m_CurMaxExp;
        }
    }

    /// <summary>
    /// 家族滑动条经验值
    /// </summary>
    public float M_FamilySliderExp
    {
        get
        {
            // Both operands are cast to float, so 350 of 1000 gives 0.35 instead of the 0 that
            // integer division would give.
            return (float)m_FamilyExp / (float)m_CurMaxExp;
        }
    }

    /// <summary>
    /// 家族人数
    /// </summary>
    public string M_FamilyMemberCount
    {
        get
        {
            return m_RankInfo.M_VAL0;
        }
    }

    /// <summary>
    /// 家族Icon
    /// </summary>
    public string M_FamilyIcon
    {
        get
        {
            return m_RankInfo.M_Media;
        }
    }
    
    /// <summary>
    /// 家族Medal
    /// </summary>
    public byte M_FamilyMedal
    {
        get
        {
            // Parses the medal text that ChangeMedal or SetFamilyInfo stored.
            return byte.Parse(m_RankInfo.M_VAL6);
        }
    }

    /// <summary>
    /// 是否为族长
    /// </summary>
    public bool M_IsMaster
    {
        get
        {
            // Compares nicknames, so the result follows M_MasterName, which is empty when no
            // RankInfo exists yet.
            return DataShortcut.GetMyDetail().M_NickName == M_MasterName;
        }
    }
    
    /// <summary>
    /// 人选UserIndex
    /// </summary>
    public int M_TransferUserIndex
    {
        get
        {
            return m_TransferUserIndex;
        }
    }

    /// <summary>
    /// 人选择UserIndex成为族长剩余时间
    /// </summary>
    public int M_TransferMinutes
    {
        get
        {
            return m_TransferMinutes;
        }
    }

    #endregion
}
