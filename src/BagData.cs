/*
 * Keeps the player's bag in memory as one BagInformation per item code, plus several indexes built
 * from those records. AddItem fills them all. It stores the record, files the code under its big
 * type and smallType % 100 unless it has a reserve time, tracks timed items the shop reports as
 * not for sale, and groups evolvable items under their chain's base code. The UI sets the
 * decoration part or prop small type first, then calls GetCurFilterListByDisplayType, which
 * rebuilds m_CurFilterList from the type index and sorts it. Reward totals live in their own map
 * and are read back through ForeachRewardData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BagData : BaseData
{
    /// <summary>
    /// Holds the result of the last RefreshFilterListByType call. GetCurFilterListByDisplayType
    /// hands out this list itself, so edits by a caller persist until the next refresh.
    /// </summary>
    private List<int> m_CurFilterList;

    /// <summary>
    /// Holds the item code marked as selected; ResetCurSelectItem sets it back to 0.
    /// </summary>
    private int m_CurSelectItem;

    /// <summary>
    /// Chooses which decoration small types the Decoration filter collects, and turns on the
    /// sign-type tie-break for Rider and Wing.
    /// </summary>
    private PlayerPart m_DecorationPlayerPart;

    /// <summary>
    /// Chooses which prop small types the Prop filter collects.
    /// </summary>
    private PropSmallType m_PropSmallType;

    private bool m_wardrobeUseLimit;

    private static Comparison<int> adj;

    /// <summary>
    /// Maps each item code to its bag record; the other collections refer to items by these keys.
    /// </summary>
    private Dictionary<int, BagInformation> m_BagInformations = new Dictionary<int, BagInformation>();

    /// <summary>
    /// Maps big type, then smallType % 100, to item codes in insertion order. Items added with a
    /// nonzero reserve time are left out of this index.
    /// </summary>
    private Dictionary<AvatarType, Dictionary<int, List<int>>> m_TypeInformations = new Dictionary<AvatarType, Dictionary<int, List<int>>>();

    private Dictionary<int, RewardInfo> m_RewardList = new Dictionary<int, RewardInfo>();

    /// <summary>
    /// Holds codes of items with a remind or reserve time that the shop reports as not for sale;
    /// SortRenewalItems orders them.
    /// </summary>
    private List<int> m_RenewalItems = new List<int>();

    /// <summary>
    /// Maps the base item code of an evolve chain to the owned codes of that chain, in the order
    /// they were added.
    /// </summary>
    private Dictionary<int, List<int>> m_EvolveItems = new Dictionary<int, List<int>>();

    /// <summary>
    /// Quantity given for each resolve result in GetResolveInfoByItemCode.
    /// </summary>
    public readonly int COMPOSE_NUM = 1;
    public bool M_WardrobeUseLimit
    {
        get
        {
            return this.m_wardrobeUseLimit;
        }
        set
        {
            this.m_wardrobeUseLimit = value;
        }
    }

    /// <summary>
    /// Clears the bag records, type index and rewards; the renewal list, evolve groups and filter
    /// state are left as they are.
    /// </summary>
    public void Reset()
    {
        this.m_BagInformations.Clear();
        this.m_TypeInformations.Clear();
        this.m_RewardList.Clear();
    }


    /// <summary>
    /// A code with no bag record yields 0, the same as an item whose times are 0.
    /// </summary>
    public int GetItemTimes(int itemcode)
    {
        BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(itemcode);
        if (bagInfoByItemcode != null)
        {
            return bagInfoByItemcode.GetTimes();
        }
        return 0;
    }
    /// <summary>
    /// Returns 0 for a code with no bag record.
    /// </summary>
    public int GetEffectCode(int itemcode)
    {
        BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(itemcode);
        if (bagInfoByItemcode != null)
        {
            return bagInfoByItemcode.GetEffectCode();
        }
        return 0;
    }
    /// <summary>
    /// Single lookup used by most methods here; it returns null instead of throwing for an unknown
    /// code.
    /// </summary>
    public BagInformation GetBagInfoByItemcode(int itemcode)
    {
        if (this.m_BagInformations.ContainsKey(itemcode))
        {
            return this.m_BagInformations[itemcode];
        }
        return null;
    }
    /// <summary>
    /// Removes from m_BagInformations each code indexed under bigType, then drops that big type's
    /// whole index. Items that were never indexed, such as those with a reserve time, keep their
    /// bag records.
    /// </summary>
    private void ClearItemsByBigType(AvatarType bigType)
    {
        if (this.m_TypeInformations.ContainsKey(bigType))
        {
            Dictionary<int, List<int>> itemcodesBySmallType = this.m_TypeInformations[bigType];
            foreach (KeyValuePair<int, List<int>> current in itemcodesBySmallType)
            {
                List<int> itemcodes = current.Value;
                for (int i = 0; i < itemcodes.Count; i++)
                {
                    this.m_BagInformations.Remove(itemcodes[i]);
                }
            }
            this.m_TypeInformations.Remove(bigType);
        }
    }
    /// <summary>
    /// Each step skips the code quietly if it is absent from the bag, the renewal list or the type
    /// index.
    /// </summary>
    public void RemoveItem(int itemcode)
    {
        if (this.m_BagInformations.ContainsKey(itemcode))
        {
            this.m_BagInformations.Remove(itemcode);
        }
        this.m_RenewalItems.Remove(itemcode);
        // The item must be known to ItemInformationManager. Like AddItem, the index key is
        // smallType % 100; items that were never indexed are skipped.
        ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemcode];
        AvatarType bigKey = (AvatarType)itemInformation.bigType;
        int smallKey = itemInformation.smallType % 100;
        if (this.m_TypeInformations.ContainsKey(bigKey) && this.m_TypeInformations[bigKey].ContainsKey(smallKey))
        {
            this.m_TypeInformations[bigKey][smallKey].Remove(itemcode);
        }
    }
    /// <summary>
    /// smallType here is the already reduced key, i.e. smallType % 100. The result is a copy, so
    /// callers such as RefreshFilterListByType can append to it or sort it without touching the
    /// index.
    /// </summary>
    public List<int> GetItemcodesByType(int bigType, int smallType)
    {
        AvatarType key = (AvatarType)bigType;
        if (this.m_TypeInformations.ContainsKey(key) && this.m_TypeInformations[key].ContainsKey(smallType))
        {
            return new List<int>(this.m_TypeInformations[key][smallType]);
        }
        return new List<int>();
    }
    /// <summary>
    /// Concatenates copies of every small-type list under aType, in dictionary enumeration order;
    /// the result is empty if the big type has no index.
    /// </summary>
    public List<int> GetItemcodesByBigType(AvatarType aType)
    {
        List<int> list = new List<int>();
        if (this.m_TypeInformations.ContainsKey(aType))
        {
            foreach (KeyValuePair<int, List<int>> current in ( this.m_TypeInformations[aType]))
            {
                list.AddRange(new List<int>(current.Value));
            }
        }
        return list;
    }
    /// <summary>
    /// Returns one code per owned evolve chain whose base item sits on playerPart: the highest
    /// owned stage, found by folding GetCompareMaxEvolveItem over the chain starting from 0. If
    /// several chains reduce to the same code, it is added once.
    /// </summary>
    private List<int> GetMaxLvEvolveItems(PlayerPart playerPart)
    {
        List<int> list = new List<int>();
        AvatarEvolveData mAvatarEvolveData = DataShortcut.M_AvatarEvolveData;
        foreach (KeyValuePair<int, List<int>> current in this.m_EvolveItems)
        {
            ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[current.Key];
            // The part test uses the base item's smallType % 100, the same reduction as the type
            // index.
            if (itemInformation.smallType % 100 == (int)playerPart)
            {
                int maxEvolveItemCode = 0;
                for (int i = 0; i < current.Value.Count; i++)
                {
                    int evolveItemCode = current.Value[i];
                    maxEvolveItemCode = mAvatarEvolveData.GetCompareMaxEvolveItem(evolveItemCode, maxEvolveItemCode);
                }
                if (!list.Contains(maxEvolveItemCode))
                {
                    list.Add(maxEvolveItemCode);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// Thins items so each evolve chain shows one stage, walking the chain in stored order. An
    /// equipped stage is kept and displaces any stage kept before it, which is removed from items.
    /// An unequipped stage is removed if a stage is already kept or if its next stage is in the
    /// bag; otherwise it becomes the kept one. Example: chain [A, B, C], only B equipped, and the
    /// evolve data gives B as A's next stage: A is removed, B is kept, C is removed. The list
    /// passed in is modified and returned.
    /// </summary>
    private List<int> GetClassifyEvolveItems(List<int> items)
    {
        AvatarEvolveData mAvatarEvolveData = DataShortcut.M_AvatarEvolveData;
        foreach (KeyValuePair<int, List<int>> current in this.m_EvolveItems)
        {
            int keptItemCode = 0;
            for (int i = 0; i < current.Value.Count; i++)
            {
                int evolveItemCode = current.Value[i];
                if (this.IsAvatarEquip(evolveItemCode))
                {
                    // An earlier unequipped stage kept as a fallback gives way to the equipped
                    // one.
                    if (keptItemCode != 0)
                    {
                        items.Remove(keptItemCode);
                    }
                    keptItemCode = evolveItemCode;
                }
                else
                {
                    // The next stage is looked up in the bag, so a stage followed by an owned
                    // stage is hidden.
                    int nextEvolveItemCode = mAvatarEvolveData.GetNextEvolveItemCode(evolveItemCode);
                    BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(nextEvolveItemCode);
                    if (keptItemCode != 0)
                    {
                        items.Remove(evolveItemCode);
                    }
                    else
                    {
                        if (bagInfoByItemcode != null)
                        {
                            items.Remove(evolveItemCode);
                        }
                        else
                        {
                            keptItemCode = evolveItemCode;
                        }
                    }
                }
            }
        }
        return items;
    }
    /// <summary>
    /// Calls items once per evolve chain with its base code and the stored list itself.
    /// </summary>
    public void ForeachEvlovetItem(Action<int, List<int>> items)
    {
        foreach (KeyValuePair<int, List<int>> kvp in this.m_EvolveItems)
        {
            items(kvp.Key, kvp.Value);
        }
    }
    /// <summary>
    /// Gathers the owned stages of curItemCode's chain and lets AvatarEvolveData pick the next one
    /// from them; a chain with no owned stages passes an empty list.
    /// </summary>
    public int GetNextEvolveItemCode(int curItemCode)
    {
        AvatarEvolveData mAvatarEvolveData = DataShortcut.M_AvatarEvolveData;
        int baseItemCode = mAvatarEvolveData.GetBaseItemCode(curItemCode);
        List<int> list = this.m_EvolveItems.ContainsKey(baseItemCode) ? this.m_EvolveItems[baseItemCode] : new List<int>();
        int curNextEvolveItemCode = mAvatarEvolveData.GetCurNextEvolveItemCode(curItemCode, list);
        return curNextEvolveItemCode;
    }
    /// <summary>
    /// True only when curItemCode's chain has at least two owned stages, so there is another stage
    /// to switch to.
    /// </summary>
    public bool CanChangeToNextEvolveItem(int curItemCode)
    {
        AvatarEvolveData mAvatarEvolveData = DataShortcut.M_AvatarEvolveData;
        int baseItemCode = mAvatarEvolveData.GetBaseItemCode(curItemCode);
        return this.m_EvolveItems.ContainsKey(baseItemCode) ? (this.m_EvolveItems[baseItemCode].Count > 1) : false;
    }
    /// <summary>
    /// Mirrors GetNextEvolveItemCode, using GetCurPreEvolveItemCode.
    /// </summary>
    public int GetPreEvolveItemCode(int curItemCode)
    {
        AvatarEvolveData mAvatarEvolveData = DataShortcut.M_AvatarEvolveData;
        int baseItemCode = mAvatarEvolveData.GetBaseItemCode(curItemCode);
        List<int> list = this.m_EvolveItems.ContainsKey(baseItemCode) ? this.m_EvolveItems[baseItemCode] : new List<int>();
        int curPreEvolveItemCode = mAvatarEvolveData.GetCurPreEvolveItemCode(curItemCode, list);
        return curPreEvolveItemCode;
    }
    public int GetEvolveItemCurLv(int itemCode)
    {
        AvatarEvolveData mAvatarEvolveData = DataShortcut.M_AvatarEvolveData;
        return mAvatarEvolveData.GetEvolveIndex(itemCode);
    }
    /// <summary>
    /// Returns the stored list itself, not a copy, so edits by the caller change m_EvolveItems.
    /// </summary>
    public List<int> GetEvolveItems(int baseItemCode)
    {
        if (this.m_EvolveItems.ContainsKey(baseItemCode))
        {
            return this.m_EvolveItems[baseItemCode];
        }
        return new List<int>();
    }
    /// <summary>
    /// True when the evolve data knows itemCode and at least one stage of its chain is owned.
    /// </summary>
    public bool HasEvolveItems(int itemCode)
    {
        AvatarEvolveData mAvatarEvolveData = DataShortcut.M_AvatarEvolveData;
        if (mAvatarEvolveData.ContainsEvloveItem(itemCode))
        {
            int baseItemCode = mAvatarEvolveData.GetBaseItemCode(itemCode);
            return this.m_EvolveItems.ContainsKey(baseItemCode) && this.m_EvolveItems[baseItemCode].Count > 0;
        }
        return false;
    }
    /// <summary>
    /// Types without a case return an empty list.
    /// </summary>
    public List<int> GetEvolveItemsByDisplayType(DisplayType displayType)
    {
        List<int> result = new List<int>();
        switch (displayType)
        {
        case DisplayType.Decoration:
            // Decoration covers parts 5 through 29, cast from int, followed by Face.
            for (int i = 5; i < 30; i++)
            {
                result.AddRange(this.GetMaxLvEvolveItems((PlayerPart)i));
            }
            result.AddRange(this.GetMaxLvEvolveItems(PlayerPart.Face));
            break;
        case DisplayType.Hair:
            result = this.GetMaxLvEvolveItems(PlayerPart.Hair);
            break;
        case DisplayType.Coat:
            result = this.GetMaxLvEvolveItems(PlayerPart.Coat);
            break;
        case DisplayType.Pants:
            result = this.GetMaxLvEvolveItems(PlayerPart.Pants);
            break;
        case DisplayType.Shoes:
            result = this.GetMaxLvEvolveItems(PlayerPart.Shoes);
            break;
        default:
            break;
        }
        return result;
    }
    /// <summary>
    /// Picks codes of aType whose date text equals the localized string for LANGUUAGE_KEY_17.
    /// </summary>
    public List<int> GetDateItemcodes(AvatarType aType)
    {
        List<int> itemcodesByBigType = this.GetItemcodesByBigType(aType);
        List<int> list = new List<int>();
        string datedText = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_17];
        for (int i = 0; i < itemcodesByBigType.Count; i++)
        {
            // Indexing m_BagInformations directly relies on every indexed code having a bag
            // record. AddItem creates the record before indexing, and the remove and clear methods
            // drop both.
            if (this.m_BagInformations[itemcodesByBigType[i]].GetDate() == datedText)
            {
                list.Add(itemcodesByBigType[i]);
            }
        }
        return list;
    }
    /// <summary>
    /// Fills small type, name, minimum level and quality from ItemInformationManager and passes
    /// them to AddItem.
    /// </summary>
    public void AddItemToBag(int itemCode, int times, byte expired = 0, string date = "", byte equiped = 0, int remindTime = 0, int reserverTime = 0)
    {
        ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];
        AvatarType bigType = (AvatarType)itemInformation.bigType;
        byte smallType = itemInformation.smallType;
        string itemName = itemInformation.itemName;
        short minLevel = itemInformation.minLevel;
        int quality = itemInformation.quality;
        this.AddItem(itemCode, smallType, times, expired, date, itemName, minLevel, equiped, quality, 0, 0, 0, 0);
    }
    /// <summary>
    /// Works both as insert and as update.
    /// </summary>
    public void AddItem(int itemCode, byte smallType, int times, byte expired, string date, string itemName, short minLevel, byte equiped, int quality, int effectItemCode = 0, int remindTime = 0, int reserverTime = 0, int useTime = 0)
    {
        ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];
        byte bigType = itemInformation.bigType;
        BagInformation bagInformation = this.GetBagInfoByItemcode(itemCode);
        // An existing record object is reused and Init runs on it again, so references to it held
        // elsewhere keep pointing at the current data.
        if (bagInformation == null)
        {
            bagInformation = new BagInformation();
            this.m_BagInformations.Add(itemCode, bagInformation);
        }
        bagInformation.Init(itemCode, bigType, smallType, times, expired, date, itemInformation.itemName, minLevel, equiped, quality, effectItemCode, remindTime, reserverTime, useTime);
        AvatarType bigKey = (AvatarType)bigType;
        // Reducing by 100 gives small types that differ by a multiple of 100 one shared key; for
        // example, 105 and 5 both go under key 5. RemoveItem uses the same reduction to find the
        // entry.
        int smallKey = smallType % 100;
        // Items with a reserve time get a bag record but stay out of the type index, so no filter
        // list shows them.
        if (reserverTime == 0)
        {
            if (!this.m_TypeInformations.ContainsKey(bigKey))
            {
                this.m_TypeInformations.Add(bigKey, new Dictionary<int, List<int>>());
            }
            if (!this.m_TypeInformations[bigKey].ContainsKey(smallKey))
            {
                this.m_TypeInformations[bigKey].Add(smallKey, new List<int>());
            }
            // Repeated adds of one code do not duplicate it in the index.
            if (!this.m_TypeInformations[bigKey][smallKey].Contains(itemCode))
            {
                this.m_TypeInformations[bigKey][smallKey].Add(itemCode);
            }
        }
        // Renewal membership is rechecked on every add, so an item whose remind and reserve times
        // are both 0 leaves the list.
        if (remindTime > 0 || reserverTime > 0)
        {
            if (!this.m_RenewalItems.Contains(itemCode) && DataShortcut.M_ShopData.IsNotForSale(itemCode))
            {
                this.m_RenewalItems.Add(itemCode);
            }
        }
        else
        {
            if (this.m_RenewalItems.Contains(itemCode))
            {
                this.m_RenewalItems.Remove(itemCode);
            }
        }
        this.AddEvolveItem(itemCode);
    }
    /// <summary>
    /// Files evolveItemCode under its chain's base code. Codes the evolve data does not know are
    /// ignored, and a code already filed is not added again.
    /// </summary>
    private void AddEvolveItem(int evolveItemCode)
    {
        AvatarEvolveData mAvatarEvolveData = DataShortcut.M_AvatarEvolveData;
        if (mAvatarEvolveData.ContainsEvloveItem(evolveItemCode))
        {
            int baseItemCode = mAvatarEvolveData.GetBaseItemCode(evolveItemCode);
            if (!this.m_EvolveItems.ContainsKey(baseItemCode))
            {
                this.m_EvolveItems.Add(baseItemCode, new List<int>());
            }
            if (!this.m_EvolveItems[baseItemCode].Contains(evolveItemCode))
            {
                this.m_EvolveItems[baseItemCode].Add(evolveItemCode);
            }
        }
    }
    /// <summary>
    /// Orders codes by group, then by value: 200000–299999 first, then 900000–999999, then
    /// 100000–199999, then all others. Each group gets an offset before comparing. Example: 250000
    /// keeps its value and comes first, 950000 becomes 100950000, and 150000 becomes 200150000, so
    /// the order is 250000, 950000, 150000.
    /// </summary>
    private void SortProp(List<int> itemcodes)
    {
        itemcodes.Sort(delegate (int s1, int s2)
        {
            int sortKey1 = s1;
            if (s1 >= 200000 && s1 <= 299999)
            {
                sortKey1 = s1;
            }
            else
            {
                if (s1 >= 900000 && s1 <= 999999)
                {
                    sortKey1 = s1 + 100000000;
                }
                else
                {
                    if (s1 >= 100000 && s1 <= 199999)
                    {
                        sortKey1 = s1 + 200000000;
                    }
                    else
                    {
                        sortKey1 = s1 + 300000000;
                    }
                }
            }
            // Applies the same group mapping to the second code.
            int sortKey2 = s2;
            if (s2 >= 200000 && s2 <= 299999)
            {
                sortKey2 = s2;
            }
            else
            {
                if (s2 >= 900000 && s2 <= 999999)
                {
                    sortKey2 = s2 + 100000000;
                }
                else
                {
                    if (s2 >= 100000 && s2 <= 199999)
                    {
                        sortKey2 = s2 + 200000000;
                    }
                    else
                    {
                        sortKey2 = s2 + 300000000;
                    }
                }
            }
            return sortKey1.CompareTo(sortKey2);
        });
    }
    /// <summary>
    /// Builds a fresh list for displayType from the type index and stores it in m_CurFilterList.
    /// The Prop case depends on m_PropSmallType and the Decoration case on m_DecorationPlayerPart,
    /// so their setters must run first.
    /// </summary>
    private void RefreshFilterListByType(DisplayType displayType)
    {
        List<int> list = null;
        switch (displayType)
        {
        case DisplayType.Prop:
            // Stays empty, and unsorted, if no prop has been indexed.
            list = new List<int>();
            if (this.m_TypeInformations.ContainsKey(AvatarType.Prop))
            {
                // Each group of prop small types collects the same index keys, so choosing any
                // member of a group lists the whole group. ChangeProp and RideComposite collect
                // nothing, and values not listed collect every prop.
                switch (this.m_PropSmallType)
                {
                case PropSmallType.ExpDoubleCard:
                case PropSmallType.Flower:
                case PropSmallType.OneUnitVoucher:
                case PropSmallType.HunUnitVoucher:
                case PropSmallType.RenameCard:
                case PropSmallType.BannerCard:
                case PropSmallType.CoupleDoubleCard:
                case PropSmallType.GiftProp:
                case PropSmallType.VoteTickets:
                case PropSmallType.StarCompositeHammer:
                    list.AddRange(this.GetItemcodesByType(1, 0));
                    list.AddRange(this.GetItemcodesByType(1, 4));
                    list.AddRange(this.GetItemcodesByType(1, 7));
                    list.AddRange(this.GetItemcodesByType(1, 8));
                    list.AddRange(this.GetItemcodesByType(1, 9));
                    list.AddRange(this.GetItemcodesByType(1, 10));
                    list.AddRange(this.GetItemcodesByType(1, 11));
                    list.AddRange(this.GetItemcodesByType(1, 12));
                    list.AddRange(this.GetItemcodesByType(1, 13));
                    list.AddRange(this.GetItemcodesByType(1, 21));
                    break;
                case PropSmallType.Activity:
                    list.AddRange(this.GetItemcodesByType(1, 1));
                    break;
                case PropSmallType.UnUse:
                case PropSmallType.RideMat:
                    list.AddRange(this.GetItemcodesByType(1, 2));
                    list.AddRange(this.GetItemcodesByType(1, 19));
                    break;
                case PropSmallType.GiftPackage:
                    list.AddRange(this.GetItemcodesByType(1, 5));
                    break;
                case PropSmallType.ChangeProp:
                    break;
                case PropSmallType.RideComposite:
                    break;
                case PropSmallType.InterActiveActionCard:
                case PropSmallType.InterActiveToy:
                case PropSmallType.FlyChip:
                    list.AddRange(this.GetItemcodesByType(1, 22));
                    list.AddRange(this.GetItemcodesByType(1, 23));
                    list.AddRange(this.GetItemcodesByType(1, 24));
                    break;
                default:
                    Dictionary<int, List<int>> dictionary = this.m_TypeInformations[AvatarType.Prop];
                    foreach (KeyValuePair<int, List<int>> current in ( dictionary))
                    {
                        list.AddRange(new List<int>(current.Value));
                    }
                    break;
                }
                // Prop lists are ordered here by code group; GetCurFilterListByDisplayType does
                // not sort them again.
                this.SortProp(list);
            }
            break;
        case DisplayType.Hair:
            list = this.GetItemcodesByType(0, 0);
            break;
        case DisplayType.Face:
            list = this.GetItemcodesByType(0, 1);
            break;
        case DisplayType.Coat:
            list = this.GetItemcodesByType(0, 2);
            break;
        case DisplayType.Pants:
            list = this.GetItemcodesByType(0, 3);
            break;
        case DisplayType.Shoes:
            list = this.GetItemcodesByType(0, 4);
            break;
        case DisplayType.Decoration:
            list = new List<int>();
            // Any part in a case lists all keys of that case.
            switch (this.m_DecorationPlayerPart)
            {

            case PlayerPart.Wing:
            case PlayerPart.Tail:
            case PlayerPart.Pack:
                list.AddRange(this.GetItemcodesByType(0, 6));
                list.AddRange(this.GetItemcodesByType(0, 7));
                list.AddRange(this.GetItemcodesByType(0, 8));
                break;
            case PlayerPart.RightHand:
            case PlayerPart.Pate:
            case PlayerPart.Shoulder:
            case PlayerPart.Leg:
            case PlayerPart.Horse:
            case PlayerPart.LeftHand:
            case PlayerPart.LeftHandMoving:
            case PlayerPart.RightHandMoving:
                list.AddRange(this.GetItemcodesByType(0, 5));
                list.AddRange(this.GetItemcodesByType(0, 9));
                list.AddRange(this.GetItemcodesByType(0, 10));
                list.AddRange(this.GetItemcodesByType(0, 11));
                list.AddRange(this.GetItemcodesByType(0, 13));
                list.AddRange(this.GetItemcodesByType(0, 24));
                list.AddRange(this.GetItemcodesByType(0, 25));
                list.AddRange(this.GetItemcodesByType(0, 26));
                break;
            case PlayerPart.Glasses:
            case PlayerPart.Mouth:
            case PlayerPart.Mark:
                list.AddRange(this.GetItemcodesByType(0, 12));
                list.AddRange(this.GetItemcodesByType(0, 14));
                list.AddRange(this.GetItemcodesByType(0, 15));
                // Key 1 is the same key the Face display type reads, so face items are listed with
                // these parts too.
                list.AddRange(this.GetItemcodesByType(0, 1));
                break;
            case PlayerPart.HandBand:
            case PlayerPart.FootHalo:
            case PlayerPart.Back:
                list.AddRange(this.GetItemcodesByType(0, 16));
                list.AddRange(this.GetItemcodesByType(0, 17));
                list.AddRange(this.GetItemcodesByType(0, 21));
                break;
            case PlayerPart.Item:
            case PlayerPart.Rider:
                list.AddRange(this.GetItemcodesByType(0, 19));
                list.AddRange(this.GetItemcodesByType(0, 20));
                break;
            case PlayerPart.ChangeAll:
                break;
            case PlayerPart.Necklace:
            case PlayerPart.RightRing:
            case PlayerPart.LeftRing:
            case PlayerPart.Girdle:
                list.AddRange(this.GetItemcodesByType(0, 18));
                list.AddRange(this.GetItemcodesByType(0, 23));
                list.AddRange(this.GetItemcodesByType(0, 27));
                list.AddRange(this.GetItemcodesByType(0, 28));
                break;
            // When no case matches, collects keys 5 through 29, then key 1.
            default:
                for (int i = 5; i < 30; i++)
                {
                    list.AddRange(this.GetItemcodesByType(0, i));
                }
                list.AddRange(this.GetItemcodesByType(0, 1));
                break;
            }
            break;
        case DisplayType.Effect:
            list = this.GetItemcodesByBigType(AvatarType.Effect);
            break;
        default:
            break;
        }
        // For display types without a case this stores null.
        this.m_CurFilterList = list;
    }
    /// <summary>
    /// Asks the player's avatar data whether itemCode is currently worn.
    /// </summary>
    private bool IsAvatarEquip(int itemCode)
    {
        return DataShortcut.GetMyDatail().GetAvatarInfo().IsEquip(itemCode);
    }
    /// <summary>
    /// Refreshes the list, optionally thins evolve chains, then sorts every display type except
    /// Prop. The comparator reads a bag record for each code; this holds because the list comes
    /// from the type index.
    /// </summary>
    public List<int> GetCurFilterListByDisplayType(DisplayType displayType, bool isQualitySortLow, bool isEuipAvatarTop = false, bool needClassifyEvolveItem = false)
    {
        this.RefreshFilterListByType(displayType);
        if (displayType != DisplayType.Prop)
        {
            if (needClassifyEvolveItem)
            {
                this.m_CurFilterList = this.GetClassifyEvolveItems(this.m_CurFilterList);
            }
            this.m_CurFilterList.Sort(delegate (int s1, int s2)
            {
                if (isEuipAvatarTop)
                {
                    bool isFirstEquipped = this.IsAvatarEquip(s1);
                    bool isSecondEquipped = this.IsAvatarEquip(s2);
                    // Equipped items come first. Comparing s2's flag with s1's gives -1 when only
                    // s1 is equipped, which places s1 earlier.
                    if (!isSecondEquipped.Equals(isFirstEquipped))
                    {
                        return isSecondEquipped.CompareTo(isFirstEquipped);
                    }
                }
                int firstQuality = this.GetBagInfoByItemcode(s1).GetQuality();
                int secondQuality = this.GetBagInfoByItemcode(s2).GetQuality();
                // With isQualitySortLow the higher quality returns 1 and sorts later, giving
                // ascending quality; otherwise quality is descending. Example: qualities 5 and 3
                // with the flag off return -1, so the 5 comes first.
                int higherQualityResult = isQualitySortLow ? 1 : -1;
                if (firstQuality > secondQuality)
                {
                    return higherQualityResult;
                }
                if (firstQuality < secondQuality)
                {
                    return -higherQualityResult;
                }
                // For Rider or Wing, equal qualities are ordered by higher sign type first. Other
                // ties are left to List.Sort, which is not stable.
                if (this.m_DecorationPlayerPart == PlayerPart.Rider || this.m_DecorationPlayerPart == PlayerPart.Wing)
                {
                    return (int)this.GetBagInfoByItemcode(s2).GetSignType() - (int)this.GetBagInfoByItemcode(s1).GetSignType();
                }
                return 0;
            });
        }
        return this.m_CurFilterList;
    }
    /// <summary>
    /// Lists baby avatar codes followed by baby stuff codes, both copied from the index.
    /// </summary>
    public List<int> GetBabyBagItems()
    {
        List<int> list = new List<int>();
        list.AddRange(this.GetItemcodesByBigType(AvatarType.Baby_Avatar));
        list.AddRange(this.GetItemcodesByBigType(AvatarType.Baby_Stuff));
        return list;
    }
    /// <summary>
    /// Does nothing for a code with no bag record.
    /// </summary>
    public void SetItemEquipState(int itemcode, byte equip)
    {
        BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(itemcode);
        if (bagInfoByItemcode != null)
        {
            bagInfoByItemcode.SetEquiped(equip);
        }
    }
    public int GetItemQuality(int itemcode)
    {
        BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(itemcode);
        if (bagInfoByItemcode != null)
        {
            return bagInfoByItemcode.GetQuality();
        }
        return 0;
    }
    public void ClearRewards()
    {
        this.m_RewardList.Clear();
    }
    /// <summary>
    /// When merging into an existing reward, a times or days value of -1 is not added. A new reward
    /// stores both values as given, including -1.
    /// </summary>
    public void AddReward(int itemcode, int times, int days)
    {
        RewardInfo rewardInfo = null;
        if (this.m_RewardList.ContainsKey(itemcode))
        {
            rewardInfo = this.m_RewardList[itemcode];
            if (times != -1)
            {
                rewardInfo.times += times;
            }
            if (days != -1)
            {
                rewardInfo.days += days;
            }
        }
        else
        {
            rewardInfo = new RewardInfo();
            rewardInfo.times = times;
            rewardInfo.days = days;
            this.m_RewardList.Add(itemcode, rewardInfo);
        }
    }
    /// <summary>
    /// Passes the code, times and days of each reward, in dictionary order.
    /// </summary>
    public void ForeachRewardData(Action<int, int, int> action)
    {
        foreach (KeyValuePair<int, RewardInfo> current in this.m_RewardList)
        {
            action(current.Key, current.Value.times, current.Value.days);
        }
    }
    /// <summary>
    /// A code with no bag record is added through AddItemToBag, with times as its count.
    /// </summary>
    public void AddItemTimes(int itemcode, int times)
    {
        BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(itemcode);
        if (bagInfoByItemcode != null)
        {
            bagInfoByItemcode.AddTimes(times);
        }
        else
        {
            this.AddItemToBag(itemcode, times, 0, string.Empty, 0, 0, 0);
        }
    }
    /// <summary>
    /// Does nothing for a code with no bag record.
    /// </summary>
    public void ReduceItemTimes(int itemcode, int times)
    {
        BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(itemcode);
        if (bagInfoByItemcode != null)
        {
            bagInfoByItemcode.ReduceTimes(times);
        }
    }
    /// <summary>
    /// Deduction items are ordinary bag items whose codes come from ItemHelper.
    /// </summary>
    public int GetSmallDeductionCount()
    {
        int smallDeductionItemcode = ItemHelper.GetSmallDeductionItemcode();
        return this.GetItemTimes(smallDeductionItemcode);
    }
    public int GetBigDeductionCount()
    {
        int bigDeductionItemcode = ItemHelper.GetBigDeductionItemcode();
        return this.GetItemTimes(bigDeductionItemcode);
    }
    public void AddSmallDeduction(int delta)
    {
        int smallDeductionItemcode = ItemHelper.GetSmallDeductionItemcode();
        this.AddItemTimes(smallDeductionItemcode, delta);
    }
    public void AddBigDeduction(int delta)
    {
        int bigDeductionItemcode = ItemHelper.GetBigDeductionItemcode();
        this.AddItemTimes(bigDeductionItemcode, delta);
    }
    /// <summary>
    /// Also empties every evolve chain.
    /// </summary>
    public void ClearAvatarItems()
    {
        this.ClearItemsByBigType(AvatarType.Avatar);
        this.m_EvolveItems.Clear();
    }
    public void ClearPropItems()
    {
        this.ClearItemsByBigType(AvatarType.Prop);
    }
    public void ClearBabyBagItems()
    {
        this.ClearItemsByBigType(AvatarType.Baby_Avatar);
        this.ClearItemsByBigType(AvatarType.Baby_Stuff);
    }
    public bool IsSelectedStuff(int itemCode)
    {
        return Singleton<ItemInformationManager>.instance[itemCode].bigType == 6;
    }
    /// <summary>
    /// Returns the stored list itself.
    /// </summary>
    public List<int> GetRenewalItems()
    {
        return this.m_RenewalItems;
    }
    /// <summary>
    /// Sorts by ascending remind time; every listed code must have a bag record, since records are
    /// indexed directly.
    /// </summary>
    public void SortRenewalItems()
    {
        this.m_RenewalItems.Sort(delegate (int s1, int s2)
        {
            return this.m_BagInformations[s1].M_RemindTime.CompareTo(this.m_BagInformations[s2].M_RemindTime);
        });
    }
    public void SetCurSelectItem(int itemItem)
    {
        this.m_CurSelectItem = itemItem;
    }
    public bool IsCurSelectItem(int itemCode)
    {
        return this.m_CurSelectItem == itemCode;
    }
    public void ResetCurSelectItem()
    {
        this.m_CurSelectItem = 0;
    }
    public void SetDecorationPlayerPart(PlayerPart playerPart)
    {
        this.m_DecorationPlayerPart = playerPart;
    }
    public void SetPropSmallType(PropSmallType propSmallType)
    {
        this.m_PropSmallType = propSmallType;
    }
    /// <summary>
    /// Expects itemCode to be in the bag, because GetBagInfoByItemcode returns null for other
    /// codes.
    /// </summary>
    public bool M_IsForeverByItemCode(int itemCode)
    {
        BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(itemCode);
        return bagInfoByItemcode.M_IsForever;
    }
    /// <summary>
    /// Expects itemCode to be in the bag, as in M_IsForeverByItemCode.
    /// </summary>
    public void UpdateSignTypeByItemCode(int itemCode)
    {
        BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(itemCode);
        bagInfoByItemcode.UpdateSignType();
    }
    /// <summary>
    /// Only forever items of big type 0 yield a result. Quality 1 or 2 maps to the white compose
    /// item, 3 to blue, 4 to purple, 5 to orange and 6 to golden, each with COMPOSE_NUM. Anything
    /// else returns a ResolveItemInfo as newly constructed.
    /// </summary>
    public ResolveItemInfo GetResolveInfoByItemCode(int itemCode)
    {
        BagInformation bagInfoByItemcode = this.GetBagInfoByItemcode(itemCode);
        ResolveItemInfo result = new ResolveItemInfo();
        if (bagInfoByItemcode != null && bagInfoByItemcode.GetBigType() == 0 && bagInfoByItemcode.M_IsForever)
        {
            switch (bagInfoByItemcode.GetQuality())
            {
            case 1:
            case 2:
                result.itemCode = Singleton<GlobalManager>.instance.M_ComposeWhiteItemCode;
                result.times = this.COMPOSE_NUM;
                break;
            case 3:
                result.itemCode = Singleton<GlobalManager>.instance.M_ComposeBlueItemCode;
                result.times = this.COMPOSE_NUM;
                break;
            case 4:
                result.itemCode = Singleton<GlobalManager>.instance.M_ComposePurpleItemCode;
                result.times = this.COMPOSE_NUM;
                break;
            case 5:
                result.itemCode = Singleton<GlobalManager>.instance.M_ComposeOrangeItemCode;
                result.times = this.COMPOSE_NUM;
                break;
            case 6:
                result.itemCode = Singleton<GlobalManager>.instance.M_ComposeGoldenItemCode;
                result.times = this.COMPOSE_NUM;
                break;
            default:
                break;
            }
        }
        return result;
    }
}
