/*
 * Keeps a preview role for trying on evolved avatar items and answers questions about evolve
 * chains. A chain is the ordered list of item codes that AvatarEvolveModel builds, with the base
 * item first and the fully evolved item last. GetRoleGroup creates the preview role lazily from
 * the player's gender and default parts. EquipItem, UnEquipItem and ClearEquipItem do nothing
 * until that role exists, and Reset drops it. Stage queries turn an item code into its chain and
 * its position in it, and give 0 or -1 for an item in no chain.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 变异数据类
/// </summary>

public class AvatarEvolveData : BaseData
{
    /// <summary>
    /// Preview role; null until GetRoleGroup runs and again after Reset, so equipment changes last
    /// only until then.
    /// </summary>
    private RoleInfo m_RoleInfo;

    public AvatarEvolveData()
    {
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public void Reset()
    {
        m_RoleInfo = null;
    }

    /// <summary>
    /// 创建玩家角色组
    /// </summary>
    public RoleInfo GetRoleGroup()
    {
        if (m_RoleInfo == null)
        {
            m_RoleInfo = new RoleInfo();
            m_RoleInfo.InitMainRoleInfo(GetDefaultAvatarInfo());
        }
        return m_RoleInfo;
    }

    private AvatarInfo GetDefaultAvatarInfo()
    {
        AvatarInfo avatarInfo = new AvatarInfo();
        UserDetail userDetail = DataShortcut.GetMyDetail();
        avatarInfo.Init(userDetail.M_Gender, "Default");
        avatarInfo.SetDefaultParts(userDetail.GetAvatarInfo().GetDefaultParts());
        return avatarInfo;
    }


    public void EquipItem(int itemCode)
    {
        if (m_RoleInfo == null)
        {
            return;
        }
        BagInformation bagItem = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);

        // An owned item takes its quality and effect from the bag entry; one not owned takes the
        // item table's quality and no effect (0).
        int quality = bagItem != null ? bagItem.GetQuality() : Singleton<ItemInformationManager>.instance[itemCode].quality;
        int effectCode = bagItem != null ? bagItem.GetEffectCode() : 0;

        m_RoleInfo.M_MainAvatar.EquipItem(itemCode, quality, effectCode);
    }

    public void UnEquipItem(int itemCode)
    {
        if (m_RoleInfo == null)
        {
            return;
        }
        m_RoleInfo.M_MainAvatar.UnEquipItem(itemCode);
    }

    public void ClearEquipItem()
    {
        if (m_RoleInfo == null)
        {
            return;
        }
        m_RoleInfo.M_MainAvatar.ClearItemList();
    }

    public List<int> GetEvolveItemsByItem(int itemCode)
    {
        return Singleton<AvatarEvolveModel>.instance.GetEvolveItemsByItem(itemCode);
    }

    public int GetEvolveMaxLevel(int itemCode)
    {
        List<int> itemCodes = GetEvolveItemsByItem(itemCode);
        // The number of stages in the item's chain, so a chain A→B→C gives 3; 0 for an item in no
        // chain.
        return itemCodes != null ? itemCodes.Count : 0;
    }

    public int GetEvolveIndex(int itemCode)
    {
        List<int> itemCodes = GetEvolveItemsByItem(itemCode);
        // Zero-based stage of the item in its own chain; -1 when it belongs to no chain.
        return itemCodes != null ? itemCodes.FindIndex(s => s == itemCode) : -1;
    }

    public int GetCompareMaxEvolveItem(int curItemCode, int preItemCode)
    {
        int curIndex = GetEvolveIndex(curItemCode);
        int preIndex = GetEvolveIndex(preItemCode);
        // Ties return preItemCode, and an item in no chain (index -1) loses to any chained item.
        return curIndex > preIndex ? curItemCode : preItemCode;
    }

    public int GetEvolveItemByIndex(int itemCode, int index)
    {
        List<int> itemCodes = GetEvolveItemsByItem(itemCode);
        // 0 when the item has no chain or index is past the chain's end.
        return (itemCodes != null && itemCodes.Count > index) ? itemCodes[index] : 0;
    }

    /// <summary>
    /// Picks from itemList the item with the lowest stage above itemCode's stage. When itemCode is
    /// the last stage, every item qualifies, so the search wraps to the lowest stage. itemCode must
    /// belong to a chain, because codeList[0] is read unconditionally. With chain [A,B,C,D]:
    /// itemCode B and itemList [A,C,D] gives C, itemCode D gives A, and an empty itemList gives A.
    /// Ties keep the earliest item in itemList.
    /// </summary>
    public int GetCurNextEvolveItemCode(int itemCode, List<int> itemList)
    {
        List<int> codeList = GetEvolveItemsByItem(itemCode);
        int index = GetEvolveIndex(itemCode);

        int tempIndex = -1;
        int result = codeList[0];
        for (int i = 0; i < itemList.Count; i++)
        {
            int evolveIndex = GetEvolveIndex(itemList[i]);
            if (evolveIndex > index || index == codeList.Count - 1)
            {
                if (evolveIndex < tempIndex || tempIndex == -1)
                {
                    result = itemList[i];
                    tempIndex = evolveIndex;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Mirror of GetCurNextEvolveItemCode: scanning from the end, it keeps the highest stage below
    /// itemCode's, wrapping to the highest when itemCode is the base; the default is the chain's
    /// last item. With chain [A,B,C,D]: itemCode C and itemList [A,B,D] gives B; itemCode A gives
    /// D.
    /// </summary>
    public int GetCurPreEvolveItemCode(int itemCode, List<int> itemList)
    {
        List<int> codeList = GetEvolveItemsByItem(itemCode);
        int index = GetEvolveIndex(itemCode);

        int tempIndex = -1;
        int result = codeList[codeList.Count - 1];
        for (int i = itemList.Count - 1; i >= 0; i--)
        {
            int evolveIndex = GetEvolveIndex(itemList[i]);
            if (evolveIndex < index || index == 0)
            {
                if (evolveIndex > tempIndex || tempIndex == -1)
                {
                    result = itemList[i];
                    tempIndex = evolveIndex;
                }
            }
        }
        return result;
    }

    public int GetNextEvolveItemCode(int itemCode)
    {
        AvatarEvolveInfo evolveInfo = Singleton<AvatarEvolveModel>.instance[itemCode];
        // The record stored under this item names the next stage directly; 0 when there is no
        // record, as for a chain's final stage.
        return evolveInfo != null ? evolveInfo.m_EvolveItemCode : 0;
    }

    public int GetBaseItemCode(int itemCode)
    {
        return Singleton<AvatarEvolveModel>.instance.GetBaseItemCode(itemCode);
    }

    public int GetMaxItemCode(int itemCode)
    {
        return Singleton<AvatarEvolveModel>.instance.GetMaxItemCode(itemCode);
    }

    public bool IsMaxItemCode(int itemCode)
    {
        return Singleton<AvatarEvolveModel>.instance.IsMaxEvolveItem(itemCode);
    }

    public bool ContainsEvloveItem(int evloveItemCode)
    {
        return Singleton<AvatarEvolveModel>.instance.ContainsEvolveItem(evloveItemCode);
    }

    public int GetEvloveMatCount(int itemCode)
    {
        // Both material lookups read the record stored under this item code and give 0 when there
        // is none, which includes a chain's final stage.
        return Singleton<AvatarEvolveModel>.instance.ContainsKey(itemCode) ? Singleton<AvatarEvolveModel>.instance[itemCode].m_MaterialsItemCount : 0;
    }

    public int GetEvoloveMatItemCode(int itemCode)
    {
        return Singleton<AvatarEvolveModel>.instance.ContainsKey(itemCode) ? Singleton<AvatarEvolveModel>.instance[itemCode].m_MaterialsItemCode : 0;
    }
}
