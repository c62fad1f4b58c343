using System.Collections.Generic;

/// <summary>
/// State of the wedding room the player is in: the ceremony (countdown, playing, finished), the
/// scene in use, the wish shop shown in the room, the guest slot being invited to, the hide
/// toggles, and the room status that the couple's check-room reply gives.
/// </summary>
public class WeddingData : BaseData
{
    /// <summary>
    /// A wish shop item: the marry shop product of an express item of small type 17 to 19.
    /// </summary>
    public class MarryShopItemInfo
    {
        public int productID;
        public int itemCode;
        public string itemname;
        public string spname;
        public int price;
        public byte costType;
        public byte discount;
        public int blessing;
        /// <summary>
        /// The effect prefab name, which is the item code as text.
        /// </summary>
        public string param;
    }

    /// <summary>
    /// Tab 1 shows small type 17, tab 2 small type 18, tab 3 small type 19.
    /// </summary>
    const int FirstWishSmallType = 16;

    // Tab index to item code to shop item, and tab index to its item codes in shop order.
    private Dictionary<int, Dictionary<int, MarryShopItemInfo>> m_DicMarryShopItems = new Dictionary<int, Dictionary<int, MarryShopItemInfo>>();
    private Dictionary<int, List<int>> m_DicItemCodeList = new Dictionary<int, List<int>>();
    private int m_CurrentSelectTabIndex = 2;

    private int m_CurrentJoinSlot = -1;
    private int m_CurrentWeddingScene;
    private int m_CountDownTime;
    private bool m_IsWeddingPlaying;
    private bool m_IsWeddingFinish;
    private bool m_IsHideEffect;
    private bool m_IsHideUI;

    private byte m_RoomState;
    private bool m_IsFreeCreate;
    private byte m_FreeType;

    public void Reset()
    {
        m_CurrentJoinSlot = -1;
        m_CurrentWeddingScene = 0;
        m_CountDownTime = 0;
        m_IsWeddingPlaying = false;
        m_IsWeddingFinish = false;
        m_IsHideEffect = false;
        m_IsHideUI = false;
        m_CurrentSelectTabIndex = 2;
    }

    #region Ceremony
    /// <summary>
    /// Seconds left of the start countdown when the player enters; 0 when none runs.
    /// </summary>
    public int M_CountDownTime
    {
        get { return m_CountDownTime; }
    }

    public void SetCountDownTime(int seconds)
    {
        m_CountDownTime = seconds;
    }

    public void InitCountDownTime()
    {
        m_CountDownTime = 0;
    }

    public bool M_IsWeddingPlaying
    {
        get { return m_IsWeddingPlaying; }
    }

    public void RefreshWeddingStatus(bool isPlaying)
    {
        m_IsWeddingPlaying = isPlaying;
    }

    public void FinishWedding()
    {
        m_IsWeddingFinish = true;
    }

    public bool IsWeddingFininsh()
    {
        return m_IsWeddingFinish;
    }

    public int GetCurrentWeddingScene()
    {
        return m_CurrentWeddingScene;
    }

    public void SetCurrentWeddingScene(int itemCode)
    {
        m_CurrentWeddingScene = itemCode;
    }

    /// <summary>
    /// The blessing that everyone in the room has spent on wishes.
    /// </summary>
    public int GetTotalBlessing()
    {
        int total = 0;
        DataShortcut.M_RoomData.ForeachRoomDataDetail((slot, detail) => total += detail.GetUserSpendBlessing());
        return total;
    }
    #endregion

    #region Room status (couple's check-room reply)
    public void SetWeddingRoomStatus(byte roomState, bool isFree, byte freeType)
    {
        m_RoomState = roomState;
        m_IsFreeCreate = isFree;
        m_FreeType = freeType;
    }

    /// <summary>
    /// A room state other than 0 means the couple's wedding room already exists.
    /// </summary>
    public bool M_IsWeddingRoomCreated
    {
        get { return m_RoomState != 0; }
    }

    public bool M_IsFreeCreate
    {
        get { return m_IsFreeCreate; }
    }

    /// <summary>
    /// 0 and 1 ask before creating a room (1 with the wedding cost); other values create it.
    /// </summary>
    public int GetFreeType()
    {
        return m_FreeType;
    }
    #endregion

    #region Guest slots and toggles
    public void SetCurrentJoinSlot(int slot)
    {
        m_CurrentJoinSlot = slot;
    }

    public int GetCurrentJoinSlot()
    {
        return m_CurrentJoinSlot;
    }

    public bool GetIsHideEffect()
    {
        return m_IsHideEffect;
    }

    public void ReverseHideEffect()
    {
        m_IsHideEffect = !m_IsHideEffect;
    }

    public bool GetIsHideUI()
    {
        return m_IsHideUI;
    }

    public void ReverseHideUI()
    {
        m_IsHideUI = !m_IsHideUI;
    }
    #endregion

    #region Wish shop
    /// <summary>
    /// Builds the three wish tabs from the marry shop's products, by their items' small type.
    /// </summary>
    public void InitAllMarryShopData()
    {
        m_DicMarryShopItems.Clear();
        m_DicItemCodeList.Clear();
        for (int tab = 1; tab <= 3; tab++)
        {
            m_DicMarryShopItems[tab] = new Dictionary<int, MarryShopItemInfo>();
            m_DicItemCodeList[tab] = new List<int>();
        }
        ShopInformationManager shop = Singleton<ShopInformationManager>.instance;
        List<int> productIDs = shop.GetProductIDByShop(ShopType.Marry);
        if (productIDs == null)
        {
            return;
        }
        for (int i = 0; i < productIDs.Count; i++)
        {
            ShopInformationManager.ShopInformation product = shop[productIDs[i]];
            if (product == null)
            {
                continue;
            }
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[product.itemCode];
            if (item == null)
            {
                continue;
            }
            int tab = item.M_SmallType - FirstWishSmallType;
            if (!m_DicMarryShopItems.ContainsKey(tab) || m_DicMarryShopItems[tab].ContainsKey(product.itemCode))
            {
                continue;
            }
            MarryShopItemInfo info = new MarryShopItemInfo();
            info.productID = product.productID;
            info.itemCode = product.itemCode;
            info.itemname = item.itemName;
            info.spname = item.icon;
            info.price = product.cost;
            info.costType = product.costType;
            info.discount = product.discount;
            info.blessing = product.blessing;
            info.param = product.itemCode.ToString();
            m_DicMarryShopItems[tab].Add(product.itemCode, info);
            m_DicItemCodeList[tab].Add(product.itemCode);
        }
    }

    public int GetCurrnetSelectTabIndex()
    {
        return m_CurrentSelectTabIndex;
    }

    public void SetCurrnetSelectTabIndex(int tabIndex)
    {
        m_CurrentSelectTabIndex = tabIndex;
    }

    public MarryShopItemInfo GetMarryShopItemInfo(int tabIndex, int itemCode)
    {
        Dictionary<int, MarryShopItemInfo> items;
        MarryShopItemInfo info;
        if (m_DicMarryShopItems.TryGetValue(tabIndex, out items) && items.TryGetValue(itemCode, out info))
        {
            return info;
        }
        return null;
    }

    public MarryShopItemInfo GetMarryShopItemInfoByItemID(int itemCode)
    {
        foreach (Dictionary<int, MarryShopItemInfo> items in m_DicMarryShopItems.Values)
        {
            MarryShopItemInfo info;
            if (items.TryGetValue(itemCode, out info))
            {
                return info;
            }
        }
        return null;
    }

    public List<int> GetDicItemCodeListByType(int tabIndex)
    {
        List<int> list;
        return m_DicItemCodeList.TryGetValue(tabIndex, out list) ? list : new List<int>();
    }

    public int GetDicItemCodeListCountByType(int tabIndex)
    {
        return GetDicItemCodeListByType(tabIndex).Count;
    }
    #endregion
}
