/*
 * Encodes gift requests on message group 58000 with sub-ids 0, 2 and 4 and decodes the replies
 * plus a present broadcast. Each handler pops fields in the exact order the server writes them and
 * updates GiftData where needed. Each Ack handler raises its GameEvent whether or not the error
 * code is zero, passing that code so listeners such as GiftControl and PlayerGiftControl can
 * branch.
 */
using UnityEngine;

/// <summary>
/// 消息请求及应答
/// </summary>
public class GiftMessage
{
    /// <summary>
    /// 送礼好友信息请求
	/// 0(Int16)
    /// string , 被查看玩家名字
    /// int , 被查看玩家userIndex
    /// </summary>
    public static void SendPresentBaseInfoReq(string nickName, int userIndex)
    {
        // Sub-id 0 carries the viewed player's name and user index.
        Singleton<ClientSocket>.instance.SendMessage(58000, 0, nickName, userIndex);
    }

    /// <summary>
    /// 送礼好友信息应答
    /// int , 错误代码
    /// </summary>
    public static void SendPresentBaseInfoAck(Message msg)
    {
        msg.Clear();
        int errCode = 0;
        msg.Pop(ref errCode);
        // On a non-zero code nothing more is read and GiftData keeps its previous values.
        if (errCode == 0)
        {
            //《被查看玩家名字》 string //《被查看玩家userIndex》 int
            string nickName = string.Empty;
            int userIndex = 0;
            msg.Pop(ref nickName).Pop(ref userIndex);

            //周排名 int //点券数 int //周礼物数 int //人气数 int //总好友数 int
            int ticketCount = 0;
            int fansCount = 0;
            int weekGiftCount = 0;
            int rank = 0;
            int totalFriendCount = 0;
            // The wire order is rank, tickets, weekly gifts, fans, total friend count, and all
            // five must be popped in that order to reach the friend rows.
            msg.Pop(ref rank).Pop(ref ticketCount).Pop(ref weekGiftCount).Pop(ref fansCount).Pop(ref totalFriendCount);
            
            GiftData giftData = DataShortcut.M_GiftData;
            // The friend lists are cleared before refilling so repeated replies do not pile up
            // duplicates; InitFriendsColletion must already have run.
            giftData.ResetGiftFriendsColletion();
            giftData.SetGiftInfo(ticketCount, fansCount, rank);
            AddGiftFriendsInfo(msg, StateRankData.RankSort.Total, totalFriendCount);
            // The weekly count follows the total rows, so every total row must be read before it.
            int weekFriendCount = 0;
            msg.Pop(ref weekFriendCount);
            AddGiftFriendsInfo(msg, StateRankData.RankSort.Week, weekFriendCount);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEND_PRESENT_BASE_INFO_ACK, errCode);
    }

    private static void AddGiftFriendsInfo(Message msg, StateRankData.RankSort rankSort, int count)
    {
        GiftData giftData = DataShortcut.M_GiftData;
        // Each row is head, headFrame, nickName, friendValue; rank is i + 1, so the first row is
        // rank 1.
        for (int i = 0; i < count; i++)
        {
            string head = string.Empty;
            int headFrame = 0;
            string nickName = string.Empty;
            int friendValue = 0;
            msg.Pop(ref head).Pop(ref headFrame).Pop(ref nickName).Pop(ref friendValue);
            giftData.AddGiftFriendsInfo(rankSort, i + 1, nickName, head, headFrame, friendValue);
        }
    }

    /// <summary>
    /// 礼物统计信息请求
    /// </summary>
    public static void SendPresentCountListReq(string nickName, int userIndex, bool flag)
    {
        // The flag is sent as a byte, true as 0 and false as 1; PlayerGiftView's send tab passes
        // true and the receive tab false.
        Singleton<ClientSocket>.instance.SendMessage(58000, 2, nickName, userIndex, flag ? (byte)0 : (byte)1);
    }

    /// <summary>
    /// 礼物统计信息应答
    /// int , 错误代码
    /// </summary>
    public static void SendPresentCountListAck(Message msg)
    {
        msg.Clear();
        int errCode = 0;
        byte type = 0;
        msg.Pop(ref errCode);
        if (errCode == 0)
        {
            int count = 0;
            string nickName = string.Empty;
            int userIndex = 0;
            msg.Pop(ref nickName).Pop(ref userIndex);
            // The type byte is cast to GiftType, and only that type is reset, so the other type's
            // counts are kept.
            msg.Pop(ref type).Pop(ref count);
            GiftData giftData = DataShortcut.M_GiftData;
            giftData.ResetGiftInfomation((GiftType)type);
            for (int i = 0; i < count; i++)
            {
                int itemLv = 0;
                int itemCount = 0;
                msg.Pop(ref itemLv).Pop(ref itemCount);
                DataShortcut.M_GiftData.AddGiftsInfo((GiftType)type, itemLv, itemCount);
            }
        }
        // On error, type is still 0 when passed to listeners.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEND_PRESENT_COUNT_LIST_ACK, errCode, type);
    }

    /// <summary>
    /// 赠送礼物请求
    /// </summary>
    public static void SendPresentReq(byte slot, int itemCode)
    {
        Singleton<ClientSocket>.instance.SendMessage(58000, 4, slot, itemCode);
    }

    /// <summary>
    /// 赠送礼物应答
    /// int , 错误代码
    /// </summary>
    public static void SendPresentAck(Message msg)
    {
        msg.Clear();
        int errCode = 0;
        byte slot = 0;
        int count = 0;
        msg.Pop(ref errCode);
        // slot and count are read only on success, so listeners get 0 for both on error.
        if (errCode == 0)
            msg.Pop(ref slot).Pop(ref count);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEND_PRESENT_ACK, errCode, slot, count);
    }

    /// <summary>
    /// 赠送礼物广播
    /// </summary>
    public static void SendPresentBroadcast(Message msg)
    {
        msg.Clear();
        byte slot = 0;
        byte giftClick = 0;
        int itemCode = 0;
        // The broadcast carries no error code; the three values go to listeners as they were read.
        msg.Pop(ref slot).Pop(ref giftClick).Pop(ref itemCode);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEND_PRESENT_BROADCAST, slot, giftClick, itemCode);
    }
}
