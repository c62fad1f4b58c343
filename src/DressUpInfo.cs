/*
 * Wraps an item code and derives its dress-up category from the item's smallType.
 */
using UnityEngine;

public class DressUpInfo
{
    public int m_ItemCode;

    public DressUpInfo()
    {
    }

    public DressUpType M_DressUpType
    {
        get { return (DressUpType)Singleton<ItemInformationManager>.instance[m_ItemCode].smallType; }
    }
}
