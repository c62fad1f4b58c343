/*
 * Holds the effect bag's selection state and its current item list. The selected item code, the
 * selected avatar code and a selected level start at -1 and are set from outside. GetItemList
 * rebuilds the list from the shared bag data. Inset candidates are filtered and reordered by
 * FilterInset; evolve items are fetched per display type. The result is stored in m_ItemList and
 * that same list is returned, so M_ItemList reflects the last call. EffectExtractControl writes
 * the selected codes here, and item cells read them back to mark their selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectBagData : BagData {
    private List<int> m_ItemList;
    /// <summary>
    /// Starts at -1 and changes only through SetSelectLevel; within this class only M_SelectLevel
    /// reads it.
    /// </summary>
    private int m_SelectLevel = -1;
    private int m_SelectItemCode;
    private int m_SelectAvatarCode;
    public EffectBagData() {
    }
    public void SetSelectAvatarCode(int itemCode) {
        m_SelectAvatarCode = itemCode;
    }

    public int M_SelectAvatarCode {
        get {
            return this.m_SelectAvatarCode;
        }
    }
    /// <summary>
    /// Resets only the item code; the avatar code keeps its value.
    /// </summary>
    public void ClearSelectItem() {
        m_SelectItemCode = 0;
    }

    public void SetSelectItemCode(int itemCode) {
        m_SelectItemCode = itemCode;
    }

    public int M_SelectItemCode {
        get {
            return this.m_SelectItemCode;
        }
    }

    public int M_SelectLevel {
        get {
            return this.m_SelectLevel;
        }
    }
    public void SetSelectLevel(int level) {
        m_SelectLevel = level;
    }

    public List<int> M_ItemList {
        get {
            return this.m_ItemList;
        }
    }

    /// <summary>
    /// smallType and lt matter only for Inset. For any effect type other than Inset or Evolve,
    /// m_ItemList is left as it was, so the previous list is returned, or null before any
    /// successful call.
    /// </summary>
    public List<int> GetItemList(EffectExtract effectType, DisplayType disType, int smallType = 0, string lt = "") {
        switch (effectType) {
            case EffectExtract.Inset:
                List<int> listInset = DataShortcut.M_BagData.GetCurFilterListByDisplayType(disType, false, false, false);
                m_ItemList = FilterInset(listInset, smallType, lt);
                break;
            case EffectExtract.Evolve:
                if (disType != DisplayType.All) {
                    m_ItemList = DataShortcut.M_BagData.GetEvolveItemsByDisplayType(disType);
                }
                else {
                    m_ItemList = new List<int>();
                    m_ItemList.AddRange(DataShortcut.M_BagData.GetEvolveItemsByDisplayType(DisplayType.Hair));
                    m_ItemList.AddRange(DataShortcut.M_BagData.GetEvolveItemsByDisplayType(DisplayType.Coat));
                    m_ItemList.AddRange(DataShortcut.M_BagData.GetEvolveItemsByDisplayType(DisplayType.Pants));
                    m_ItemList.AddRange(DataShortcut.M_BagData.GetEvolveItemsByDisplayType(DisplayType.Shoes));
                    m_ItemList.AddRange(DataShortcut.M_BagData.GetEvolveItemsByDisplayType(DisplayType.Decoration));
                }
                break;

        }
        return m_ItemList;
    }
    /// <summary>
    /// Edits the given list in place and returns that same list; an empty list is returned
    /// untouched.
    /// </summary>
    private List<int> FilterInset(List<int> list, int smallType, string lt) {
        if (list.Count > 0) {
            int i = 0;
            // The index advances only when an entry is kept, because Remove shifts the later
            // entries down onto the current index.
            while (i < list.Count) {
                ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[list[i]];
                if (itemInfo.bigType == 0) {
                    // Only bigType 0 entries are tested. One is dropped if it already has an
                    // effect, if it is not forever, or if its lt is neither "-1" nor "2;3";
                    // entries of any other bigType are always kept.
                    if (itemInfo.hasEffect == 1 || !DataShortcut.M_BagData.M_IsForeverByItemCode(list[i]) || (itemInfo.lt != "-1" && itemInfo.lt != "2;3")) {
                        list.Remove(list[i]);
                        continue;
                    }
                }
                i++;
            }
            // Ascending by smallType; List.Sort is not stable, so entries with equal smallType may
            // come out in any order.
            list.Sort((x, y) => Singleton<ItemInformationManager>.instance[x].smallType.CompareTo(Singleton<ItemInformationManager>.instance[y].smallType));
            // With lt "2;3", all "2;3" entries move to the front in their sorted order, and
            // smallType is ignored.
            if (lt == "2;3") {
                List<int> tempList = list.FindAll(u => Singleton<ItemInformationManager>.instance[u].lt == "2;3");
                list.RemoveAll(u => Singleton<ItemInformationManager>.instance[u].lt == "2;3");
                list.InsertRange(0, tempList);
            }
            else {
                if (smallType != 0) {
                    // Otherwise a nonzero smallType pulls matching non-"2;3" entries to the front
                    // by smallType % 100, so smallType 3 matches item types 103 and 203; 0 means
                    // no reordering.
                    List<int> tempList = list.FindAll(u => Singleton<ItemInformationManager>.instance[u].smallType % 100 == smallType && Singleton<ItemInformationManager>.instance[u].lt != "2;3");
                    list.RemoveAll(u => Singleton<ItemInformationManager>.instance[u].smallType % 100 == smallType && Singleton<ItemInformationManager>.instance[u].lt != "2;3");
                    list.InsertRange(0, tempList);
                }
            }

        }
        return list;
    }
}
