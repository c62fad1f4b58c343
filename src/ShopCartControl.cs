/*
 * Keeps the shop cart's voucher counts and its gold and diamond totals in step with what is
 * selected in the cart, and turns the cart's actions into shop requests. ShopCartView raises a
 * game event for each click, and AddEvent maps each one to a handler here. Handlers that change
 * the cart update DataShortcut.M_ShopData and then run SetTicketMax, SetTicketUse and SetCost in
 * that order, because use counts are reset from the maxima and the cost is computed from the use
 * counts. The mode held in buyType decides whether vouchers apply and whether confirming sends a
 * batch-buy request or opens the friend list. Server acks refresh the balance labels and the cart.
 */
using UnityEngine;
using System;

public class ShopCartControl : BaseViewControl<ShopCartView>
{
    //以下拿这张卡能使用的最大值，如果只有10卡，这假如碰上买270的东西，则最大只能使用2张 ticketTenMax[0],10张ticketHundredMax[0]
    // ticket mean voucher, 以下是与卡有关的
    private int ticketTenMax;
    private int ticketHundredMax;
    /// <summary>
    /// Counts the player has chosen, kept within 0..max by the add and reduce handlers. Each small
    /// voucher takes 10 diamonds off the cost and each big one takes 1000.
    /// </summary>
    private int ticketTenUse;
    private int ticketHundredUse;

    /// <summary>
    /// Figures from the last SetCost call. The add and reduce handlers also read diamondUseTotal to
    /// recompute the net cost without re-reading the cart.
    /// </summary>
    private int goldUseTotal;
    private int diamondUseTotal;
    private int diamondReduceTen;
    private int diamondReduceHundred;
    private int diamondUseActually;

    /// <summary>
    /// Only Buy lets SetTicketMax keep nonzero maxima, and only Buy sends a purchase straight from
    /// confirm.
    /// </summary>
    private BuyType buyType;
    /// <summary>
    /// Decide which purchase options ShowSend displays. The SHOP_SHOW_TYPE event sets them, but
    /// they are applied only in Init, so a change that arrives after the view has initialised shows
    /// only on the next Init.
    /// </summary>
    private bool m_IsShowBuy = true;
    private bool m_IsShowGift = true;//是否显示送礼
    private bool m_IsShowAgencyPay = true;//是否显示代付
    public ShopCartControl()
    {

    }
    protected override void OnInit()
    {

    }
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.SHOP_CARTVIEW_OPEN);
        AddCloseViewEvent(GameEvent.SHOP_CARTVIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOP_ITEMSELECT_CLICK, new EventHandler(SelectItem));
        AddSingleViewEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, new EventHandler(SelectProduct));
        AddSingleViewEvent(GameEvent.SHOP_CANCELITEM_CLICK, new EventHandler(DeleteItem));
        AddSingleViewEvent(GameEvent.SHOP_CARTTICKETTENADD_CLICK, new EventHandler(AddTicketTenUse));
        AddSingleViewEvent(GameEvent.SHOP_CARTTICKETTENREDUCE_CLICK, new EventHandler(ReduceTicketTenUse));
        AddSingleViewEvent(GameEvent.SHOP_CARTTICKETHUNDREDADD_CLICK, new EventHandler(AddTicketHundredUse));
        AddSingleViewEvent(GameEvent.SHOP_CARTTICKETHUNDREDREDUCE_CLICK, new EventHandler(ReduceTicketHundredUse));
        AddSingleViewEvent(GameEvent.SHOP_CARTCKBBUY_CLICK, new EventHandler(OnCheckBoxBuy));
        AddSingleViewEvent(GameEvent.SHOP_CARTCKBGIFT_CLICK, new EventHandler(OnCheckBoxSend));
        AddSingleViewEvent(GameEvent.SHOP_CARTCKBAGENCYPAY_CLICK, new EventHandler(OnCheckBoxAgencyPay));
        AddSingleViewEvent(GameEvent.SHOP_CART_CONFIRM_CLICK, new EventHandler(CartConfirm));
        AddSingleViewEvent(GameEvent.SHOP_FRIENDLISTCONFIRM_CLICK, new EventHandler(OnFriendListConfirm));
        AddSingleViewEvent(GameEvent.SHOP_FRIENDLISTCLOSE_CLICK, new EventHandler(CloseFriendList));
        AddSingleViewEvent(GameEvent.SHOP_SHBATCHBUY_ACK, new EventHandler(OnBatchBuyAck));
        AddSingleViewEvent(GameEvent.SHOP_SHBILL_ACK, new EventHandler(OnBillAck));
        AddSingleViewEvent(GameEvent.SHOP_SHSENDITEM_ACK, new EventHandler(OnSendItemAck));
        AddCustomerEvent(GameEvent.SHOP_SHOW_TYPE, new EventHandler(OnShowType));
    }
    /// <summary>
    /// Runs when the view opens. SelectAll is hooked directly on GameEventControl rather than
    /// through AddEvent, and Reset removes it again.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        acn = (ShopCartView)objs[0];
        if (acn != null)
        {
            GameEventControl.instance.AddEventHandler(GameEvent.SHOP_BTNSELECTALL_CLICK, new EventHandler(SelectAll));

            Init();
        }
    }
    public override void Reset()
    {
        // A new delegate for the same method and instance compares equal, so this removes the
        // handler added in OnInitView.
        GameEventControl.instance.RemoveEventHandler(GameEvent.SHOP_BTNSELECTALL_CLICK, new EventHandler(SelectAll));
    }
    private void Init()
    {
        // Buy mode must be set before SetTicketMax, which zeroes the maxima in any other mode.
        buyType = BuyType.Buy;
        SetTicketMax();
        // The deduction panel is shown only if at least one voucher type can be used.
        acn.SetDeductionState(ticketTenMax != 0 || ticketHundredMax != 0);
        // The cart opens with as many vouchers applied as allowed, and SetCost must run after
        // these counts are set.
        ticketTenUse = ticketTenMax;
        ticketHundredUse = ticketHundredMax;

        SetCost();

        acn.ticketTenUse = ticketTenUse;
        acn.ticketHundredUse = ticketHundredUse;

        RefreshDeductionHundredButtonState();
        RefreshDeductionTenButtonState();

        acn.goldCount = DataShortcut.GetMyDatail().M_GoldCash;
        acn.diamondCount = DataShortcut.GetMyDatail().M_DiamondCash;
        acn.ticketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
        acn.ticketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();

        buyType = BuyType.Buy;

        acn.SetListDataCollection(DataShortcut.M_ShopData.M_CartListData);

        SetCkbSelectAllState();

        // The Marry shop hides the voucher area even though the deduction state was set above.
        if (DataShortcut.M_ShopData.M_ShopType == ShopType.Marry)
            acn.SetNoDeduction();

        acn.SetVIPState(DataShortcut.M_ShopData.M_ShopType == ShopType.Vip || UserMgr.getInstance.ShieldState == 1);


        acn.ShowSend(m_IsShowBuy, m_IsShowGift, m_IsShowAgencyPay);
    }
    protected override void OnUpdate()
    {

    }

    /// <summary>
    /// Example: if the cart allows 5 small vouchers and the bag holds 3, ticketTenMax becomes 3; it
    /// then drops to 0 if the mode is not Buy or the shop is Marry.
    /// </summary>
    private void SetTicketMax() // 最大的折扣券使用量
    {
        ticketTenMax = 0;
        ticketHundredMax = 0;
        DataShortcut.M_ShopData.GetCartTotalDeduction(ref ticketTenMax, ref ticketHundredMax);

        int smallTicketCount = DataShortcut.M_BagData.GetSmallDeductionCount();
        if (ticketTenMax > smallTicketCount) // 如果折扣券使用量高于已有折扣券数量，则将折扣券使用量设置为已有折扣券数量
            ticketTenMax = smallTicketCount;

        int bigTicketCount = DataShortcut.M_BagData.GetBigDeductionCount();
        if (ticketHundredMax > bigTicketCount) // 大折扣券的使用量高于已有大折扣券数量，则将大折扣券的使用量设置为已有大折扣券数量
            ticketHundredMax = bigTicketCount;

        // Vouchers apply only in buy mode and never in the Marry shop.
        if (buyType != BuyType.Buy || DataShortcut.M_ShopData.M_ShopType == ShopType.Marry)
        {
            ticketTenMax = 0;
            ticketHundredMax = 0;
        }
    }

    /// <summary>
    /// Discards any manual adjustment by resetting both counts to their maxima, then pushes the
    /// counts and button states to the view. Call it after SetTicketMax.
    /// </summary>
    private void SetTicketUse() // 相应折扣券的使用量
    {
        ticketTenUse = ticketTenMax;
        acn.ticketTenUse = ticketTenUse;
        RefreshDeductionTenButtonState();
        ticketHundredUse = ticketHundredMax;
        acn.ticketHundredUse = ticketHundredUse;
        RefreshDeductionHundredButtonState();
    }

    /// <summary>
    /// Example: with diamondUseTotal 1250, ticketTenUse 3 and ticketHundredUse 1, the deductions
    /// are 30 and 1000 and the net diamond cost is 220. Vouchers never reduce the gold cost.
    /// </summary>
    private void SetCost() // 操作折扣券使用，对消费进行计算
    {
        goldUseTotal = 0;
        diamondUseTotal = 0;
        diamondReduceTen = 0;
        diamondReduceHundred = 0;
        diamondUseActually = 0;

        DataShortcut.M_ShopData.GetCartTotalCost(ref goldUseTotal, ref diamondUseTotal);
        diamondReduceTen = ticketTenUse * 10;
        diamondReduceHundred = ticketHundredUse * 1000;
        diamondUseActually = diamondUseTotal - diamondReduceTen - diamondReduceHundred;

        acn.goldUseTotal = goldUseTotal;
        acn.diamondTotal = diamondUseTotal;
        acn.diamondReduceTen = diamondReduceTen;
        acn.diamondReduceHundred = diamondReduceHundred;
        acn.diamondUseActually = diamondUseActually;
    }

    private void SetCkbSelectAllState()
    {
        // SelectAll is detached while the checkbox is set, so that a state-change raised by
        // SetState cannot loop back and select or unselect the whole cart.
        GameEventControl.instance.RemoveEventHandler(GameEvent.SHOP_BTNSELECTALL_CLICK, new EventHandler(SelectAll));

        // The box is ticked only when at least one item is selected and every item is selected.
        acn.SetCkbAllState(!DataShortcut.M_ShopData.IsNothingInCartSelected() && DataShortcut.M_ShopData.IsAllThingInCartSelected());

        GameEventControl.instance.AddEventHandler(GameEvent.SHOP_BTNSELECTALL_CLICK, new EventHandler(SelectAll));
    }

    /// <summary>
    /// objs[0] is the checkbox's new state. The select-all state is not refreshed here, since the
    /// checkbox already shows that state.
    /// </summary>
    private void SelectAll(params object[] objs) // 订单中的全选按钮
    {
        bool selected = (bool)objs[0];
        if (selected)
            DataShortcut.M_ShopData.SelectAllProductsInCart();
        else
            DataShortcut.M_ShopData.UnSelectAllProductInCart();

        DataShortcut.M_ShopData.CartDataChanged();

        SetTicketMax();
        SetTicketUse();
        SetCost();
    }

    private void SelectItem(params object[] objs) // 点击商品状态，一件件选择
    {
        int itemIndex = (int)objs[0];
        // An index at or beyond the cart count is ignored.
        if (itemIndex < DataShortcut.M_ShopData.GetCartItemCount())
        {
            ShopItemInfo itemInfo = DataShortcut.M_ShopData.GetCartValueAt(itemIndex);
            itemInfo.isSelected = !itemInfo.isSelected;
            DataShortcut.M_ShopData.CartDataChanged();

            SetTicketMax();
            SetTicketUse();
            SetCost();

            // Toggling one item can complete or break a full selection, so the select-all box is
            // recomputed.
            SetCkbSelectAllState();
        }
    }

    /// <summary>
    /// objs[0] is the cart index and objs[1] the product index, 0 to 3, sent by the view. The
    /// choice is stored on the cart item and the totals are recomputed from the cart data.
    /// </summary>
    private void SelectProduct(params object[] objs) // 在订单中选择商品的类型
    {
        int itemIndex = (int)objs[0];
        int productIndex = (int)objs[1];
        DataShortcut.M_ShopData.GetCartValueAt(itemIndex).selectProductIndex = productIndex;
        DataShortcut.M_ShopData.CartDataChanged();

        SetTicketMax();
        SetTicketUse();
        SetCost();
    }

    /// <summary>
    /// Removes the item at the cart index in objs[0] and recomputes the vouchers and the cost.
    /// </summary>
    private void DeleteItem(params object[] objs) // 移除商品
    {
        int itemIndex = (int)objs[0];

        DataShortcut.M_ShopData.RemoveProductAt(itemIndex);
        DataShortcut.M_ShopData.CartDataChanged();

        SetTicketMax();
        SetTicketUse();
        SetCost();
    }

    /// <summary>
    /// Raises the small-voucher count by one, up to ticketTenMax, and updates the labels directly
    /// instead of calling SetCost. Example: total 1250, small count 2→3, big count 1 gives a net
    /// cost of 1250-30-1000 = 220.
    /// </summary>
    private void AddTicketTenUse(params object[] objs) // 购物车中小折扣券增加
    {
        if (ticketTenUse < ticketTenMax) // 使用量少于最多量则可以继续增加
        {
            ticketTenUse++;
            acn.ticketTenUse = ticketTenUse;
            acn.diamondReduceTen = ticketTenUse * 10;
            acn.diamondUseActually = diamondUseTotal - ticketTenUse * 10 - ticketHundredUse * 1000;
            RefreshDeductionTenButtonState();
        }
    }

    /// <summary>
    /// Lowers the small-voucher count by one while it is above 0, updating the labels the same way.
    /// </summary>
    private void ReduceTicketTenUse(params object[] objs) // 购物车中小折扣券减少
    {
        if (ticketTenUse > 0) // 使用量还有下限就可以继续减少
        {
            ticketTenUse--;
            acn.ticketTenUse = ticketTenUse;
            acn.diamondReduceTen = ticketTenUse * 10;
            acn.diamondUseActually = diamondUseTotal - ticketTenUse * 10 - ticketHundredUse * 1000;
            RefreshDeductionTenButtonState();
        }
    }

    /// <summary>
    /// Same pattern as the small-voucher handlers, but with a step of 1000 diamonds.
    /// </summary>
    private void AddTicketHundredUse(params object[] objs) // 购物车中大折扣券增加
    {
        if (ticketHundredUse < ticketHundredMax) // 使用量少于最多量则可以继续增加
        {
            ticketHundredUse++;
            acn.ticketHundredUse = ticketHundredUse;
            acn.diamondReduceHundred = ticketHundredUse * 1000;
            acn.diamondUseActually = diamondUseTotal - ticketTenUse * 10 - ticketHundredUse * 1000;
            RefreshDeductionHundredButtonState();
        }
    }

    private void ReduceTicketHundredUse(params object[] objs) // 购物车中大折扣券减少
    {
        if (ticketHundredUse > 0) // 使用量还有下限就可以继续减少
        {
            ticketHundredUse--;
            acn.ticketHundredUse = ticketHundredUse;
            acn.diamondReduceHundred = ticketHundredUse * 1000;
            acn.diamondUseActually = diamondUseTotal - ticketTenUse * 10 - ticketHundredUse * 1000;
            RefreshDeductionHundredButtonState();
        }
    }

    private void OnCheckBoxBuy(params object[] objs) // 购买选项
    {
        // Only a checked state acts, so unchecking an option changes nothing here.
        bool isChecked = (bool)objs[0];
        if (isChecked)
        {
            // buyType is set first so that SetTicketMax computes real maxima, and the vouchers
            // return to their maximum use.
            buyType = BuyType.Buy;
            SetTicketMax();
            ticketTenUse = ticketTenMax;
            ticketHundredUse = ticketHundredMax;
            SetTicketUse();
            SetCost();

            buyType = BuyType.Buy;
        }
    }
    private void OnCheckBoxSend(params object[] objs) // 送礼选项
    {
        bool isChecked = (bool)objs[0];
        if (isChecked)
        {
            // Zeroing the maxima directly makes SetTicketUse drop both counts to 0, and SetCost
            // then shows the full price. buyType changes last, and from then on SetTicketMax keeps
            // the maxima at 0.
            ticketTenMax = 0;
            ticketHundredMax = 0;
            SetTicketUse();
            SetCost();

            buyType = BuyType.Send;
        }
    }
    private void OnCheckBoxAgencyPay(params object[] objs) // 代付选项
    {
        bool isChecked = (bool)objs[0];
        if (isChecked)
        {
            // Same as gift mode: vouchers are cleared and the full price is shown.
            ticketTenMax = 0;
            ticketHundredMax = 0;
            SetTicketUse();
            SetCost();

            buyType = BuyType.AgencyPay;
        }
    }
    private void CartConfirm(params object[] objs)  // 点击结算
    {
        // With nothing selected, a message is shown and no request is sent.
        if (DataShortcut.M_ShopData.IsNothingInCartSelected())
        {
            acn.PopupMessage(UserMgr.getInstance.languageReader["PANEL_PURCHASE_NOITEM"]);
        }
        else if (buyType == BuyType.Buy)
        {
            // The current voucher counts go with the purchase request.
            ShopMessage.SHBatchBuyReq(DataShortcut.M_ShopData.GetCartSelectedProductIDList(), ticketTenUse, ticketHundredUse);
        }
        else if (buyType == BuyType.Send)
        {
            // Gift and agency-pay requests are sent from OnFriendListConfirm once a friend has
            // been chosen.
            acn.ShowPanelFriendList();
        }
        else
        {
            acn.ShowPanelFriendList();
        }
    }

    private void OnFriendListConfirm(params object[] objs) // 点击代付或者赠送
    {
        // objs[0] is the chosen friend's name.
        string name = (string)objs[0];
        if (DataShortcut.M_ShopData.M_ShopType == ShopType.Marry)
        {
            // In the Marry shop only the couple's name is accepted; any other name shows a prompt
            // and returns without sending a request.
            if (!DataShortcut.GetMyDatail().coupleName.Equals(name))
            {
                if (buyType == BuyType.AgencyPay)
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["WEDDING_VIVE"], "Notice");
                else if (buyType == BuyType.Send)
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["WEDDING_PAY"], "Notice");
                return;
            }
        }
        // In Buy mode no request is sent from here.
        if (buyType == BuyType.AgencyPay)
        {
            ShopMessage.SHBillReq(name, DataShortcut.M_ShopData.GetCartSelectedProductIDList());
        }
        else if (buyType == BuyType.Send)
        {
            ShopMessage.SHSendItemReq(name, DataShortcut.M_ShopData.GetCartSelectedProductIDList());
        }
    }

    private void CloseFriendList(params object[] objs) // 关闭好友选项面板
    {
        acn.HidePanelFriendList();
    }

    private void OnBatchBuyAck(params object[] objs) // 批量购买反馈
    {
        // Error code 0 means success. Any other code shows its error string.
        int errorCode = (int)objs[0];
        if (errorCode == 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_TIP1], "Notice");
            ResetMoneyLabel();
            DataShortcut.M_ShopData.CartDataChanged();
            // After the change notification, the cart closes if it then reports no items.
            if (DataShortcut.M_ShopData.GetCartItemCount() == 0)
            {
                acn.CloseCart();
            }
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), -250f);
        }
    }

    private void OnBillAck(params object[] objs)
    {
        // Only success refreshes the cart; a failure shows nothing here.
        int errorCode = (int)objs[0];
        if (errorCode == 0)
        {
            DataShortcut.M_ShopData.CartDataChanged();
        }
    }

    private void OnSendItemAck(params object[] objs)
    {
        // On success, refreshes the balance labels and the cart the same way as after a batch buy.
        int errorCode = (int)objs[0];
        if (errorCode == 0)
        {
            ResetMoneyLabel();
            DataShortcut.M_ShopData.CartDataChanged();
        }
    }

    /// <summary>
    /// Re-reads the player's current balances and voucher counts.
    /// </summary>
    private void ResetMoneyLabel()
    {
        acn.goldCount = DataShortcut.GetMyDatail().M_GoldCash;
        acn.diamondCount = DataShortcut.GetMyDatail().M_DiamondCash;
        acn.ticketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
        acn.ticketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();
    }

    /// <summary>
    /// The add sprite is active while the count is below the maximum, and the reduce sprite while
    /// it is above 0. With a maximum of 0, both show as inactive.
    /// </summary>
    private void RefreshDeductionTenButtonState()
    {
        acn.SetDeductionTenAddState(ticketTenUse != ticketTenMax);
        acn.SetDeductionTenReduceState(ticketTenUse != 0);
    }

    private void RefreshDeductionHundredButtonState()
    {
        acn.SetDeductionHundredAddState(ticketHundredUse != ticketHundredMax);
        acn.SetDeductionHundredReduceState(ticketHundredUse != 0);
    }

    /// <summary>
    /// objs holds three bools, in this order: buy, gift, agency pay.
    /// </summary>
    private void OnShowType(params object[] objs) // 哪些选项需要显示
    {
        m_IsShowBuy = (bool)objs[0];
        m_IsShowGift = (bool)objs[1];
        m_IsShowAgencyPay = (bool)objs[2];
    }
}
