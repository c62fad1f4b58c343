/// <summary>
/// The wedding shop (the marry shop's outfits and scenes), opened from the wedding room. Buying
/// goes through the buy panel; an owned scene is used in the room with MR_USEITEM_REQ.
/// </summary>
public class WeddingShopControl : ShopControl<WeddingShopView>
{
    protected override void OnInit()
    {
    }

    protected override void OnAddShopEvent()
    {
        AddOpenViewEvent(GameEvent.WEDDING_SHOPVIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEDDING_SHOPVIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, ShowPanelBuy);
        AddSingleViewEvent(GameEvent.WEDDING_SHOPLISTUSE_CLICK, OnUseClick);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, OnPropertyChange);
    }

    protected override void OnInitShop()
    {
        if (acn != null)
        {
            ShopData shopData = DataShortcut.M_ShopData;
            shopData.SetShopType(ShopType.Marry);
            itemFilter.SetDataSource(shopData.GetItemCodesByShop());
            ResetMoneyLabel();
            CreatRole(GetDefaultRoleInfo(shopData.M_GenderShow));
            RefreshShopList(shopData.GetItemCodesByShop());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("WeddingShop View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    protected override void ResetMoneyLabel()
    {
        acn.SetGoldCount(DataShortcut.GetMyDatail().M_GoldCash);
        acn.SetDiamondCount(DataShortcut.GetMyDatail().M_DiamondCash);
    }

    protected override void PopUpNoticeDlg(string message)
    {
        acn.PopupMessage(message);
    }

    private void ShowPanelBuy(params object[] objs)
    {
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        int productID = (int)objs[0];
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(productID, DataShortcut.M_ShopData.M_ShopType);
    }

    /// <summary>
    /// Uses an owned item (the list's content is its item code) in the room and leaves the shop.
    /// </summary>
    private void OnUseClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        WeddingMessage.MR_USEITEM_REQ(DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.Marry));
        acn.ExitShop();
    }

    private void OnPropertyChange(params object[] objs)
    {
        ResetMoneyLabel();
    }
}
