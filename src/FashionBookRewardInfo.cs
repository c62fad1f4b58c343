/// <summary>
/// Holds one row of the fashion book level reward table: the experience threshold for a level, its
/// gold and star soul rewards and a product ID per gender, looked up by level.
/// </summary>
public class FashionBookRewardInfo
{
    //等级
    public int m_Level;
    //需求经验
    public int m_Exp;
    //奖励金币
    public int m_GoldCount;
    //奖励星魂ID
    public int m_StarSoulID;
    //奖励星魂数量
    public int m_StarSoulCount;
    //奖励商品 男
    public int m_RewardProductMale;
    //奖励商品 女
    public int m_RewardProductFemale;
    //奖励商品数量
    public int m_RewardCount;

    /// <summary>
    /// Only Gender.Male gets the male product ID; every other gender value gets the female one.
    /// </summary>
    public int GetRewardProduct(Gender gender)
    {
        return gender == Gender.Male ? m_RewardProductMale : m_RewardProductFemale;
    }
}
public class FashionBookRewardModel : CollectionSingleton<FashionBookRewardModel, FashionBookRewardInfo, int>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
