/// <summary>
/// Item big types compared with ItemInformation.bigType (a byte), so the members are byte
/// constants. e_expression is the express type (6) of ItemInformationManager.BigItemType.
/// </summary>
public static class ITEM_TYPE
{
    public const byte e_virtual_currency = 2;   //虚拟货币
    public const byte e_virtual_property = 3;   //虚拟道具
    public const byte e_expression = 6;         //表情
}
