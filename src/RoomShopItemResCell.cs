/// <summary>
/// roomShopView中的物品格子
/// </summary>
public class RoomShopItemResCell : RoomShopItemBaseResCell
{
}
