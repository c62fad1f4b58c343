using UnityEngine;

/// <summary>
/// 角色变异物品数据定义类
/// </summary>

public class AvatarEvolveInfo
{
    /// <summary>
    /// 变异物品编号
    /// </summary>
    public int m_ItemCode;

    /// <summary>
    /// 替代物品编号
    /// </summary>
    public int m_MaterialsItemCode;

    /// <summary>
    /// 替代物品数量
    /// </summary>
    public int m_MaterialsItemCount;

    /// <summary>
    /// 变异编号
    /// </summary>
    public int m_EvolveItemCode;

}
