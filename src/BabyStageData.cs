/*
 * Holds the client's baby adventure state: shared counters for total, bought and remaining times,
 * a recovery timer, the selected stage code, and a BabyStageInfo per stage code. Reply handlers
 * write to it through the Init and Add methods. The controller and grid cells read it, mostly
 * through GetStageInfo() for the selected code. m_StartCorTime is an offset that this class adds
 * to the recovery timer and that the controller adds to stage times.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝宝冒险时间次数和宝宝冒险关卡数据
/// </summary>
public class BabyStageData : BaseData
{
    //宝宝冒险时间总次数+ *通关
    private int m_TotalTimes;
    //宝宝冒险购买的总次数
    private int m_TotalBuyTimes;
    //宝宝冒险总剩余次数
    private int m_LeftTimes;

    //宝宝通关次数+此值时增加次数
    private int m_StartCorTime;

    //宝宝冒险关卡数据
    private Dictionary<int, BabyStageInfo> m_StageData = new Dictionary<int, BabyStageInfo>();

    //平台回复体力time,-1 表示不需要回复体力
    private int m_RecoverTime = -1;

    //点击选中的code
    private int m_SelectedCode = 1;

    /// <summary>
    /// 添加宝宝冒险数据
    /// </summary>
    /// <param name="code"></param>
    /// <param name="expTimes"></param>
    /// <param name="maxTimes"></param>
    /// <param name="leftTimes"></param>
    /// <param name="buyTimes"></param>
    /// <param name="locked"></param>
    public void AddStageInfo(int code, int expTimes, int maxTimes, int leftTimes, int buyTimes, int locked)
    {
        // Upsert: a new code gets a fresh BabyStageInfo, and an existing one is re-initialised in
        // place, so repeated data for a code replaces all its fields.
        if (!m_StageData.ContainsKey(code))
        {
            m_StageData.Add(code, new BabyStageInfo());
        }
        m_StageData[code].Init(code,expTimes,maxTimes,leftTimes,buyTimes,locked);
    }
    /// <summary>
    /// 宝宝冒险关卡数量
    /// </summary>
    public int M_StageCount
    {
        get { return m_StageData.Count; }
    }
    /// <summary>
    /// 设置点击选中的关卡code
    /// </summary>
    /// <param name="code"></param>
    public void SetSelectedCode(int code)
    {
        m_SelectedCode = code;
    }
    /// <summary>
    /// 设置点击选中的code
    /// </summary>
    public int M_SelectedCode
    {
        get { return m_SelectedCode; }
    }
    /// <summary>
    /// 初始化宝宝冒险次数
    /// </summary>
    public void InitTimes(int totalTimes, int totalBuyTimes)
    {
        m_TotalTimes = totalTimes;
        m_TotalBuyTimes = totalBuyTimes;
    }
    /// <summary>
    /// 初始化剩余时间和平台自动回复时间
    /// </summary>
    /// <param name="leftTimes"></param>
    /// <param name="recoverTime"></param>
    public void InitLeftTimes(int leftTimes, int recoverTime)
    {
        m_LeftTimes = leftTimes;
        m_RecoverTime = recoverTime;
    }
    /// <summary>
    /// 平台每半个小时加体力，当次数没有增加是，显示的时间要加上通关增加时间
    /// </summary>
    public void AddRecoverTimes()
    {
        // Each call adds m_StartCorTime again, so repeated calls accumulate.
        m_RecoverTime += m_StartCorTime;
    }
    /// <summary>
    /// 当次数到达上限时，平台恢复时间为4小时，但系统显示的要加上通关加时
    /// </summary>
    public void FourHourRecoverTimes()
    {
        // Sets 14400 plus the offset, giving 14403 when m_StartCorTime is 3.
        m_RecoverTime = 14400 + m_StartCorTime;
    }
    /// <summary>
    /// 当次数等于当日最多时，平台恢复时间-1，客户端不需要更新
    /// </summary>
    public void ResetRecoverTimes()
    {
        m_RecoverTime = -1;
    }
    public int M_RecoverTime
    {
        get { return m_RecoverTime; }
    }

    /// <summary>
    /// 总次数+1
    /// </summary>
    public void AddTotalTimes()
    {
        m_TotalTimes++;
    }

    public void AddLeftTimes(int amount)
    {
        m_LeftTimes += amount;
    }
    /// <summary>
    /// 剩余次数
    /// </summary>
    public int M_LeftTimes
    {
        get { return m_LeftTimes; }
    }
    /// <summary>
    /// 冒险时间增加
    /// </summary>
    public int M_StartCorTime
    {
        get { return m_StartCorTime; }
    }
    public void AddStartCorTime()
    {
        m_StartCorTime++;
    }
    /// <summary>
    /// 获取对应的冒险关卡信息
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public BabyStageInfo GetStageInfo(int code)
    {
        // Unknown codes return null. ShowDownBtn and RefreshWidgetsByItemID use the result
        // directly, so the code must be present.
        if (m_StageData.ContainsKey(code))
        {
            return m_StageData[code];
        }
        return null;
    }
    public BabyStageInfo GetStageInfo()
    {
        if (m_StageData.ContainsKey(m_SelectedCode))
        {
            return m_StageData[m_SelectedCode];
        }
        return null;
    }
    //重置
    public void Reset()
    {
        // Only the stage map is cleared; the counters, recovery time and selected code keep their
        // values.
        m_StageData.Clear();
    }
    /// <summary>
    /// 探险获取新奖励时解锁下一关
    /// </summary>
    public void StageUnLockNext()
    {
        // Checks every stage code from 1 to M_StageCount, not just the next one. Each locked stage
        // whose table lesslv is at most the baby's level is unlocked, and its max times are set
        // from the table's exptimes. At level 10, stages needing 8 and 10 unlock together, while
        // one needing 12 stays locked.
        int babyLevel = DataShortcut.M_UserData.GetMyBabyDetail().M_Level;
        for (int stageCode = 0; stageCode < M_StageCount; stageCode++)
        {
            int currentStageCode = stageCode + 1;
            BabyStageInfo stageInfo = GetStageInfo(currentStageCode);
            bool isLocked = stageInfo.IsLocked;
            if (isLocked)
            {
                int needLevel = Singleton<BabyCopyCsvManager>.instance[currentStageCode].lesslv;//下一关所需等级
                if (babyLevel >= needLevel)
                {
                    stageInfo.SetLocked(StageLockState.UnLock);
                    stageInfo.SetMaxTimes(Singleton<BabyCopyCsvManager>.instance[currentStageCode].exptimes);
                }
            }
        }
    }
}
