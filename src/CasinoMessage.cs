/// <summary>
/// Requests and replies of the prize wheel (LUCKDIAL_BASE). Replies fill DataShortcut.M_CasinoData
/// and raise the RECEVIE_MSG_* events that CasinoControl hands to the wheel's view.
/// </summary>
public class CasinoMessage
{
    static void Send(LUCKDIAL_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.LUCKDIAL_BASE, (int)minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    public static void LUCKDIAL_LOGIN_REQ()
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_LOGIN_REQ);
    }

    public static void LUCKDIAL_TURN_ONE_REQ()
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_TURN_ONE_REQ);
    }

    public static void LUCKDIAL_TURN_TEN_REQ()
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_TURN_TEN_REQ);
    }

    public static void LUCKDIAL_GIFT_LOG_REQ(int beginIndex, int endIndex)
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_GIFT_LOG_REQ, beginIndex, endIndex);
    }

    public static void LUCKDIAL_RANK_REQ(int beginIndex, int endIndex)
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_RANK_REQ, beginIndex, endIndex);
    }

    public static void LUCKDIAL_MYSELF_RANK_REQ()
    {
        Send(LUCKDIAL_BASE.LUCKDIAL_MYSELF_RANK_REQ);
    }

    /// <summary> Asked before the wheel's scene is entered. </summary>
    public static void OnGetMidReq()
    {
        Send(LUCKDIAL_BASE.GET_MID_REQ);
    }

    static bool PopResult(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
        return result == 0;
    }

    /// <summary>
    /// int result; on 0 the wheel: table type, next table type, spins so far, seconds to the free
    /// spin, seconds to the event's end, exchange ticket count.
    /// </summary>
    public static void MSG_LUCKDIAL_LOGIN_ACK(Message msg)
    {
        if (!PopResult(msg))
        {
            return;
        }
        CasinoData data = DataShortcut.M_CasinoData;
        byte tableType = 0, nextTableType = 0;
        CasinoData.TrunTableInfo info = new CasinoData.TrunTableInfo();
        msg.Pop(ref tableType).Pop(ref nextTableType).Pop(ref info.spendsTimes);
        msg.Pop(ref data.updateTime).Pop(ref data.activeRemindTime).Pop(ref data.exchangeItemCount);
        info.tableType = (CasinoData.TurnTableType)tableType;
        info.next_tableType = (CasinoData.TurnTableType)nextTableType;
        data.turnInfoList.Clear();
        data.turnInfoList.Add(info);
        Trigger(GameEvent.RECEVIE_MSG_LOGIN_ACK);
    }

    /// <summary>
    /// One spin's result: table type, next table type, spins so far, winning grid, item code, item
    /// count, day limit, times limit, resolve item code, resolve count, extra item code, extra count.
    /// </summary>
    static CasinoData.TrunTableInfo PopTurnInfo(Message msg)
    {
        CasinoData.TrunTableInfo info = new CasinoData.TrunTableInfo();
        byte tableType = 0, nextTableType = 0;
        msg.Pop(ref tableType).Pop(ref nextTableType).Pop(ref info.spendsTimes).Pop(ref info.winnerGrid);
        msg.Pop(ref info.itemCode).Pop(ref info.itemCount).Pop(ref info.daysLimit).Pop(ref info.timesLimit);
        msg.Pop(ref info.resolveItemCode).Pop(ref info.resolveTimes);
        msg.Pop(ref info.extraNode.itemCode).Pop(ref info.extraNode.itemCount);
        info.tableType = (CasinoData.TurnTableType)tableType;
        info.next_tableType = (CasinoData.TurnTableType)nextTableType;
        return info;
    }

    /// <summary>
    /// int result; on 0 the diamond cash, exchange ticket count and seconds to the free spin, then
    /// the spin's result.
    /// </summary>
    public static void LUCKDIAL_TURN_ONE_ACK(Message msg)
    {
        if (!PopResult(msg))
        {
            return;
        }
        CasinoData data = DataShortcut.M_CasinoData;
        int cash = 0;
        msg.Pop(ref cash).Pop(ref data.exchangeItemCount).Pop(ref data.updateTime);
        DataShortcut.GetMyDatail().SetDiamondCash(cash);
        data.turnInfoList.Add(PopTurnInfo(msg));
        data.isTurnOneAck = true;
        Trigger(GameEvent.RECEVIE_MSG_TURN_ONE_ACK);
    }

    /// <summary>
    /// int result; on 0 the diamond cash and exchange ticket count, then the count of results and
    /// each result.
    /// </summary>
    public static void LUCKDIAL_TURN_TEN_ACK(Message msg)
    {
        if (!PopResult(msg))
        {
            return;
        }
        CasinoData data = DataShortcut.M_CasinoData;
        int cash = 0;
        byte count = 0;
        msg.Pop(ref cash).Pop(ref data.exchangeItemCount).Pop(ref count);
        DataShortcut.GetMyDatail().SetDiamondCash(cash);
        data.extraItemNodeDictionary.Clear();
        for (int i = 0; i < count; i++)
        {
            CasinoData.TrunTableInfo info = PopTurnInfo(msg);
            data.turnInfoList.Add(info);
            data.AddExtraItem(info.extraNode.itemCode, info.extraNode.itemCount);
        }
        data.isTurnOneAck = false;
        Trigger(GameEvent.RECEVIE_MSG_TURN_TEN_ACK);
    }

    /// <summary> count, then nickname, item code and count of each gift; read past, not kept. </summary>
    public static void LUCKDIAL_GIFT_LOG_ACK(Message msg)
    {
        msg.Clear();
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            string nickName = string.Empty;
            int itemCode = 0, itemCount = 0;
            msg.Pop(ref nickName).Pop(ref itemCode).Pop(ref itemCount);
        }
        Trigger(GameEvent.RECEVIE_MSG_LUCKDIAL_GIFT_LOG_ACK);
    }

    /// <summary> count, then ranking, nickname and spend of each player of the asked range. </summary>
    public static void LUCKDIAL_RANK_ACK(Message msg)
    {
        msg.Clear();
        CasinoData data = DataShortcut.M_CasinoData;
        data.rankList.Clear();
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            CasinoData.RankNode node = new CasinoData.RankNode();
            msg.Pop(ref node.ranking).Pop(ref node.nickName).Pop(ref node.cost);
            data.rankList.Add(node);
        }
        Trigger(GameEvent.RECEVIE_MSG_LUCKDIAL_RANK_ACK);
    }

    /// <summary> own ranking, nickname, spend. </summary>
    public static void LUCKDIAL_MYSELF_RANK_ACK(Message msg)
    {
        msg.Clear();
        CasinoData data = DataShortcut.M_CasinoData;
        msg.Pop(ref data.rank_self_ranking).Pop(ref data.rank_self_nickName).Pop(ref data.rank_self_cost);
        Trigger(GameEvent.RECEVIE_MSG_MYSELF_RANK_ACK);
    }

    /// <summary> int result; on 0 the wheel's scene is entered. </summary>
    public static void GET_MID_ACK(Message msg)
    {
        bool ok = PopResult(msg);
        Trigger(GameEvent.RECEVIE_MSG_MID_ACK);
        if (ok)
        {
            Trigger(GameEvent.ROOM_GOTO, State.StateCasino);
        }
    }
}
