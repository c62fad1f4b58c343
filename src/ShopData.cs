/*
 * Keeps the shop state: one cart per shop type, cached product and item-code indexes built from
 * ShopInformationManager, time-limited product lists, and per-season ladder unlock bitmasks. The
 * shop type set through SetShopType decides which cart every cart method touches and which shop
 * the single-argument lookups use. GetProductIDsByItem and GetItemCodesByShop build their caches
 * on the first call per shop type, and the title, season and product collections are built once.
 * Nothing here clears these caches, so time-limit entries added later reach GetProductIDsByItem
 * only through its empty-list fallback. GetProductIDsByItem and GetItemCodesByShop return copies
 * of their cached lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopData : BaseData
{
    public enum BuyCount
    {
        SingleBuy,
        BatchBuy
    }
    public int m_UnlockSeason = 0;
    public int m_UnlockSlot = 0;
    public int m_ItemCodeSelected = -1;
    private AvatarInfo m_AvatarInfoRole;
    public Gender M_GenderShow;
    /// <summary>
    /// Current shop type; it keeps the enum's zero value until SetShopType is called.
    /// </summary>
    ShopType m_ShopType;
    /// <summary>
    /// Time-limited product ids grouped by item code, filled by AddTimeLimitInfo and read when the
    /// per-shop indexes are built.
    /// </summary>
    private Dictionary<int, List<int>> m_TimeLimitItems = new Dictionary<int, List<int>>();
    /// <summary>
    /// One cart per ShopType value used as an index, created on demand; a type whose int value is
    /// 19 or more would be out of range.
    /// </summary>
    private ShopCartListData[] m_ShopCartListDatas = new ShopCartListData[19];
    /// <summary>
    /// Cache from item code to resolved product id, including 0 for item codes that no checked shop
    /// lists.
    /// </summary>
    private Dictionary<int, int> m_ItemCodeProductDic = new Dictionary<int, int>();
    private DisneyProductTitleDataCollection m_DisneyTypeCollection;
    /// <summary>
    /// Per-season bitmask of unlocked ladder slots; bit n set means slot n is unlocked.
    /// </summary>
    private Dictionary<int, int> m_DicLadderLockValue = new Dictionary<int, int>();
    private LadderSeasonListCollection m_LadderSeasonCollection = null;
    private List<int> m_DisneyShopProductIDs = null;
    /// <summary>
    /// Per shop type, maps item code to sorted sale product ids; the whole map for a type is built
    /// on its first lookup.
    /// </summary>
    private Dictionary<ShopType, Dictionary<int, List<int>>> m_DicProductIDsByItem = new Dictionary<ShopType, Dictionary<int, List<int>>>();
    /// <summary>
    /// Per shop type, the item codes on sale, cached on first request.
    /// </summary>
    private Dictionary<ShopType, List<int>> m_DicShopItems = new Dictionary<ShopType, List<int>>();  

    public AvatarInfo M_AvatarInfoRole
    {
        get
        {
            return m_AvatarInfoRole;
        }
        set
        {
            m_AvatarInfoRole = value;
        }
    }

    /// <summary>
    /// Creates the cart for the current shop type on demand. Vip does not get its own slot: it
    /// falls back to the cart at index 0, so Vip shares that cart with the shop type whose value is
    /// 0.
    /// </summary>
    private ShopCartListData m_CartListData
    {
        get
        {
            if (m_ShopCartListDatas[(int)m_ShopType] == null)
            {
                if (m_ShopType == ShopType.Vip)
                {
                    if (m_ShopCartListDatas[0] == null)
                    {
                        m_ShopCartListDatas[0] = new ShopCartListData();
                    }
                    return m_ShopCartListDatas[0];
                }
                else
                {
                    m_ShopCartListDatas[(int)m_ShopType] = new ShopCartListData();
                    return m_ShopCartListDatas[(int)m_ShopType];
                }
            }
            else
            {
                return m_ShopCartListDatas[(int)m_ShopType];
            }
        }
    }

    /// <summary>
    /// Follows SetShopType too, because it returns whichever cart is current at the time of the
    /// read.
    /// </summary>
    public IDataCollection M_CartListData
    {
        get
        {
            return m_CartListData;
        }
    }
    
    /// <summary>
    /// The first mapping for an item code wins; later calls with the same code are ignored.
    /// </summary>
    public void AddItemCodeAndProduct(int itemCode, int productID)
    {
        if (!m_ItemCodeProductDic.ContainsKey(itemCode))
        {
            m_ItemCodeProductDic.Add(itemCode, productID);
        }
    }

    public int GetProductIdByItemCode(int itemCode)
    {
        if (m_ItemCodeProductDic.ContainsKey(itemCode))
        {
            return m_ItemCodeProductDic[itemCode];
        }
        else
        {
            // On a cache miss, tries ShopType.Normal, Vip, Disney, Kitty and then SuperTeam
            // through DataShortcut.M_ShopData, keeping the first nonzero default product id.
            int productId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.Normal);
            if (productId == 0)
            {
                productId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.Vip);
            }

            if (productId == 0)
            {
                productId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.Disney);
            }

            if (productId == 0)
            {
                productId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.Kitty);
            }

            if (productId == 0)
            {
                productId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.SuperTeam);
            }

            // The result is cached even when it is 0, so an unresolved item code keeps returning 0
            // without a new search.
            AddItemCodeAndProduct(itemCode, productId);
            return productId;
        }
    }

    /// <summary>
    /// Sums the discounted cost of selected entries in the current cart: costType 0 adds to gold
    /// and any other value adds to diamonds. Example: selected entries of 100 gold and 30 diamonds
    /// plus an unselected 50 gold give gold 100 and diamond 30.
    /// </summary>
    public void GetCartTotalCost(ref int goldCount, ref int diamondCount)
    {
        goldCount = 0;
        diamondCount = 0;
        for (int i = 0; i < GetCartItemCount(); i++)
        {
            ShopItemInfo tempInfo = GetCartValueAt(i);
            if (tempInfo.isSelected)
            {
                if (tempInfo.costType == 0)
                {
                    goldCount += tempInfo.productPriceDiscount;
                }
                else
                {
                    diamondCount += tempInfo.productPriceDiscount;
                }
            }
        }
    }

    /// <summary>
    /// Reads costType and the deduction fields from the shop table rather than from the cart entry;
    /// only selected entries whose costType is 1 count.
    /// </summary>
    public void GetCartTotalDeduction(ref int deductionTen, ref int deductionHundred)
    {
        deductionTen = 0;
        deductionHundred = 0;
        for (int i = 0; i < GetCartItemCount(); i++)
        {
            ShopItemInfo tempInfo = GetCartValueAt(i);
            ShopInformationManager.ShopInformation tempShopInfo = ShopInformationManager.instance[tempInfo.productId];
            if (tempInfo.isSelected && tempShopInfo.costType == 1)
            {
                // Integer division drops remainders: a canDeductionValue of 2500 adds 250 under
                // type "7", or 2 under type "8".
                if (tempShopInfo.deductionType.Equals("7"))
                {
                    deductionTen += tempShopInfo.canDeductionValue / 10;
                }
                else if(tempShopInfo.deductionType.Equals("8"))
                {
                    deductionHundred += tempShopInfo.canDeductionValue / 1000;
                }
            }
        }
    }

    /// <summary>
    /// All cart methods from here on act on the cart of the current shop type, so a SetShopType
    /// call between them switches carts.
    /// </summary>
    public void AddToCart(int productID)
    {
        m_CartListData.AddToCart(productID);
    }

    public void ClearCartData()
    {
        m_CartListData.ClearCartData();
    }

    public int GetCartItemCount()
    {
        return m_CartListData.count;
    }

    /// <summary>
    /// Runs the callback registered on the current cart, if there is one; the cart edits here don't
    /// call it themselves.
    /// </summary>
    public void CartDataChanged()
    {
        if (m_CartListData.DataChanged != null)
        {
            m_CartListData.DataChanged.Invoke();
        }
    }

    public List<int> GetCartProductIDList()
    {
        return m_CartListData.GetProductIDList();
    }

    public List<int> GetCartSelectedProductIDList()
    {
        return m_CartListData.GetSelectedProductIDList();
    }

    public bool IsNothingInCartSelected()
    {
        return m_CartListData.IsNothingSelected();
    }

    public bool IsAllThingInCartSelected()
    {
        return m_CartListData.IsAllThingSelected();
    }

    public void RemoveProduct(int productID)
    {
        m_CartListData.RemoveProduct(productID);
    }

    public void RemoveProductAt(int index)
    {
        m_CartListData.RemoveProductAt(index);
    }

    public ShopItemInfo GetCartValueAt(int index)
    {
        return m_CartListData.GetDataValueAt(index);
    }
    public ShopType M_ShopType
    {
        get { return m_ShopType; }
    }

    public void SetShopType(ShopType shopType)
    {
        m_ShopType = shopType;
    }

    /// <summary>
    /// Sets the flag directly on the stored entries and raises no event.
    /// </summary>
    public void SelectAllProductsInCart()
    {
        for (int i = 0; i < m_CartListData.count; ++i)
        {
            m_CartListData.GetDataValueAt(i).isSelected = true;
        }
    }

    public void UnSelectAllProductInCart()
    {
        for (int i = 0; i < m_CartListData.count; ++i)
        {
            m_CartListData.GetDataValueAt(i).isSelected = false;
        }
    }

    /// <summary>
    /// Matches by item code, so any product variant of the item counts.
    /// </summary>
    public bool CartContainsItem(int itemCode)
    {
        for (int i = 0; i < this.GetCartItemCount(); ++i)
        {
            if (this.GetCartValueAt(i).itemCode == itemCode)
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveSelectedItem()
    {
        // Walks backward so that removing an entry doesn't shift the indices that are still to be
        // checked.
        for (int i = this.GetCartItemCount() - 1; i >= 0; i--)
        {
            if (this.GetCartValueAt(i).isSelected)
            {
                RemoveProductAt(i);
            }
        }
    }

    /// <summary>
    /// Built once from GetDisneyShopProducts, with one entry per distinct shop title and its sprite
    /// name and new flag taken from ShopTitleModel. The first product seen with a title creates the
    /// entry, and later products with that title are skipped. The cached collection itself is
    /// returned.
    /// </summary>
    public DisneyProductTitleDataCollection GetDisneyProductTitle()
    {
        if (m_DisneyTypeCollection == null)
        {
            m_DisneyTypeCollection = new DisneyProductTitleDataCollection();
            List<int> productIDs = GetDisneyShopProducts();
            int title;
            ShopInformationManager.ShopInformation shopInfo;
            foreach (int pid in productIDs)
            {
                shopInfo = ShopInformationManager.instance[pid];
                title = shopInfo.title;
                if (!m_DisneyTypeCollection.ContainsKey(title))
                {
                    DisneyProductType disneyProductTypeInfo = new DisneyProductType();
                    disneyProductTypeInfo.title = title;
                    ShopTitle shopTitle = ShopTitleModel.instance[title];
                    disneyProductTypeInfo.m_TypeSpriteName = shopTitle.name;
                    disneyProductTypeInfo.m_IsNew = shopTitle.isNew == 1;
                    m_DisneyTypeCollection.AddInformation(disneyProductTypeInfo.title, disneyProductTypeInfo);
                }
            }
        }
        return m_DisneyTypeCollection;
    }

    /// <summary>
    /// Built once by joining the sorted product ids of every ShopType.Disney item code; the cached
    /// list itself is returned, so changing it changes the cache.
    /// </summary>
    public List<int> GetDisneyShopProducts()
    {
        if (m_DisneyShopProductIDs == null)
        {
            m_DisneyShopProductIDs = new List<int>();
            List<int> itemCodes = GetItemCodesByShop(ShopType.Disney);
            foreach (int itemCode in itemCodes)
            {
                m_DisneyShopProductIDs.AddRange(GetProductIDsByItem(itemCode, ShopType.Disney));
            }
        }
        return m_DisneyShopProductIDs;
    }

    /// <summary>
    /// Overwrites the whole bitmask for a season, adding the season if it is absent.
    /// </summary>
    public void SetLadderSeasonLockValue(int season, int lockValue)
    {
        m_DicLadderLockValue[season] = lockValue;
    }

    public void UnlockLadderSlot(int season, byte slot)
    {
        if (m_DicLadderLockValue.ContainsKey(season))
        {
            // Sets one bit and keeps the others: a value of 5 (slots 0 and 2) with slot 1 becomes
            // 7. A season never given a lock value is left as it is, so its slots stay locked.
            m_DicLadderLockValue[season] = m_DicLadderLockValue[season] | (1 << slot);
        }
    }

    /// <summary>
    /// A season with no stored lock value reports every slot as locked.
    /// </summary>
    public bool IsLadderSlotUnlock(int season, int slot)
    {
        if (m_DicLadderLockValue.ContainsKey(season))
        {
            return ((m_DicLadderLockValue[season] & (1 << slot)) != 0);
        }
        return false;
    }

    /// <summary>
    /// A product with no unlock entry, or whose entry needs no unlock, counts as unlocked;
    /// otherwise the season bitmask decides.
    /// </summary>
    public bool IsLadderProductUnlock(int productID)
    {
        LadderUnlockInfo unlockInfo = LadderUnlockModel.instance[productID];
        if (unlockInfo == null || unlockInfo.m_NeedUnlock == 0)
        {
            return true;
        }
        return IsLadderSlotUnlock(unlockInfo.m_Season, unlockInfo.m_Slot);
    }

    /// <summary>
    /// Built once, with one cell per season found among ladder items through each item's default
    /// ladder product; items whose default product has no unlock entry are skipped.
    /// </summary>
    public LadderSeasonListCollection GetLadderSeasonCollection()
    {
        if (m_LadderSeasonCollection == null)
        {
            m_LadderSeasonCollection = new LadderSeasonListCollection();
            List<int> itemCodes = GetItemCodesByShop(ShopType.Ladder);
            foreach (int itemCode in itemCodes)
            {
                ItemInformationManager.ItemInformation item = ItemInformationManager.instance[itemCode];
                LadderUnlockInfo shopInfo = LadderUnlockModel.instance[GetDefaultProductId(itemCode, ShopType.Ladder)];
                if (shopInfo == null)
                {
                    continue;
                }
                if (!m_LadderSeasonCollection.ContainsKey(shopInfo.m_Season))
                {
                    LadderSeasonCell season = new LadderSeasonCell();
                    season.m_Season = shopInfo.m_Season;
                    m_LadderSeasonCollection.AddInformation(season.m_Season, season);
                }
            }
        }
        return m_LadderSeasonCollection;
    }

    public List<int> GetProductIDsByItem(int itemCode, ShopType shopType)
    {
        // On the first call for a shop type, indexes every product of that shop by item code.
        // Every item code seen gets a list, but a product goes into it only when it is on sale,
        // when its criticalFlag is 2, or when it is already time-limited.
        if (!m_DicProductIDsByItem.ContainsKey(shopType))
        {
            m_DicProductIDsByItem.Add(shopType, new Dictionary<int, List<int>>());
            List<int> productIDs = ShopInformationManager.instance.GetProductIDByShop(shopType);
            foreach (int productID in productIDs)
            {
                ShopInformationManager.ShopInformation productInfo = ShopInformationManager.instance[productID];
                if (!m_DicProductIDsByItem[shopType].ContainsKey(productInfo.itemCode))
                {
                    m_DicProductIDsByItem[shopType].Add(productInfo.itemCode, new List<int>());
                }
                if (productInfo.isSale != 0 || productInfo.criticalFlag == 2 || TimeLimitContains(productID))
                {
                    m_DicProductIDsByItem[shopType][productInfo.itemCode].Add(productID);
                }
            }
        }
        if (m_DicProductIDsByItem[shopType].ContainsKey(itemCode))
        {
            // If an item's indexed list is empty but the item has time-limited products, the
            // time-limit list takes its place. The cache then holds the same list object as
            // m_TimeLimitItems, so the Sort below also reorders it.
            if (m_DicProductIDsByItem[shopType][itemCode].Count == 0 && m_TimeLimitItems.ContainsKey(itemCode))
            {
                foreach (KeyValuePair<int, List<int>> kvp in m_TimeLimitItems)
                {
                    if (kvp.Key == itemCode)
                    {
                        m_DicProductIDsByItem[shopType][itemCode] = kvp.Value;
                    }
                }
            }
            m_DicProductIDsByItem[shopType][itemCode].Sort();
            // Returns a copy, so callers can change it without touching the cache.
            List<int> result = new List<int>(m_DicProductIDsByItem[shopType][itemCode]);
            return result;
        }
        else
        {
            // An item code with no product in this shop gets an empty list, not null.
            return new List<int>();
        }
    }

    public List<int> GetProductIDsByItem(int itemCode)
    {
        return GetProductIDsByItem(itemCode, M_ShopType);
    }

    /// <summary>
    /// Scans shop type values 0 to 18 in order and returns the first with any listed product, or
    /// ShopType.Last if none has one; each type scanned builds its index as a side effect.
    /// </summary>
    public ShopType GetShopType(int itemCode)
    {
        int shopTypeCount = 19;
        for (int i = 0; i < shopTypeCount; ++i)
        {
            List<int> products = GetProductIDsByItem(itemCode, (ShopType)i);
            if (products.Count > 0)
            {
                return (ShopType)i;
            }
        }
        return ShopType.Last;
    }

    /// <summary>
    /// True when any listed product of the item, in any shop type 0 to 18, has criticalFlag 1.
    /// </summary>
    public bool IsNotForSale(int itemCode)
    {
        int shopTypeCount = 19;
        for (int i = 0; i < shopTypeCount; ++i)
        {
            List<int> products = GetProductIDsByItem(itemCode, (ShopType)i);
            for (int j = 0; j < products.Count; j++)
            {
                ShopInformationManager.ShopInformation shopInformation = ShopInformationManager.instance[products[j]];
                if (shopInformation != null && shopInformation.criticalFlag ==1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns 0 when the shop lists no product. Otherwise it prefers the lowest product id with
    /// neither a times limit nor a day limit (both -1), and falls back to the lowest id overall.
    /// Example: for [101, 102], where 101 has a day limit and 102 has none, it returns 102.
    /// </summary>
    public int GetDefaultProductId(int itemCode, ShopType shopType)
    {
        List<int> products = GetProductIDsByItem(itemCode, shopType);
        if (products.Count == 0)
        {
            return 0;
        }
        foreach (int productID in products)
        {
            ShopInformationManager.ShopInformation productInfo = ShopInformationManager.instance[productID];
            if (productInfo == null)
            {
                continue;
            }
            else if (productInfo.timesLimit == -1 && productInfo.dayLimit == -1)
            {
                return productID;
            }
        }
        return products[0];
    }

    public int GetDefaultProductId(int itemCode)
    {
        return GetDefaultProductId(itemCode, M_ShopType);
    }

    public List<int> GetItemCodesByShop(ShopType shopType)
    {
        // Built on the first request for a shop type, or again if the cached list is null.
        if ((!m_DicShopItems.ContainsKey(shopType)) || (m_DicShopItems[shopType] == null))
        {
            List<int> itemCodes = new List<int>();
            List<int> productIDs = ShopInformationManager.instance.GetProductIDByShop(shopType);
            ShopInformationManager.ShopInformation productInfo;
            foreach (int pid in productIDs)
            {
                productInfo = ShopInformationManager.instance[pid];
                // Keeps the item codes of products on sale or with criticalFlag 2, except those
                // with criticalFlag 4, each code once in first-seen order.
                if (productInfo.isSale != 0 || productInfo.criticalFlag == 2)
                {
                    if (productInfo.criticalFlag != 4 && !itemCodes.Contains(productInfo.itemCode))
                    {
                        itemCodes.Add(productInfo.itemCode);
                    }
                }
            }
            // Every time-limited item code is appended whatever its shop, because m_TimeLimitItems
            // is not split by shop type.
            foreach (KeyValuePair<int, List<int>> kvp in m_TimeLimitItems)
            {
                if (!itemCodes.Contains(kvp.Key))
                {
                    itemCodes.Add(kvp.Key);
                }
            }
            m_DicShopItems[shopType] = itemCodes;
        }
        return new List<int>(m_DicShopItems[shopType]);
    }

    public List<int> GetItemCodesByShop()
    {
        return GetItemCodesByShop(M_ShopType);
    }

    /// <summary>
    /// Empties only the time-limit map; indexes and item-code lists already built from it keep
    /// their contents.
    /// </summary>
    public void ClearTimeLimitInfos()
    {
        m_TimeLimitItems.Clear();
    }

    /// <summary>
    /// Unknown product ids are ignored, and the same id is never added twice under one item code.
    /// </summary>
    public void AddTimeLimitInfo(int pid)
    {
        ShopInformationManager.ShopInformation shopInfo = ShopInformationManager.instance[pid];
        if (shopInfo == null)
        {
            return;
        }
        if (!m_TimeLimitItems.ContainsKey(shopInfo.itemCode))
        {
            m_TimeLimitItems.Add(shopInfo.itemCode, new List<int>());
        }

        if (!m_TimeLimitItems[shopInfo.itemCode].Contains(pid))
        {
            m_TimeLimitItems[shopInfo.itemCode].Add(pid);
        }
    }

    /// <summary>
    /// Linear search across the lists of every item code.
    /// </summary>
    public bool TimeLimitContains(int pid)
    {
        foreach (KeyValuePair<int, List<int>> kvp in m_TimeLimitItems)
        {
            if (kvp.Value.Contains(pid))
            {
                return true;
            }
        }
        return false;
    }

    public void Reset()
    {
    }
}
