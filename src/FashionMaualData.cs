using System;
using System.Collections.Generic;

/// <summary>
/// 时装手册的数据类：成就数据、识令等级和经验、等级奖励领取状态
/// </summary>
public class FashionMaualData : BaseData
{
    

    #region 成就数据（全部需要后台提供）

    /// <summary>
    /// 当前等级
    /// </summary>
    private int m_Level;

    /// <summary>
    /// 当前经验
    /// </summary>
    private int m_Exp;

    /// <summary>
    /// 点赞数
    /// </summary>
    public int m_GetLike;

    /// <summary>
    /// 卖出时装积分
    /// </summary>
    public int m_Score;

    /// <summary>
    /// 获礼数
    /// </summary>
    public int m_GetGift;

    /// <summary>
    /// 弹幕数
    /// </summary>
    public int m_GetBarrage;

    /// <summary>
    /// 排行名次
    /// </summary>
    public int m_Rank;

    /// <summary>
    /// 被装扮为拥戴
    /// </summary>
    public int m_DecoSelected;

    /// <summary>
    /// 超级团队人次
    /// </summary>
    public int m_GroupMember;

    /// <summary>
    /// 获得超级团队领主
    /// </summary>
    public int m_GetChampion;

    /// <summary>
    /// 获得超级团队亚军
    /// </summary>
    public int m_GetSecondPlace;

    /// <summary>
    /// 获得超级团队三甲
    /// </summary>
    public int m_GetThirdPlace;

    /// <summary>
    /// 购买场景个数
    /// </summary>
    public int m_PurchasedScene;

    /// <summary>
    /// 购买动作个数
    /// </summary>
    public int m_PurchasedMotion;

    /// <summary>
    /// 赠送礼物数
    /// </summary>
    public int m_SendGift;
    
    /// <summary>
    /// 赠送点赞数
    /// </summary>
    public int m_SendLike;

    /// <summary>
    /// 购买VIP座位个数
    /// </summary>
    public int m_VIPSeat;
    
    /// <summary>
    /// 标记个数
    /// </summary>
    public int m_Mark;

    /// <summary>
    /// 赠送弹幕个数
    /// </summary>
    public int m_SendBarrage;

    #endregion

    #region 等级奖励领取状态
    /// <summary>
    /// 已领取等级表
    /// </summary>
    private List<int> m_ListRewardLevel = new List<int>();

    /// <summary>
    /// 重置所有属性
    /// </summary>
    public void Reset()
    {

    }
    #endregion
    /// <summary>
    /// 设置等级和经验
    /// </summary>
    /// <param name="level"></param>
    /// <param name="exp"></param>
    public void SetCurrentLevel(int level, int exp)
    {
        // The event fires only when something changed. The comparison uses the stored exp, which
        // is already relative, against the raw exp passed in, so the same input can fire again.
        if (m_Level != level || m_Exp != exp)
        {
            m_Level = level;
            // Above level 1, exp is stored relative to the level's threshold: total 320 at a
            // threshold of 250 is stored as 70. At level 1 it is stored as given.
            m_Exp = (level != 1) ? exp - Singleton<FashionBookRewardModel>.instance[level].m_Exp : exp;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_LEVELEXP_CHANGE, m_Level, m_Exp);
        }
    }
    /// <summary>
    /// 当前等级
    /// </summary>
    public int M_Level
    {
        get
        {
            return m_Level;
        }
    }
    /// <summary>
    /// 当前经验
    /// </summary>
    public int M_Exp
    {
        get
        {
            return m_Exp;
        }
    }

    /// <summary>
    /// 清空等级奖励领取状态
    /// </summary>
    public void ClearRewardLevels()
    {
        m_ListRewardLevel.Clear();
    }
    /// <summary>
    /// 请求等级奖励的时候，检查等级是否已领取
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool IdRewardGot(int level)
    {
        return m_ListRewardLevel.Contains(level);
    }
    /// <summary>
    /// 等级奖励领取之后，修改领取状态
    /// </summary>
    /// <param name="level"></param>
    /// <param name="isGot"></param>
    public void SetRewardState(int level, bool isGot)
    {
        if (isGot)
        {
            if (!m_ListRewardLevel.Contains(level))
            {
                m_ListRewardLevel.Add(level);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_REWARDLEVEL_CHANGE, level, isGot);
            }
        }
        else
        {
            if (m_ListRewardLevel.Contains(level))
            {
                m_ListRewardLevel.Remove(level);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_REWARDLEVEL_CHANGE, level, isGot);
            }
        }
    }
}
