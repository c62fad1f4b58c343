/*
 * Static request and reply handlers for the exchange-code and VIP info calls to the server.
 * Requests go out through ClientSocket. Each reply handler clears the message, pops fields in wire
 * order, updates the user's detail data where needed and raises a GameEvent for controllers.
 */
using UnityEngine;

public class ExchangeMessage
{
    /// <summary>
    /// 用户使用兑换码领奖务
    /// </summary>
    /// <param name="prizeCode">兑换码</param>
    public static void OnUserGetPrizeReq(string prizeCode)
    {
        Singleton<ClientSocket>.instance.SendMessage(700, 156, prizeCode);
    }

    public static void OnUserGetPrizeAck(Message msg)
    {
        msg.Clear();
        int ret = 0;
        // Prize code, type and param follow only on success; on failure the event carries
        // prizeCode 0, and type and param are never forwarded.
        msg.Pop<int>(ref ret);
        int prizeCode = 0;
        if (ret == 0)
        { 
            int type = 0;
            int param = 0;
            msg.Pop<int>(ref prizeCode).Pop<int>(ref type).Pop<int>(ref param);
        }
        GameEventControl.instance.TriggerEvent(GameEvent.EXCHANGE_USER_GET_PRAISE_ACK, ret, prizeCode);
    }

    public static void OnGetVipInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(4800, 0);
    }

    public static void OnGetVipInfoAck(Message msg)
    {
        msg.Clear();
        byte memberShip = 0;
        int gold = 0;
        string name = string.Empty;
        byte ret = 0;
        byte actCount = 0;
        int prizeCode = 0;
        int value = 0;
        int type = 0;
        byte ucVipLevRec = 0;
        byte ucVipLev = 0;
        byte attrCount = 0;
        byte attrCount2 = 0;
        byte ucCount = 0;


        // Each Pop reads the next value, so this order must match the reply exactly; actCount
        // gives how many int triples follow.
        msg.Pop<byte>(ref memberShip)
            .Pop<int>(ref gold)
            .Pop<string>(ref name)
            .Pop<byte>(ref ret)
            .Pop<byte>(ref actCount);
        DataShortcut.GetMyDetail().SetMemberLevel(memberShip);
        for (int i = 0; i < actCount; i++)
        {
            msg.Pop<int>(ref prizeCode);
            msg.Pop<int>(ref value);
            msg.Pop<int>(ref type);
        }
        // attrCount gives the number of int triples read in the next loop.
        msg.Pop<byte>(ref ucVipLevRec).Pop<byte>(ref ucVipLev).Pop<byte>(ref ucCount).Pop<byte>(ref attrCount);
        DataShortcut.GetMyDetail().SetUCVip(ucVipLev);
        for (int i = 0; i < attrCount; i++)
        {
            msg.Pop<int>(ref prizeCode);
            msg.Pop<int>(ref value);
            msg.Pop<int>(ref type);
        }
        msg.Pop<byte>(ref attrCount2);
        for (int i = 0; i < attrCount; i++)
        {
            msg.Pop<int>(ref prizeCode);
            msg.Pop<int>(ref value);
            msg.Pop<int>(ref type);
        }
        // Only ret and ucCount are raised; membership and UC VIP are stored on the user detail
        // instead.
        GameEventControl.instance.TriggerEvent(GameEvent.EXCHANGE_GET_VIP_INFO_ACK, ret, ucCount);
    }
}
