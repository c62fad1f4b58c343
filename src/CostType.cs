/// <summary>
/// Currency of a shop item (ShopInformation.costType): 0 gold, 1 diamond, 2 mahjong coins.
/// </summary>
public enum CostType
{
	MAHJONG_COIN = 2
}
