/*
 * Plain record of one star compose recipe, read through StarComposeCellInfo.
 */
using UnityEngine;

public class StarComposeInfo
{
    //合成物品code
    public int m_ComposeItemCode = 0;
    //合成物最终品质
    public byte m_ComposeQuality = 0;
    //合成数量
    public short m_ComposeCount = 0;

    //合成所需物品code
     public int m_MatItemCode = 0;
    //合成所需物品数量
    public short m_MatCount = 0;
    //消耗单位
    public byte m_CostType = 0;
    //每个材料的价格
    public int m_CostPrice = 0;
    //实际成功率
    public byte m_RealSuccessRate = 0;
    //显示成功率
    public byte m_SuccessRate = 0;
    /// <summary>
    /// Shop product id of the extra item; StarComposeCellInfo resolves its item code and price
    /// through the shop table.
    /// </summary>
    public int m_ExtraProductID = 0;
    public short m_ExtraCount = 0;
    public byte m_ExtraSuccessRate = 0;
    public short m_LostNum = 0;
}
