/*
 * Keeps one adventure stage's state: its code, used and maximum counts, remaining time, purchase
 * count, lock state and bottom-button stage. Init overwrites every field and resets the button
 * stage to None. The M_BtnStage getter then replaces None with a stage derived from M_LeftTime and
 * caches it. The read-only properties feed the grid cells' display: exploring colour, add button
 * and a count label.
 */
using UnityEngine;

/// <summary>
/// 宝宝冒险关卡信息
/// </summary>
public class BabyStageInfo
{
    //关卡编号
    private int m_Code;
    //当前关卡体力数
    private int m_ExpTimes;
    //当前关卡最多体力数
    private int m_MaxTimes;
    //比当前点击加速的剩余时间(单位：秒)，<0表示不可探险，=0表示可以领取，>0表示可加速，不可领取
    private int m_LeftTime;
    //用于计算购买体力花费的魔钻，当前购买体力次数
    private int m_BuyTimes;

    private StageLockState m_Locked;

    private StageBtnStage m_BtnStage;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="code"></param>
    /// <param name="expTimes"></param>
    /// <param name="maxTimes"></param>
    /// <param name="leftTimes"></param>
    /// <param name="buyTimes"></param>
    /// <param name="locked"></param>
    public void Init(int code, int expTimes, int maxTimes, int leftTimes, int buyTimes, int locked)
    {
        m_Code = code;
        m_ExpTimes = expTimes;
        m_MaxTimes = maxTimes;
        m_LeftTime = leftTimes;
        m_BuyTimes = buyTimes;
        // locked is cast straight to StageLockState; IsLocked is true only for Lock.
        m_Locked = (StageLockState)locked;
        m_BtnStage = StageBtnStage.None;
    }

    /// <summary>
    /// 关卡编号
    /// </summary>
    public int M_Code
    {
        get { return m_Code; }
    }
    /// <summary>
    /// 设置体力
    /// </summary>
    /// <param name="expTimes"></param>
    public void SetExpTimes(int expTimes)
    {
        m_ExpTimes = expTimes;
    }
    /// <summary>
    /// 当前体力数+1
    /// </summary>
    public void AddExpTimes()
    {
        m_ExpTimes++;
    }
    /// <summary>
    /// 获取当前体力数
    /// </summary>
    public int M_ExpTimes
    {
        get { return m_ExpTimes; }
    }
    /// <summary>
    /// 当前关卡最多体力数
    /// </summary>
    public void AddMaxTimes(int amount)
    {
        m_MaxTimes += amount;
    }
    public void SetMaxTimes(int maxTimes)
    {
        m_MaxTimes = maxTimes;
    }
    public int M_MaxtTmes
    {
        get { return m_MaxTimes; }
    }

    public void SetLeftTime(int leftTime)
    {
        m_LeftTime = leftTime;
    }
    public int M_LeftTime
    {
        get { return m_LeftTime; }
    }
    public int M_BuyTimes
    {
        get { return m_BuyTimes; }
    }

    public void SetLocked(StageLockState locked)
    {
        m_Locked = locked;
    }
    public bool IsLocked
    {
        get { return m_Locked == StageLockState.Lock; }
    }
    /// <summary>
    /// 关卡按钮状态
    /// </summary>
    /// <param name="btnStage"></param>
    public void SetBtnStage(StageBtnStage btnStage)
    {
        m_BtnStage = btnStage;
    }
    public StageBtnStage M_BtnStage
    {
        get
        {
            // A stage is derived only while the stored value is None, then written back, so later
            // reads return it until SetBtnStage or Init changes it. Here -1 gives Explore, 0 gives
            // Reward and any other value gives Speed.
            if (m_BtnStage == StageBtnStage.None)
            {
                if (m_LeftTime == -1)
                {
                    m_BtnStage = StageBtnStage.Explore;
                }
                else if (m_LeftTime == 0)
                {
                    m_BtnStage = StageBtnStage.Reward;
                }
                else
                {
                    m_BtnStage = StageBtnStage.Speed;
                }
            }
            return m_BtnStage;
        }
    }
    /// <summary>
    /// 是否冒险中
    /// </summary>
    public bool IsExploring
    {
        get 
        {
            // True only for an unlocked stage with positive remaining time; picColor turns grey
            // for such stages.
            if (m_Locked == StageLockState.UnLock && m_LeftTime > 0)
            {
                return true;
            }
            return false;
        }
    }

    public Color picColor
    {
        get { return IsExploring ? Color.grey : Color.white; }
    }
    /// <summary>
    /// 体力数是否到上限
    /// </summary>
    public bool IsAddBtn
    {
        get
        {
            // True when no count is left, for example max 5 and used 5.
            if (m_MaxTimes - m_ExpTimes == 0)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 体力数量显示文本
    /// </summary>
    public string exptimeLabel
    {
        get
        {
            // Shows the remaining count over the table's exptimes for this code: max 5, used 2 and
            // a table value of 5 give "3/5".
            return (m_MaxTimes - m_ExpTimes) + "/" + Singleton<BabyCopyCsvManager>.instance[m_Code].exptimes;
        }
    }
}
