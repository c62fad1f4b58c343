/// <summary>
/// The first-pay offer (Major.FIRST_PAY_BASE, kept in PropleManager) and the month card
/// (Major.MONTH_CARD_BASE, kept in DataShortcut.M_PayData). Paying itself goes through the
/// platform; these only ask the server what was paid and hand out what it grants.
/// </summary>
public class PayMessage
{
    /// <summary>
    /// Minor of the player messages (Major.XG_BASE) that asks for the first-pay state of each gear.
    /// </summary>
    private const int XG_CHECK_FIRST_PAY = 168;

    private static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    #region first pay

    public static void XG_CHECK_FIRST_PAY_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.XG_BASE, XG_CHECK_FIRST_PAY);
    }

    /// <summary>
    /// byte gear count, then a byte state per gear (FirstPayGear order; 2 when its reward was
    /// taken).
    /// </summary>
    public static void XG_CHECK_FIRST_PAY_ACK(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            byte state = 0;
            msg.Pop(ref state);
            Singleton<PropleManager>.instance.SetFirstStateByGear((FirstPayGear)i, state);
        }
        Trigger(GameEvent.PAY_XG_CHECK_FIRST_PAY_ACK);
    }

    public static void FP_GETINFO_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.FIRST_PAY_BASE, (int)FIRST_PAY_BASE.FP_GETINFO_REQ);
    }

    /// <summary>
    /// int state (0 not paid, 1 reward ready), int seconds left, string expiry time, int amount to
    /// pay, byte count, then per reward int item code, int times (-1 none) and int days (-1 none).
    /// </summary>
    public static void FP_GETINFO_ACK(Message msg)
    {
        msg.Clear();
        PropleManager manager = Singleton<PropleManager>.instance;
        int state = 0;
        int remainingTime = 0;
        string expiredTime = string.Empty;
        int rechargeNum = 0;
        byte count = 0;
        msg.Pop(ref state).Pop(ref remainingTime).Pop(ref expiredTime).Pop(ref rechargeNum).Pop(ref count);
        manager.Clear();
        manager.state = state;
        manager.remainingTime = remainingTime;
        manager.expiredTime = expiredTime;
        manager.rechargeNum = rechargeNum;
        manager.count = count;
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0;
            int times = 0;
            int days = 0;
            msg.Pop(ref itemCode).Pop(ref times).Pop(ref days);
            manager.itemcode.Add(itemCode);
            manager.timelimits.Add(times);
            manager.datelimits.Add(days);
        }
        Trigger(GameEvent.PAY_FP_GETINFO_ACK);
    }

    /// <summary>
    /// int result; on 0 the reward was given and the offer is done (state 2).
    /// </summary>
    public static void FP_GETREWARD_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            Singleton<PropleManager>.instance.state = 2;
        }
        Trigger(GameEvent.PAY_FP_GETREWARD_ACK, result);
    }

    /// <summary>
    /// The money after a prize: int diamonds, int gold.
    /// </summary>
    public static void XG_GET_TYPE_PRIZE_ACK(Message msg)
    {
        msg.Clear();
        int diamondCash = 0;
        int goldCash = 0;
        msg.Pop(ref diamondCash).Pop(ref goldCash);
        UserDetail detail = DataShortcut.GetMyDetail();
        detail.SetDiamondCash(diamondCash);
        detail.SetGoldCash(goldCash);
        Trigger(GameEvent.XG_GET_TYPE_PRIZE_ACK);
    }

    #endregion

    #region month card

    public static void GET_MONTH_CARD_INFO_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.MONTH_CARD_BASE, (int)MONTH_CARD_BASE.GET_MONTH_CARD_INFO_REQ);
    }

    /// <summary>
    /// byte state, int days left, byte count, then per reward int item code and string times.
    /// </summary>
    public static void GET_MONTH_CARD_INFO_ACK(Message msg)
    {
        msg.Clear();
        byte state = 0;
        int endDays = 0;
        byte count = 0;
        msg.Pop(ref state).Pop(ref endDays).Pop(ref count);
        PayData payData = DataShortcut.M_PayData;
        payData.SetMonthCardState(state, endDays);
        payData.ClearMonthCardData();
        for (int i = 0; i < count; i++)
        {
            int itemCode = 0;
            string times = string.Empty;
            msg.Pop(ref itemCode).Pop(ref times);
            payData.AddMonthCardData(itemCode, times);
        }
        Trigger(GameEvent.MONTHCARD_REFRESH_VIEW);
    }

    public static void GET_MONTH_CARD_PRIZE_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.MONTH_CARD_BASE, (int)MONTH_CARD_BASE.GET_MONTH_CARD_PRIZE_REQ);
    }

    /// <summary>
    /// int result; on 0 today's reward is claimed (state 1) and handed out. A failure shows its
    /// error.
    /// </summary>
    public static void GET_MONTH_CARD_PRIZE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
            return;
        }
        PayData payData = DataShortcut.M_PayData;
        payData.SetMonthCardState(1, payData.GetMonthCardEndDays());
        Trigger(GameEvent.MONTHCARD_GET_REWARD);
        Trigger(GameEvent.MONTHCARD_REFRESH_VIEW);
    }

    /// <summary>
    /// The server's word that the card changed (bought, or a new day): byte state, int days left.
    /// </summary>
    public static void REFRESH_MONTH_CARD_ACK(Message msg)
    {
        msg.Clear();
        byte state = 0;
        int endDays = 0;
        msg.Pop(ref state).Pop(ref endDays);
        DataShortcut.M_PayData.SetMonthCardState(state, endDays);
        Trigger(GameEvent.MONTHCARD_REFRESH_VIEW);
    }

    #endregion
}
