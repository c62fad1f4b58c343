/*
 * A Rift shop list cell: it shows the Rift coin cost of the item's default product, and it shows
 * the buy button only while the cell is selected and the item is not owned forever. The shop
 * information is cached and fetched again whenever the cell's item code changes.
 */
using UnityEngine;
public class RiftShopListCell : ItemListCell
{
    [SerializeField]
    private UILabel m_LabelRiftCoin;
    [SerializeField]
    private GameObject m_ObjButtonBuy;
    [SerializeField]
    private UISprite m_SpriteOwned;
    private ShopInformationManager.ShopInformation m_ShopInfo;
    protected ShopInformationManager.ShopInformation M_ShopInfo
    {
        get
        {
            // Fetches again when nothing is cached or the cached entry belongs to another item
            // code, for example after the cell is reused for a different item.
            if (m_ShopInfo == null || M_ItemInfo.itemCode != m_ShopInfo.itemCode)
            {
                m_ShopInfo = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(M_ItemInfo.itemCode)];
            }
            return m_ShopInfo;
        }
    }
    protected override void OnRefreshItemCell()
    {
        m_LabelRiftCoin.text = M_ShopInfo.cost.ToString();
        // The buy button is hidden on every refresh; only OnCellSelected shows it again.
        m_ObjButtonBuy.SetActive(false);
    }
    protected override void OnCellSelected(bool selected)
    {
        BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(M_ItemInfo.itemCode);
        // Owned only when the bag has an entry marked forever. An entry not marked forever counts
        // as not owned.
        bool owned = bagInfo != null && bagInfo.M_IsForever == true;
        if (owned)
        {
            m_SpriteOwned.alpha = 1f;
            m_ObjButtonBuy.SetActive(false);
            m_LabelItemName.alpha = 1f;
        }
        else
        {
            m_SpriteOwned.alpha = 0f;
            m_ObjButtonBuy.SetActive(selected);
            // The name is hidden while the buy button is shown and visible otherwise.
            m_LabelItemName.alpha = selected ? 0f : 1f;
        }
    }
}
