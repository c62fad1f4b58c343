/// <summary>
/// Marriage proposals (MG_BASE: MG_MRGAPP to propose, MG_MRGACP to answer) and the room-side
/// marry replies: the proposal's outcome, a wedding invitation, the love letter purchase and the
/// lifted proposal ban. Replies are stored in MarryData and raised for MarryControl.
/// </summary>
public class MarryMessage
{
    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    public static void MG_MRGAPP_REQ(string nickName)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.MG_BASE, (int)MG_BASE.MG_MRGAPP_REQ, nickName);
    }

    /// <summary>
    /// accept is 1 to accept the proposal of nickName, 0 to refuse it.
    /// </summary>
    public static void MG_MRGACP_REQ(string nickName, byte accept)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.MG_BASE, (int)MG_BASE.MG_MRGACP_REQ, nickName, accept);
    }

    public static void MR_BUY_LOVEBOOK_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.MARRY_SYS_BASE, (int)MARRY_SYS_BASE.MR_BUY_LOVEBOOK_REQ);
    }

    public static void MR_CANCEL_FORBIDDEN_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.MARRY_SYS_BASE, (int)MARRY_SYS_BASE.MR_CANCEL_FORBIDDEN_REQ);
    }

    /// <summary>
    /// result (int: 0 a proposal from the named player is waiting for an answer, 1 to 3 the
    /// player's own proposal failed), nickname.
    /// </summary>
    public static void MARRY_REQUESTER_GET_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        string nickName = string.Empty;
        msg.Pop(ref result).Pop(ref nickName);
        DataShortcut.M_MarryData.SetRequest(result, nickName);
        Trigger(GameEvent.MARRIAGE_MARRY_ACK, result, nickName);
    }

    /// <summary>
    /// The inviter's nickname and the wedding room number (int).
    /// </summary>
    public static void MARRY_GETINVITE_ACK(Message msg)
    {
        msg.Clear();
        string nickName = string.Empty;
        int roomNum = 0;
        msg.Pop(ref nickName).Pop(ref roomNum);
        DataShortcut.M_MarryData.SetInvite(nickName, roomNum);
        Trigger(GameEvent.MARRIAGE_SHOWINVITE, nickName, roomNum);
    }

    /// <summary>
    /// result (int); the love letter lets the player propose again.
    /// </summary>
    public static void MARRY_BUYLOVELETTER_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.MARRIAGE_CLOSEPANEL, result);
    }

    /// <summary>
    /// result (int); 0 means proposals to the player are allowed again.
    /// </summary>
    public static void MR_CANCEL_FORBIDDEN_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        Trigger(GameEvent.MARRIAGE_ALLOWREQUEST, result);
    }
}
