/// <summary>
/// Cost types of shop items, compared with the byte costType of ShopInformation (0 is gold).
/// </summary>
public class SHOP_ITEM_PURCHASE_TYPE
{
	public const byte GOLD_TYPE = 0;
}
