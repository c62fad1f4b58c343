/*
 * Base list cell that turns the grid's content into an item code, fills the shared item display
 * from ItemInformationManager, then calls two virtual hooks. Subclasses extend the cell through
 * these hooks, since RefreshValue is sealed.
 */
using UnityEngine;

/// <summary>
/// Item cell in list.
/// </summary>
public class ItemListCell : ResourceCell
{
    [SerializeField]
    protected UILabel m_LabelItemName;
    [SerializeField]
    protected ResourceLoad m_ResLoadItemIcon;
    [SerializeField]
    protected GameObject m_ObjStarFashion;
    [SerializeField]
    protected UILabel m_LabelStarFashion;
    [SerializeField]
    protected UISprite m_SpriteMemberLevel;
    [SerializeField]
    protected UISprite m_SpriteQuality;
    [SerializeField]
    protected GameObject m_ObjEffect;

    private int itemCode;

    private ItemInformationManager.ItemInformation m_ItemInfo;

    /// <summary>
    /// The cached entry is refetched when the cache is empty or its code differs from itemCode, so
    /// reusing a cell for another item costs one lookup.
    /// </summary>
    protected ItemInformationManager.ItemInformation M_ItemInfo
    {
        get
        {
            if (m_ItemInfo == null || itemCode != m_ItemInfo.itemCode)
            {
                m_ItemInfo = Singleton<ItemInformationManager>.instance[itemCode];
            }

            return m_ItemInfo;
        }
    }

    public sealed override void RefreshValue()
    {
        // itemCode has to be set before M_ItemInfo is read, because the getter compares against
        // it.
        itemCode = (int)_ResourceGridReadReceiver.content;

        m_LabelItemName.text = M_ItemInfo.itemName;
        m_ResLoadItemIcon.resourceName = itemCode.ToString();
        m_ObjStarFashion.SetActive(M_ItemInfo.star > 0);
        m_LabelStarFashion.text = M_ItemInfo.star.ToString();
        m_SpriteMemberLevel.spriteName = "vip" + M_ItemInfo.permissions;
        m_SpriteQuality.spriteName = "Quality_" + M_ItemInfo.quality;
        m_ObjEffect.SetActive(M_ItemInfo.hasEffect == 1);

        OnRefreshItemCell();
        // The cell counts as selected when its code equals the shop data's selected item code.
        OnCellSelected(DataShortcut.M_ShopData.m_ItemCodeSelected == itemCode);
    }

    protected virtual void OnRefreshItemCell()
    {
    }

    protected virtual void OnCellSelected(bool selected)
    {
    }
}
