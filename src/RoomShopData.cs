/*
 * Builds and caches, per shop type, the products grouped under their titles and the ordered title
 * keys that the type list shows. GetTitleInfoByType groups product IDs by title on first request.
 * GetTitleListByType then sorts those keys, shifts them by a per-type offset and re-keys both the
 * grouping and a shared title table. Later lookups through GetItemsByType, GetTypeTitleName and
 * IsTypeSelected therefore take the shifted keys. Each shop type keeps one selected title, and
 * Reset clears every cache so the next request rebuilds from the shop tables.
 */
using System.Collections.Generic;

public class TitleInfo
{
    public string m_TitleName;
    public ShopType m_ShopType;
    public List<int> m_ProductIDs = new List<int>();
}

public class RoomShopData:BaseData
{
    private const string WAIT_OPEN_TITILE = "WaitOpen";
    private const int WAIT_OPEN_TITILE_TYPE = 99999;
    /// <summary>
    /// Shop type to title key to TitleInfo; once SortTitles has run, the keys for ChangeModel and
    /// Gift are the shifted ones.
    /// </summary>
    private Dictionary<ShopType, Dictionary<int, TitleInfo>> m_DicItemsByType = new Dictionary<ShopType, Dictionary<int, TitleInfo>>();
    private Dictionary<ShopType, List<int>> m_SortedTitles;
    /// <summary>
    /// Shifted title key to a new TitleInfo holding only name and shop type, shared across all shop
    /// types; null until the first sort.
    /// </summary>
    private Dictionary<int, TitleInfo> m_Titles;
    private Dictionary<ShopType, int> m_TypeSelected = new Dictionary<ShopType,int>();

    public RoomShopData()
    {
    }

    private Dictionary<int, TitleInfo> GetTitleInfoByType(ShopType shopType)
    {
        // The grouping is built once per shop type; later calls return the cached dictionary
        // unchanged.
        if (!m_DicItemsByType.ContainsKey(shopType))
        {
            m_DicItemsByType.Add(shopType, new Dictionary<int, TitleInfo>());
            var length = Singleton<ShopInformationManager>.instance.GetProductIDByShop(shopType);
            foreach (var id in length)
            {
                var shopInfo = Singleton<ShopInformationManager>.instance[id];
                if (!m_DicItemsByType[shopType].ContainsKey(shopInfo.title))
                {
                    m_DicItemsByType[shopType].Add(shopInfo.title, new TitleInfo());
                }

                // Products with the same title collect in one TitleInfo; name and type are
                // rewritten for each product from that same title.
                TitleInfo titleInfo = m_DicItemsByType[shopType][shopInfo.title];
                titleInfo.m_ProductIDs.Add(id);
                titleInfo.m_TitleName = Singleton<ShopTitleModel>.instance[shopInfo.title].name;
                titleInfo.m_ShopType = shopType;
            }
            //如果是礼物系统就添加等待开放的标签
            if (shopType == ShopType.Gift)
            {
                // Gift shops get two extra keys, 99999 and 100000, sharing one TitleInfo named
                // WaitOpen with no product IDs, so GetItemsByType returns an empty list for them.
                TitleInfo titleInfo = new TitleInfo();
                titleInfo.m_TitleName = WAIT_OPEN_TITILE;
                titleInfo.m_ShopType = shopType;
                if (!m_DicItemsByType[shopType].ContainsKey(WAIT_OPEN_TITILE_TYPE))
                    m_DicItemsByType[shopType].Add(WAIT_OPEN_TITILE_TYPE, titleInfo);

                if (!m_DicItemsByType[shopType].ContainsKey(100000))
                    m_DicItemsByType[shopType].Add(100000, titleInfo);
            }
        }
        return m_DicItemsByType[shopType];
    }

    private void SortTitles(ShopType shopType)
    {
        List<int> sortTags = new List<int>(GetTitleInfoByType(shopType).Keys);
        // Keys are sorted ascending, then offset by 100 for ChangeModel, by 200 for Gift and by 0
        // otherwise. For Gift with titles 1 and 3, [1, 3, 99999, 100000] becomes [201, 203,
        // 100199, 100200].
        sortTags.Sort((int a, int b) => { return a.CompareTo(b); });
        if (m_SortedTitles == null) m_SortedTitles = new Dictionary<ShopType, List<int>>();
        m_SortedTitles.Add(shopType, sortTags);
        int type = 0;
        switch (shopType)
        {
            case ShopType.ChangeModel:
                type = 100;
                break;
            case ShopType.Gift:
                type = 200;
                break;
        }
        if (m_Titles == null) m_Titles = new Dictionary<int, TitleInfo>();
        for (int i = 0; i < sortTags.Count; i++)
        {
            int tag = sortTags[i];
            string name = m_DicItemsByType[shopType][tag].m_TitleName;
            // Shifting sortTags in place also changes the list stored in m_SortedTitles, because
            // it is the same list object.
            sortTags[i] += type;
            TitleInfo titleInfo = new TitleInfo();
            titleInfo.m_ShopType = shopType;
            titleInfo.m_TitleName = name;
            m_Titles.Add(sortTags[i], titleInfo);
            // With a non-zero offset each grouping entry moves from its old key to the shifted
            // one, so GetItemsByType must then be called with shifted keys.
            if (type != 0)
            {
                m_DicItemsByType[shopType].Add(sortTags[i], m_DicItemsByType[shopType][tag]);
                m_DicItemsByType[shopType].Remove(tag);
            }
        }
    }

    public List<int> GetTitleListByType(ShopType sType)
    {
        SortTitles(sType);
        return m_SortedTitles[sType];
    }

    public void Reset()
    {
        m_DicItemsByType.Clear();
        m_TypeSelected.Clear();
        m_SortedTitles = null;
        m_Titles = null;
    }

    /// <summary>
    /// 判断玩家的钱是否多于要购买的物品的价格
    /// </summary>
    public bool HasCostMoney(int productID)
    {
        var shopInfo = Singleton<ShopInformationManager>.instance[productID];
        // Gold-priced products are checked against gold cash; any other cost type is checked
        // against diamond cash, with costMoney as the price in both cases.
        if (shopInfo.costType == SHOP_ITEM_PURCHASE_TYPE.GOLD_TYPE)
        {
            return DataShortcut.GetMyDetail().M_GoldCash >= shopInfo.costMoney;
        }
        else
        {
            return DataShortcut.GetMyDetail().M_DiamondCash >= shopInfo.costMoney;
        }
    }

    ///数据整理
    public void SetTypeSelected(ShopType shopType, int type)
    {
        // Adds or overwrites, so each shop type keeps only its latest selection.
        if (!m_TypeSelected.ContainsKey(shopType))
            m_TypeSelected.Add(shopType,type);
        m_TypeSelected[shopType] = type;
    }

    public bool IsTypeSelected(int type)
    {
        // The key must come from a sorted title list, because its shop type is read from m_Titles
        // before the selection for that type is compared.
        var shopType = m_Titles[type].m_ShopType;
        return m_TypeSelected.ContainsKey(shopType) && m_TypeSelected[shopType] == type;
    }

    public string GetTypeTitleName(int key)
    {
        return m_Titles[key].m_TitleName;
    }

    public List<int> GetItemsByType(ShopType shopType, int type)
    {
        // Returns the stored list, or null when the shop type hasn't been built or the key is
        // unknown.
        if (m_DicItemsByType.ContainsKey(shopType) && m_DicItemsByType[shopType].ContainsKey(type))
            return m_DicItemsByType[shopType][type].m_ProductIDs;
        else
            return null;
    }

    /// <summary>
    /// 求出等待开放的商品标签表
    /// </summary>
    public string M_WaitOpenTitle
    {
        get
        {
            return WAIT_OPEN_TITILE;
        }
    }
}
