/*
 * Shop controller for the title-grouped shop. On init it switches the shop data to this shop type,
 * feeds the item filter, selects the first title and fills the money labels and the title list.
 * Clicking a title rebuilds the list from products carrying that title and matching the preview
 * gender. Buy-now clears the item selection and opens the purchase panel.
 */
using System.Collections.Generic;

public class DisneyShopControl : ShopControl<DisneyShopView>
{
    /// <summary>
    /// Title value currently selected, taken from the title collection; OnShopReset sets it back to
    /// 0.
    /// </summary>
    private int titleSel;
    private DisneyProductTitleDataCollection typeCollection;

    #region 初始化数据
    protected override void OnInit()
    {
    }

    protected override void OnAddShopEvent()
    {
        AddOpenViewEvent(GameEvent.DISNEYSHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.DISNEYSHOP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.DISNEYSHOP_PRODUCTTYPE_CLICK, SelectProductType);
        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, ShowPanelBuy);
    }

    protected override void OnInitShop()
    {
        if (acn != null)
        {
            ShopData shopData = DataShortcut.M_ShopData;
            shopData.SetShopType(ShopType.Disney);
            itemFilter.SetDataSource(shopData.GetItemCodesByShop());

            // With an empty title collection, titleSel keeps its previous value.
            if (shopData.GetDisneyProductTitle().count > 0)
            {
                titleSel = shopData.GetDisneyProductTitle().keys[0];
            }
            
            ResetMoneyLabel();
            acn.SetItemTypeData(shopData.GetDisneyProductTitle());
            HideSceneLoad.ShowScene = true;
        }
        else
        {
            LogManager.instance.DebugLogError("DisneyShop View Missing!");
        }
    }
    #endregion

    protected override void OnUpdate()
    {
        
    }

    protected override void OnShopReset()
    {
        titleSel = 0;
    }

    private void SelectProductType(params object[] objs)
    {
        // objs[0] is a data index into the title collection, turned here into that entry's title
        // value.
        titleSel = DataShortcut.M_ShopData.GetDisneyProductTitle().GetDataValueAt((int)objs[0]).title;
        acn.RefreshShopList(ShopTypeFilter(titleSel, DataShortcut.M_ShopData.M_GenderShow));
    }

    private void ShowPanelBuy(params object[] objs)
    {
        // -1 clears the selected item code before the purchase panel opens for the product.
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        int productID = (int)objs[0];
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(productID, DataShortcut.M_ShopData.M_ShopType);
    }

    protected override void ResetMoneyLabel()
    {
        acn.SetGoldCount(DataShortcut.GetMyDatail().M_GoldCash);
        acn.SetDiamondCount(DataShortcut.GetMyDatail().M_DiamondCash);
        acn.SetDeductionTen(DataShortcut.M_BagData.GetSmallDeductionCount());
        acn.SetDeductionThousand(DataShortcut.M_BagData.GetBigDeductionCount());
    }

    private List<int> ShopTypeFilter(int title, Gender gender)
    {
        List<int> filter = new List<int>();
        ShopInformationManager.ShopInformation subShopItem;
        List<int> shopItems = DataShortcut.M_ShopData.GetDisneyShopProducts();
        foreach (int productID in shopItems)
        {
            subShopItem = ShopInformationManager.instance[productID];
            if (subShopItem.title == title)
            {
                // Item gender 1 matches a male preview and 2 a female one, while 0 passes for
                // either; for example a female preview keeps items with gender 2 or 0.
                if (ItemInformationManager.instance[subShopItem.itemCode].gender == (gender == Gender.Male ? 1 : 2) ||
                    ItemInformationManager.instance[subShopItem.itemCode].gender == 0)
                {
                    // Several products can share one item code; Contains keeps each item code
                    // once, in first-seen order.
                    if (!filter.Contains(subShopItem.itemCode))
                    {
                        filter.Add(subShopItem.itemCode);
                    }
                }
            }
        }
        return filter;
    }

    protected override void PopUpNoticeDlg(string message)
    {
        acn.PopUpNoticeDlg(message);
    }

    protected override void RefreshShopList(List<int> itemInList)
    {
        acn.RefreshShopList(itemInList);
    }
}
