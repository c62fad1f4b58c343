using System.Collections.Generic;

/// <summary>
/// Requests and replies of the new-player screens: creating the character, entering a channel and
/// choosing the first outfit.
/// </summary>
public class NewPlayerMessage
{
    public static void CharCreateReq(string nickName, Gender gender)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MESSAGE_PROTOCOL.MSG_CHAR_CREATE_ACK - 1, 0, nickName, (byte)gender);
    }

    /// <summary>
    /// The reply holds the result: 0 created, 1 and 2 a name problem, 3 and up a reason to go back
    /// to login.
    /// </summary>
    public static void CharCreateAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_CREATPLAYER_ACK, result);
    }

    /// <summary>
    /// A new character has no channel yet: it asks for the first planet's first channel, and the
    /// channel reply (CHANNEL_SEL_ACK) carries on.
    /// </summary>
    public static void NewPlayerEnterChannelReq()
    {
        ChannelMessage.GW_CHANNELSEL_REQ(0, 0);
    }

    /// <summary>
    /// Sends the count of item codes, then the codes.
    /// </summary>
    public static void SelectAvatarReq(List<int> itemCodes)
    {
        List<object> fields = new List<object>();
        fields.Add((byte)itemCodes.Count);
        foreach (int itemCode in itemCodes)
        {
            fields.Add(itemCode);
        }
        Singleton<ClientSocket>.instance.SendMessage((int)MESSAGE_PROTOCOL.MSG_XG_SELECTAVATAR_ACK - 1, 0, fields.ToArray());
    }

    public static void SelectAvatarAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_SELECTAVATAR_ACK, result);
    }
}
