/// <summary>
/// Drives a room shop view through game events. The view raises type and item clicks carrying the
/// clicked content and its shop type, and the handlers here read them as objs[0] and objs[1].
/// InitTitlesByShopType fills the title list from RoomShopData and selects the first title. An item
/// click opens a buy or use dialog depending on whether the bag holds the item. Subclasses supply
/// the dialogs, the title refresh and purchase-success handling through the empty virtual hooks.
/// </summary>
public class RoomShopControl : BaseViewControl<RoomShopView>
{
    RoomShopView m_View { get { return acn; } }
    /// <summary>
    /// Shop type of the most recent type or item click; every click overwrites it, so subclasses
    /// see the shop of the latest view event.
    /// </summary>
    protected ShopType m_CurActivityShopType;

    public RoomShopControl()
    {
    }

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddSingleViewEvent(GameEvent.ROOM_SHOP_TYPE_CLICK, OnTypeClick);
        AddSingleViewEvent(GameEvent.ROOM_SHOP_ITEM_CLICK, OnItemClick);
        AddSingleViewEvent(GameEvent.ROOM_SHOP_BUY_ITEM_SUCCESS, OnBuyItemSuccess);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (m_View == null)
        {
            Singleton<LogManager>.instance.DebugLogError("RoomShopView View Missing!");
            return;
        }
    }

    protected void InitTitlesByShopType(ShopType shopType)
    {
        RoomShopData data = DataShortcut.M_RoomShopData;
        // GetTitleListByType must run before the type cells render, since it fills the title names
        // and shop types those cells look up.
        var lsttype = data.GetTitleListByType(shopType);
        m_View.SetTypeList(lsttype);

        // The first title is auto-clicked with the title and shop type in the same order the
        // view's event uses, e.g. titles [201, 203] select 201.
        if (lsttype.Count > 0)
        {
            OnTypeClick(lsttype[0], shopType);
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    protected virtual void OnTypeClick(params object[] objs)
    {
        // objs[0] is the clicked title key and objs[1] the view's boxed ShopType, in the order
        // RoomShopView.OnTypeSelect sends them.
        int type = (int)objs[0];
        m_CurActivityShopType = (ShopType)(int)objs[1];
        RefreshTitle(type);
    }

    private void OnItemClick(params object[] objs)
    {
        int itemPid = (int)objs[0];
        m_CurActivityShopType = (ShopType)(int)objs[1];
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[itemPid];
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[shopInfo.itemCode];
        BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(shopInfo.itemCode);
        // No bag entry means the item isn't owned, so the buy dialog opens; otherwise the use
        // dialog does.
        if (bagInfo == null )
        {
            OnBuyNoticeDlg(itemInfo, shopInfo);
        }
        else
        {
            OnUseNoticeDlg(itemInfo, shopInfo);
        }
    }

    protected virtual void RefreshTitle(int title) { }

    protected virtual void OnBuyNoticeDlg(ItemInformationManager.ItemInformation itemInfo, ShopInformationManager.ShopInformation shopInfo) { }

    protected virtual void OnUseNoticeDlg(ItemInformationManager.ItemInformation itemInfo, ShopInformationManager.ShopInformation shopInfo) { }

    protected virtual void OnUseConfirmClick(string param) { }

    protected virtual void OnBuyItemSuccess(params object[] objs) { }

    protected void RefreshCount(int itemCode)
    {
        BagData data = DataShortcut.M_BagData;
        // Decrements the item's stored count by one and redraws the item cells; at zero nothing
        // changes, so the count isn't pushed below zero here.
        if (data.GetItemTimes(itemCode) > 0)
        {
            data.AddItemTimes(itemCode, -1);
            m_View.RefreshCell();
        }
    }

    protected void OnBuyConfirmClick(string param)
    {
        // param is the product ID as text; int.Parse throws FormatException on non-numeric input.
        // The three zero arguments are passed as they stand.
        int itemPID = int.Parse(param);
        ShopMessage.SHBuyItemReq(itemPID, 0, 0, 0);
    }
}
