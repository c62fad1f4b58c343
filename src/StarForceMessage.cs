/*
 * Server messages for star forcing. HoForceItemReq sends the item code. HoForceItemAck reads the
 * result code and, only on success, reads the star and cost, adds the star to the player's detail,
 * and then raises HO_FORCEITEM_ACK with the values it read.
 */
using UnityEngine;

public class StarForceMessage : MonoBehaviour
{
    public static void HoForceItemReq(int itemCode)
    {
        ClientSocket.instance.SendMessage(1900, 10, new object[] { itemCode });
    }

    public static void HoForceItemAck(Message msg)
    {
        // The message is cleared before the reads begin, so the Pop calls start from the beginning
        // of the payload.
        msg.Clear();
        int result = 0;
        int star = 0;
        int cost = 0;
        msg.Pop<int>(ref result);
        if (result == 0)
        {
            // Star and cost follow the result only on success, so they are read in that order and
            // only in this branch.
            msg.Pop<int>(ref star).Pop<int>(ref cost);
            DataShortcut.GetMyDetail().AddAvatarStar(star);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.HO_FORCEITEM_ACK, new object[] { result, star, cost });
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.HO_FORCEITEM_ACK, new object[] { result });
        }
    }
}
