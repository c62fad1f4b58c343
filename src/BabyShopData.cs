using System.Collections.Generic;

/// <summary>
/// The baby shop's products, keyed by the item they give; the shop lists them by the body part
/// (small type) of that item.
/// </summary>
public class BabyShopData : BaseData
{
    private Dictionary<int, BabyShopModelInformation> m_ShopInfos = new Dictionary<int, BabyShopModelInformation>();

    public void Reset()
    {
        m_ShopInfos.Clear();
    }

    public void AddShopInfo(BabyShopModelInformation info)
    {
        m_ShopInfos[info.itemCode] = info;
    }

    public BabyShopModelInformation GetShopInfo(int itemCode)
    {
        BabyShopModelInformation info;
        return m_ShopInfos.TryGetValue(itemCode, out info) ? info : null;
    }

    public List<int> GetItemCodes(PlayerPart part)
    {
        List<int> items = new List<int>();
        foreach (int itemCode in m_ShopInfos.Keys)
        {
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
            if (item != null && item.M_SmallType == (int)part)
            {
                items.Add(itemCode);
            }
        }
        return items;
    }
}
