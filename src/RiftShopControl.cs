/*
 * Runs the Rift currency shop on top of ShopControl. When the shop initialises and acn is set, it
 * switches the shared ShopData to the Rift type, gives that shop's item codes to the filter, shows
 * the player's Rift cash and sets HideSceneLoad.ShowScene. It listens for property changes,
 * buy-now clicks and buy acknowledgements. A buy click sends a request for the item's default Rift
 * product, and result code 0 refreshes the shop cells. Leaving the shop sends the player to the
 * Rift state through ROOM_GOTO.
 */
using UnityEngine;
public class RiftShopControl : ShopControl<RiftShopView>
{
    protected override void OnInit()
    {
    }
    protected override void OnInitShop()
    {
        if (acn != null)
        {
            ShopData shopData = DataShortcut.M_ShopData;
            // The shop type is set on the same ShopData instance before item codes are requested
            // from it.
            shopData.SetShopType(ShopType.Rift);
            itemFilter.SetDataSource(shopData.GetItemCodesByShop());
            acn.SetRiftCoin(DataShortcut.GetMyDetail().M_RCash);
            HideSceneLoad.ShowScene = true;
        }
        else
        {
        }
    }
    protected override void OnUpdate()
    {

    }
    protected override void OnAddShopEvent()
    {
        AddOpenViewEvent(GameEvent.RIFTSHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.RIFTSHOP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, OnUserPropertyChange);
        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, OnBuyClick);
        AddSingleViewEvent(GameEvent.RIFTSHOP_BUY_ACK,OnBuyAck);
    }
    //退出这个shop
    protected override void ExitShop()
    {
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.ROOM_GOTO,State.StateRift);
    }
    //角色属性改变的事件
    private void OnUserPropertyChange(params object[] objs)
    {
        // Expects objs as (PropertyType, int). Only Rift (SRCCash) changes update this shop's balance
        // label.
        PropertyType type = (PropertyType)objs[0];
        int value = (int)objs[1];
        switch (type)
        {
            case PropertyType.SRCCash:
                acn.SetRiftCoin(value);
                break;
            default:
                break;
        }
    }
    private void OnBuyClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        // Asks for the default product with ShopType.Rift passed explicitly, then sends that id in
        // the request.
        ShopMessage.TuiTuBuyReq(DataShortcut.M_ShopData.GetDefaultProductId(itemCode,ShopType.Rift));
    }
    private void OnBuyAck(params object[] objs)
    {
        int resCode = (int)objs[0];
        // Any non-zero result code leaves the cells as they were.
        if(resCode == 0)
        {
            acn.RefreshShopCells();
        }
    }
    //过滤器相关
    private void SelectTypeForFilter(long condition)
    {
        // Raises the all-products event first and then the item-type filter event with condition,
        // in that order.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, condition);
    }
    private void StartFilter()
    {
        // Hands the filter's current result straight to OnFilterFinish.
        OnFilterFinish(itemFilter.GetResult());
    }
}
