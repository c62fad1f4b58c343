/*
 * Draws one shop grid cell for an item code. It sets the background by shop type, the quality
 * frame, name, icon, price with currency icon, discount, deduction mark, new/hot/season flags,
 * star rating, member level sprite, selection state and owned mark. RefreshValue reads the item
 * code from the grid content and draws it with the shop's default product. SetPanelBuyItemCell can
 * also be called directly with a specific product. Subclasses hook in through three virtual
 * methods: selection display, select-mark toggling and a final step after drawing.
 */
using System;
using UnityEngine;

public class ShopListResCell : ResourceCell
{
    [SerializeField]
    protected ResourceLoad resLoadItemIcon;
    [SerializeField]
    protected UILabel m_LabelPrice1;
    [SerializeField]
    protected UILabel labelDiscountPrice;
    [SerializeField]
    protected UISprite spriteDiscountLine;
    [SerializeField]
    protected UISprite m_SpriteDiscountBG;
    [SerializeField]
    protected UILabel labelItemName;
    [SerializeField]
    protected UILabel labelStarFasion;
    [SerializeField]
    protected UISprite spriteStarFasion;
    [SerializeField]
    protected UISprite spriteMemberVIP;
    [SerializeField]
    protected GameObject objEffect;
    [SerializeField]
    protected UIButtonMessage btnResCell;
    [SerializeField]
    protected UISprite spriteDiscouont;
    [SerializeField]
    protected GameObject objSelectMark;
    [SerializeField]
    protected GameObject objNormalItem;
    [SerializeField]
    protected GameObject objNotForSaleItem;
    [SerializeField]
    protected UISprite spriteGold;
    [SerializeField]
    protected UISprite spriteDiamond;
    [SerializeField]
    protected UISprite spriteRelexation;
    [SerializeField]
    protected UISprite spriteNiuDanBi;
    [SerializeField]
    protected UISprite spriteDeductionMark;
    [SerializeField]
    protected UISprite spriteHot;
    [SerializeField]
    protected UISprite spriteNew;
    [SerializeField]
    protected UISprite spriteSeason;
    [SerializeField]
    protected UISprite m_SpriteQuality;
    [SerializeField]
    protected UISprite m_ItemCellBG;
    [SerializeField]
    protected GameObject m_ObjItemDetail;
    [SerializeField]
    protected UISprite m_SpriteOwned;
    [SerializeField]
    private UISprite m_Sign;

    /// <summary>
    /// Shop data used while drawing; reassigned at the start of each draw so RefreshSelectObj
    /// compares against the current selection.
    /// </summary>
    protected ShopData shopData;

    public override void RefreshValue()
    {
        shopData = DataShortcut.M_ShopData;
        base.RefreshValue();
        // The grid content is boxed as an int item code; content of another type throws on this
        // cast.
        int num = (int)_ResourceGridReadReceiver.content;
        ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[num];
        SetPanelBuyItemCell(num, DataShortcut.M_ShopData.GetDefaultProductId(num));
    }

    public void SetPanelBuyItemCell(int itemCode, int productID)
    {
        shopData = DataShortcut.M_ShopData;
        ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];
        ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance[productID];
        // The background frame follows the shop type; any type other than Vip, Disney or Kitty
        // gets the default frame.
        if (shopData.M_ShopType == ShopType.Vip)
        {
            m_ItemCellBG.spriteName = "VIP_Dikuang_s";
        }
        else if (shopData.M_ShopType == ShopType.Disney)
        {
            m_ItemCellBG.spriteName = "DIS_Dikuang_s";
        }
        else if (shopData.M_ShopType == ShopType.Kitty)
        {
            m_ItemCellBG.spriteName = "KT_Dikuang_s";
        }
        else
        {
            m_ItemCellBG.spriteName = "PuTong_Dikuang_s";
        }
        // Example: quality 3 selects the sprite named Quality_3.
        m_SpriteQuality.spriteName = "Quality_" + itemInformation.quality;
        // The effect object shows when the item table flags an effect or the bag holds a nonzero
        // effect code for this item.
        objEffect.SetActive(itemInformation.hasEffect == 1 || DataShortcut.M_BagData.GetEffectCode(itemCode) != 0);
        labelItemName.text = itemInformation.itemName;
        resLoadItemIcon.resourceName = itemCode.ToString();
        // Price and sale state are drawn only when both the normal and not-for-sale nodes are
        // assigned, so cells without them skip this whole block.
        if (objNormalItem != null && objNotForSaleItem != null)
        {
            // criticalFlag 0 or 1 draws the purchasable layout and 2 the not-for-sale layout; any
            // other value leaves both nodes as they were.
            if (shopInformation.criticalFlag == 1 || shopInformation.criticalFlag == 0)
            {
                objNormalItem.SetActive(true);
                objNotForSaleItem.SetActive(false);
                // One currency icon is made visible for each of costType 0, 1, 7 and 8, and the
                // relaxation and NiuDanBi icons are optional. For any other costType, the icon
                // alphas stay as previously set.
                if (shopInformation.costType == 0)
                {
                    spriteGold.alpha = 1f;
                    spriteDiamond.alpha = 0f;
                    if (spriteRelexation != null)
                    {
                        spriteRelexation.alpha = 0f;
                    }
                    if (spriteNiuDanBi != null)
                    {
                        spriteNiuDanBi.alpha = 0f;
                    }
                }
                else if (shopInformation.costType == 1)
                {
                    spriteGold.alpha = 0f;
                    spriteDiamond.alpha = 1f;
                    if (spriteRelexation != null)
                    {
                        spriteRelexation.alpha = 0f;
                    }
                    if (spriteNiuDanBi != null)
                    {
                        spriteNiuDanBi.alpha = 0f;
                    }
                }
                else if (shopInformation.costType == 7)
                {
                    spriteGold.alpha = 0f;
                    spriteDiamond.alpha = 0f;
                    if (spriteRelexation != null)
                    {
                        spriteRelexation.alpha = 1f;
                    }
                    if (spriteNiuDanBi != null)
                    {
                        spriteNiuDanBi.alpha = 0f;
                    }
                }
                else if (shopInformation.costType == 8)
                {
                    spriteGold.alpha = 0f;
                    spriteDiamond.alpha = 0f;
                    if (spriteRelexation != null)
                    {
                        spriteRelexation.alpha = 0f;
                    }
                    if (spriteNiuDanBi != null)
                    {
                        spriteNiuDanBi.alpha = 1f;
                    }
                }
                // costType 7 prices are formatted through CommonUtil.ForMatCoinNumber; every other
                // type prints the raw cost.
                m_LabelPrice1.text = shopInformation.costType == 7 ? CommonUtil.ForMatCoinNumber(shopInformation.cost) : shopInformation.cost.ToString();
                // discount is on a 100 scale and 100 hides every discount visual. Example:
                // discount 80 shows costMoney as the second price and picks sprite discount8
                // through integer division.
                if (shopInformation.discount != 100)
                {
                    spriteDiscouont.alpha = 1f;
                    labelDiscountPrice.alpha = 1f;
                    labelDiscountPrice.text = shopInformation.costMoney.ToString();
                    spriteDiscountLine.alpha = 1f;
                    m_SpriteDiscountBG.alpha = 1f;
                    spriteDiscouont.spriteName = "discount" + shopInformation.discount / 10;
                }
                else
                {
                    labelDiscountPrice.alpha = 0f;
                    spriteDiscountLine.alpha = 0f;
                    m_SpriteDiscountBG.alpha = 0f;
                    spriteDiscouont.alpha = 0f;
                }
                // The deduction mark needs all three: deductionType text "7" or "8", a positive
                // canDeductionValue, and costType 1.
                if ((shopInformation.deductionType.Equals("7") || shopInformation.deductionType.Equals("8")) && shopInformation.canDeductionValue > 0 && shopInformation.costType == 1)
                {
                    spriteDeductionMark.alpha = 1f;
                }
                else
                {
                    spriteDeductionMark.alpha = 0f;
                }
            }
            else if (shopInformation.criticalFlag == 2)
            {
                objNormalItem.SetActive(false);
                objNotForSaleItem.SetActive(true);
            }
        }
        // newFlag 1 shows the new sprite, 2 the hot sprite, and 3 or more the optional season
        // sprite named after the flag (4 gives newFlag4); 0 shows none.
        spriteNew.alpha = ((shopInformation.newFlag == 1) ? 1f : 0f);
        spriteHot.alpha = ((shopInformation.newFlag == 2) ? 1f : 0f);
        if (spriteSeason != null)
        {
            spriteSeason.alpha = ((shopInformation.newFlag >= 3) ? 1f : 0f);
            if (shopInformation.newFlag >= 3)
            {
                spriteSeason.spriteName = "newFlag" + shopInformation.newFlag;
            }
        }
        // A nonzero star count shows the label and star sprite; the sprite becomes sred when the
        // item's effect flag is nonzero.
        if (itemInformation.star != 0)
        {
            labelStarFasion.text = itemInformation.star.ToString();
            spriteStarFasion.alpha = 1f;
            spriteStarFasion.spriteName = ((itemInformation.hasEffect == 0) ? "s" : "sred");
            labelStarFasion.alpha = 1f;
        }
        else
        {
            labelStarFasion.alpha = 0f;
            spriteStarFasion.alpha = 0f;
        }
        // Example: permissions 2 selects vip2.
        spriteMemberVIP.spriteName = "vip" + itemInformation.permissions;
        RefreshSelectObj(itemCode, shopInformation, itemInformation);
        BagInformation bagInfoByItemcode = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
        // The owned mark shows only for a bag entry flagged forever; no entry, or a non-forever
        // one, hides it.
        m_SpriteOwned.alpha = ((bagInfoByItemcode == null || !bagInfoByItemcode.M_IsForever) ? 0f : 1f);
        // Runs last so subclasses see a fully drawn cell.
        OnSetPanelBuyItemCell(itemCode);
    }

    /// <summary>
    /// The selected state applies when the shop's selected item code matches this cell and
    /// criticalFlag is not 2. In that state the name is hidden, the select mark shown, and the
    /// detail node shown only for bigType 1. The detail node is hidden first, so every other path
    /// leaves it off.
    /// </summary>
    protected virtual void RefreshSelectObj(int itemCode, ShopInformationManager.ShopInformation shopInfo, ItemInformationManager.ItemInformation itemInfo)
    {
        m_ObjItemDetail.SetActive(false);
        if (shopData.m_ItemCodeSelected == itemCode && shopInfo.criticalFlag != 2)
        {
            labelItemName.alpha = 0f;
            OnObjSelectMaskActive(itemCode, true);
            if (itemInfo.bigType == 1)
            {
                m_ObjItemDetail.SetActive(true);
            }
            else
            {
                m_ObjItemDetail.SetActive(false);
            }
        }
        else
        {
            labelItemName.alpha = 1f;
            OnObjSelectMaskActive(itemCode, false);
        }
    }

    protected virtual void OnObjSelectMaskActive(int itemCode, bool isSelected)
    {
        objSelectMark.SetActive(isSelected);
    }

    protected virtual void OnSetPanelBuyItemCell(int itemCode)
    {
    }

    private void RefreshSign(ItemInformationManager.ItemInformation info)
    {
        if (m_Sign == null)
        {
            return;
        }
        m_Sign.alpha = 0f;
        if (info.bigType == 0)
        {
            int num = DataShortcut.GetMyDatail().M_Gender == Gender.Male ? 0 : 100;
            if (info.smallType == 6 + num)
            {
                m_Sign.spriteName = SignType.CanUp.ToString().ToLower();
                m_Sign.alpha = 1f;
            }
            CharactorHostActionInfo charactorHostActionInfo = Singleton<CharactorHostActionModel>.instance[info.itemCode];
            if (charactorHostActionInfo == null)
            {
                return;
            }
            if (info.smallType == 20 + num)
            {
                m_Sign.spriteName = ((SignType)charactorHostActionInfo.Walk).ToString().ToLower();
                m_Sign.alpha = 1f;
            }
        }
    }
}
