/// <summary>
/// The capsule lottery's requests and replies (Major.LOTTERY_BASE). Replies fill
/// DataShortcut.M_NiuDanData and raise the NIUDAN_MSG_* events.
/// </summary>
public class NiuDanMessage
{
    private static void Send(LOTTERY_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.LOTTERY_BASE, (int)minor, args);
    }

    private static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    /// <summary>
    /// Asks for the prices, the free-draw timers and the free coin draws left.
    /// </summary>
    public static void LOTTERY_GET_NiuDan_INFO_REQ()
    {
        Send(LOTTERY_BASE.LOTTERY_GET_NiuDan_INFO_REQ);
    }

    /// <summary>
    /// int coin price, int diamond price, int seconds to the next free coin draw, int seconds to
    /// the next free diamond draw, byte free coin draws left, byte free coin draws a day.
    /// </summary>
    public static void MSG_LOTTERY_GET_NiuDan_INFO_ACK(Message msg)
    {
        msg.Clear();
        int gCash = 0;
        int mCash = 0;
        int gSeconds = 0;
        int mSeconds = 0;
        byte freeTimes = 0;
        byte allFreeTimes = 0;
        msg.Pop(ref gCash).Pop(ref mCash).Pop(ref gSeconds).Pop(ref mSeconds).Pop(ref freeTimes).Pop(ref allFreeTimes);

        NiuDanData data = DataShortcut.M_NiuDanData;
        data.GCash = gCash;
        data.MCash = mCash;
        data.SetLeftTimes(gSeconds, mSeconds);
        data.M_FreeGTimes = freeTimes;
        data.M_AllFreeGTimes = allFreeTimes;
        Trigger(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_INFO_ACK);
    }

    /// <summary>
    /// Asks for the coupons held.
    /// </summary>
    public static void LOTTERY_GET_EGG_QUAN_REQ()
    {
        Send(LOTTERY_BASE.LOTTERY_GET_EGG_QUAN_REQ);
    }

    /// <summary>
    /// int coin coupons, int diamond coupons.
    /// </summary>
    public static void MSG_LOTTERY_GET_EGG_QUAN_ACK(Message msg)
    {
        msg.Clear();
        int coinQuan = 0;
        int diamondQuan = 0;
        msg.Pop(ref coinQuan).Pop(ref diamondQuan);

        NiuDanData data = DataShortcut.M_NiuDanData;
        data.CoinQuanNum = coinQuan;
        data.DiamondQuanNum = diamondQuan;
        Trigger(GameEvent.NIUDAN_MSG_LOTTERY_GET_EGG_QUAN_ACK);
    }

    /// <summary>
    /// Draws once or ten times (kind, a NiuDanData.NiuDanKind) in the lottery of the given type;
    /// the kind is kept for the reply.
    /// </summary>
    public static void LOTTERY_GET_NiuDan_EGG_PRIZE_REQ(byte type, byte kind)
    {
        DataShortcut.M_NiuDanData.niuDanKind = (NiuDanData.NiuDanKind)kind;
        Send(LOTTERY_BASE.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ, type, kind);
    }

    /// <summary>
    /// int error code; on 0: byte 1 when coupons paid, int coin coupons, int diamond coupons, byte
    /// count, then per reward int item code, int days, int times, int resolved item code, int
    /// resolved times. A draw not paid with coupons raises NIUDAN_UPDATEMONEY, which deducts its
    /// price.
    /// </summary>
    public static void MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK(Message msg)
    {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0)
        {
            NiuDanData data = DataShortcut.M_NiuDanData;
            byte paidByQuan = 0;
            int coinQuan = 0;
            int diamondQuan = 0;
            byte count = 0;
            msg.Pop(ref paidByQuan).Pop(ref coinQuan).Pop(ref diamondQuan).Pop(ref count);
            data.CoinQuanNum = coinQuan;
            data.DiamondQuanNum = diamondQuan;
            data.RewardItemInfoList.Clear();
            for (int i = 0; i < count; i++)
            {
                NiuDanData.ItemInfo info = new NiuDanData.ItemInfo();
                msg.Pop(ref info.itemcode).Pop(ref info.nDays).Pop(ref info.nTimes).Pop(ref info.resolveItemcode).Pop(ref info.resolveTimes);
                data.RewardItemInfoList.Add(info);
            }
            if (paidByQuan == 0)
            {
                Trigger(GameEvent.NIUDAN_UPDATEMONEY);
            }
        }
        Trigger(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, errorCode);
    }
}
