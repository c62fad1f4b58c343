/*
 * Holds fixed item codes and simple checks on them. Most methods compare a code with one or more
 * constants or return a constant. IsFlower reads the item's big and small type from
 * ItemInformationManager, and GetMat1ItemCode and GetMat2ItemCode compute material codes from
 * MATERIAL_ITEM_CODE and a quality level.
 */
using UnityEngine;

/// <summary>
/// 物品的帮助类
/// </summary>
public class ItemHelper
{
    //大喇叭的物品编号
    public const int ITEMCODE_DALABA = 900001;

    //抵价券物品编号
    public const int ITEMCODE_1RMB_COUPON = 900006;

    public const int ITEMCODE_100RMB_COUPON = 900007;

    //家园材料物品编号
    public const int ITEMCODE_GARDEN_MATERIAL_BAOSHI = 800064;
    public const int ITEMCODE_GARDEN_MATERIAL_ZHONGZI = 800065;
    public const int ITEMCODE_GARDEN_MATERIAL_HUAFEI = 800066;

    //改名卡物品编号
    public const int ITEMCODE_RENAMECARD = 900301;

    /// <summary>
    /// Base of the material codes. Each quality takes a block of five consecutive codes that starts
    /// at 900100 + 5 × (quality − 1).
    /// </summary>
    public const int MATERIAL_ITEM_CODE = 900100;

    /// <summary>
    /// For quality 6, the material block computed below runs from 900125 to 900129.
    /// </summary>
    public const int ITEM_TOP_QUALITY = 6;


    public const int ITEMCODE_DIAMOND = 2;

    public const int ITEMCODE_BLOGSKIN = 960000;

    public const int ITEMCODE_BLOGCOMMENT = 930000;

    public const int ITEMCODE_FLYCHIP = 900032;

    public const int ITEMCODE_FRAGMENT_HAIR = 900050;

    public const int ITEMCODE_FRAGMENT_CLOTH = 900051;

    public const int ITEMCODE_FRAGMENT_SHOE = 900052;

    public const int ITEMCODE_FRAGMENT_ACC = 900053;

    public const int ITEMCODE_GOLD = 1;

    public const int ITEMCODE_EXP = 5;

    public const int ITEMBIGTYPE_FLOWER = 1;

    public const int ITEMSMALLTYPE_FLOWER = 4;

    public const int ITEMCODE_ACTIVE_COIN = 15;
    public const int ITEMCODE_NIUDANCASH = 17;
    

    /// <summary>
    /// 是否是鲜花
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsFlower(int value)
    {
        // Both the big type and the small type must match; the item is looked up in
        // ItemInformationManager by its code.
        return Singleton<ItemInformationManager>.instance[value].bigType == ITEMBIGTYPE_FLOWER && Singleton<ItemInformationManager>.instance[value].smallType == ITEMSMALLTYPE_FLOWER;
    }

    /// <summary>
    /// 是否是飞羽
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsFlyChip(int value)
    {
        return value == ITEMCODE_FLYCHIP;
    }

    /// <summary>
    /// 是否是大喇叭
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsDALABA(int value)
    {
        return value == ITEMCODE_DALABA;
    }

    /// <summary>
    /// 是否是抵价券
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsDeduction(int value)
    {
        // True for either coupon code; IsSmallDeduction and IsBigDeduction below tell the two
        // apart.
        return value == ITEMCODE_1RMB_COUPON || value == ITEMCODE_100RMB_COUPON;
    }

    /// <summary>
    /// 是否是小额抵价券
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsSmallDeduction(int value)
    {
        return value == ITEMCODE_1RMB_COUPON;
    }

    /// <summary>
    /// 是否是大额抵价券
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsBigDeduction(int value)
    {
        return value == ITEMCODE_100RMB_COUPON;
    }

    public static int GetSmallDeductionItemcode()
    {
        return ITEMCODE_1RMB_COUPON;
    }

    public static int GetBigDeductionItemcode()
    {
        return ITEMCODE_100RMB_COUPON;
    }

    public static int GetRenameCardItemcode()
    {
        return ITEMCODE_RENAMECARD;
    }

    public static int GetFragmentHairItemcode()
    {
        return ITEMCODE_FRAGMENT_HAIR;
    }

    public static int GetFragmentClothItemcode()
    {
        return ITEMCODE_FRAGMENT_CLOTH;
    }

    public static int GetFragmentShoeItemcode()
    {
        return ITEMCODE_FRAGMENT_SHOE;
    }

    public static int GetFragmentACCItemcode()
    {
        return ITEMCODE_FRAGMENT_ACC;
    }

    /// <summary>
    /// 是否是家园材料
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsGardenMaterial(int value)
    {
        // True for any of the three garden material codes.
        return value == ITEMCODE_GARDEN_MATERIAL_BAOSHI || value == ITEMCODE_GARDEN_MATERIAL_ZHONGZI || value == ITEMCODE_GARDEN_MATERIAL_HUAFEI;
    }


    public static int GetMat1ItemCode(int itemCode, int quality)
    {
        // Only the last two digits of smallType choose the slot within the quality block: 00 gives
        // +0, 02 gives +1, 03 gives +2 and 04 gives +3. Any other value, such as 01 or 05, gives
        // +4. Example: smallType 102 with quality 3 gives 900100 + 10 + 1 = 900111.
        if (Singleton<ItemInformationManager>.instance[itemCode].smallType % 100 == 0)
        {
            return MATERIAL_ITEM_CODE + 5 * (quality - 1);
        }
        if (Singleton<ItemInformationManager>.instance[itemCode].smallType % 100 == 2)
        {
            return MATERIAL_ITEM_CODE + 5 * (quality - 1) + 1;
        }
        if (Singleton<ItemInformationManager>.instance[itemCode].smallType % 100 == 3)
        {
            return MATERIAL_ITEM_CODE + 5 * (quality - 1) + 2;
        }
        if (Singleton<ItemInformationManager>.instance[itemCode].smallType % 100 == 4)
        {
            return MATERIAL_ITEM_CODE + 5 * (quality - 1) + 3;
        }
        // A quality below 1 gives codes under MATERIAL_ITEM_CODE; for example, quality 0 with this
        // fallback slot gives 900099.
        return MATERIAL_ITEM_CODE + 5 * (quality - 1) + 4;
    }

    public static int GetMat2ItemCode(int quality)
    {
        // Always slot +2 of the quality block, the same code GetMat1ItemCode returns for a
        // smallType ending in 03. For example, quality 2 gives 900100 + 5 + 2 = 900107.
        return MATERIAL_ITEM_CODE + 5 * (quality - 1) + 2;
    }
}
