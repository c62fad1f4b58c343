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

    /// <summary>
    /// The products, taken from the baby shop's table (BabyShopModel) when first read after a reset.
    /// </summary>
    private Dictionary<int, BabyShopModelInformation> ShopInfos
    {
        get
        {
            if (m_ShopInfos.Count == 0)
            {
                foreach (int itemCode in BabyShopModel.instance.keys)
                {
                    BabyShopModel.Row row = BabyShopModel.instance[itemCode];
                    AddShopInfo(new BabyShopModelInformation
                    {
                        productID = row.productID,
                        itemCode = row.itemCode,
                        matItemCodes = new[] { row.matItemCode1, row.matItemCode2, row.matItemCode3, row.matItemCode4 },
                        matCounts = new[] { row.matCount1, row.matCount2, row.matCount3, row.matCount4 },
                    });
                }
            }
            return m_ShopInfos;
        }
    }

    public BabyShopModelInformation GetShopInfo(int itemCode)
    {
        BabyShopModelInformation info;
        return ShopInfos.TryGetValue(itemCode, out info) ? info : null;
    }

    public List<int> GetItemCodes(PlayerPart part)
    {
        List<int> items = new List<int>();
        foreach (int itemCode in ShopInfos.Keys)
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
