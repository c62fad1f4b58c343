/// <summary>
/// Controller for the main shop view. It registers for the view's open and close events, buy-now
/// clicks and wardrobe item acknowledgements. OnInitShop sets the shop type to Normal, resets
/// filters and balances, applies the layout matching the type, selects all products, sends a server
/// message, resets prop data and requests timed product ids. OnGetTimeProductIdAck then feeds the
/// shop's item codes through the filter and shows the scene. List clicks switch between the effect
/// preview and the role preview before the base handling runs.
/// </summary>
public class ShopMallControl : ShopControl<ShopMainView>
{
    protected override void OnInit()
    {
    }

    protected override void OnAddShopEvent()
    {
        AddOpenViewEvent(GameEvent.SHOP_MAINVIEW_OPEN);
        AddCloseViewEvent(GameEvent.SHOP_MAINVIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, OnListBuyClick);
        AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBEITEM_ACK, OnWardRobeItemAck);
    }

    protected override void OnInitShop()
    {
        // Nothing is set up until acn is assigned.
        if (!(acn == null))
        {
            ShopData m_ShopData = DataShortcut.M_ShopData;
            m_ShopData.SetShopType(ShopType.Normal);
            Reset();
            // Each layout also raises SHOP_SHOW_TYPE with three flags; VIP passes true, false,
            // false and the others pass all true.
            if (m_ShopData.M_ShopType == ShopType.Normal)
            {
                acn.SetNormalShopUI();
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SHOW_TYPE, true, true, true);
            }
            else if (m_ShopData.M_ShopType == ShopType.Vip)
            {
                acn.SetVIPShopUI();
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SHOW_TYPE, true, false, false);
            }
            else if (m_ShopData.M_ShopType == ShopType.Kitty)
            {
                acn.SetKittyShopUI();
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SHOW_TYPE, true, true, true);
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
            OnItemTypeAllClick();
            Singleton<ClientSocket>.instance.SendMessage(700, 118, 0);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
            OnGetTimeProductIdReq(m_ShopData.M_ShopType);
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        // Resets the filters: avatar type _Last, all recommend, member, quality and part flags on,
        // no price sort, all product types and an empty keyword. The shown gender follows the
        // player's, and balances are copied to the view.
        DataShortcut.M_ShopData.M_GenderShow = DataShortcut.GetMyDatail().M_Gender;
        acn.goldCount = DataShortcut.GetMyDatail().M_GoldCash;
        acn.diamondCount = DataShortcut.GetMyDatail().M_DiamondCash;
        avatarTypeSel = AvatarType._Last;
        SetArrayBool(recommondType, true);
        SetArrayBool(productMember, true);
        SetArrayBool(productQuality, true);
        sortPrice = SortPrice.None;
        SetArrayBool(playerPartSel, true);
        productType = ProductType.All;
        keyWord = string.Empty;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SHOW_TYPE, true, true, true);
        base.Reset();
    }

    protected override void OnGetTimeProductIdAck(params object[] objs)
    {
        ShopData m_ShopData = DataShortcut.M_ShopData;
        // The filter's result becomes the first argument of OnFilterFinish.
        itemFilter.SetDataSource(m_ShopData.GetItemCodesByShop());
        OnFilterFinish(new object[] { itemFilter.GetResult() });
        HideSceneLoad.ShowScene = true;
    }

    private void OnWardRobeItemAck(params object[] objs)
    {
        // Ticket counts are recomputed before being shown.
        ResetMyTicketCount();
        acn.ticketTenCount = m_MyTicketTenCount;
        acn.ticketHundredCount = m_MyTicketHundredCount;
    }

    private void OnListBuyClick(params object[] objs)
    {
        // Clears the selection before opening the buy panel, so cells redraw unselected.
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        // objs[0] must be a boxed int; any other type throws on this cast.
        int num = (int)objs[0];
        // Only the VIP shop passes the extra arguments 1 and "Dialog1".
        if (DataShortcut.M_ShopData.M_ShopType == ShopType.Vip)
        {
            SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(num, DataShortcut.M_ShopData.M_ShopType, 1, "Dialog1", null);
        }
        else
        {
            SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(num, DataShortcut.M_ShopData.M_ShopType, (PanelBuySingleControl.OnBuyCancle)null);
        }
    }

    protected override void OnListCellClick(params object[] objs)
    {
        int num = (int)objs[0];
        ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[num];
        // Items of bigType 11 load an effect preview named by the item code; any other item
        // restores the role preview.
        if (itemInformation.bigType == 11)
        {
            acn.ChangeEffectPreview(num.ToString());
        }
        else
        {
            acn.CloseEffectPreview();
        }
        base.OnListCellClick(objs);
    }

    private void OnItemDetailClick(params object[] objs)
    {
        int num = (int)objs[0];
        string tips = Singleton<ItemInformationManager>.instance[itemsInList[num]].tips;
        acn.ShowItemDetail(num, tips);
    }

    protected override void PopUpNoticeDlg(string message)
    {
        acn.PopUpNoticeDlg(message);
    }

    private void SetArrayBoolFalse(bool[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = false;
        }
    }

    protected override void ResetMoneyLabel()
    {
        if (acn != null)
        {
            acn.goldCount = DataShortcut.GetMyDatail().M_GoldCash;
            acn.diamondCount = DataShortcut.GetMyDatail().M_DiamondCash;
            // Here the ticket labels come from the bag's small and big deduction counts, whereas
            // OnWardRobeItemAck uses the controller's own counts.
            acn.ticketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
            acn.ticketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();
        }
    }
}
