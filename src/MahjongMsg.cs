/*
 * Reads mahjong server packets field by field and sends the matching requests. Shared game state
 * lives in DataShortcut.M_MahjongData and M_MahjongRoomData, and the UI is told about changes
 * through GameEvent triggers. Every receive handler reads a Message with chained Pop calls in the
 * exact wire order, so a field that is skipped or read out of order shifts every field after it.
 * Most handlers begin with GetPID, and many end with GetRemainTime and GetSeqId, which store the
 * countdown and the sequence id that OnOutCardReq later sends back. Requests go out through
 * ClientSocket.SendMessage, carrying the room's server id, the room id and the player's own uid.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 这个不用在意了，是一开始测试协议写的处理类，后续合并到其他类后就没用了。
/// </summary>
public class MahjongMsg
{
    public MahjongMsg()
    {
    }

    /// <summary>
    /// Walks the runtime type of t by reflection and logs every property and public instance field
    /// it finds. For a property of generic type it builds an instance of the first generic argument
    /// and recurses into that instance with the same msg. Nothing is read from msg and nothing is
    /// written to t.
    /// </summary>
    public static void Deserialize(object t, Message msg)
    {
        Type type = t.GetType();
        PropertyInfo[] pInfoArray = type.GetProperties(BindingFlags.Instance);

        Debug.Log("11111111111111111111111111 =" + pInfoArray.Length);
        foreach (PropertyInfo pInfo in pInfoArray)
        {
            Debug.Log(pInfo.Name + " --->" + pInfo.PropertyType.Name + " ---" + pInfo.PropertyType + " ---" + pInfo.PropertyType.IsGenericType);

            // Activator.CreateInstance needs a public parameterless constructor on the generic
            // argument, and the recursion goes only one generic level per property.
            if (pInfo.PropertyType.IsGenericType)
            {
                Debug.Log(pInfo.PropertyType.IsClass);
                Type ttt = pInfo.PropertyType.GetGenericArguments()[0];

                object obj = Activator.CreateInstance(ttt);
                Deserialize(obj, msg);
            }
        }

        FieldInfo[] fieldArray = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
        foreach (FieldInfo finfo in fieldArray)
        {
            Debug.Log(finfo.Name + " --->" + finfo.FieldType.Name + " ---" + finfo.FieldType + " ---" + finfo.FieldType.IsGenericType);
            if (finfo.FieldType.IsGenericType)
            {
                Debug.Log("1111" + finfo.FieldType.Name + " --->" + finfo.FieldType.IsGenericType);
                Type ttt = finfo.FieldType.GetGenericArguments()[0];
                Debug.Log("2222" + ttt.Name + " --->" + ttt);
            }
        }
        foreach (var a in new int[] { 1, 2, 3, 4 })
        {
            Debug.Log("wwwwwwwwwwwwwwwwwwww" + a);
        }

    }


    /// <summary>
    /// Deal packet. The order is error code, card count, that many card ids, the two dice, the
    /// banker's server slot, the remaining time and the sequence id.
    /// </summary>
    public static void OnMahjongPushCardAck(Message msg)
    {
        int errorCode = 0;
        GetPID(msg);
        msg.Pop(ref errorCode);

        // On a nonzero error nothing further is read and no event fires, so the game does not
        // start.
        if (errorCode == 0)
        {
            byte cardcnt = 0;
            byte shaiziL = 0;
            byte shaiziR = 0;
            byte banker = 0;
            MahjongData data = DataShortcut.M_MahjongData;

            msg.Pop(ref cardcnt);
            // Each id is added to the local hand in wire order. With cardcnt 13 the loop pops
            // thirteen bytes before it reaches the dice.
            for (int i = 0; i < cardcnt; i++)
            {
                byte id = 0;
                msg.Pop(ref id);
                data.AddToMyServerPai(id);
            }

            msg.Pop(ref shaiziL).Pop(ref shaiziR).Pop(ref banker);
            LogManager.Instance.DebugLog("saiziL" + shaiziL + " ," + shaiziR + " banker: " + banker + " cardcnt" + cardcnt);
            GetRemainTime(msg);
            GetSeqId(msg);
            // The banker arrives as a server slot and is stored as a client player index. The
            // events below then read it back through GetBanker.
            data.SetBanker(data.GetPlayerIndex(banker));
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_NEXTPLAYER, data.GetBanker());
            DataShortcut.M_MahjongRoomData.SetIsStartGame(true);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PROCESS_START, shaiziL, shaiziR, data.GetBanker());
            // Turns the general protocol filter off and the per-player filter on once the deal is
            // applied.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_OPEN, false);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_PLAYER_OPEN, true);
        }

    }


    /// <summary>
    /// The server numbers pai types one lower than the client enum, so the byte value minus one is
    /// sent. For example, a PaiType of byte value 2 goes out as 1.
    /// </summary>
    public static void OnSelectLostReq(PaiType paiType)
    {
        LogManager.Instance.DebugLog("selectLost:" + (PaiType)((byte)paiType + 1));
        MahjongRoomData roomData = DataShortcut.M_MahjongRoomData;
        ClientSocket.Instance.SendMessage(25000, 105, roomData.M_ServerId, roomData.M_RoomId, roomData.M_MyUid, (byte)((byte)paiType - 1));
    }

    /// <summary>
    /// An error shows a prompt, but MAHJONG_SELECTLOST_ACK is raised on both success and failure,
    /// so listeners must not treat the event itself as success.
    /// </summary>
    public static void OnSelectLostAck(Message msg)
    {
        GetPID(msg);
        int error = 0;
        msg.Pop(ref error);
        LogManager.Instance.DebugLog("select lost ack:" + error);
        if (error != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(error), -250);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_SELECTLOST_ACK);
    }

    /// <summary>
    /// Broadcast of every player's chosen lost suit. Entry i belongs to server slot i, and the
    /// remaining time and sequence id follow the entries.
    /// </summary>
    public static void OnSelectLostBroad(Message msg)
    {
        byte userNum = 0;
        GetPID(msg);
        msg.Pop(ref userNum);

        MahjongData data = DataShortcut.M_MahjongData;
        for (int i = 0; i < userNum; i++)
        {
            byte serverPaitype = 0;
            msg.Pop(ref serverPaitype);
            // Inverse of the request mapping: a server byte of 0 becomes PaiType 1.
            PaiType paiType = (PaiType)(serverPaitype + 1);
            // The loop counter is used as the server slot, so the wire order of the entries
            // defines which seat each choice belongs to.
            int playerIndex = data.GetPlayerIndex(i);
            data.SetLostPaiType(playerIndex, paiType);
            LogManager.Instance.DebugLog(" index :" + playerIndex + " select :" + paiType);
        }
        GetRemainTime(msg);
        GetSeqId(msg);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_SELECTLOST_END);
    }

    #region 麻将出牌
    /// <summary>
    /// 把data取出来，由于麻将里出现了很多只能多次返回值的，在C#里用ref太容易出错。包括派送的信息太多目前看下来也不需要拆数据，等不想用的时候再拆成派送的信息。
    /// </summary>
    /// <returns></returns>
    public static MahjongData GetMahjongData()
    {
        return DataShortcut.M_MahjongData;
    }

    public static MahjongRoomData GetMahjongRoomData()
    {
        return DataShortcut.M_MahjongRoomData;
    }
    /// <summary>
    /// 出牌请求
    /// </summary>
    /// <param name="pai">目标牌</param>
    /// <param name="motion">出牌动作</param>
    public static void OnOutCardReq(MjPai pai, MahjongActionEnum motion)
    {

        MahjongRoomData roomData = GetMahjongRoomData();
        // A null pai sends card number 0, and motion alone then describes the action.
        byte paiCardNum = ((pai == null) ? (byte)0 : (pai.M_ServerNum));
        // Sends the sequence id from the last GetSeqId call, so this request must follow the most
        // recent broadcast that carried one.
        ClientSocket.Instance.SendMessage(25000, 108, roomData.M_ServerId, roomData.M_RoomId, roomData.M_MyUid, paiCardNum, (byte)motion, DataShortcut.M_MahjongData.GetSeqId());
        LogManager.Instance.DebugLog("send reqid:" + DataShortcut.M_MahjongData.GetSeqId());

    }
    /// <summary>
    /// 返回出牌请求
    /// </summary>
    /// <param name="msg"></param>
    public static void OnOutCardAck(Message msg)
    {
        GetPID(msg);
        int errorCode = 0;
        msg.Pop(ref errorCode);

        // Both events fire before the error is checked, so listeners get the raw error code and
        // the master-play effect is always switched off.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_OUTCARD_ACK, errorCode);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONGEFFECT_MASTERPLAY, false);

        //麻将 听牌后出牌请求返回， 需要关闭听牌图标
        if (errorCode == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONGTINGPAI_CLOSE_LISTEN);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), -250);
        }
    }

    /// <summary>
    /// 出牌广播
    /// </summary>
    /// <param name="msg"></param>
    public static void OnOutCardBroad(Message msg)
    {
        byte serverIndex = 0;
        byte cardNum = 0;
        byte optionCnt = 0;
        GetPID(msg);
        // Fields are the discarding seat, the card, and a count of option entries. Each entry is a
        // one-byte seat and a four-byte action mask, followed by the remaining time and the
        // sequence id.
        msg.Pop(ref serverIndex).Pop(ref cardNum).Pop(ref optionCnt);
        LogManager.Instance.DebugLog("oucat:" + serverIndex + " card:" + cardNum);

        // Clears any peng, gang and hu buttons first, so an option list without the local player
        // leaves them hidden.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PENG_OPERATE, false, false, false);
        for (int i = 0; i < optionCnt; i++)
        {
            byte actionId = 0;
            int reqId = 0;
            msg.Pop(ref actionId).Pop(ref reqId);
            // Player index 0 is the local player. Entries for other seats are still popped so that
            // the fields after the list stay aligned.
            int playerIndex = GetMahjongData().GetPlayerIndex(actionId);
            LogManager.Instance.DebugLog("action:" + actionId + " ," + reqId + ", playerindex:" + playerIndex);

            //自己操作出牌
            if (playerIndex == 0)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_NEXTPLAYER, playerIndex);

                // GetPlayAction tests reqId for one action at a time. The three results become the
                // peng, gang and hu flags of the button event.
                bool isGang = GetMahjongData().GetPlayAction(reqId, MahjongActionEnum.GANG_ACTION);
                bool isPeng = GetMahjongData().GetPlayAction(reqId, MahjongActionEnum.PENG_ACTION);
                bool isHu = GetMahjongData().GetPlayAction(reqId, MahjongActionEnum.HU_ACTION);
                LogManager.Instance.DebugLog("isGang:" + isGang + " ," + isPeng + ", " + isHu);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PENG_OPERATE, isPeng, isGang, isHu);
            }
        }

        GetRemainTime(msg);
        GetSeqId(msg);

        // Unlike the robbing-gang broadcast below, this event passes the raw server index rather
        // than a player index.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_OUTCARD_BROAD, serverIndex, cardNum);
    }

    /// <summary>
    /// 抢杠胡
    /// </summary>
    /// <param name="msg"></param>
    public static void OnQiangGangHuBrd(Message msg)
    {
        // Same wire layout and option handling as OnOutCardBroad. Only the final event differs,
        // and it carries the converted player index.
        byte serverIndex = 0;
        byte cardNum = 0;
        byte optionCnt = 0;
        GetPID(msg);
        msg.Pop(ref serverIndex).Pop(ref cardNum).Pop(ref optionCnt);
        LogManager.Instance.DebugLog("qiangganghu:" + serverIndex + " card:" + cardNum);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PENG_OPERATE, false, false, false);
        for (int i = 0; i < optionCnt; i++)
        {
            byte actionId = 0;
            int reqId = 0;
            msg.Pop(ref actionId).Pop(ref reqId);
            int playerIndex = GetMahjongData().GetPlayerIndex(actionId);
            LogManager.Instance.DebugLog("action:" + actionId + " ," + reqId + ", playerindex:" + playerIndex);

            //自己操作出牌
            if (playerIndex == 0)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_NEXTPLAYER, playerIndex);

                bool isGang = GetMahjongData().GetPlayAction(reqId, MahjongActionEnum.GANG_ACTION);
                bool isPeng = GetMahjongData().GetPlayAction(reqId, MahjongActionEnum.PENG_ACTION);
                bool isHu = GetMahjongData().GetPlayAction(reqId, MahjongActionEnum.HU_ACTION);
                LogManager.Instance.DebugLog("isGang:" + isGang + " ," + isPeng + ", " + isHu);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PENG_OPERATE, isPeng, isGang, isHu);
            }
        }

        GetRemainTime(msg);
        GetSeqId(msg);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_QIANGGANGHU_BROAD, GetMahjongData().GetPlayerIndex(serverIndex));
    }

    /// <summary>
    /// 麻将摸牌广播
    /// </summary>
    /// <param name="msg"></param>
    public static void OnCatchCardBroad(Message msg)
    {
        GetPID(msg);
        byte serverIndex = 0;
        byte catchCardNum = 0;
        byte optionCnt = 0;
        // Fields are the drawing seat, the drawn card and an option count, and the remaining time
        // comes directly after them.
        msg.Pop(ref serverIndex).Pop(ref catchCardNum).Pop(ref optionCnt);
        GetRemainTime(msg);

        int playerIndex = GetMahjongData().GetPlayerIndex(serverIndex);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_NEXTPLAYER, playerIndex);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PICKUP, playerIndex, catchCardNum, optionCnt);

        // The sequence id is stored only after both events have fired, so their listeners still
        // see the previous id.
        GetSeqId(msg);
    }

    #region 公用信息获得
    /// <summary>
    /// Consumes the common packet header after msg.Clear. The uid and room id are popped and
    /// discarded, which leaves the read position at the first body field.
    /// </summary>
    public static void GetPID(Message msg)
    {
        msg.Clear();
        int uid = 0, roomId = 0;
        msg.Pop(ref uid).Pop(ref roomId);
    }

    /// <summary>
    /// Stores the sequence id that the next OnOutCardReq will echo back to the server.
    /// </summary>
    public static void GetSeqId(Message msg)
    {
        int reqSeqId = 0;
        msg.Pop(ref reqSeqId);
        DataShortcut.M_MahjongData.SetSeqId(reqSeqId);
    }

    /// <summary>
    /// Stores the one-byte countdown in seconds. The reconnect path divides a millisecond value by
    /// 1000 before storing the same setting.
    /// </summary>
    public static void GetRemainTime(Message msg)
    {
        byte remainTime = 0;
        msg.Pop(ref remainTime);
        DataShortcut.M_MahjongData.SetCountDownSeconds(remainTime);
    }
    #endregion
    #endregion
    #region 碰杠胡
    /// <summary>
    /// 碰牌广播
    /// </summary>
    /// <param name="msg"></param>
    public static void OnPengPaiBroad(Message msg)
    {
        GetPID(msg);
        byte serverIndex = 0;
        byte combo = 0;
        byte cardNum = 0;
        // This packet has no remaining-time field, and the sequence id directly follows the card.
        msg.Pop(ref serverIndex).Pop(ref combo).Pop(ref cardNum);
        LogManager.Instance.DebugLogError("Peng:" + serverIndex + " combo:" + combo + " card :" + cardNum + " -->" + MJMode.CheckMJName(cardNum));

        //碰牌广播 碰牌动画 out 打出牌消失
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PENG_BROAD, GetMahjongData().GetPlayerIndex(serverIndex), GetMahjongData().ChangeServerComboToClient(serverIndex, (MahjongComboEnum)combo), cardNum);

        //碰牌广播 碰牌动画 out 按钮消失
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_NEXTPLAYER, GetMahjongData().GetPlayerIndex(serverIndex));

        GetSeqId(msg);
    }

    /// <summary>
    /// 杠牌广播
    /// </summary>
    /// <param name="msg"></param>
    public static void OnGangPaiBroadAck(Message msg)
    {
        GetPID(msg);
        byte serverIndex = 0;
        byte cardNum = 0;
        byte combo = 0;
        byte moneyInfoCnt = 0;
        // Fields are the seat, card and combo, then a count of money entries. Each entry is a seat
        // byte, two ints and a reason byte, and the sequence id comes last.
        msg.Pop(ref serverIndex).Pop(ref cardNum).Pop(ref combo).Pop(ref moneyInfoCnt);
        LogManager.Instance.DebugLogError("gangslot:" + serverIndex + " card:" + cardNum + " type" + combo + " -->" + MJMode.CheckMJName(cardNum));
        for (int i = 0; i < moneyInfoCnt; i++)
        {
            byte moneyServerIndex = 0;
            int sunMoney = 0;
            int playerMoneyCash = 0;
            byte gangTypeReason = 0;
            // The cash int is converted to uint for SetCash. In the default unchecked context a
            // negative value such as -5 wraps to 4294967291.
            msg.Pop(ref moneyServerIndex).Pop(ref sunMoney).Pop(ref playerMoneyCash).Pop(ref gangTypeReason);
            //钱要改到rooomUser
            DataShortcut.M_MahjongRoomData.SetCash(moneyServerIndex, (uint)playerMoneyCash);
            // The raw server seat index is passed here, not a client player index.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_SCORECHANGE_BROAD, moneyServerIndex, sunMoney, playerMoneyCash, gangTypeReason);
        }
        //发牌广播 加杠
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_GANG_BROAD, GetMahjongData().GetPlayerIndex(serverIndex), GetMahjongData().ChangeServerComboToClient(serverIndex, (MahjongComboEnum)combo), cardNum);

        //协议过滤重新计时
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_RESET_TIME);

        //发牌广播 加杠之后通知游戏逻辑切换下一个人
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_NEXTPLAYER, GetMahjongData().GetPlayerIndex(serverIndex));

        GetSeqId(msg);
    }

    /// <summary>
    /// 胡牌广播
    /// </summary>
    /// <param name="msg"></param>
    public static void OnHuPaiBroad(Message msg)
    {
        // The first byte selects the layout. A value of 1 means a single winner; any other value
        // is the number of winner entries that follow.
        GetPID(msg);
        byte isYiPaoDuoXiang = 0;
        msg.Pop(ref isYiPaoDuoXiang);
        if (isYiPaoDuoXiang == 1)
        {
            byte serverIndex = 0;
            byte huType = 0;
            byte plusType = 0;
            byte forManCombo = 0;
            byte winCard = 0;
            int addMoney = 0;
            msg.Pop(ref serverIndex).Pop(ref huType).Pop(ref plusType).Pop(ref forManCombo).Pop(ref winCard).Pop(ref addMoney);

            //胡玩家  飞
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_HU_BROAD, GetMahjongData().GetPlayerIndex(serverIndex), (HU_BASE_TYPE)huType, (HU_PLUS_TYPE)plusType, forManCombo, winCard, addMoney);
        }
        else
        {
            // In the multi-winner layout each entry orders its fields as seat, plus type, hu type,
            // card, combo and money, which differs from the single-winner order above.
            List<int> serverWinnerList = new List<int>();
            byte huType = 0;
            byte forManCombo = 0;
            for (int i = 0; i < isYiPaoDuoXiang; i++)
            {
                byte serverIndex = 0;
                byte plusType = 0;
                byte winCard = 0;
                int addMoney = 0;
                // huType and forManCombo are overwritten on every pass, so only the last entry's
                // values reach the event. For example, a count of 3 yields a three-item winner
                // list and the third entry's types.
                msg.Pop(ref serverIndex).Pop(ref plusType).Pop(ref huType).Pop(ref winCard).Pop(ref forManCombo).Pop(ref addMoney);
                serverWinnerList.Add(GetMahjongData().GetPlayerIndex(serverIndex));
            }
            // A leading byte of 0 skips the loop and sends an empty winner list.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_YIPAODUOXIANG_BROAD, serverWinnerList, (HU_PLUS_TYPE)huType, forManCombo);
        }
        // The money section follows both layouts and has the same entry shape as in the gang
        // broadcast.
        byte moneyInfo = 0;
        msg.Pop(ref moneyInfo);
        for (int i = 0; i < moneyInfo; i++)
        {
            byte serverIndex = 0;
            int sunMoney = 0;
            int playerMoneyCash = 0;
            byte getBecauseOf = 0;
            // As above, the cash int becomes uint before SetCash, with the same wrapping for
            // negative values.
            msg.Pop(ref serverIndex).Pop(ref sunMoney).Pop(ref playerMoneyCash).Pop(ref getBecauseOf);
            //钱要改到rooomUser
            DataShortcut.M_MahjongRoomData.SetCash(serverIndex, (uint)playerMoneyCash);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_SCORECHANGE_BROAD, serverIndex, sunMoney, playerMoneyCash, getBecauseOf);
        }

        GetSeqId(msg);
    }


    #endregion

    #region 杂
    /// <summary>
    /// 出牌状态改变广播
    /// </summary>
    /// <param name="msg"></param>
    public static void OnOutCardPlayerBroad(Message msg)
    {
        GetPID(msg);
        byte userIndexCnt = 0;
        msg.Pop(ref userIndexCnt);
        // The entries are popped only to move past them so that the sequence id can be read.
        // Nothing from them is stored.
        for (int i = 0; i < userIndexCnt; i++)
        {
            byte userIndex = 0;
            byte userSuspend = 0;
            msg.Pop(ref userIndex).Pop(ref userSuspend);
        }

        GetSeqId(msg);
    }

    /// <summary>
    /// 正在支付广播
    /// </summary>
    /// <param name="msg"></param>
    public static void OnPayingBroad(Message msg)
    {
        GetPID(msg);
        byte numCount = 0;
        // Here the remaining time comes before the count, unlike most packets where it follows the
        // body.
        GetRemainTime(msg);
        msg.Pop(ref numCount);
        for (int i = 0; i < numCount; i++)
        {
            byte userId = 0;
            msg.Pop(ref userId);
            // Marks each listed seat with status 1. Seats missing from the list keep their
            // previous status.
            DataShortcut.M_MahjongRoomData.SetPlayerStatus(userId, 1);
        }

    }

    /// <summary>
    /// 支付成功广播
    /// </summary>
    /// <param name="msg"></param>
    public static void OnPaySucBroad(Message msg)
    {
        GetPID(msg);
        byte userId = 0;
        int money = 0;
        // Both fields are popped and then discarded.
        msg.Pop(ref userId).Pop(ref money);
    }

    #endregion



    #region 断线哦重连
    /// <summary>
    /// 检查玩家是否在游戏中，请求
    /// </summary>
    public static void OnCheckInGameReq()
    {
    }
    /// <summary>
    /// 检查玩家是否在游戏中，返回
    /// </summary>
    /// <param name="msg"></param>
    public static void OnCheckInGameAck(Message msg)
    {
        // This reply has no uid and room header, so only msg.Clear runs before the error code is
        // read.
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0)
        {
            byte isReCon = 0;
            uint uid = 0;
            int sid = 0, roomid = 0;
            int channelid = 0;
            short battleId = 0;
            string password = string.Empty;
            uint tmp = 0;
            msg.Pop(ref isReCon);

            // The reconnect flag is stored before the dialog appears, whatever the player later
            // chooses.
            GetMahjongData().SetNeedReConnect(isReCon == 1);

            if (isReCon == 1)
            {
                // Order is uid, room id, server id, channel, password, battle id, then an extra
                // uint that is sent back unchanged in the reconnect request.
                msg.Pop(ref uid).Pop(ref roomid).Pop(ref sid).Pop(ref channelid).Pop(ref password).Pop(ref battleId).Pop(ref tmp);
                // The lambda captures the popped locals. Channel info is stored and the reconnect
                // request is sent only if the player confirms the dialog.
                SingletonBehaviour<GameMainControl>.Instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
                      UserMgr.getInstance.languageReader["MAHJONG_RECONNET_OK"],
                      NoticeDlgState.STATE_CHOOSE,
                      () =>
                      {
                          DataShortcut.M_MahjongRoomData.SetRoomChannelInfo(battleId, channelid, sid, roomid, password);

                          ReconnetionReq(sid, roomid, uid, tmp);
                      }, false
                   );
            }
        }
    }

    /// <summary>
    /// 断线重连发包
    /// </summary>
    /// <param name="serverId"></param>
    /// <param name="roomId"></param>
    /// <param name="uid"></param>
    /// <param name="tmp"></param>
    public static void ReconnetionReq(int serverId, int roomId, uint uid, uint tmp)
    {
        // Sends server id, room id, uid and the extra value from the check-in-game reply, in that
        // order.
        ClientSocket.Instance.SendMessage(25000, 140, serverId, roomId, uid, tmp);
    }


    /// <summary>
    /// 断线重连返回包
    /// </summary>
    /// <param name="msg"></param>
    public static void ReconnetionAck(Message msg)
    {
        GetPID(msg);
        int ask = 0;
        byte cnt = 0;
        msg.Pop(ref ask);

        MahjongData data = DataShortcut.M_MahjongData;

        // An ask value of 0 means success. Any other value leaves game data untouched, and only
        // ROOM_GOTO_ACK is raised.
        data.SetReConnect(ask == 0);

        if (ask == 0)
        {
            // Installs a new rule set and resets game data before any seat or hand is filled in,
            // so stale state from the lost session is not mixed in.
            data.SetMjInfo(new MJ_SICHUAN_XUEZHAN());
            data.InitData();

            byte mySlot = 0;
            msg.Pop(ref mySlot);
            LogManager.Instance.DebugLog("mySlot:" + mySlot);
            msg.Pop(ref cnt);
            for (int i = 0; i < cnt; i++)
            {
                byte serverSlot = 0;
                byte userSeatStatus = 0;
                byte replyStatus = 0;
                msg.Pop(ref serverSlot).Pop(ref userSeatStatus).Pop(ref replyStatus);
                // Reads the seat's player data from the same message stream. It must run between
                // the status bytes and the next seat entry.
                MahjongRoomMsg.ReceiveMjPlayerData(serverSlot, msg);
                DataShortcut.M_MahjongRoomData.SetRoomInfo(serverSlot, userSeatStatus, replyStatus);
                // The local seat also registers the local player as in the room, with ready set
                // when replyStatus is 1.
                if (serverSlot == mySlot)
                {
                    DataShortcut.M_MahjongRoomData.SelfEnterRoom(mySlot, replyStatus == 1);
                }
            }

            byte shaizi_L = 0, shaizi_R = 0, bankerIndex = 0, gameStatus = 0, seqIdCnt = 0, nowPlayer = 0;
            msg.Pop(ref shaizi_L).Pop(ref shaizi_R).Pop(ref bankerIndex).Pop(ref gameStatus).Pop(ref seqIdCnt);
            data.SetBanker(data.GetPlayerIndex(bankerIndex));
            data.SetDice(shaizi_L, shaizi_R);
            data.SetGameStatus(gameStatus);
            // Only the last popped value is kept as the current player. With a count of 0 it stays
            // 0, which is then converted as server slot 0.
            for (int i = 0; i < seqIdCnt; i++)
            {
                msg.Pop(ref nowPlayer);
            }
            data.SetNowPlayer((byte)data.GetPlayerIndex(nowPlayer));
            int countDown = 0;
            msg.Pop(ref countDown);
            // The countdown arrives in milliseconds. For example, 15500 becomes 15 seconds, and
            // results of 256 or more wrap when cast to byte.
            data.SetCountDownSeconds((byte)(countDown / 1000));
            GetSeqId(msg);

            byte mjPlayerInfo = 0;
            msg.Pop(ref mjPlayerInfo);
            // One block per player: the hand cards, a rule byte, short combo values, a table
            // count, table colour bytes, then the lost suit and the hu index.
            for (int i = 0; i < (int)mjPlayerInfo; i++)
            {
                ReConnetMahjongInfo reconnctMahjongInfo = new ReConnetMahjongInfo();
                byte tempHandCardCnt = 0;
                msg.Pop(ref tempHandCardCnt);
                List<byte> handCardList = new List<byte>();
                string debug = "hand index:" + i + ":";
                for (int j = 0; j < (int)tempHandCardCnt; j++)
                {
                    byte temp = 0;
                    msg.Pop(ref temp);
                    handCardList.Add(temp);
                    debug = debug + "," + temp;
                }
                LogManager.Instance.DebugLogError(debug);
                byte wanRuleByte = 0;
                msg.Pop(ref wanRuleByte);
                byte comboCnt = 0;
                msg.Pop(ref comboCnt);

                List<short> comboList = new List<short>();
                debug = "Combo index:" + i + ":";
                for (int j = 0; j < (int)comboCnt; j++)
                {
                    short temp = 0;
                    msg.Pop(ref temp);
                    comboList.Add(temp);
                    debug = debug + "," + temp;
                }
                LogManager.Instance.DebugLogError(debug);

                byte lowerTableCnt = 0;
                byte lowerColorTableCnt = 0;
                // lowerTableCnt is stored as a number only, while lowerColorTableCnt controls how
                // many bytes are read next.
                msg.Pop(ref lowerTableCnt).Pop(ref lowerColorTableCnt);
                List<byte> lowerColorList = new List<byte>();
                for (int j = 0; j < (int)lowerColorTableCnt; j++)
                {
                    byte temp = 0;
                    msg.Pop(ref temp);
                    lowerColorList.Add(temp);
                }
                byte lostPaiType = 0, huIndex = 0;
                msg.Pop(ref lostPaiType).Pop(ref huIndex);

                reconnctMahjongInfo.InitData(handCardList, comboList, lowerColorList, lowerTableCnt, lostPaiType, huIndex, wanRuleByte);
                // The loop index is passed as the player index, so blocks are taken in the
                // server's order.
                data.InitReconnectData(i, reconnctMahjongInfo);
            }

            // Both protocol filters are opened after a successful restore, unlike a fresh deal,
            // which turns the general filter off.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_OPEN, true);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER_PLAYER_OPEN, true);
        }

        // Raised on failure as well, with ask carrying the error code to the room logic.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.Instance.TriggerEvent(GameEvent.ROOM_GOTO_ACK, ask);

    }

    /// <summary>
    /// 断线重连广播
    /// </summary>
    /// <param name="msg"></param>
    public static void ReconnetionBroad(Message msg)
    {
    }

    #endregion
}
