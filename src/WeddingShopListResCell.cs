/*
 * Draws one item cell of the wedding shop grid from the item table, the shop product table, the
 * bag and the current selection. The cell content is an item code. RefreshValue looks up the
 * item's default product in the Marry shop and passes both codes to SetPanelBuyItemCell. That
 * method sets price, currency, discount and new/hot badges from the product, then decides which
 * ownership and selection marks show. Wedding scenes (big type 7) are judged against the scene in
 * use, and other items against their equipped state in the bag.
 */
using UnityEngine;

using UDB = UIDragBase;
using BDB = ButtonDragBase;

public class WeddingShopListResCell : ResourceCell
{
    [SerializeField]
    ResourceLoad resLoadItemIcon;

    [SerializeField]
    UILabel labelPrice;

    [SerializeField]
    UILabel labelDiscountPrice;

    [SerializeField]
    UISprite spriteDiscountLine;

    [SerializeField]
    UILabel labelItemName;

    [SerializeField]
    GameObject objEffect;

    [SerializeField]
    UISprite spriteDiscouont;

    [SerializeField]
    UISprite m_SpriteOwnMark;

    [SerializeField]
    GameObject objNormalItem;

    [SerializeField]
    GameObject objNotForSaleItem;

    [SerializeField]
    UISprite spriteGold;

    [SerializeField]
    UISprite spriteDiamond;

    [SerializeField]
    UISprite spriteHot;

    [SerializeField]
    UISprite spriteNew;

    [SerializeField]
    GameObject m_ObjSelectionUseMark;

    [SerializeField]
    GameObject m_ObjSelectionBuyMark;

    [SerializeField]
    UISprite m_SpriteQuality;

    [SerializeField]
    GameObject m_ObjDiscount;

    [SerializeField]
    private UILabel m_LabelUse;

    [SerializeField]
    private GameObject m_ObjItemDetail;

    [SerializeField]
    private UISprite m_SpriteDiscountBG;

    [SerializeField]
    private UILabel m_LabelBackPack;

	[SerializeField]
	private GameObject m_ObjSellInfo;

    private ShopData shopData;

    public override void RefreshValue()
    {
        shopData = DataShortcut.M_ShopData;
        base.RefreshValue();
        // The grid stores item codes, so the content is unboxed as an int.
        int itemCode = (int)_ResourceGridReadReceiver.content;
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        this.SetPanelBuyItemCell(itemCode, DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.Marry));
    }

    public void SetPanelBuyItemCell(int itemCode, int productID)
    {
        this.shopData = DataShortcut.M_ShopData;

        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[productID];
        // Big type 7 items get no quality frame and the in-use sprite and text. All others get a
        // quality frame named after their quality, e.g. "Quality_3". The own mark's sprite is
        // chosen here but stays hidden unless a later branch shows it.
        if (itemInfo.bigType == 7)
        {
            m_SpriteQuality.alpha = 0;
            m_SpriteOwnMark.spriteName = "Shiyongzhong";
            m_LabelUse.text = UserMgr.getInstance.languageReader["SHOP_MANAGER_DEDUCTIONS_TIP3"];
        }
        else
        {
            m_SpriteQuality.alpha = 1;
            m_SpriteQuality.spriteName = "Quality_" + itemInfo.quality;

            m_SpriteOwnMark.spriteName = "Yichuandai";
            m_LabelUse.text = UserMgr.getInstance.languageReader["MARRYSHOP_TIP1"];
        }
        labelItemName.text = itemInfo.itemName;
        labelItemName.alpha = 1;

        resLoadItemIcon.resourceName = itemCode.ToString();

        objEffect.SetActive (itemInfo.hasEffect == 1);

        // Critical flag 1 lists the item for sale with its price and flag 2 shows the not-for-sale
        // layout. Any other value leaves both layouts as they were.
        if (shopInfo.criticalFlag == 1)    //出售区
        {             
            objNormalItem.SetActive (true);
            objNotForSaleItem.SetActive (false);

            // Cost type 0 shows the gold icon; every other type shows the diamond icon.
            if (shopInfo.costType == 0)
            {
                spriteGold.alpha = 1;
                spriteDiamond.alpha = 0;
            }
            else
            {
                spriteGold.alpha = 0;
                spriteDiamond.alpha = 1;
            }
    
            labelPrice.text = shopInfo.cost.ToString();
            // A discount of 100 means full price. Otherwise the reduced cost is shown and the
            // badge sprite uses the discount divided by ten with integer division, e.g. 80 and 85
            // both give "discount8".
            if (shopInfo.discount != 100)
            {
                labelDiscountPrice.alpha = 1;
                labelDiscountPrice.text = shopInfo.costMoney.ToString();
                spriteDiscountLine.alpha = 1;
                m_SpriteDiscountBG.alpha = 1;
                spriteDiscouont.alpha = 1;
                spriteDiscouont.spriteName = ("discount" + shopInfo.discount / 10);
            }
            else
            {
                labelDiscountPrice.alpha = 0;
                spriteDiscountLine.alpha = 0;
                spriteDiscouont.alpha = 0;
                m_SpriteDiscountBG.alpha = 0;
            }
        }
        else if (shopInfo.criticalFlag == 2) //非售出区
        {
            objNormalItem.SetActive (false);
            objNotForSaleItem.SetActive (true);
        }

        // New flag 1 shows the new badge, 2 shows the hot badge, and anything else shows neither.
        if (shopInfo.newFlag == 1)
        {
            spriteNew.alpha = 1;
            spriteHot.alpha = 0;
        }
        else if (shopInfo.newFlag == 2)
        {
            spriteNew.alpha = 0;
            spriteHot.alpha = 1;
        }
        else
        {
            spriteNew.alpha = 0;
            spriteHot.alpha = 0;
        }

        //是否被选中
        m_ObjSelectionBuyMark.SetActive(false);
        // All marks are hidden first so that only the branches below turn on what applies to this
        // item and its selection. The name label is restored too, because a selection mark hides
        // it.
        m_ObjSelectionUseMark.SetActive(false);
		m_ObjSellInfo.SetActive (false);
        m_ObjDiscount.SetActive(false);
        m_LabelBackPack.alpha = 0;
        m_SpriteOwnMark.alpha = 0;
        labelItemName.alpha = 1;

        // A null bag entry means the player does not own the item.
        BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
        if (itemInfo.bigType == 7)  //婚礼场景
        {
            if (bagInfo != null)
            {
                m_LabelBackPack.alpha = 1;

                // An owned scene that is selected but not yet in use shows the use mark in place
                // of its name.
                if (this.shopData.m_ItemCodeSelected == itemCode
                 && DataShortcut.M_WeddingData.GetCurrentWeddingScene() != itemCode)
                {
                    m_ObjSelectionUseMark.SetActive(true);
                    labelItemName.alpha = 0;
                }
            }
            else
            {
                m_ObjSellInfo.SetActive(true);
                // An unowned scene shows the buy mark only when it is selected, sellable (flag not
                // 2) and not the current scene.
                if (this.shopData.m_ItemCodeSelected == itemCode && shopInfo.criticalFlag != 2
                    && DataShortcut.M_WeddingData.GetCurrentWeddingScene() != itemCode)
                {
                    m_ObjSelectionBuyMark.SetActive(true);
                    
                    labelItemName.alpha = 0;
                }
                if (shopInfo.discount != 100)
                {
                    m_ObjDiscount.SetActive(true);
                }
            }
            // The scene in use gets the own mark whether it is owned or not.
            if (DataShortcut.M_WeddingData.GetCurrentWeddingScene() == itemCode)
            {
                m_SpriteOwnMark.alpha = 1;
            }

        }
        else //其他礼物
        {
            if (bagInfo != null)
            {
                // Equipped items show only the own mark. Owned but unequipped ones show the
                // backpack label and, when selected, the use mark.
                if (bagInfo.GetEquipedState())
                {
                    m_SpriteOwnMark.alpha = 1;
                }
                else
                {
                    m_LabelBackPack.alpha = 1;
                    if (this.shopData.m_ItemCodeSelected == itemCode)
                    {
                        m_ObjSelectionUseMark.SetActive(true);
                        labelItemName.alpha = 0;
                    }
                }
            }
            else
            {
                m_ObjSellInfo.SetActive(true);
            
                // Unowned gifts follow the same buy and discount rules as unowned scenes, without
                // the current-scene check.
                if (this.shopData.m_ItemCodeSelected == itemCode&& shopInfo.criticalFlag != 2)
                {
                    m_ObjSelectionBuyMark.SetActive(true);
                    labelItemName.alpha = 0;
                }
                if (shopInfo.discount != 100)
                {
                    m_ObjDiscount.SetActive(true);
                }
            }
            
        }
        
        // The detail panel opens only for the selected item, and only when it is of big type 1.
        if (this.shopData.m_ItemCodeSelected == itemCode && itemInfo.bigType == 1)
        {
            m_ObjItemDetail.SetActive(true);
        }
        else
        {
            m_ObjItemDetail.SetActive(false);
        }
    }
}
