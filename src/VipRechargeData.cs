/*
 * Holds the client's copy of the recharge VIP reward ladder. ItemInfo is one reward with its
 * display text, and VipRechargeInfo holds one level's rewards, privilege text and claim state.
 * VipRechargeData maps levels to those records and tracks both the level being browsed and the
 * number of claimable rewards. RechargeMessage fills it through ClearRewardCount, AddReward and
 * SetState. VipRechargeControl moves the browsed level and reads the records back, and level
 * limits come from the VipRechargeModel table.
 */
using System.Collections.Generic;

/// <summary>
/// 充值奖励信息
/// </summary>
public class ItemInfo
{
    private int m_Itemcode;
    /// <summary>
    /// -1 marks times or days as not given; SetInfo picks the display text from which of the two
    /// are -1.
    /// </summary>
    private int m_Times = -1;
    private int m_Days = -1;
    private string rewardContent;

	public ItemInfo(){ }

    public void SetInfo(int itemCode, int times, int days)
    { 
        m_Itemcode = itemCode;
        m_Times = times;
        m_Days = days;

        // Times 5 with days -1 gives "x5"; times -1 with days 7 gives "7" followed by the TIP2
        // text; both -1 gives the TIP1 text. When neither is -1, no branch matches and
        // rewardContent keeps its previous value, which is null for a new ItemInfo.
        if (times == -1 && days == -1)
            rewardContent = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NEW_INFO_TIP1];
        else if (days == -1)
            rewardContent = "x" + m_Times;
        else if (times == -1)
            rewardContent = days + UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NEW_INFO_TIP2];
    }
    /// <summary>
    /// 物品编码
    /// </summary>
    public int M_ItemCode { get { return m_Itemcode; } }
    /// <summary>
    /// 数量
    /// </summary>
    public int M_Times { get { return m_Times; } }
    /// <summary>
    /// 天数
    /// </summary>
    public int M_Days { get { return m_Days; } }
    /// <summary>
    /// 内容
    /// </summary>
    public string M_Content { get { return rewardContent; } }
}

/// <summary>
/// 充值VIP信息
/// </summary>
public class VipRechargeInfo
{
    /// <summary>
    /// 领取状态
    /// </summary>
    private VipRechargeRewardState m_RewardState;
    /// <summary>
    /// 奖励物品
    /// </summary>
    private List<ItemInfo> m_Rewards = new List<ItemInfo>();
    /// <summary>
    /// 特权描述
    /// </summary>
    private string m_PrivilegeStatement = string.Empty;

    public VipRechargeInfo() { }

    /// <summary>
    /// 设置充值VIP奖品信息
    /// </summary>
    public void SetReward(List<ItemInfo> rewards)
    {
        // Stores the caller's list reference itself.
        m_Rewards = rewards;
    }
    /// <summary>
    /// 获取充值VIP奖品信息
    /// </summary>
    public List<ItemInfo> GetRewards()
    {
        return m_Rewards;
    }
    /// <summary>
    /// 设置特权说明
    /// </summary>
    public void SetPrivilegeStatement(string privilegeStatement)
    {
        m_PrivilegeStatement = privilegeStatement;
    }
    /// <summary>
    /// 获取特权描述
    /// </summary>
    public string GetPrivilegeStatement()
    {
        return m_PrivilegeStatement;
    }
    /// <summary>
    /// 设置领取状态
    /// </summary>
    /// <param name="state"></param>
    public void SetRewardState(VipRechargeRewardState state)
    {
        m_RewardState = state;
    }
    /// <summary>
    /// 获取领取状态
    /// </summary>
    /// <returns></returns>
    public VipRechargeRewardState GetRewardState()
    {
        return m_RewardState;
    }
}

/// <summary>
/// 充值VIP数据
/// </summary>
public class VipRechargeData : BaseData
{
    /// <summary>
    /// 可领取数量
    /// </summary>
    private int m_RewardCount;
    /// <summary>
    /// 当前查看VIP等级
    /// </summary>
    private int m_CurLevel;
    /// <summary>
    /// 充值VIP数据
    /// </summary>
    private Dictionary<int, VipRechargeInfo> m_RechargeInfos = new Dictionary<int, VipRechargeInfo>();
    
    public VipRechargeData() { }

	public void Reset()
	{
	}
	/// <summary>
    /// 添加奖励
    /// </summary>
    /// <param name="vipLv">VIP等级</param>
    /// <param name="ListItems">奖励物品</param>
    public void AddReward(int vipLv, List<ItemInfo> ListItems)
    {
        // A missing level gets a record on first use, so AddReward and SetState can run in either
        // order for a level.
        if (!m_RechargeInfos.ContainsKey(vipLv))
            m_RechargeInfos.Add(vipLv, new VipRechargeInfo());
        VipRechargeInfo info = m_RechargeInfos[vipLv];
        info.SetReward(ListItems);

        // 显示特权描述
        string keyStr = vipLv > 9 ? "VIPNEW_DES_" + vipLv : "VIPNEW_DES_0" + vipLv;
        string privilegeStatement = UserMgr.getInstance.languageReader[keyStr];
        info.SetPrivilegeStatement(privilegeStatement);
    }
    /// <summary>
    /// 设置VIP等级的状态
    /// </summary>
    public void SetState(int vipLv, byte state)
    {
        if (!m_RechargeInfos.ContainsKey(vipLv))
            m_RechargeInfos.Add(vipLv, new VipRechargeInfo());
        VipRechargeInfo info = m_RechargeInfos[vipLv];
        // The byte is cast straight to the enum, so the server's values must match the enum's
        // numbering.
        info.SetRewardState((VipRechargeRewardState)state);
        
        //需要领取奖励数量
        if (state == 2 && vipLv <= DataShortcut.GetMyDetail().M_VIPLevel)
        {
            m_RewardCount++;
        } 
    }
    /// <summary>
    /// 获得物品MKED_GOODS信息
    /// </summary>
    public List<ItemInfo> GetItemInfos(int level)
    {
        // Returns a new list holding the stored items, so callers cannot change the stored list;
        // returns null for an unknown level.
        return m_RechargeInfos.ContainsKey(level) ? new List<ItemInfo>(m_RechargeInfos[level].GetRewards()) : null;
    }
    /// <summary>
    /// 获得物品编号
    /// </summary>
    public int GetItemCodeByIndex(int index)
    {
        // Reads from the browsed level; an unknown level or an out-of-range index returns 0.
        if (m_RechargeInfos.ContainsKey(m_CurLevel) && m_RechargeInfos[m_CurLevel].GetRewards().Count > index)
        {
            return m_RechargeInfos[m_CurLevel].GetRewards()[index].M_ItemCode;
        }
        return 0;
    }
    /// <summary>
    /// 获得特性
    /// </summary>
    public string GetPrivilegeStatement(int vipLv)
    {
        return m_RechargeInfos.ContainsKey(vipLv) ? m_RechargeInfos[vipLv].GetPrivilegeStatement() : null;
    }
    /// <summary>
    /// 获得奖励状态
    /// </summary>
    public VipRechargeRewardState GetRewardState(int vipLv)
    {
        return m_RechargeInfos.ContainsKey(vipLv) ? m_RechargeInfos[vipLv].GetRewardState() : VipRechargeRewardState.None;
    }
    /// <summary>
    /// 更新奖励状态
    /// </summary>
    public void UpdateRewardState(int vipLv)
    {
        if (m_RechargeInfos.ContainsKey(vipLv))
        {
            m_RechargeInfos[vipLv].SetRewardState(VipRechargeRewardState.Received);
        }
    }
    /// <summary>
    /// 获取在充值信息中的等级
    /// </summary>
    public int GetRechargeLevelByExp(int rechargeExp)
    {
        // GetLevel scans table rows from the top down and returns the first row whose cost the
        // experience reaches, with 0 as the fallback. Example: costs 0, 10 and 50 with experience
        // 30 give level 1.
        return Singleton<VipRechargeModel>.instance.GetLevel(rechargeExp);
    }
    /// <summary>
    /// 获取最大VIP等级
    /// </summary>
    /// <returns></returns>
    public int GetMaxLevel()
    {
        // The table's row count minus one, treating the rows as levels 0 and up.
        return Singleton<VipRechargeModel>.instance.count - 1;
    }
    /// <summary>
    /// 获取充值VIP表信息
    /// </summary>
    public VipRechargeModelInfo GetRechargeInfo(int vipLv)
    {
        // Returns null for any level at or beyond the row count.
        return Singleton<VipRechargeModel>.instance.count > vipLv ? Singleton<VipRechargeModel>.instance[vipLv] : null;
    }
    /// <summary>
    /// 获取当前VIP信息
    /// </summary>
    public VipRechargeModelInfo GetRechargeInfo()
    {
        int level = DataShortcut.GetMyDetail().M_VIPLevel;
        return Singleton<VipRechargeModel>.instance.count > level ? Singleton<VipRechargeModel>.instance[level] : null;
    }
    /// <summary>
    /// 左按钮(上一个VIP)
    /// </summary>
    public void SetLeftLevel()
    {
        // Stops at 0 instead of going negative.
        m_CurLevel = m_CurLevel - 1 > 0 ? m_CurLevel - 1 : 0;
    }
    /// <summary>
    /// 右按钮(下一个VIP)
    /// </summary>
    public void SetRightLevel()
    {
        // Past the last row the level wraps to 0: with 16 rows, level 15 moves to 0.
        m_CurLevel = m_CurLevel + 1 < Singleton<VipRechargeModel>.instance.count ? m_CurLevel + 1 : 0;
    }
    /// <summary>
    /// 默认查看最高等级的VIP信息
    /// </summary>
    public void SetCurLevel()
    {
        // A player at VIP 0 sees level 1 first.
        m_CurLevel = (int)DataShortcut.GetMyDetail().M_VIPLevel == 0 ? 1 : (int)DataShortcut.GetMyDetail().M_VIPLevel;
    }
    /// <summary>
    /// 获得最后查看VIP等级信息
    /// </summary>
    public int GetCurLevel()
    {
        return m_CurLevel;
    }
    /// <summary>
    /// 减少可以领取的数量
    /// </summary>
    public void ReduceRewardCount()
    {
        m_RewardCount--;
    }
    /// <summary>
    /// 获取可领取奖励数量
    /// </summary>
    /// <returns></returns>
    public int GetRewardCount()
    {
        return m_RewardCount;
    }
    /// <summary>
    /// 清理数量
    /// </summary>
    public void ClearRewardCount()
    {
        m_RewardCount = 0;
    }
}
