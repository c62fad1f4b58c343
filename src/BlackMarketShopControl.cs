/// <summary>
/// Drives the black market shop screen from BlackMarketShopData. Opening the view builds a preview
/// role, plays the open animation, shows or hides the timers according to global flags, and fills
/// the product slots. The view's click events select a product and equip it on the preview, open
/// the buy panel, or prompt before a paid refresh; a confirmed refresh goes to the server through
/// BlackMarketShopMessage. The server's reply comes back as BLACKMARKET_REFRESH_PRAY_ACK, which
/// updates the shared data and redraws. RefreshViewShow is the single redraw path and reads
/// countdowns, pray text and product slots from the data every time.
/// </summary>
public class BlackMarketShopControl : BaseViewControl<BlackMarketShopView>
{
    public delegate void NoticeBtnClick();

    protected override void OnInit()
    {
        // Gives the product list its three zero slots. The message handlers read only as many ids
        // as there are slots.
        DataShortcut.M_BlackMarketData.InitProducts();
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.BLACKMARKET_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.BLACKMARKET_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BLACKMARKET_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.BLACKMARKET_REFRESH_PRAY_CLICK, OnRefreshPrayClick);
        AddSingleViewEvent(GameEvent.BLACKMARKET_REFRESH_PRAY_ACK, BlackMarketRefreshPrayAck);
        AddSingleViewEvent(GameEvent.BLACKMARKET_SELECT_PRODUCT, BlackMarketSelectProduct);
        AddSingleViewEvent(GameEvent.BLACKMARKET_CLICK_PRAY, ClickPrayButton);
        AddSingleViewEvent(GameEvent.BLACKMARKET_REFRESH_PRODUCTS, RefreshProducts);
        AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, OnBuyProductsAck);
        AddCustomerEvent(GameEvent.BLACKMARKET_SEND_REFRESH_PRAY, OnBlackMarketRefreshPrayReq);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            BlackMarketShopData blackMarketShopData = DataShortcut.M_BlackMarketData;
            blackMarketShopData.InitRoleInfo();
            // The second argument asks for the empty-shop state when the last reply listed no
            // products.
            acn.PlayAnimationOnOpen(blackMarketShopData.M_IsFirstOpenBlackMarket, blackMarketShopData.M_ProductCount == 0);
            if (!blackMarketShopData.M_IsFirstOpenBlackMarket)
            {
                blackMarketShopData.SetIsFirstOpenViewTrue();
            }
            // Each timer label is shown only when its global setting is exactly 1.
            bool isShowCloseTime = Singleton<GlobalManager>.instance.BlackMarketCloseTimeShow == 1;
            bool isShowRefleshTime = Singleton<GlobalManager>.instance.BlackMarketRefreshTimeShow == 1;
            acn.ShowRefreshTimeAndCloseTime(isShowRefleshTime, isShowCloseTime);
            RefreshViewShow();
            // Uses the player's own role info. The equip preview works on the data's
            // M_AvatarInfoRole instead.
            acn.CreateMyPlayer(DataShortcut.M_UserData.GetMyRoleInfo());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("BlackMarket View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {

    }

    /// <summary>
    /// Picks the prompt by what pays for the refresh, in this order: free refreshes left, then pray
    /// coins, else the cost text formatted with M_RefreshPrayCostValue. The coin prompt passes true
    /// and the cost prompt passes false.
    /// </summary>
    void OnRefreshPrayClick(params object[] objs)
    {
        if (DataShortcut.M_BlackMarketData.M_ResidueCount > 0)
        {
            string notice = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_SHOW_REFRESH_NOT_FREE];
            acn.OpenNotice(notice);
        }
        else if (DataShortcut.M_BlackMarketData.M_PrayCoinCount > 0)
        {
            string notice = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_SHOW_REFRESH_NOT_PRAYCOIN];
            acn.OpenNotice(notice, true);
        }
        else
        {
            string notice = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_SHOW_REFRESH_NOT];
            string noticeInfo = string.Format(notice, DataShortcut.M_BlackMarketData.M_RefreshPrayCostValue);
            acn.OpenNotice(noticeInfo, false);
        }
    }

    /// <summary>
    /// Reached through BLACKMARKET_SEND_REFRESH_PRAY. A click only opens the prompt, so the request
    /// goes out only when that event fires.
    /// </summary>
    void OnBlackMarketRefreshPrayReq(params object[] objs)
    {
        BlackMarketShopMessage.OnBlackMarketRefreshPrayReq();
    }

    /// <summary>
    /// On success objs holds the result code, refresh seconds, close seconds and diamond count, in
    /// the order OnBlackMarketRefreshAck fires them. On failure it holds only the code, so the
    /// casts past objs[0] happen only inside the success branch.
    /// </summary>
    void BlackMarketRefreshPrayAck(params object[] objs)
    {
        int resultCode = (int)objs[0];
        if (resultCode == 0)
        {
            BlackMarketShopData blackMarketModule = DataShortcut.M_BlackMarketData;
            int systemRefleshTime = (int)objs[1];
            int systemClosetime = (int)objs[2];
            int myDiamond = (int)objs[3];
            #region PrayCondition
            // The reply handler stored these counts before firing this event, so the condition
            // matches the new state.
            int residueCount = blackMarketModule.M_ResidueCount;
            int prayCount = blackMarketModule.M_PrayCoinCount;
            int prayCost = blackMarketModule.M_RefreshPrayCostValue;
            string prayCondition = string.Empty;
            // Uses the same precedence as the refresh prompt: free refreshes, then pray coins,
            // then the refresh cost.
            if (residueCount > 0)
            {
                string temp = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_PRAY_COUNT];
                prayCondition = string.Format(temp, residueCount);
            }
            else if (prayCount > 0)
            {
                prayCondition = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_PRAY_COIN_NUM];
            }
            else
            {
                string temp = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_PRAY_COST];
                prayCondition = string.Format(temp, prayCost);
            }
            blackMarketModule.SetPrayCondition(prayCondition);
            #endregion
            // The reply gives remaining seconds; the setters store them as Time.time-based values,
            // from which the countdown strings are made.
            blackMarketModule.SetSystemRefleshTime(systemRefleshTime);
            blackMarketModule.SetSystemClosetime(systemClosetime);
            // This must follow the two setters so the strings use the new deadlines.
            blackMarketModule.SetRefreshTimes(blackMarketModule.M_SystemRefleshTime, blackMarketModule.M_SystemClosetime);

            // The reply replaced the product ids, so any earlier selection is cleared. 0 is also
            // the id of an empty slot.
            blackMarketModule.SetSelectProductId(0);
            DataShortcut.GetMyDatail().SetDiamondCash(myDiamond);
            acn.RefreshAnimation();
            acn.CreateMyPlayer(DataShortcut.M_UserData.GetMyRoleInfo());
        }
        else
        {
            // Shows the error text for the code and leaves the shop data unchanged.
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(resultCode), -250f);
        }
    }

    void RefreshProducts(params object[] objs)
    {
        RefreshViewShow();
    }

    void OnBuyProductsAck(params object[] objs)
    {
        RefreshViewShow();
    }

    void RefreshViewShow()
    {
        BlackMarketShopData blackMarketModule = DataShortcut.M_BlackMarketData;
        // Recomputed from the stored deadlines on every redraw so the countdown text follows the
        // current Time.time.
        blackMarketModule.SetRefreshTimes(blackMarketModule.M_SystemRefleshTime, blackMarketModule.M_SystemClosetime);
        string prayCondition = blackMarketModule.M_PrayCondition;
        int countProduct = blackMarketModule.M_ProductCount;
        string refreshtime = blackMarketModule.M_NextRefreshTime;
        string endtime = blackMarketModule.M_ResidueTimeThisActivity;
        //Refresh The Real View Show
        acn.RefreshViewShow(prayCondition, refreshtime, endtime,countProduct == 0);
        //Refresh The Products
        {
            int productSizeTotal = blackMarketModule.GetProductsLength();
            // Walks every slot. The first M_ProductCount slots get item, price and discount data,
            // and the rest are blanked. Example: with three slots and a count of 2, slots 0 and 1
            // are filled and slot 2 is cleared.
            for (int i = 0; i < productSizeTotal; i++)
            {
                int productId = blackMarketModule.GetProductIdByIndex(i);
                if (i < countProduct)
                {
                    int itemCode = GetItemCodeByProductId(productId);
                    ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
                    ShopInformationManager.ShopInformation productInfo = Singleton<ShopInformationManager>.instance[productId];
                    BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
                    // Counts as owned only when the bag entry is permanent; a timed copy still
                    // shows as not owned.
                    bool isHaved = (bagInfo != null && bagInfo.M_IsForever);
                    int order = itemInfo.quality;
                    string itemName = itemInfo.itemName;
                    int star = itemInfo.star;
                    int costMoney = productInfo.costMoney;
                    int discount = productInfo.recommend;
                    int discountValue = productInfo.discount;
                    bool isSelect = blackMarketModule.M_SelectProductId == productId;
                    acn.RefreshProducts(i, star, costMoney, itemCode, isHaved, order, itemName, discount, discountValue, isSelect);
                }
                else
                {
                    acn.RefreshProducts(i, 0, 0, 0, false, 0, string.Empty, 0, 100, false);
                }
            }
        }
    }

    void BlackMarketSelectProduct(params object[] objs)
    {
        BlackMarketShopData blackMarketModule = DataShortcut.M_BlackMarketData;
        int index = (int)objs[0];
        // The index comes from the view. An index outside the slots throws from the List indexer.
        int productId = blackMarketModule.GetBlackMarketProductIdByIndex(index);
        int itemCode = GetItemCodeByProductId(productId);
        blackMarketModule.SetSelectProductId(productId);
        // The equip toggle runs before the redraw, which then marks the new selection.
        RefreshRoleEquip(itemCode);
        RefreshViewShow();
    }

    void RefreshRoleEquip(int itemCode)
    {
        AvatarInfo avatarInfoRole = DataShortcut.M_BlackMarketData.M_AvatarInfoRole;
        AvatarInfo myAvatarInfo = DataShortcut.GetMyDatail().GetAvatarInfo();
        // Works as a toggle: an item the preview already wears is taken off, with the player's own
        // equipped items passed in; otherwise it is put on. Selecting the same slot twice
        // therefore undoes the preview.
        if (avatarInfoRole.IsEquip(itemCode))
        {
            avatarInfoRole.UnEquipItem(itemCode, myAvatarInfo.GetEquipItemsDic());
        }
        else
        {
            avatarInfoRole.EquipItem(itemCode, 0, 0);
        }
        acn.RefreshRoleEquip(avatarInfoRole);
    }

    void ClickPrayButton(params object[] objs)
    {
        BlackMarketShopData blackMarketModel = DataShortcut.M_BlackMarketData;
        int index = (int)objs[0];
        int productId = blackMarketModel.GetBlackMarketProductIdByIndex(index);
        // Buying also makes this slot the current selection, so the next redraw highlights it.
        blackMarketModel.SetSelectProductId(productId);
        int itemCode = GetItemCodeByProductId(productId);
        // The purchase result arrives as SHOP_SHBUYITEM_ACK, which OnBuyProductsAck answers with a
        // redraw.
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(itemCode, ShopType.BlackMarket, 1, "Dialog1", null, 0);
    }

    private int GetItemCodeByProductId(int productId)
    {
        // Looks up the shop table row for the id. The row's itemCode is the value the item, bag
        // and avatar code work with.
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[productId];
        int itemCode = shopInfo.itemCode;
        return itemCode;
    }
}
