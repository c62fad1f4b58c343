/*
 * Holds InteractionToy rows keyed by item code and answers per-toy questions: the release size,
 * reached directly or through a shop product id, and trigger or sound flags read from
 * m_triggerConditions.
 */
using UnityEngine;

public class InteractionToysModel : CollectionSingleton<InteractionToysModel, InteractionToy, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1; // m_itemCode
        }
    }

    /// <summary>
    /// 根据ItemCode获得玩具的释放尺寸
    /// </summary>
    public float GetSizeByItemCode(int itemCode)
    {
        // The size is stored as text and parsed on each call; itemCode must be a loaded key.
        return float.Parse(_informations[itemCode].m_releaseSize);
    }
    /// <summary>
    /// 根据ProductID获得玩具的释放尺寸
    /// </summary>
    public float GetSizeByProductID(int productID)
    {
        // Maps the shop product to its item code through ShopInformationManager, then reuses the
        // item-code lookup.
        int itemCode = Singleton<ShopInformationManager>.instance[productID].itemCode;
        return GetSizeByItemCode(itemCode);
    }

    public bool canRiderTrigger(int itemCode)
    {
        // Each flag is a substring test for one digit from 1 to 7, so a conditions string like
        // "1;3" turns on both the rider and click triggers.
        return _informations[itemCode].m_triggerConditions.Contains("1");
    }

    public bool canFlyTrigger(int itemCode)
    {
        return _informations[itemCode].m_triggerConditions.Contains("2");
    }

    public bool canClickTrigger(int itemCode)
    {
        return _informations[itemCode].m_triggerConditions.Contains("3");
    }

    public bool canEnterCollisionTrigger(int itemCode) {
        return _informations[itemCode].m_triggerConditions.Contains("4");
    }

    public bool isPauseBGM(int itemCode) {
        return _informations[itemCode].m_triggerConditions.Contains("5");
    }

    public bool canExitCollisionTrigger(int itemCode) {
        return _informations[itemCode].m_triggerConditions.Contains("6");
    }

    public bool isPlayEffectSound(int itemCode)
    {
        return _informations[itemCode].m_triggerConditions.Contains("7");
    }
}
