/// <summary>
/// Defines one gift config row and a collection of them keyed by string. GetMessage and GetWeight
/// look a row up by the string form of a product id and return an empty string or zero when the key
/// is absent.
/// </summary>
public class FriendsGiftInfo
{
    public int productId;        //与对应商品productId一样
    public int itemCode;
    public byte leval;           //喂食等级
    public short weight;         //体重增长
    public short feeding;        //饥饿度增长
    public string language;      //留言文字
    public int weekNum;          //周一，周二

    public int M_ProductId
    {
        get { return productId; }
    }
}

public class FriendsGiftInfoModel : CollectionSingleton<FriendsGiftInfoModel, FriendsGiftInfo, string>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }

    //根据productId获取留言
    public string GetMessage(string key)
    {
        if (_informations.ContainsKey(key))
        {
            return _informations[key].language;
        }
        return string.Empty;
    }

    //根据productId 获取 体重
    public int GetWeight(string key)
    {
        if (_informations.ContainsKey(key))
        {
            // The weight is a short widened to int. Callers multiply it by the buy count, so a
            // stored 150 sent three times shows 450.
            return _informations[key].weight;
        }
        return 0;
    }
}
