/*
 * Keeps the cart button in step with the shop data and adds products to the cart. A single-item
 * add picks a product for the item code and skips items already in the cart. The add-all action
 * walks the equipped items of the shop's preview avatar and adds those whose shop entry passes the
 * critical-flag check. Any successful add plays the fly-to-cart animation from the clicked
 * object's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class CartButtonControl : BaseViewControl<CartButtonView>
{
    #region 初始化数据
    protected override void OnInit()
    {
        
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.BUTTONCART_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BUTTONCART_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE, OnCartItemChange);
        AddSingleViewEvent(GameEvent.SHOP_ADDTOCART_CLICK, AddToCart);
        AddSingleViewEvent(GameEvent.SHOP_ALLADDCART_CLICK, OnBtnAllAddClick);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.SetCartItemCount(DataShortcut.M_ShopData.GetCartItemCount());
        }
        else
        {
            LogManager.instance.DebugLogError("ButtonCart View Missing!");
        }
    }
    #endregion

    protected override void OnUpdate()
    {
        
    }

    public override void Reset()
    {

    }

    private void OnCartItemChange(params object[] objs)
    {
        acn.SetCartItemCount(DataShortcut.M_ShopData.GetCartItemCount());
    }

    private void AddToCart(params object[] objs)
    {
        // objs carries the item code at index 0 and the source Transform at index 1, whose
        // position starts the animation.
        int itemCode = (int)objs[0];
        Transform transform = objs[1] as Transform;
        // An item already in the cart returns early, so no duplicate is added and no animation
        // plays.
        if (DataShortcut.M_ShopData.CartContainsItem(itemCode))
        {
            return;
        }

        ItemInformationManager.ItemInformation iteminfo = ItemInformationManager.instance[itemCode];
        // Effect items add the first product listed for the item; every other item adds its
        // default product.
        if (iteminfo.bigType == (int)ItemBigType.Effect)
        {
            DataShortcut.M_ShopData.AddToCart(DataShortcut.M_ShopData.GetProductIDsByItem(itemCode)[0]);
        }
        else
        {
            DataShortcut.M_ShopData.AddToCart(DataShortcut.M_ShopData.GetDefaultProductId(itemCode));
        }
        acn.ShowAddToCartAni(transform.position);
    }

    private void OnBtnAllAddClick(params object[] objs)
    {
        bool hasAddCart = false;
        List<int> items = DataShortcut.M_ShopData.M_AvatarInfoRole.GetEquipItems();
        ItemInformationManager.ItemInformation iteminfo;
        ShopInformationManager.ShopInformation shopItem;
        // When the preview gender matches the player's own gender, items the player already has
        // equipped are skipped; for the other gender every equipped preview item is a candidate.
        if (DataShortcut.M_ShopData.M_GenderShow == DataShortcut.GetMyDatail().M_Gender)
        {
            AvatarInfo m_AvatarInfo = DataShortcut.GetMyDatail().GetAvatarInfo();
            for (int i = 0; i < items.Count; i++)
            {
                iteminfo = ItemInformationManager.instance[items[i]];
                shopItem = ShopInformationManager.instance[DataShortcut.M_ShopData.GetDefaultProductId(items[i])];
                if (!m_AvatarInfo.IsEquip(items[i]) && shopItem.criticalFlag != 2)
                {
                    DataShortcut.M_ShopData.AddToCart(DataShortcut.M_ShopData.GetDefaultProductId(items[i]));
                    hasAddCart = true;
                }
            }
        }
        else
        {
            for (int i = 0; i < items.Count; i++)
            {
                iteminfo = ItemInformationManager.instance[items[i]];
                shopItem = ShopInformationManager.instance[DataShortcut.M_ShopData.GetDefaultProductId(items[i])];
                if (shopItem.criticalFlag != 2)
                {
                    // This branch adds shopItem.productID, the product looked up from the default
                    // ID, while the first branch passes the default ID directly.
                    DataShortcut.M_ShopData.AddToCart(shopItem.productID);
                    hasAddCart = true;
                }
            }
        }
        
        // hasAddCart chooses between the animation plus purchase prompt and the other language
        // string; objs[0] must be the clicked GameObject.
        if (hasAddCart)
        {
            GameObject btnObj = (objs[0] as GameObject);
            acn.ShowAddToCartAni(btnObj.transform.position);

            PopupMessage(UserMgr.getInstance.languageReader[LanguageKey.SETPURCHASE_PROMPT]);
        }
        else
        {
            PopupMessage(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BATCH_BUY_TIP11"]);
        }
    }

    private void PopupMessage(string message)
    {
        PromptDlg.getInstance.initSimple(message, "Notice");
    }
}
