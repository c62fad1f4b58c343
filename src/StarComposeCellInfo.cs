/// <summary>
/// Read-only view over one star compose recipe, keyed by its material item code. It adds live bag
/// counts, item names, quality keys, and derived counts and prices. InitData must run first,
/// because every property reads the recipe it stores. Bag counts and item lookups are fetched again
/// on each access, so the values follow the bag without reinitializing.
/// </summary>
public class StarComposeCellInfo
{
    private const string m_CStrQuality = "Quality";

    private StarComposeInfo m_StarCompose;

    public void InitData(int matItemCode)
    {
        m_StarCompose = Singleton<StarComposeModel>.instance[matItemCode];
    }

    #region Data Var

    public int M_MatCount
    {
        get { return m_StarCompose.m_MatCount; }
    }

    public byte M_ComposeQuality
    {
        get { return m_StarCompose.m_ComposeQuality; }
    }

    public int M_SuccessRate
    {
        get { return m_StarCompose.m_SuccessRate; }
    }

    public int M_ExtraCount
    {
        get { return m_StarCompose.m_ExtraCount; }
    }

    public int M_MatItemCode
    {
        get { return m_StarCompose.m_MatItemCode; }
    }

    public int M_ComposeItemCode
    {
        get { return m_StarCompose.m_ComposeItemCode; }
    }

    public int M_ComposeCount
    {
        get { return m_StarCompose.m_ComposeCount; }
    }

    public int M_CostPrice
    {
        get { return m_StarCompose.m_CostPrice; }
    }

    public int M_LostNum
    {
        get { return m_StarCompose.m_LostNum; }
    }
    #endregion

    #region Mat item

    public string M_MatItemCodeIcon
    {
        get { return M_MatItemCode.ToString(); }
    }

    public int M_CurBagMatCount
    {
        get{ return DataShortcut.M_BagData.GetItemTimes(m_StarCompose.m_MatItemCode); }
    }

    public string M_StrCurMatCount
    {
        get
        {
            // The color template depends on whether at least one compose is possible. With 25 in
            // the bag and 10 per compose, it reads a colored "25" followed by "/10".
            string cStrKey = M_CanCompose ? "LANGUAGE_GRENN_COLOR" : "LANGUAGE_RED_COLOR";
            string tempStr = string.Format(UserMgr.getInstance.languageReader[cStrKey], M_CurBagMatCount);
            return tempStr + "/" + m_StarCompose.m_MatCount;
        }
    }

    /// <summary>
    /// True only for two or more composes; exactly one makes M_CanCompose true but leaves this
    /// false.
    /// </summary>
    public bool M_CanAllCompose
    {
        get { return M_CanComposeCount > 1; }
    }

    public bool M_CanCompose
    {
        get { return M_CanComposeCount >= 1; }
    }

    public bool M_IsFullSuccess
    {
        get { return m_StarCompose.m_SuccessRate == 100; }
    }

    public string M_CostType
    {
        get{ return m_StarCompose.m_CostType == 0 ? "G_Icon_Coin" : "G_Icon2_Diamond"; }
    }

    public int M_CanComposeCount
    {
        // Integer division: 25 materials at 10 each gives 2 composes, and 9 gives 0.
        get { return M_CurBagMatCount / m_StarCompose.m_MatCount; }
    }

    public int M_LostAllCount
    {
        // Materials consumed by composing all: with 2 composes of 10 each it is 20, not the whole
        // bag of 25.
        get { return M_CanComposeCount * m_StarCompose.m_MatCount; }
    }

    public int M_CanAllComposePrice
    {
        // Total cost of composing all; for example, 2 composes at a price of 50 cost 100.
        get { return M_CanComposeCount * m_StarCompose.m_CostPrice; }
    }
    #endregion

    #region Compose item
    private ItemInformationManager.ItemInformation m_ComposeItemInfo
    {
        get{ return Singleton<ItemInformationManager>.instance[m_StarCompose.m_ComposeItemCode]; }
    }

    public string M_ComposeItemName
    {
        // Drops the first two characters of the item name.
        get { return m_ComposeItemInfo.itemName.Substring(2); }
    }

    public string M_StrComposeQuality
    {
        // Builds a key such as "Quality3" from the item's quality value.
        get { return m_CStrQuality + m_ComposeItemInfo.quality; }
    }
    #endregion

    #region Mat item
    private ItemInformationManager.ItemInformation m_MatItemInfo
    {
        get { return Singleton<ItemInformationManager>.instance[m_StarCompose.m_MatItemCode]; }
    }

    public string M_MatItemName
    {
        get { return m_MatItemInfo.itemName; }
    }

    public string M_MatItemNameSub
    {
        get { return m_MatItemInfo.itemName.Substring(2); }
    }

    public string M_StrMatQuality
    {
        get { return m_CStrQuality + m_MatItemInfo.quality; }
    }
    #endregion

    #region Extra item

    private ItemInformationManager.ItemInformation m_ExtraItemInfo
    {
        get { return Singleton<ItemInformationManager>.instance[M_ExtraItemCode]; }
    }

    public int M_ExtraItemCode
    {
        // The extra item is found through the shop entry for the recipe's product id, which also
        // supplies M_ExtraPrice.
        get { return Singleton<ShopInformationManager>.instance[m_StarCompose.m_ExtraProductID].itemCode; }
    }

    public int M_ExtraPrice
    {
        get{ return Singleton<ShopInformationManager>.instance[m_StarCompose.m_ExtraProductID].costMoney; }
    }

    public string M_ExtraItemName
    {
        get { return m_ExtraItemInfo.itemName; }
    }

    public byte M_ExtraItemSuccessRate
    {
        get { return m_StarCompose.m_ExtraSuccessRate; }
    }

    public string M_StrExtraQuality
    {
        get { return m_CStrQuality + m_ExtraItemInfo.quality; }
    }

    public int M_ExrCurCount
    {
        get{ return DataShortcut.M_BagData.GetItemTimes(M_ExtraItemCode); }
    }
    #endregion
}
