/// <summary>
/// Sends black market requests and decodes the server's enter and refresh replies into
/// BlackMarketShopData. Each decoder pops fields in a fixed order: the result code, then on success
/// the free refresh count, cost and product count as bytes, one product id per filled slot, the two
/// times and the pray coin count. That pop order must match the server's layout. The enter reply is
/// stored in full here and announced with MAGICROOM_BLACKMARKET_OPEN_ACK. The refresh reply stores
/// counts and ids but hands the times and diamond count to the controller through
/// BLACKMARKET_REFRESH_PRAY_ACK.
/// </summary>
public class BlackMarketShopMessage
{
    /// <summary>
    /// The result code for which the enter reply carries the next open time instead of shop
    /// contents.
    /// </summary>
    public const int ERR_BLACKMARKET_CLOSE = 100008001;

    private static void SendMessage(BLACK_MARKET_BASE minor_protocol, params object[] args)
    {
        // All black market requests share main protocol 24000 and differ only by the minor
        // protocol id.
        Singleton<ClientSocket>.instance.SendMessage(24000, (int)minor_protocol, args);
    }

    public static void OnBlackMarketRefreshPrayReq()
    {
        SendMessage(BLACK_MARKET_BASE.BLACK_MARKET_REFRESH_REQ);
    }

    public static void OnBlackMarketEnterReq()
    {
        // Sends minor id 0 directly, with no extra arguments.
        Singleton<ClientSocket>.instance.SendMessage(24000, (int)0);
    }

    public static void OnBlackMarketEnterAck(Message message)
    {
        BlackMarketShopData blackMarketModel = DataShortcut.M_BlackMarketData;
        message.Clear();
        //resultCode
        int resultCode = 0;
        message.Pop(ref resultCode);
        // Stored before branching, so a failed open is recorded too.
        blackMarketModel.SetBlackMarketshopOpenResult(resultCode);
        if (resultCode == 0)
        {
            //resourceCount
            byte resourceCount = 0;
            message.Pop(ref resourceCount);
            // The byte fields widen to int when stored, so each count is between 0 and 255.
            blackMarketModel.SetResidueCount(resourceCount);
            //costPray
            byte costPray = 0;
            message.Pop(ref costPray);
            blackMarketModel.SetRefreshPrayCostValue(costPray);
            //countSum
            byte countSum = 0;
            message.Pop(ref countSum);
            blackMarketModel.SetProductCount(countSum);
            //pidSum
            int productsSize = blackMarketModel.GetProductsLength();
            // Pops one int id only for slots below countSum and zeroes the rest. With three slots
            // and countSum 1, exactly one id is read before the times.
            for (int i = 0; i < productsSize; i++)
            {
                if (i < countSum)
                {
                    int pid = 0;
                    message.Pop(ref pid);
                    blackMarketModel.SetProductIdByIndex(i, pid);
                }else
                {
                    blackMarketModel.SetProductIdByIndex(i, 0);
                }
            }
            int refreshTime = 0;
            int closeTime = 0;
            message.Pop(ref refreshTime).Pop(ref closeTime);
            // The times become deadlines here, while the refresh reply leaves that step to the
            // controller.
            blackMarketModel.SetSystemRefleshTime(refreshTime);
            blackMarketModel.SetSystemClosetime(closeTime);
            int prayCoinCount = 0;
            message.Pop(ref prayCoinCount);
            blackMarketModel.SetPrayCoinCount(prayCoinCount);

            #region PrayCondition
            string prayCondition = string.Empty;
            if (resourceCount > 0)
            {
                string temp = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_PRAY_COUNT];
                prayCondition = string.Format(temp, resourceCount);
            }else if (prayCoinCount > 0)
            {
                // Here the coin text is formatted with the coin count.
                string temp = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_PRAY_COIN_NUM];
                prayCondition = string.Format(temp, prayCoinCount);
            }
            else
            {
                string temp = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_PRAY_COST];
                prayCondition = string.Format(temp, costPray);
            }
            blackMarketModel.SetPrayCondition(prayCondition);
            #endregion
            // Given the stored absolute times, so the strings show the remaining time.
            blackMarketModel.SetRefreshTimes(blackMarketModel.M_SystemRefleshTime, blackMarketModel.M_SystemClosetime);
            // The product ids were just replaced, so the selection is reset.
            blackMarketModel.SetSelectProductId(0);
        }else if (resultCode == ERR_BLACKMARKET_CLOSE)
        {
            int nextOpenTime = 0;
            message.Pop(ref nextOpenTime);
            // Kept as the raw value from the reply.
            blackMarketModel.SetNextOpenTime(nextOpenTime);
        }

        // Fired for every result code, so listeners must check the code before reading the data.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAGICROOM_BLACKMARKET_OPEN_ACK, resultCode);
    }

    public static void OnBlackMarketRefreshAck(Message message)
    {
        BlackMarketShopData blackMarketModel = DataShortcut.M_BlackMarketData;
        message.Clear();
        int resultCode = 0;
        message.Pop(ref resultCode);

        if (resultCode == 0)
        {
            //resourceCount
            byte resourceCount = 0;
            message.Pop(ref resourceCount);
            blackMarketModel.SetResidueCount(resourceCount);
            //costPray
            byte costPray = 0;
            message.Pop(ref costPray);
            blackMarketModel.SetRefreshPrayCostValue(costPray);
            //countSum
            byte countSum = 0;
            message.Pop(ref countSum);
            blackMarketModel.SetProductCount(countSum);
            //pidSum
            int productsSize = blackMarketModel.GetProductsLength();
            for (int i = 0; i < productsSize; i++)
            {
                if (i < countSum)
                {
                    int pid = 0;
                    message.Pop(ref pid);
                    blackMarketModel.SetProductIdByIndex(i, pid);
                }
                else
                {
                    blackMarketModel.SetProductIdByIndex(i, 0);
                }
            }
            int refreshTime = 0;
            int closeTime = 0;
            // Read to keep the pop order but not stored; they travel with the event below.
            message.Pop(ref refreshTime).Pop(ref closeTime);
            int prayCoinCount = 0;
            message.Pop(ref prayCoinCount);
            blackMarketModel.SetPrayCoinCount(prayCoinCount);
            int myDiamond = 0;
            // Only the refresh reply carries the diamond count, right after the pray coins.
            message.Pop(ref myDiamond);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLACKMARKET_REFRESH_PRAY_ACK, resultCode, refreshTime, closeTime, myDiamond);
        }else
        {
            // On failure no further fields are read and only the code is sent.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BLACKMARKET_REFRESH_PRAY_ACK, resultCode);
        }
    }
}
