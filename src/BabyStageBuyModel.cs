using UnityEngine;

/// <summary>
/// 宝宝冒险购买体力csv
/// </summary>
public class BabyStageBuyInfo
{
    /// <summary>
    /// 购买次数
    /// </summary>
    public int M_Times;
    /// <summary>
    /// 购买购买体力增加数量
    /// </summary>
    public int M_Amount;
    /// <summary>
    /// 购买一次总价格
    /// </summary>
    public int M_Price;
    /// <summary>
    /// 冒险次数价格
    /// </summary>
    public int M_Price1;
}

public class BabyStageBuyModel : CollectionSingleton<BabyStageBuyModel, BabyStageBuyInfo, int>
{
    /// <summary>
    /// 根据购买次数查询表格
    /// </summary>
    protected override int indexerFieldID
    {
        // Rows are keyed by field 1, so BabyStageBuyModel[n] returns the row for the nth purchase.
        get { return 1; }
    }
}
