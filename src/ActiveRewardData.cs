/*
 * Keeps the client state for a coin-priced seasonal reward shop and a rank board: the player's
 * coin balance, the current season, the player's own rank, a rank list, and per-season shop data
 * built from the ActiveShopSeasonModel and ActiveShopModel table singletons. SetActiveSeasonID
 * drives the flow. It stores the season, clears the cached maxima and rebuilds seasonData with a
 * ShopSeasonInfo for every table season whose ID is below the current one. ShopSeasonInfo shows up
 * to six reward slots (indexes 0 to 5) as fixed-index properties for price, gender-specific item
 * code, bag ownership and selection. The highest coin cost and highest rank are worked out lazily
 * from the current season's products and cached until the season changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActiveRewardData : BaseData
{
    /// <summary>
    /// Coin balance, stored by SetActiveCoin, which also raises ACTIVETASK_ACTIVECOIN_CHANGE.
    /// </summary>
    private int m_ActiveCoin;
    private int m_CurrentSeasonID;
    private int m_MyRank;
    private int m_MyRankActiveCoin;

    /// <summary>
    /// Per-season product ID lists filled lazily by GetRewardIDbySeason. There is one dictionary
    /// per gender, so the cached list follows the gender of the current player.
    /// </summary>
    private Dictionary<int, List<int>> m_DicMaleProductIDs = new Dictionary<int, List<int>>();
    private Dictionary<int, List<int>> m_DicFemaleProductIDs = new Dictionary<int,List<int>>();
    
    /// <summary>
    /// Cache for GetCurrentSeasonMaxActiveCoinCost. -1 means not yet computed, and
    /// SetActiveSeasonID resets it to -1.
    /// </summary>
    private int m_MaxCurrentSeasonCoinCost = -1;
    /// <summary>
    /// One row of the rank board, keyed by rank in rankListData.
    /// </summary>
    public class ActiveRankCellInfo
    {
        private string m_Name;
        private int m_ActiveCoin;
        private int m_Rank;

        public ActiveRankCellInfo()
        {

        }
        public ActiveRankCellInfo(int rank, string name, int activeCoin)
        {
            m_Rank = rank;
            m_Name = name;
            m_ActiveCoin = activeCoin;
        }
        /// <summary>
        /// Prefixes the rank to the name, so rank 3 with name "X" reads "3 X".
        /// </summary>
        public string M_Name
        {
            get { return m_Rank + " " + m_Name; }
        }
        public int M_ActiveCoin
        {
            get { return m_ActiveCoin; }
        }
        public int M_Rank
        {
            get { return m_Rank; }
        }
    }

    public ActiveRewardData()
    {

    }

    /// <summary>
    /// Returns the keys of every ActiveShopModel product whose m_SeasonID equals id, or null when
    /// the season is not in the season table. The first lookup for a season scans all product keys
    /// and stores the list in the dictionary for the current player's gender. Later calls return
    /// that same list without rescanning.
    /// </summary>
    private List<int> GetRewardIDbySeason(int id)
    {
        // Chooses the cache by gender: female players read and write the female dictionary, and
        // every other gender uses the male one.
        Dictionary<int, List<int>> dic = DataShortcut.GetMyDetail().M_Gender == Gender._FEMALE ? m_DicFemaleProductIDs : m_DicMaleProductIDs;
        if (!dic.ContainsKey(id))
        {
            // An unknown season returns null and is not cached, so it is checked again on the next
            // call.
            if (!ActiveShopSeasonModel.instance.ContainsKey(id))
            {
                return null;
            }
            List<int> listID = new List<int>();
            List<int> keys = ActiveShopModel.instance.keys;
            for (int i = 0; i < keys.Count; i++)
            {
                ActiveShopProductInfo info = ActiveShopModel.instance[keys[i]];
                if (info.m_SeasonID == id)
                {
                    listID.Add(keys[i]);
                }
            }
           
            // The list is cached even when empty, so a season with no products is not rescanned.
            dic.Add(id, listID);

        }
        return dic[id];
    }
    private class ActiveRankListData : DataCollection<ActiveRankCellInfo,int>
    {
    }
    /// <summary>
    /// Rank rows added by AddRankInfo and emptied by ClearRankInfo. It is handed out only as an
    /// IDataCollection.
    /// </summary>
    ActiveRankListData rankListData = new ActiveRankListData();
    
    /// <summary>
    /// Past seasons only, rebuilt by InitData on each SetActiveSeasonID.
    /// </summary>
    private ShopSeasonData seasonData = new ShopSeasonData();
    /// <summary>
    /// Shop data for one season: its season table row plus every product of that season in table
    /// key order. Reward slot N maps to the Nth product.
    /// </summary>
    public class ShopSeasonInfo
    {
        ActiveShopSeasonModel.SeasonInfo seasonTableInfo;
        List<ActiveShopProductInfo> shopTableProInfo;

        /// <summary>
        /// Index of the selected reward slot. -1, the starting value, leaves every M_SelectN false
        /// and every M_NoSelectN true.
        /// </summary>
        int m_select = -1;

        public ShopSeasonInfo()
        {
        }

        /// <summary>
        /// Returns null when the season ID is not in the season table. Otherwise it scans all
        /// product keys and keeps those whose m_SeasonID matches. It stamps each kept product with
        /// its table key through SetKey.
        /// </summary>
        public static ShopSeasonInfo Init(int seasonID)
        {
            if (!ActiveShopSeasonModel.instance.ContainsKey(seasonID))
            {
                return null;
            }
            ShopSeasonInfo info = new ShopSeasonInfo();
            info.seasonTableInfo = ActiveShopSeasonModel.instance[seasonID];
            info.shopTableProInfo = new List<ActiveShopProductInfo>();

            List<int> allShopKeys = ActiveShopModel.instance.keys;
            foreach (int k in allShopKeys)
            {
                ActiveShopProductInfo pInfo = ActiveShopModel.instance[k];
                if (pInfo.m_SeasonID == seasonID)
                {
                    pInfo.SetKey(k);
                    info.shopTableProInfo.Add(pInfo);
                }
            }
            return info;
        }

        public List<ActiveShopProductInfo> M_ShopProductInfo
        {
            get
            {
                return shopTableProInfo;
            }
        }

        public int M_SeasonID
        {
            get
            {
                return seasonTableInfo.m_ID;
            }
        }
        public string M_SeasonEndTime
        {
            get
            {
                return seasonTableInfo.m_EndDate;
            }
        }
        #region M_xx

        /// <summary>
        /// True when a product exists at this slot. With three products, slots 0 to 2 are active
        /// and slots 3 to 5 are not.
        /// </summary>
        bool GetRewardActive(int index)
        {
            return shopTableProInfo.Count > index;
        }

        /// <summary>
        /// Gives 0 for a slot past the end of the product list instead of throwing. The OwnReward
        /// properties then look up item code 0.
        /// </summary>
        int GetRewardItemCode(int index)
        {
            return index < shopTableProInfo.Count ? shopTableProInfo[index].GetItemCodeByGender(DataShortcut.GetMyDatail().M_Gender) : 0;
        }
        /// <summary>
        /// Reads the product at this index directly. Unlike GetRewardItemCode, it does not check
        /// the bounds.
        /// </summary>
        string GetOriginPrice(int index)
        {
            return shopTableProInfo[index].m_OriginalPrice.ToString();
        }
        string GetCurrentPrice(int index)
        {
            return shopTableProInfo[index].m_CurrentPrice.ToString();
        }

        /// <summary>
        /// Keeps only the text before the first space of each date, so a start of "D1 T1" and an
        /// end of "D2 T2" give "D1 - D2".
        /// </summary>
        public string M_SeasonTitle
        {
            get
            {
                return seasonTableInfo.m_StartDate.Split(new char[] { ' ' })[0] + " - " + seasonTableInfo.m_EndDate.Split(new char[] { ' ' })[0];
            }
        }

        public bool M_Reward0Active
        {
            get
            {
                return GetRewardActive(0);
            }
        }
        public string M_Reward0ItemCode
        {
            get
            {
                return GetRewardItemCode(0).ToString();
            }
        }
        public string M_Reward0OriginPrice
        {
            get
            {
                return GetOriginPrice(0);
            }
        }
        public string M_Reward0CurrentPrice
        {
            get
            {
                return GetCurrentPrice(0);
            }
        }

        public bool M_Reward1Active
        {
            get
            {
                return GetRewardActive(1);
            }
        }
        public string M_Reward1ItemCode
        {
            get
            {
                return GetRewardItemCode(1).ToString();
            }
        }
        public string M_Reward1OriginPrice
        {
            get
            {
                return GetOriginPrice(1);
            }
        }
        public string M_Reward1CurrentPrice
        {
            get
            {
                return GetCurrentPrice(1);
            }
        }

        public bool M_Reward2Active
        {
            get
            {
                return GetRewardActive(2);
            }
        }
        public string M_Reward2ItemCode
        {
            get
            {
                return GetRewardItemCode(2).ToString();
            }
        }
        public string M_Reward2OriginPrice
        {
            get
            {
                return GetOriginPrice(2);
            }
        }
        public string M_Reward2CurrentPrice
        {
            get
            {
                return GetCurrentPrice(2);
            }
        }

        public bool M_Reward3Active
        {
            get
            {
                return GetRewardActive(3);
            }
        }
        public string M_Reward3ItemCode
        {
            get
            {
                return GetRewardItemCode(3).ToString();
            }
        }
        public string M_Reward3OriginPrice
        {
            get
            {
                return GetOriginPrice(3);
            }
        }
        public string M_Reward3CurrentPrice
        {
            get
            {
                return GetCurrentPrice(3);
            }
        }

        public bool M_Reward4Active
        {
            get
            {
                return GetRewardActive(4);
            }
        }
        public string M_Reward4ItemCode
        {
            get
            {
                return GetRewardItemCode(4).ToString();
            }
        }
        public string M_Reward4OriginPrice
        {
            get
            {
                return GetOriginPrice(4);
            }
        }
        public string M_Reward4CurrentPrice
        {
            get
            {
                return GetCurrentPrice(4);
            }
        }

        public bool M_Reward5Active
        {
            get
            {
                return GetRewardActive(5);
            }
        }
        public string M_Reward5ItemCode
        {
            get
            {
                return GetRewardItemCode(5).ToString();
            }
        }
        public string M_Reward5OriginPrice
        {
            get
            {
                return GetOriginPrice(5);
            }
        }
        public string M_Reward5CurrentPrice
        {
            get
            {
                return GetCurrentPrice(5);
            }
        }

        /// <summary>
        /// True only when the bag holds this slot's item and M_IsForever is set on it. A missing
        /// item returns false, and so does an item that is not permanent. The other five OwnReward
        /// properties do the same for their slots.
        /// </summary>
        public bool M_Reward0OwnReward
        {
            get
            {
                BagInformation bInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(GetRewardItemCode(0));
                return bInfo != null && bInfo.M_IsForever;
            }
        }
        public bool M_Reward1OwnReward
        {
            get
            {
                BagInformation bInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(GetRewardItemCode(1));
                return bInfo != null && bInfo.M_IsForever;
            }
        }

        public bool M_Reward2OwnReward
        {
            get
            {
                BagInformation bInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(GetRewardItemCode(2));
                return bInfo != null && bInfo.M_IsForever;
            }
        }

        public bool M_Reward3OwnReward
        {
            get
            {
                BagInformation bInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(GetRewardItemCode(3));
                return bInfo != null && bInfo.M_IsForever;
            }
        }

        public bool M_Reward4OwnReward
        {
            get
            {
                BagInformation bInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(GetRewardItemCode(4));
                return bInfo != null && bInfo.M_IsForever;
            }
        }

        public bool M_Reward5OwnReward
        {
            get
            {
                BagInformation bInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(GetRewardItemCode(5));
                return bInfo != null && bInfo.M_IsForever;
            }
        }

        public string M_SeasonTitleSprite
        {
            get
            {
                return seasonTableInfo.m_TitleSprite;
            }
        }

        /// <summary>
        /// Any int is accepted. A value outside 0 to 5 leaves all six slots showing as not
        /// selected.
        /// </summary>
        public void SetSelect(int select)
        {
            m_select = select;
        }

        /// <summary>
        /// Each slot has a pair of complementary flags, M_SelectN and M_NoSelectN, both read from
        /// m_select.
        /// </summary>
        public bool M_Select0
        {
            get
            {
                return m_select == 0;
            }
        }
        public bool M_NoSelect0
        {
            get
            {
                return m_select != 0;
            }
        }
        public bool M_Select1
        {
            get
            {
                return m_select == 1;
            }
        }
        public bool M_NoSelect1
        {
            get
            {
                return m_select != 1;
            }
        }
        public bool M_Select2
        {
            get
            {
                return m_select == 2;
            }
        }
        public bool M_NoSelect2
        {
            get
            {
                return m_select != 2;
            }
        }
        public bool M_Select3
        {
            get
            {
                return m_select == 3;
            }
        }
        public bool M_NoSelect3
        {
            get
            {
                return m_select != 3;
            }
        }
        public bool M_Select4
        {
            get
            {
                return m_select == 4;
            }
        }
        public bool M_NoSelect4
        {
            get
            {
                return m_select != 4;
            }
        }
        public bool M_Select5
        {
            get
            {
                return m_select == 5;
            }
        }
        public bool M_NoSelect5
        {
            get
            {
                return m_select != 5;
            }
        }
        #endregion

    }

    /// <summary>
    /// Past-season shop data keyed by season ID, filled by InitData.
    /// </summary>
    public class ShopSeasonData : DataCollection<ShopSeasonInfo, int>
    {
        
    }

    public ShopSeasonData GetShopSeasonDataCollection()
    {
        return seasonData;
    }

    /// <summary>
    /// Cache for GetMaxRank. -1 means not yet computed, and SetActiveSeasonID resets it to -1.
    /// </summary>
    private int m_MaxRank = -1;
    /// <summary>
    /// Rebuilds seasonData from the season table and keeps only IDs strictly below
    /// M_CurrentSeasonID. The current season itself is therefore not stored, and GetSeasonShopInfo
    /// builds it fresh on each request.
    /// </summary>
    private void InitData()
    {
        // Clearing first stops seasons from an earlier current season from surviving a season
        // change.
        seasonData.Clear();
        List<int> seasonIDList = ActiveShopSeasonModel.instance.keys;

        foreach (int id in seasonIDList)
        {
            if (id < M_CurrentSeasonID)
            {
                ShopSeasonInfo data = ShopSeasonInfo.Init(id);
                if (data != null)
                {
                    seasonData.AddInformation(id, data);
                }
            }
        }
    }

    public int M_ActiveCoin
    {
        get
        {
            return m_ActiveCoin;
        }
    }

    public int M_CurrentSeasonID
    {
        get
        {
            return m_CurrentSeasonID;
        }
    }

    public int M_MyRank
    {
        get
        {
            return m_MyRank;
        }
    }
    public int M_MyRankActiveCoin
    {
        get
        {
            return m_MyRankActiveCoin;
        }
    }
    #region Operate

    /// <summary>
    /// Callers set the season before using GetCurrentSeasonShopInfo,
    /// GetCurrentSeasonMaxActiveCoinCost or GetMaxRank. This call resets both caches, so they are
    /// recomputed for the new season.
    /// </summary>
    public void SetActiveSeasonID(int seasonID)
    {
        m_CurrentSeasonID = seasonID;
        m_MaxCurrentSeasonCoinCost = -1;
        m_MaxRank = -1;
        InitData();
    }

    public void SetActiveCoin(int activeCoin)
    {
        m_ActiveCoin = activeCoin;
        GameEventControl.instance.TriggerEvent(GameEvent.ACTIVETASK_ACTIVECOIN_CHANGE, activeCoin);
    }

    public IDataCollection GetRankListDataCollection()
    {
        return rankListData;
    }
    /// <summary>
    /// The row is stored under its rank as the key.
    /// </summary>
    public void AddRankInfo(int rank, string name, int activeCoin)
    {
        ActiveRankCellInfo info = new ActiveRankCellInfo(rank, name, activeCoin);
        rankListData.AddInformation(rank, info);
    }

    public void SetMyRank(int rank, int activeCoin)
    {
        m_MyRank = rank;
        m_MyRankActiveCoin = activeCoin;
    }

    public void ClearRankInfo()
    {
        rankListData.Clear();
    }

    /// <summary>
    /// Calls AcceptChanges on the rank list collection.
    /// </summary>
    public void FriendRankInfoChange()
    {
        rankListData.AcceptChanges();
    }
    #endregion
    #region get table Info
    /// <summary>
    /// Returns the season table's own key list, not a copy made here.
    /// </summary>
    public List<int> GetAllSeasonID()
    {
        return ActiveShopSeasonModel.instance.keys;
    }

    public ShopSeasonInfo GetCurrentSeasonShopInfo()
    {
        return GetSeasonShopInfo(m_CurrentSeasonID);
    }

    /// <summary>
    /// Checks the past-season cache first. On a miss, including the current season, it builds a new
    /// ShopSeasonInfo on every call, which is null when the season table lacks the ID.
    /// </summary>
    public ShopSeasonInfo GetSeasonShopInfo(int seasonID)
    {
        if (GetShopSeasonDataCollection().ContainsKey(seasonID))
        {
            return seasonData[seasonID];
        }
        return ShopSeasonInfo.Init(seasonID);
    }

    /// <summary>
    /// Highest m_OriginalPrice among the current season's products. For prices 50, 120 and 80 it
    /// returns 120. When the season has no products the value stays -1, so the scan runs again on
    /// every call.
    /// </summary>
    public int GetCurrentSeasonMaxActiveCoinCost()
    {
        if (m_MaxCurrentSeasonCoinCost == -1)
        {
            ShopSeasonInfo info = GetCurrentSeasonShopInfo();
            for(int i=0;i<info.M_ShopProductInfo.Count;i++)
            {
                ActiveShopProductInfo pInfo = info.M_ShopProductInfo[i];
                if (m_MaxCurrentSeasonCoinCost < pInfo.m_OriginalPrice)
                {
                    m_MaxCurrentSeasonCoinCost = pInfo.m_OriginalPrice;
                }
            }
        }
        return m_MaxCurrentSeasonCoinCost;
    }
    /// <summary>
    /// Highest m_Rank among the current season's products, found and cached the same way as the
    /// highest coin cost, with -1 meaning not yet computed.
    /// </summary>
    public int GetMaxRank()
    {
        if (m_MaxRank == -1)
        {
            ShopSeasonInfo info = GetCurrentSeasonShopInfo();
            for (int i = 0; i < info.M_ShopProductInfo.Count; i++)
            {
                ActiveShopProductInfo pInfo = info.M_ShopProductInfo[i];
                if (m_MaxRank < pInfo.m_Rank)
                {
                    m_MaxRank = pInfo.m_Rank;
                }
            }
        }
        return m_MaxRank;
    }

    /// <summary>
    /// Rebuilds the current season's ShopSeasonInfo on each read, because the current season is
    /// never stored in seasonData.
    /// </summary>
    public string M_SeasonTitleSprite
    {
        get
        {
            return GetCurrentSeasonShopInfo().M_SeasonTitleSprite;
        }
    }
    
    #endregion

    public void Reset()
    {

    }
}
