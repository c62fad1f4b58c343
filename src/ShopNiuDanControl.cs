/*
 * Controls the NiuDan shop view. OnInitShop refreshes the currency labels, switches the shared
 * ShopData to the NiuDan shop, feeds its item codes to the filter, selects all item types and
 * requests time-limited product ids. The ack re-reads the item codes and applies the filter. An
 * exchange ack updates the NiuDan currency label and sends an equip request for items whose
 * bigType is 0.
 */
using UnityEngine;

public class ShopNiuDanControl : ShopControl<ShopNiuDanView>
{
    protected override void OnInit()
    {
    }

    protected override void OnInitShop()
    {
        if (acn != null)
        {
            ShopData Data = DataShortcut.M_ShopData;

            // Reset writes to acn without a null check, so it runs only inside this guarded
            // branch.
            this.Reset();

            Data.SetShopType(ShopType.NiuDan);
            itemFilter.SetDataSource(Data.GetItemCodesByShop());

            OnItemTypeAllClick();
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);

            // The reply arrives in OnGetTimeProductIdAck.
            base.OnGetTimeProductIdReq(Data.M_ShopType);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("NiuDanShop View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    protected override void OnAddShopEvent()
    {
        AddOpenViewEvent(GameEvent.NIUDANSHOP_VIEW_OPEN);        
        AddCloseViewEvent(GameEvent.NIUDANSHOP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOP_DUIHUAN_CLICK, OnListDuiHuanClick);

        AddSingleViewEvent(GameEvent.SHOP_NIUDAN_EXCHANGE_ACK, NiuDanExchangeAck);
        AddSingleViewEvent(GameEvent.BACKPACK_GET_ITEMS_ACK, RefreshCell);
    }

    public void NiuDanExchangeAck(params object[] objs)
    {
        // objs[0] is the new NiuDan currency count and objs[1] is the item code; both are boxed
        // ints.
        int niuDanbiCount = (int)objs[0];
        int itemCode = (int)objs[1];
        acn.niuDanbiCount = niuDanbiCount;
        //道具类型常量
        const int ItemType_isDevice = 0;//装备类型（帽子，衣服，裤子等）
        var itemInfo = Singleton<ItemInformationManager>.instance[itemCode];

        //当道具为装备 直接穿上
        if(itemInfo.bigType == ItemType_isDevice)
        {
            BackPackMessage.HODblClickReq(itemCode, 0);
        }        
    }

    private void RefreshCell(params object[] objs)
    {
        RefreshShopCells();
    }
    protected override void OnGetTimeProductIdAck(params object[] objs)
    {
        ShopData Data = DataShortcut.M_ShopData;

        // The item codes are re-read after the ack, and the current filter result is shown before
        // the scene is revealed.
        itemFilter.SetDataSource(Data.GetItemCodesByShop());
        OnFilterFinish(itemFilter.GetResult());
        HideSceneLoad.ShowScene = true;
    }

    /// <summary>
    /// 筛选类型开始
    /// </summary>
    /// <param name="condition"></param>
    private void SelectTypeForFilter(long condition)
    {
        //1_ 重置 filter 2_显示所有的物品itemCode到itemUI界面 刷新itemUI界面
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, condition);
    }

    /// <summary>
    /// 开始筛选
    /// </summary>
    private void StartFilter()
    {
        OnFilterFinish(itemFilter.GetResult());
    }

    private void OnListDuiHuanClick(params object[] objs)
    {
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        int itemId = (int)objs[0];
        // The chosen item code is stored in the shared ShopData before the buy popup opens.
        DataShortcut.M_ShopData.m_ItemCodeSelected = itemId;
        acn.PopupBuy();
    }

    public override void Reset()
    {
        acn.goldCount = DataShortcut.GetMyDetail().M_GoldCash;
        acn.diamondCount = DataShortcut.GetMyDetail().M_DiamondCash;
        acn.niuDanbiCount = DataShortcut.GetMyDatail().M_NiudanCash;
        base.Reset();
    }

    /// <summary>
    /// This sets the same three labels as Reset, without resetting the base state.
    /// </summary>
    protected override void ResetMoneyLabel()
    {
        acn.goldCount = DataShortcut.GetMyDetail().M_GoldCash;
        acn.diamondCount = DataShortcut.GetMyDetail().M_DiamondCash;
        acn.niuDanbiCount = DataShortcut.GetMyDatail().M_NiudanCash;
    }

    protected override void OnItemTypeClothClick(params object[] objs)
    {
        base.OnItemTypeClothClick(objs);

        // After the base cloth handler runs, the HAIR condition is switched off.
        itemFilter.SetCondition(FilterType.HAIR, false);
    }
}
