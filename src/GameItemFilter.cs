/*
 * Filters a list of item codes by options packed as bits into one long. Callers set the source
 * list, turn options on or off with SetCondition and its wrappers, then call GetResult. GetResult
 * copies the source and runs each filter method whose dictionary key shares a bit with the flags.
 * Each filter removes entries in place from that copy and reads the full flags to see which
 * sub-options are selected. Keyword and ladder season values travel in m_DicFilterMsg rather than
 * in the flags.
 */
#define LOGIC_DEBUG
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameItemFilter
{
    /// <summary>
    /// Bitwise OR of the selected FilterType values; 0 means no option is selected.
    /// </summary>
    private long m_ConditionFlag;
    /// <summary>
    /// Maps a group's FilterType value to the method that applies that group.
    /// </summary>
    private Dictionary<long,Action<List<int>,long>> m_DisConditionFilter;

    /// <summary>
    /// Holds filter inputs that aren't flags, under the keys keyword and ladderseason.
    /// </summary>
    private Dictionary<string,object> m_DicFilterMsg = new Dictionary<string, object>();

    //数据源
    private List<int> m_FilterData = new List<int>();

    public GameItemFilter()
    {
        // Dictionary.Add throws on a duplicate key, so each registered FilterType value must be
        // distinct.
        m_DisConditionFilter = new Dictionary<long, Action<List<int>,long>>();
        m_DisConditionFilter.Add((long)FilterType.TYPE,FilterItemType);
        m_DisConditionFilter.Add((long)FilterType.TIME,FilterTimeLimit);
        m_DisConditionFilter.Add((long)FilterType.BUY_TYPE,FilterPurchaseState);
        m_DisConditionFilter.Add((long)FilterType.HOT_TYPE,FilterRecommondType);
        m_DisConditionFilter.Add((long)FilterType.SORT_QUALITY_COMMON,FilterQuality);
        m_DisConditionFilter.Add((long)FilterType.SORT_QUALITY_BAG,FilterBagQuality);
        m_DisConditionFilter.Add((long)FilterType.SORT_MEMBERLEVEL,FilterMemberLevel);
        m_DisConditionFilter.Add((long)FilterType.SORT_PRODUCT,FilterProductType);
        m_DisConditionFilter.Add((long)FilterType.SORT_GENDER,FilterGender);
        m_DisConditionFilter.Add((long)FilterType.KEYWORD,FilterKeyWord);
        m_DisConditionFilter.Add((long)FilterType.LADDERSEASON,FilterLadderSeason);
        m_DisConditionFilter.Add((long)FilterType.LADDERUNLOCK,FilterLadderLock);
    }

    /// <summary>
    /// 是否有筛选条件
    /// </summary>
    public bool M_HasFilterData {get{return !(m_ConditionFlag == 0);}}

    public long M_FilterValue {get{return m_ConditionFlag;}}

    public bool IsInitFilterData (long filter)
    {
        // Exact comparison, so this is true only when the very same combination of bits is set,
        // not a subset of it.
        return filter == m_ConditionFlag;
    }

    /// <summary>
    /// 设置数据源
    /// </summary>
    /// <param name="dataSource">Data source.</param>
    public bool SetDataSource (List<int> dataSource)
    {
        // A null source is rejected and the previous source stays in use. Otherwise a copy is
        // kept, so later changes to the caller's list don't affect filtering.
        if (dataSource == null)
        {
            return false;
        }

        m_FilterData = new List<int>(dataSource);
        return true;
    }

    public void ResetCondition ()
    {
        // Also drops the stored keyword and season.
        m_ConditionFlag = 0;
        m_DicFilterMsg.Clear();
    }

    /// <summary>
    /// 根据类型设置筛选字段
    /// </summary>
    public void SetConditionByAvatarSmallType(PlayerPart playerPart, bool state)
    {
        // Maps each avatar part to its option bit. A part without a case leaves the flags
        // unchanged.
        switch(playerPart)
        {
            case PlayerPart.Hair: SetCondition(FilterType.HAIR,state); break;
            case PlayerPart.Face: SetCondition(FilterType.FACE,state); break;
            case PlayerPart.Coat: SetCondition(FilterType.COAT,state); break;
            case PlayerPart.Pants: SetCondition(FilterType.PANTS,state); break;
            case PlayerPart.Shoes: SetCondition(FilterType.SHOES,state); break;
            case PlayerPart.Wing: SetCondition(FilterType.WING,state); break;
            case PlayerPart.Tail: SetCondition(FilterType.TAIL,state); break;
            case PlayerPart.Pack: SetCondition(FilterType.FACE,state); break;
            case PlayerPart.Pate: SetCondition(FilterType.PATE,state); break;
            case PlayerPart.Shoulder: SetCondition(FilterType.SHOULDER,state); break;
            case PlayerPart.Leg: SetCondition(FilterType.LEG,state); break;
            case PlayerPart.Glasses: SetCondition(FilterType.GLASSES,state); break;
            case PlayerPart.Horse: SetCondition(FilterType.HORSE,state); break;
            case PlayerPart.Mouth: SetCondition(FilterType.MOUTH,state); break;
            case PlayerPart.Mark: SetCondition(FilterType.MARK,state); break;
            case PlayerPart.HandBand: SetCondition(FilterType.HANDBAND,state); break;
            case PlayerPart.FootHalo: SetCondition(FilterType.FOOTHALO,state); break;
            case PlayerPart.Necklace: SetCondition(FilterType.NECKLACE,state); break;
            case PlayerPart.Item: SetCondition(FilterType.ITEM,state); break;
            case PlayerPart.Rider: SetCondition(FilterType.RIDER,state); break;
            case PlayerPart.Back: SetCondition(FilterType.BACK,state); break;
            case PlayerPart.Girdle: SetCondition(FilterType.GIRDLE,state); break;
        }
    }

    public void SetCondition(FilterType filterType, bool state)
    {
        // Setting ORs the bit in, and clearing ANDs with its complement, so repeating a call has
        // no further effect. Example: flags 0b0110 with a type of 0b0010 stay 0b0110 when set and
        // become 0b0100 when cleared.
        m_ConditionFlag = state ? (m_ConditionFlag | (long)filterType) : (m_ConditionFlag & ~((long)filterType));
    }

    public void SetKeyword(string keyword)
    {
        // The keyword is stored even when empty, but an empty or null keyword clears the KEYWORD
        // bit, so FilterKeyWord does not run.
        m_DicFilterMsg["keyword"] = keyword;
        SetCondition(FilterType.KEYWORD, !string.IsNullOrEmpty(keyword));
    }

    public void SetLadderSeason(int season)
    {
        m_DicFilterMsg["ladderseason"] = season;
        // Season 0 clears the LADDERSEASON bit, so no season filter runs.
        SetCondition(FilterType.LADDERSEASON, season != 0);
    }

    public List<int> GetResult()
    {
        List<int> result = new List<int>(m_FilterData);

        // An empty source returns the empty copy without running any filter.
        if (result.Count == 0)
        {
            return result;
        }

        foreach(long k in m_DisConditionFilter.Keys)
        {
            // A filter runs when any bit of its key is set. Each filter narrows the same list in
            // place, so the result keeps only codes that pass every active filter.
            if ((m_ConditionFlag & k) != 0)
            {
                m_DisConditionFilter[k](result,m_ConditionFlag);
            }
        }

        return result;
    }

    //筛选条件

    private void FilterItemType (List<int> data, long conditionFlag)
    {
        ItemInformationManager.ItemInformation info;

        int i = 0;

        // Loop pattern used by every filter: after RemoveAt the next code moves into slot i, so i
        // advances only when the current code is kept.
        while(i < data.Count)
        {
            int itemcode = data[i];

            info = Singleton<ItemInformationManager>.instance[itemcode];

            // Items of big type GOLD, DIAMOND, JEWEL or ENERGY stay only when their ITEM_ bit is
            // selected. Here and below, the test (flags & bit) == NO_TYPE marks an option as
            // unselected.
            if (info.bigType == (int)BigType.GOLD)
            {
                if ((conditionFlag & (long)FilterType.ITEM_GOLD) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
            }
            else if (info.bigType == (int)BigType.DIAMOND)
            {
                if ((conditionFlag & (long)FilterType.ITEM_DIAMOND) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
            }
            else if (info.bigType == (int)BigType.JEWEL)
            {
                if ((conditionFlag & (long)FilterType.ITEM_JEWEL) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
            }
            else if (info.bigType == (int)BigType.ENERGY)
            {
                if ((conditionFlag & (long)FilterType.ITEM_ENERGY) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
            }
            else
            {
                // Other items are checked by small type against the matching part bit. A small
                // type that matches no check is kept.
                if (info.M_SmallType == (int)SmallType.FORELOCK && (conditionFlag & (long)FilterType.HAIR) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
                if (info.M_SmallType == (int)SmallType.EYES && (conditionFlag & (long)FilterType.FACE) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
                if (info.M_SmallType == (int)SmallType.COAT && (conditionFlag & (long)FilterType.COAT) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
                if (info.M_SmallType == (int)SmallType.TROUSERS && (conditionFlag & (long)FilterType.PANTS) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
                if (info.M_SmallType == (int)SmallType.SHOES && (conditionFlag & (long)FilterType.SHOES) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
                if (info.M_SmallType == (int)SmallType.WING && (conditionFlag & (long)FilterType.WING) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
                if (info.M_SmallType == (int)SmallType.RIDER && (conditionFlag & (long)FilterType.RIDER) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
                if (info.M_SmallType == (int)SmallType.BACK && (conditionFlag & (long)FilterType.BACK) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
                if (info.M_SmallType == (int)SmallType.TAIL && (conditionFlag & (long)FilterType.TAIL) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
                // Small types from GIRDLE to PET all depend on the GIRDLE bit, except WING and
                // RIDER, which have their own bits.
                if(info.M_SmallType >= (int)SmallType.GIRDLE && info.M_SmallType <= (int)SmallType.PET 
                    && info.M_SmallType != (int)SmallType.WING && info.M_SmallType != (int)SmallType.RIDER 
                    && (conditionFlag & (long)FilterType.GIRDLE) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
            }

            i ++;
        }
    }

    private void FilterTimeLimit (List<int> data, long conditionFlag)
    {
        BagInformation bagInfo;

        int i = 0;

        while(i < data.Count)
        {
            // Permanent items need TIME_FOREVER and time-limited ones need TIME_LIMIT, so with
            // both bits set every code stays. Every code is expected to have a bag entry, because
            // M_IsForever is read directly.
            bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(data[i]);

            //限时
            if (bagInfo.M_IsForever && (conditionFlag & (long)FilterType.TIME_FOREVER) == (long)FilterType.NO_TYPE)
            {
                data.RemoveAt(i);
            }
            else if (!bagInfo.M_IsForever && (conditionFlag & (long)FilterType.TIME_LIMIT) == (long)FilterType.NO_TYPE)
            {
                data.RemoveAt(i);
            }
            else
            {
                i ++;
            }
        }
    }

    private void FilterPurchaseState (List<int> data, long conditionFlag)
    {
        BagInformation bagInfo;

        int i = 0;

        while(i < data.Count)
        {
            // A code with no bag entry counts as not purchased. Owned permanent items need
            // PURCHASE_OVER, while missing or time-limited items need PURCHASE_NO. Example: an
            // owned time-limited item with only PURCHASE_OVER selected is removed by the second
            // test.
            bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(data[i]);

            //已购买
            if (bagInfo != null)
            {
                if (bagInfo.M_IsForever && (conditionFlag & (long)FilterType.PURCHASE_OVER) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
            }

            if (bagInfo == null || !bagInfo.M_IsForever)
            {
                if ((conditionFlag & (long)FilterType.PURCHASE_NO) == (long)FilterType.NO_TYPE)
                {
                    data.RemoveAt(i);
                    continue;
                }
            }

            i ++;
        }
    }

    private void FilterRecommondType (List<int> data, long conditionFlag)
    {
        ShopInformationManager.ShopInformation info;
        ItemInformationManager.ItemInformation itemInfo;

        int i = 0;

        while(i < data.Count)
        {
            itemInfo = Singleton<ItemInformationManager>.instance[data[i]];
            // Shop data comes from the item's default product id. newFlag 1 needs HOT_NEW and 2
            // needs HOT. newFlag 0 is removed whenever this filter runs, and any other value is
            // kept.
            info = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(data[i])];

            //new
            if (info.newFlag == 1 && (conditionFlag & (long)FilterType.HOT_NEW) == (long)FilterType.NO_TYPE)
            {
                data.RemoveAt(i);
            }
            //hot
            else if (info.newFlag == 2 && (conditionFlag & (long)FilterType.HOT) == (long)FilterType.NO_TYPE)
            {
                data.RemoveAt(i);
            }
            //normal
            else if (info.newFlag == 0)
            {
                data.RemoveAt(i);
            }
            else
            {
                i ++;
            }
        }
    }

    private void FilterQuality (List<int> data, long conditionFlag)
    {
        ItemInformationManager.ItemInformation info;

        int i = 0;

        while(i < data.Count)
        {
            info = Singleton<ItemInformationManager>.instance[data[i]];

            // && binds tighter than ||, so each line pairs one quality with its bit. Qualities 1
            // to 6 need their own bits, and any other quality is kept. Example: with only the BLUE
            // bit set, a quality 3 item is removed and a quality 2 item stays.
            if (info.quality == 1 && (conditionFlag & (long)FilterType.SORT_QUALITY_WHITE) == (long)FilterType.NO_TYPE
                || info.quality == 2 && (conditionFlag & (long)FilterType.SORT_QUALITY_BLUE) == (long)FilterType.NO_TYPE
                || info.quality == 3 && (conditionFlag & (long)FilterType.SORT_QUALITY_PURPLE) == (long)FilterType.NO_TYPE
                || info.quality == 4 && (conditionFlag & (long)FilterType.SORT_QUALITY_ORANGE) == (long)FilterType.NO_TYPE
                || info.quality == 5 && (conditionFlag & (long)FilterType.SORT_QUALITY_GOLD) == (long)FilterType.NO_TYPE
                || info.quality == 6 && (conditionFlag & (long)FilterType.SORT_QUALITY_RED) == (long)FilterType.NO_TYPE)
            {
                data.RemoveAt(i);
            }
            else
            {
                i ++;
            }
        }
    }

    private void FilterBagQuality (List<int> data, long conditionFlag)
    {
        BagInformation info;

        int i = 0;

        while(i < data.Count)
        {
            info = DataShortcut.M_BagData.GetBagInfoByItemcode(data[i]);

            // Same rule as FilterQuality, but it reads the bag entry's quality and the BAG_ bits,
            // so every code needs a bag entry.
            if (info.GetQuality() == 1 && (conditionFlag & (long)FilterType.SORT_QUALITY_BAG_WHITE) == (long)FilterType.NO_TYPE
                || info.GetQuality() == 2 && (conditionFlag & (long)FilterType.SORT_QUALITY_BAG_BLUE) == (long)FilterType.NO_TYPE
                || info.GetQuality() == 3 && (conditionFlag & (long)FilterType.SORT_QUALITY_BAG_PURPLE) == (long)FilterType.NO_TYPE
                || info.GetQuality() == 4 && (conditionFlag & (long)FilterType.SORT_QUALITY_BAG_ORANGE) == (long)FilterType.NO_TYPE
                || info.GetQuality() == 5 && (conditionFlag & (long)FilterType.SORT_QUALITY_BAG_GOLD) == (long)FilterType.NO_TYPE
                || info.GetQuality() == 6 && (conditionFlag & (long)FilterType.SORT_QUALITY_BAG_RED) == (long)FilterType.NO_TYPE)
            {
                data.RemoveAt(i);
            }
            else
            {
                i ++;
            }
        }
    }

    private void FilterMemberLevel (List<int> data, long conditionFlag)
    {
        ItemInformationManager.ItemInformation info;

        int i = 0;

        while(i < data.Count)
        {
            info = Singleton<ItemInformationManager>.instance[data[i]];

            // Permission 0 is removed whenever this filter runs. Permissions 1, 2 and 3 need the
            // SENIOR, LEGEND and ULTIMATE bits, and other values are kept.
            if (info.permissions == 0 || info.permissions == 1 && (conditionFlag & (long)FilterType.SORT_MEMBERLEVEL_SENIOR) == (long)FilterType.NO_TYPE
                || info.permissions == 2 && (conditionFlag & (long)FilterType.SORT_MEMBERLEVEL_LEGEND) == (long)FilterType.NO_TYPE
                || info.permissions == 3 && (conditionFlag & (long)FilterType.SORT_MEMBERLEVEL_ULTIMATE) == (long)FilterType.NO_TYPE)
            {
                data.RemoveAt(i);
            }
            else
            {
                i ++;
            }
        }
    }

    private void FilterProductType (List<int> data, long conditionFlag)
    {
        ItemInformationManager.ItemInformation info;
        ShopInformationManager.ShopInformation shopInfo;

        int i = 0;

        while(i < data.Count)
        {
            info = Singleton<ItemInformationManager>.instance[data[i]];
            shopInfo = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(data[i])];

            // Unlike the other filters, a code is kept if it matches any selected product kind.
            // Sale means a shop discount other than 100, crit means criticalFlag 2, and normal
            // means any other criticalFlag. Example: with only SALE set, a discount-80 item stays
            // and a discount-100 item is removed; an item can pass as both sale and normal.
            if (shopInfo.discount != 100 && (conditionFlag & (long)FilterType.SORT_PRODUCT_SALE) != (long)FilterType.NO_TYPE
                || shopInfo.criticalFlag == 2 && (conditionFlag & (long)FilterType.SORT_PRODUCT_CRIT) != (long)FilterType.NO_TYPE
                || shopInfo.criticalFlag != 2 && (conditionFlag & (long)FilterType.SORT_PRODUCT_NORMAL) != (long)FilterType.NO_TYPE)
            {
                i ++;
            }
            else
            {
                data.RemoveAt(i);
            }
        }
    }

    private void FilterGender (List<int> data, long conditionFlag)
    {
        ItemInformationManager.ItemInformation info;

        int i = 0;

        while(i < data.Count)
        {
            info = Singleton<ItemInformationManager>.instance[data[i]];

            // Gender 1 needs SORT_GENDER_BOY and gender 2 needs SORT_GENDER_GIRL; any other gender
            // value is kept.
            if (info.gender == 1 && ((long)FilterType.SORT_GENDER_BOY & conditionFlag) == (long)FilterType.NO_TYPE 
                || info.gender == 2 && ((long)FilterType.SORT_GENDER_GIRL & conditionFlag) == (long)FilterType.NO_TYPE)
            {
                data.RemoveAt(i);
            }
            else
            {
                i ++;
            }
        }
    }

    private void FilterKeyWord (List<int> data, long conditionFlag)
    {
        ItemInformationManager.ItemInformation info;

        // Falls back to an empty keyword, which every name contains, so nothing is removed.
        string keyword = m_DicFilterMsg.ContainsKey("keyword") ? m_DicFilterMsg["keyword"].ToString() : string.Empty;

        int i = 0;

        while(i < data.Count)
        {
            info = Singleton<ItemInformationManager>.instance[data[i]];

            // string.Contains is ordinal, so the match is case-sensitive, and the keyword can
            // appear anywhere in the name.
            if (!info.itemName.Contains(keyword))
            {
                data.RemoveAt(i);
            }
            else
            {
                i ++;
            }
        }
    }

    private void FilterLadderSeason (List<int> data, long condition)
    {
        ItemInformationManager.ItemInformation itemInfo;
        // Falls back to season 0. The stored value is unboxed as int, which matches what
        // SetLadderSeason stores.
        int season = m_DicFilterMsg.ContainsKey("ladderseason") ? (int)m_DicFilterMsg["ladderseason"] : 0;

        int i = 0;

        while(i < data.Count)
        {
            itemInfo = Singleton<ItemInformationManager>.instance[data[i]];
            LadderUnlockInfo unlockInfo = Singleton<LadderUnlockModel>.instance[DataShortcut.M_ShopData.GetDefaultProductId(data[i])];
            // Only products whose unlock info has exactly this season stay.
            if (unlockInfo.m_Season != season)
            {
                data.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }

    private void FilterLadderLock (List<int> data, long condition)
    {
        int productId;
        ShopData shopData = DataShortcut.M_ShopData;

        int i = 0;

        while(i < data.Count)
        {
            // Unlocked products need LADDERUNLOCK_UNLOCK and locked ones need LADDERUNLOCK_LOCK.
            // With both bits set every code stays, and with neither every code is removed.
            productId = shopData.GetDefaultProductId(data[i]);

            //已解锁
            if ((condition & (long)FilterType.LADDERUNLOCK_UNLOCK) == (long)FilterType.NO_TYPE && shopData.IsLadderProductUnlock(productId)
                //未解锁
                || ((condition & (long)FilterType.LADDERUNLOCK_LOCK) == (long)FilterType.NO_TYPE && !shopData.IsLadderProductUnlock(productId)))
            {
                data.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }
}
