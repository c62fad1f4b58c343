/// <summary>
/// Baby requests and replies, under the baby major (AppNetServerCode.BABY) with the
/// BABY_CLI_SRV_CODE minors. Each reply is read in the order listed at its Ack, stored in the baby
/// data, and then raised as the event its controller listens to.
/// </summary>
public class BabyMessage
{
    static void Send(BABY_CLI_SRV_CODE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)AppNetServerCode.BABY, (int)minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    #region Hall
    public static void BABY_INFO_HIDE_REQ()
    {
        Send(BABY_CLI_SRV_CODE.BABY_INFO_HIDE_REQ);
    }

    /// <summary>
    /// result (int), then on success the show state (byte, 1 shown).
    /// </summary>
    public static void BABY_INFO_HIDE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            byte show = 0;
            msg.Pop(ref show);
            DataShortcut.M_UserData.GetMyBabyDetail().SetShowState(show);
        }
        Trigger(GameEvent.BABY_INFO_HIDE_ACK, result);
    }

    public static void OnBabyAdoptReq(int type, int gender)
    {
        Send(BABY_CLI_SRV_CODE.BABY_ADOPT_BABY_REQ, type, gender);
    }

    /// <summary>
    /// result (int: 0 adopted, 1 already has a baby, 2 same adoption refused). On success the
    /// own baby's avatar info (its reply stores the baby) and its info are asked for, and the
    /// adoption animation plays.
    /// </summary>
    public static void OnBabyAdoptAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            UserMessage.BB_AVATAR_INFO_REQ(DataShortcut.M_UserData.M_MyNickName);
            UserMessage.BabyInfoReq();
            Trigger(GameEvent.BABY_ADOPTION_ANIMATION, 0, true);
        }
        else
        {
            Trigger(GameEvent.BABY_ADOPTION_ANIMATION, result, false);
        }
    }

    public static void OnBabyChangeNameReq(int type, string babyName)
    {
        Send(BABY_CLI_SRV_CODE.BABY_CHANGE_NAME_REQ, type, babyName);
    }

    /// <summary>
    /// status (byte, 0 done), name, times the name has been changed (int).
    /// </summary>
    public static void OnBabyChangeNameAck(Message msg)
    {
        msg.Clear();
        byte status = 0;
        string babyName = string.Empty;
        int changeNameTimes = 0;
        msg.Pop(ref status).Pop(ref babyName).Pop(ref changeNameTimes);
        if (status == 0)
        {
            DataShortcut.M_UserData.GetMyBabyDetail().ChangeName(babyName, changeNameTimes);
        }
        Trigger(GameEvent.BABY_REFRESH_NAME, status, babyName);
    }
    #endregion

    #region Bag
    public static void OnBabyPackageReq()
    {
        Send(BABY_CLI_SRV_CODE.BABY_PACKAGE_REQ);
    }

    /// <summary>
    /// count (int), then per item: itemCode, times (int), equipped (byte).
    /// </summary>
    public static void OnBabyPackageAck(Message msg)
    {
        msg.Clear();
        int count = 0;
        msg.Pop(ref count);
        BagData bag = DataShortcut.M_BagData;
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0;
            int times = 0;
            byte equiped = 0;
            msg.Pop(ref itemCode).Pop(ref times).Pop(ref equiped);
            bag.AddItemToBag(itemCode, times, 0, string.Empty, equiped);
        }
        Trigger(GameEvent.BABYBAG_INIT_ACK);
    }

    public static void OnBabyAvatarChangeReq(int itemCode)
    {
        Send(BABY_CLI_SRV_CODE.BABY_AVATAR_CHANGE_REQ, itemCode);
    }

    /// <summary>
    /// result (int), item put on (int), item taken off (int, 0 for none).
    /// </summary>
    public static void MSG_BB_AVATAR_CHANGE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        int itemCode = 0;
        int oldItemCode = 0;
        msg.Pop(ref result).Pop(ref itemCode).Pop(ref oldItemCode);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
            return;
        }
        BabyDetail baby = DataShortcut.M_UserData.GetMyBabyDetail();
        BagData bag = DataShortcut.M_BagData;
        if (oldItemCode != 0)
        {
            baby.RemoveItem(oldItemCode);
            bag.SetItemEquipState(oldItemCode, 0);
        }
        baby.AddItem(itemCode, 0, 0);
        bag.SetItemEquipState(itemCode, 1);
        Trigger(GameEvent.BABY_AVATARCHANGE_ACK, itemCode);
    }

    public static void OnBabyShopBuyReq(int productID)
    {
        Send(BABY_CLI_SRV_CODE.BABY_SHOP_BUY_REQ, productID);
    }

    /// <summary>
    /// result (int), itemCode bought; the materials spent come as a count and (itemCode, times)
    /// pairs, and the bought item joins the bag.
    /// </summary>
    public static void OnBabyShopBuyAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int itemCode = 0;
        msg.Pop(ref result).Pop(ref itemCode);
        if (result == 0)
        {
            BagData bag = DataShortcut.M_BagData;
            int count = 0;
            msg.Pop(ref count);
            for (int i = 0; i < count; i++)
            {
                int matCode = 0;
                int times = 0;
                msg.Pop(ref matCode).Pop(ref times);
                bag.AddItemTimes(matCode, -times);
            }
            bag.AddItemToBag(itemCode, 1);
        }
        Trigger(GameEvent.BABYSHOP_BUY_ACK, result, itemCode);
    }
    #endregion

    #region Stage (adventure)
    public static void OnBabyGKInfoReq(int stageCode)
    {
        Send(BABY_CLI_SRV_CODE.BABY_GK_INFO_REQ, stageCode);
    }

    /// <summary>
    /// total times, total bought times, stage count, then per stage: code, explore times, max
    /// times, left time (seconds, -1 idle), bought times, locked (int).
    /// </summary>
    public static void OnBabyGKInfoAck(Message msg)
    {
        msg.Clear();
        int totalTimes = 0;
        int totalBuyTimes = 0;
        int count = 0;
        msg.Pop(ref totalTimes).Pop(ref totalBuyTimes).Pop(ref count);
        BabyStageData data = DataShortcut.M_BabyStageData;
        data.InitTimes(totalTimes, totalBuyTimes);
        for (int i = 0; i < count; i++)
        {
            int code = 0;
            int expTimes = 0;
            int maxTimes = 0;
            int leftTime = 0;
            int buyTimes = 0;
            int locked = 0;
            msg.Pop(ref code).Pop(ref expTimes).Pop(ref maxTimes).Pop(ref leftTime).Pop(ref buyTimes).Pop(ref locked);
            data.AddStageInfo(code, expTimes, maxTimes, leftTime, buyTimes, locked);
        }
        Trigger(GameEvent.BABYSTAGE_INFO_ACK);
    }

    public static void OnBabyStageLeftTimesReq(int stageCode)
    {
        Send(BABY_CLI_SRV_CODE.BABY_ST_LEFT_TIMES_REQ, stageCode);
    }

    /// <summary>
    /// left times, seconds until the next recovery (-1 for none).
    /// </summary>
    public static void OnBabyStageLeftTimesAck(Message msg)
    {
        msg.Clear();
        int leftTimes = 0;
        int recoverTime = -1;
        msg.Pop(ref leftTimes).Pop(ref recoverTime);
        DataShortcut.M_BabyStageData.InitLeftTimes(leftTimes, recoverTime);
        Trigger(GameEvent.BABYSTAGE_LEFT_TIMES_ACK);
    }

    /// <summary>
    /// which is 0 for the shared count and 1 for the selected stage's cap.
    /// </summary>
    public static void OnBabyGKBuyTimesReq(int times, int which, int stageCode)
    {
        Send(BABY_CLI_SRV_CODE.BABY_GK_BUY_TIMES_REQ, times, which, stageCode);
    }

    /// <summary>
    /// result (0 bought, 1 no buys left, 2 not enough diamonds), which, times bought.
    /// </summary>
    public static void OnBabyGKBuyTimesAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int which = 0;
        int times = 0;
        msg.Pop(ref result).Pop(ref which).Pop(ref times);
        Trigger(GameEvent.BABY_GK_BUY_TIMES_ACK, result, which, times);
    }

    public static void OnBabyStageExploreReq(int stageCode, int babyType)
    {
        Send(BABY_CLI_SRV_CODE.BABY_ST_EXPLORE_REQ, stageCode, babyType);
    }

    /// <summary>
    /// result (0 started, 1 baby level too low, 2 no times left, 3 stage times used up, 4 another
    /// stage exploring), left time of the running exploration.
    /// </summary>
    public static void OnBabyStageExploreAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int leftTime = 0;
        msg.Pop(ref result).Pop(ref leftTime);
        Trigger(GameEvent.BABYSTAGE_EXPLORE_ACK, result, leftTime);
    }

    public static void OnBabyStageRewardReq(int stageCode, int babyType)
    {
        Send(BABY_CLI_SRV_CODE.BABY_ST_REWARD_REQ, stageCode, babyType);
    }

    /// <summary>
    /// result (0 rewarded, 1 not exploring, 2 not finished), reward itemCode, exp gained, left
    /// time; on success the baby's exp, level and max exp follow.
    /// </summary>
    public static void OnBabyStageRewardAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int itemCode = 0;
        int exp = 0;
        int leftTime = 0;
        msg.Pop(ref result).Pop(ref itemCode).Pop(ref exp).Pop(ref leftTime);
        if (result == 0)
        {
            int babyExp = 0;
            int level = 0;
            int curMaxExp = 0;
            msg.Pop(ref babyExp).Pop(ref level).Pop(ref curMaxExp);
            DataShortcut.M_UserData.GetMyBabyDetail().UpdateExp(babyExp, level, curMaxExp);
        }
        Trigger(GameEvent.BABYSTAGE_REWARD_ACK, result, itemCode, exp, leftTime);
    }

    public static void OnBabyStageSpeedMCashReq(int stageCode, int babyType)
    {
        Send(BABY_CLI_SRV_CODE.BABY_ST_SPEED_M_CASH_REQ, stageCode, babyType);
    }

    /// <summary>
    /// result (0 price given, 1 not exploring, 2 already finished, 3 not enough diamonds),
    /// diamonds needed.
    /// </summary>
    public static void OnBabyStageSpeedMCashAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int needMCash = 0;
        msg.Pop(ref result).Pop(ref needMCash);
        Trigger(GameEvent.BABYSTAGE_SPEED_MCASH_ACK, result, needMCash);
    }

    public static void OnBabyStageSpeedReq(int stageCode, int babyType, int needMCash)
    {
        Send(BABY_CLI_SRV_CODE.BABY_ST_SPEED_REQ, stageCode, babyType, needMCash);
    }

    /// <summary>
    /// result (0 done, 1 not exploring, 2 already finished, 3 not enough diamonds).
    /// </summary>
    public static void OnBabyStageSpeedAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.BABYSTAGE_SPEED_ACK, result);
    }
    #endregion
}
