/*
 * Fills one shop list cell from an item code supplied by the grid's content. SetCell looks up the
 * item and its default change-model product, then sets the name, icon, price currency, discount,
 * new or hot badge and owned count. Both lookups are expected to find an entry.
 */
using UnityEngine;
//  ShopCell 外观变换用Cell 
public class TransfigurationListCell : ResourceCell
{
    [SerializeField]
    private UILabel m_LabelItemName;
    [SerializeField]
    private ResourceLoad m_ItemIcon;            // 条目图标 
    [SerializeField]
    private GameObject m_ObjProductInfo;        // 产品信息层   
    [SerializeField]
    private UISprite m_SpriteDiamond;           // 钻石
    [SerializeField]
    private UISprite m_SpriteGold;              // 金币
    [SerializeField]
    private UILabel m_LabelCost;                // 价格
    [SerializeField]
    private GameObject m_ObjDiscount;           // 折扣层
    [SerializeField]
    private UILabel m_LabelDiscount;            // 折扣
    [SerializeField]
    private UISprite m_SpriteNew;          // 新品图片
    [SerializeField]
    private UILabel m_LabelCount;               // 已有数量

    public override void RefreshValue()
    {
        base.RefreshValue();
        // The grid content is unboxed as an int item code.
        int itemCode = (int)_ResourceGridReadReceiver.content;
        SetCell(itemCode);
    }
    private void SetCell(int itemCode)
    {
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.ChangeModel)];
        m_LabelItemName.text = itemInfo.itemName;
        m_ItemIcon.resourceName = itemCode.ToString();
        // costType 0 shows the gold sprite; any other value shows the diamond sprite.
        m_SpriteGold.gameObject.SetActive(shopInfo.costType == 0);
        m_SpriteDiamond.gameObject.SetActive(!(shopInfo.costType == 0));
        m_LabelCost.text = shopInfo.cost.ToString();
        // A discount of 100 means full price and hides the discount layer. Otherwise the value is
        // divided by 10, so 85 shows "8.5" and 80 shows "8".
        if (shopInfo.discount == 100)
        {
            m_ObjDiscount.SetActive(false);
        }
        else
        {
            m_ObjDiscount.SetActive(true);
            m_LabelDiscount.text = (shopInfo.discount / 10f).ToString("g");
        }
        // newFlag 1 shows "New", 2 shows "Hot", and anything else hides the badge through alpha.
        if (shopInfo.newFlag == 1)
        {
            m_SpriteNew.alpha = 1;
            m_SpriteNew.spriteName = "New";
        }
        else if (shopInfo.newFlag == 2)
        {
            m_SpriteNew.alpha = 1;
            m_SpriteNew.spriteName = "Hot";
        }
        else
        {
            m_SpriteNew.alpha = 0;
        }
        int count = DataShortcut.M_BagData.GetItemTimes(itemCode);
        m_LabelCount.text = count.ToString();
        // Price info appears only for items not yet owned, and the count label only for owned
        // ones; a count of 2 hides the price and shows "2".
        m_ObjProductInfo.SetActive(count == 0);
        m_LabelCount.alpha = count == 0 ? 0 : 1;
    }
}
