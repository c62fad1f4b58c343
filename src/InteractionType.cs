/*
 * Declares the plain record types that the table singletons load (drop-box rules, adventures,
 * facilities, channels and toys) as public fields, mostly raw numbers and strings.
 * InteractionAdventure is the only one with helpers, which turn its fields into a spawn flag, a
 * world radius and a position.
 */
using UnityEngine;
using System;

#region 拾取掉落点规则
public class InteractionDropBoxRule
{
    public uint m_pickupId;
    public String m_model;
    public byte m_type;
    public String m_coordinate;
    public byte m_num;
    public byte m_timeType;
    public String m_timeDate;
    public String m_timeTime;
    public int m_timeUpper;
    public String m_rewardKey;
    public String m_distance;
}
#endregion

#region 随机奇遇
public class InteractionAdventure
{
    public uint m_adventureId;
    public byte m_type;
    public String m_coordinate;
    public int m_radius;
    public byte m_probability;
    public byte m_num;
    public String m_rewardKey;
    public int m_taskID;


    public bool isNeedCreate()
    {
        // A probability of 0 means the adventure is never created; any value from 1 to 255 allows
        // it.
        return m_probability > 0;
    }

    public float getRadius()
    {
        // Scales the table radius by the global adventure factor: a radius of 2500 with the
        // default factor of 1000 gives 2.5.
        return m_radius / Singleton<CommunityGlobalManager>.instance.M_adventure_factor;
    }

    public Vector3 getPos()
    {
        // The coordinate text is converted by CommunityNPCModel.parse, not by
        // CommunityGlobalManager's private helper.
        return CommunityNPCModel.parse(m_coordinate);
    }


}
#endregion

#region 交互物
public class InteractionFacilities
{
    public UInt16 m_id;
    public byte m_type;
    public String m_actions;
    public String m_actions2;
    public byte m_maxLimit;
    public String m_distance;
}
#endregion

#region 地区
public class CommunityChannel
{
    public UInt16 m_id;
    public String m_name;
    public Int32 m_serverId;
}
#endregion

#region 玩具
public class InteractionToy
{
    #region 输入项
    public Int32 m_itemCode;
    public byte m_servertype;

    public byte m_type;
    /// <summary>
    /// Holds the digits that InteractionToysModel's flag checks search for, 1 to 7.
    /// </summary>
    public String m_triggerConditions;
    #endregion

    #region 释放阶段 
    public String m_releaseprefab;
    public String m_releaseDistance;
    public String m_triggerDistance;
    /// <summary>
    /// Kept as text; InteractionToysModel.GetSizeByItemCode parses it to float.
    /// </summary>
    public String m_releaseSize;
    public Int32 m_listingTime;
    public Int32 m_releaseTime;
    public String m_releaseAction;
    #endregion

    #region 触发阶段
    public string m_triggerAction;
    #endregion

    #region 结束阶段
    public String m_exitAction;
    #endregion

    #region 自定义
    public byte m_isSight;
    public Int16 m_useTrigger;
    public Int16 m_isContinuedTrigger;
    public Int16 m_endTrigger;
    public String m_useParam;
    public string m_speak;
    #endregion

    #region 音乐
    public byte m_BGMType;
    #endregion

}
#endregion
