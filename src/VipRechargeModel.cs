/// <summary>
/// 充值VIP表信息
/// </summary>
public class VipRechargeModelInfo
{
    /// <summary>
    /// 等级
    /// </summary>
    public int Lv;
    /// <summary>
    /// 充值金额
    /// </summary>
    public int cost;
    /// <summary>
    /// 体力上限
    /// </summary>
    public int power;
    /// <summary>
    /// 金币上限
    /// </summary>
    public int gold;
    /// <summary>
    /// 体力回购数量
    /// </summary>
    public int buypower;
    /// <summary>
    /// 竞技场刷新时间
    /// </summary>
    public int refresh;
    /// <summary>
    /// 金币加成
    /// </summary>
    public int goldadd;
    /// <summary>
    /// 重生开启
    /// </summary>
    public int reborn;
    /// <summary>
    /// 金币关卡重打开启
    /// </summary>
    public int restart;
    /// <summary>
    /// 砸金蛋开启
    /// </summary>
    public int eggshow;
    /// <summary>
    /// 砸蛋开启
    /// </summary>
    public int egg;
    /// <summary>
    /// 好友
    /// </summary>
    public int friend;
    /// <summary>
    /// 拍照
    /// </summary>
    public int photo;
    /// <summary>
    /// 强化洗练
    /// </summary>
    public int strengthen;
    /// <summary>
    /// 扫荡
    /// </summary>
    public int sweep;
    public int times1;
    public int times2;
    public int plus;
    public string gift = string.Empty;
}

/// <summary>
/// 充值VIP表数据
/// </summary>
public class VipRechargeModel : CollectionSingleton<VipRechargeModel, VipRechargeModelInfo, int>
{
    protected override int indexerFieldID
    {
        // Table rows are indexed by field 1.
        get { return 1; }
    }

    /// <summary>
    /// 根据充值经验获取充值VIP等级
    /// </summary>
    public int GetLevel(int rechargeExp)
    {
        // The scan runs from the top row down, and row 0 is never tested. Any experience below the
        // cost of row 1 gives level 0. Example: with costs 0, 100 and 300, an exp of 150 returns
        // 1.
        for (int i = _informations.Count-1; i > 0 ; i--)
        {
            if (rechargeExp >= _informations[i].cost)
                return i;
        }
        return 0;
    }
}
