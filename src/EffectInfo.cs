using LitJson;

/// <summary>
/// One row of effect data keyed by item ID.
/// </summary>
public class EffectInfo
{
    /// <summary>
    /// 物品ID（唯一ＩＤ　=　物品模板ＩＤ）
    /// </summary>
    public int ItemID;
    /// <summary>
    ///  特效等级
    /// </summary>
    public int dffcetLv;
    /// <summary>
    ///  X坐标
    /// </summary>
    public string translationx;
    /// <summary>
    ///  Y坐标
    /// </summary>
    public string translationy;
    /// <summary>
    ///  Z坐标
    /// </summary>
    public string translationz;
    /// <summary>
    ///  播放方式
    /// </summary>
    public string broadcast;
}

public class EffectInfoModel : CollectionSingleton<EffectInfoModel, EffectInfo, int>
{
    /// <summary>
    /// Rows are indexed by field 1.
    /// </summary>
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
