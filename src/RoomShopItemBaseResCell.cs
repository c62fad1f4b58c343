/*
 * Shared rendering for room shop product cells. Each cell's grid content is a product ID, resolved
 * through the shop and item tables to fill name, icon, price, discount, a new or hot tag and the
 * owned count. The price block shows only for items the bag holds none of, and the count label
 * shows only for items it holds.
 */
using UnityEngine;

/// <summary>
/// 与商城子类中重复代码的提取基类
/// </summary>
public abstract class RoomShopItemBaseResCell : ResourceCell
{
    [SerializeField]
    protected UILabel m_ItemName;
    [SerializeField]
    protected ResourceLoad m_ItemIcon;
    [SerializeField]
    protected GameObject m_PriceInfo;
    [SerializeField]
    protected UISprite m_SpriteGold;
    [SerializeField]
    protected UISprite m_SpriteDiamond;
    [SerializeField]
    protected GameObject m_Discount;
    [SerializeField]
    protected UILabel m_DiscountPrice;
    [SerializeField]
    protected UISprite m_New;
    [SerializeField]
    protected UILabel m_LabelCost;
    [SerializeField]
    protected UILabel m_ItemCount;

    public override void RefreshValue()
    {
        int productID = (int)_ResourceGridReadReceiver.content;
        RefreshItem(productID);
    }

    protected void RefreshItem(int productID)
    {
        var shopInfo = Singleton<ShopInformationManager>.instance[productID];
        var itemInfo = Singleton<ItemInformationManager>.instance[shopInfo.itemCode];
        m_ItemName.text = itemInfo.itemName;
        CommonUtil.LabelTweenTitle(m_ItemName);
        m_ItemIcon.resourceName = itemInfo.itemCode.ToString();
        // Bag count for this item; zero or less counts as unowned, which shows the price block and
        // hides the count label.
        int count = DataShortcut.M_BagData.GetItemTimes(shopInfo.itemCode);

        m_PriceInfo.SetActive(count <= 0);
        if (shopInfo != null)
        {
            if (m_PriceInfo.activeSelf)
            {
                // Exactly one currency sprite is visible: gold for GOLD_TYPE, diamond for any
                // other cost type.
                m_SpriteGold.alpha = shopInfo.costType == SHOP_ITEM_PURCHASE_TYPE.GOLD_TYPE ? 1 : 0;
                m_SpriteDiamond.alpha = shopInfo.costType == SHOP_ITEM_PURCHASE_TYPE.GOLD_TYPE ? 0 : 1;
                m_LabelCost.text = shopInfo.cost.ToString();
                // A discount of 100 means none and hides the badge; other values show divided by
                // ten, e.g. 85 shows 8.5 and 80 shows 8.
                m_Discount.SetActive(shopInfo.discount != 100);
                if (m_Discount.activeSelf)
                {
                    m_DiscountPrice.text = (shopInfo.discount / 10.0f).ToString("g");
                }
                // newFlag 1 shows the New tag, 2 the Hot tag, and any other value hides the tag.
                if (shopInfo.newFlag == 1)
                {
                    m_New.alpha = 1;
                    m_New.spriteName = "New";
                }
                else if (shopInfo.newFlag == 2)
                {
                    m_New.alpha = 1;
                    m_New.spriteName = "Hot";
                }
                else
                {
                    m_New.alpha = 0;
                }

            }
            if (count > 0)
            {
                m_ItemCount.alpha = 1;
                m_ItemCount.text = count.ToString();
            }
            else
            {
                m_ItemCount.alpha = 0;
                m_ItemCount.text = string.Empty;
            }
        }
    }
}
