using System.Collections.Generic;

/// <summary>
/// The shop's requests and replies: buying, sending and billing products (Major.SH_BASE), the
/// ladder shop's unlocks, the capsule exchange, composing and the rift shop. Replies update the
/// money, the bag (DataShortcut.M_BagData) and the shop data, then raise the SHOP_* events.
/// </summary>
public class ShopMessage
{
    /// <summary>
    /// Minor of the rift (TUITU_BASE) shop's buy request.
    /// </summary>
    private const int TUITU_BUY_REQ = 6;

    private static void Send(SH_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.SH_BASE, (int)minor, args);
    }

    private static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    /// <summary>
    /// A count followed by the product ids.
    /// </summary>
    private static object[] ProductArgs(List<int> productIds, params object[] before)
    {
        List<object> args = new List<object>(before);
        args.Add((short)productIds.Count);
        for (int i = 0; i < productIds.Count; i++)
        {
            args.Add(productIds[i]);
        }
        return args.ToArray();
    }

    /// <summary>
    /// int gold and int diamonds now held, short count and the item records bought.
    /// </summary>
    private static void ReadPurchase(Message msg)
    {
        int goldCash = 0;
        int diamondCash = 0;
        short count = 0;
        msg.Pop(ref goldCash).Pop(ref diamondCash).Pop(ref count);
        UserDetail detail = DataShortcut.GetMyDetail();
        detail.SetGoldCash(goldCash);
        detail.SetDiamondCash(diamondCash);
        BackPackMessage.ReadItems(msg, count);
    }

    #region buy, send, bill

    /// <summary>
    /// Buys one product, paying part with deduction tickets (deductionType, deductionCount); buyAddr
    /// tells where it was bought.
    /// </summary>
    public static void SHBuyItemReq(int productId, int deductionType, int deductionCount, int buyAddr)
    {
        Send(SH_BASE.SH_BUYITEM_REQ, productId, deductionType, deductionCount, buyAddr);
    }

    /// <summary>
    /// int result, int product id; on 0 the purchase (money and items), which the open room shop
    /// (gift, transfiguration) then uses at once.
    /// </summary>
    public static void OnSHBuyItemAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int productId = 0;
        msg.Pop(ref result).Pop(ref productId);
        if (result == 0)
        {
            ReadPurchase(msg);
        }
        Trigger(GameEvent.SHOP_SHBUYITEM_ACK, result, productId);
        if (result == 0)
        {
            Trigger(GameEvent.ROOM_SHOP_BUY_ITEM_SUCCESS, productId);
        }
    }

    /// <summary>
    /// Buys the products of the cart, with the small and big deduction tickets to use.
    /// </summary>
    public static void SHBatchBuyReq(List<int> productIds, int ticketTenUse, int ticketHundredUse)
    {
        Send(SH_BASE.SH_BATCHBUY_REQ, ProductArgs(productIds, ticketTenUse, ticketHundredUse));
    }

    /// <summary>
    /// int result; on 0 the purchase. The products bought leave the cart.
    /// </summary>
    public static void OnBatchBuyAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            ReadPurchase(msg);
            DataShortcut.M_ShopData.RemoveSelectedItem();
        }
        Trigger(GameEvent.SHOP_SHBATCHBUY_ACK, result);
    }

    /// <summary>
    /// Buys the products for the named player.
    /// </summary>
    public static void SHSendItemReq(string nickName, List<int> productIds)
    {
        Send(SH_BASE.SH_SENDITEM_REQ, ProductArgs(productIds, nickName));
    }

    /// <summary>
    /// int result; on 0 int gold and int diamonds now held. The products sent leave the cart.
    /// </summary>
    public static void OnSHSendItemAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int goldCash = 0;
            int diamondCash = 0;
            msg.Pop(ref goldCash).Pop(ref diamondCash);
            UserDetail detail = DataShortcut.GetMyDetail();
            detail.SetGoldCash(goldCash);
            detail.SetDiamondCash(diamondCash);
            DataShortcut.M_ShopData.RemoveSelectedItem();
        }
        Trigger(GameEvent.SHOP_SHSENDITEM_ACK, result);
    }

    /// <summary>
    /// Asks the named player to pay for the products.
    /// </summary>
    public static void SHBillReq(string nickName, List<int> productIds)
    {
        Send(SH_BASE.SH_BILL_REQ, ProductArgs(productIds, nickName));
    }

    /// <summary>
    /// int result; on 0 the billed products leave the cart.
    /// </summary>
    public static void OnSHBillAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            DataShortcut.M_ShopData.RemoveSelectedItem();
        }
        Trigger(GameEvent.SHOP_SHBILL_ACK, result);
    }

    #endregion

    #region time-limited products and star fashion

    public static void OnGetTimerProductReq(ShopType shopType)
    {
        Send(SH_BASE.SH_GET_TIMER_PRODUCT_REQ, (byte)shopType);
    }

    /// <summary>
    /// short count, then the ids of the products on sale for a limited time now.
    /// </summary>
    public static void OnGetTimerProductAck(Message msg)
    {
        msg.Clear();
        short count = 0;
        msg.Pop(ref count);
        ShopData shopData = DataShortcut.M_ShopData;
        shopData.ClearTimeLimitInfos();
        for (int i = 0; i < count; i++)
        {
            int productId = 0;
            msg.Pop(ref productId);
            shopData.AddTimeLimitInfo(productId);
        }
        Trigger(GameEvent.SHOP_GET_TIME_PRODUCT_ACK);
    }

    /// <summary>
    /// The server's word that the player's star fashion is ready to show.
    /// </summary>
    public static void SHGetStarFashionAck(Message msg)
    {
        Trigger(GameEvent.SHOP_STARFASHION_ACK);
    }

    #endregion

    #region ladder shop

    public static void LMUnlockListReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.LM_BASE, (int)LM_BASE.LM_SHOP_UNLOCK_LIST_REQ);
    }

    /// <summary>
    /// int state; on 0 byte count, then per season int season and int lock value (a bit per
    /// unlocked slot).
    /// </summary>
    public static void LMUnlockListAck(Message msg)
    {
        msg.Clear();
        int state = 0;
        msg.Pop(ref state);
        if (state == 0)
        {
            byte count = 0;
            msg.Pop(ref count);
            for (int i = 0; i < count; i++)
            {
                int season = 0;
                int lockValue = 0;
                msg.Pop(ref season).Pop(ref lockValue);
                DataShortcut.M_ShopData.SetLadderSeasonLockValue(season, lockValue);
            }
        }
        Trigger(GameEvent.SHOP_LADDERUNLOCKLIST_ACK, state);
    }

    public static void LMShopUnlockSlotReq(int season, byte slot)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.LM_BASE, (int)LM_BASE.LM_SHOP_UNLOCK_SLOT_REQ, season, slot);
    }

    /// <summary>
    /// int status; on 0 int season and byte slot now unlocked.
    /// </summary>
    public static void LmShopUnlockSlotAck(Message msg)
    {
        msg.Clear();
        int status = 0;
        msg.Pop(ref status);
        if (status != 0)
        {
            Trigger(GameEvent.SHOP_LADDERUNLOCK_ACK, status);
            return;
        }
        int season = 0;
        byte slot = 0;
        msg.Pop(ref season).Pop(ref slot);
        DataShortcut.M_ShopData.UnlockLadderSlot(season, slot);
        Trigger(GameEvent.SHOP_LADDERUNLOCK_ACK, status, season, (int)slot);
    }

    #endregion

    #region capsule exchange, compose, rift shop

    /// <summary>
    /// Exchanges capsule currency for amount of a product.
    /// </summary>
    public static void NiuDanExchangeReq(int productId, int amount)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.LOTTERY_BASE, (int)LOTTERY_BASE.LOTTERY_EXCHANGE_REQ, productId, amount);
    }

    /// <summary>
    /// int result; on 0 int capsule currency left, int item code got, then its record. A failure
    /// shows its error.
    /// </summary>
    public static void OnNiuDanExchangeAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
            return;
        }
        int niuDanCash = 0;
        int itemCode = 0;
        msg.Pop(ref niuDanCash).Pop(ref itemCode);
        BackPackMessage.ReadItems(msg, 1);
        DataShortcut.GetMyDetail().SetNiuDanCash(niuDanCash);
        Trigger(GameEvent.SHOP_NIUDAN_EXCHANGE_ACK, niuDanCash, itemCode);
    }

    /// <summary>
    /// Composes the product of the compose shop from its materials.
    /// </summary>
    public static void OnComposeReq(int productId)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.NEW_ITEMS_BASE, (int)NEW_ITEMS_BASE.NEW_ITEMS_COMPOSE_REQ, productId);
    }

    /// <summary>
    /// int result; on 0 byte count and pairs of material item code and times left, then the
    /// composed item's record. A failure shows its error.
    /// </summary>
    public static void OnComposeAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
            return;
        }
        byte count = 0;
        msg.Pop(ref count);
        BackPackMessage.ReadItemTimes(msg, count);
        BackPackMessage.ReadItems(msg, 1);
        Trigger(GameEvent.BACKPACK_GET_ITEMS_ACK);
    }

    /// <summary>
    /// Buys a product of the rift shop.
    /// </summary>
    public static void TuiTuBuyReq(int productId)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.TUITU_BASE, TUITU_BUY_REQ, productId);
    }

    /// <summary>
    /// int result; on 0 the purchase.
    /// </summary>
    public static void OnTuiTuBuyAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            ReadPurchase(msg);
        }
        Trigger(GameEvent.RIFTSHOP_BUY_ACK, result);
    }

    #endregion
}
