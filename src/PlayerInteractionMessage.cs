/// <summary>
/// Requests and replies of the interaction cards and invitations between players of the
/// community (NEW_SCENE_BASE_TRANSFER). Replies raise the PLAYERINTERACTION_* events and the
/// community's motion events.
/// </summary>
public class PlayerInteractionMessage
{
    static void Send(NEW_SCENE_BASE_TRANSFER minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.NEW_SCENE_BASE_TRANSFER, (int)minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    static int PopResult(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
        return result;
    }

    public static void OnPropActionReq(int serverId, int sceneId, uint uid, uint productId, byte ruleType, uint targetUid)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_PROP_ACTION_REQ, serverId, sceneId, uid, productId, ruleType, targetUid);
    }

    public static void OnInviteReq(int serverId, int sceneId, uint uid, uint productId, byte ruleType, uint targetUid)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_INVITE_REQ, serverId, sceneId, uid, productId, ruleType, targetUid);
    }

    public static void OnInviteCancelReq(int serverId, int sceneId, uint uid, uint targetUid)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_INVITE_CANCEL_REQ, serverId, sceneId, uid, targetUid);
    }

    public static void OnReplyInviteReq(int serverId, int sceneId, uint uid, uint inviterUid, byte isAccept)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_ACCEPT_INVITE_REQ, serverId, sceneId, uid, inviterUid, isAccept);
    }

    public static void OnPropActionStatusClearReq(int serverId, int sceneId, uint uid)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_PROP_ACTION_STATUS_CLEAR_REQ, serverId, sceneId, uid);
    }

    /// <summary> int result, then server id, scene id and uid of the request. </summary>
    public static void OnPropActionAck(Message msg)
    {
        int result = PopResult(msg);
        uint serverId = 0, sceneId = 0, uid = 0;
        msg.Pop(ref serverId).Pop(ref sceneId).Pop(ref uid);
        Trigger(GameEvent.PLAYERINTERACTION_ON_PROPACTION_ACK, result, serverId, sceneId, uid);
    }

    /// <summary> uid, item code, card number, second player's uid of a card played. </summary>
    public static void OnPropActionNTF(Message msg)
    {
        msg.Clear();
        uint uid = 0, secondUid = 0;
        int itemCode = 0;
        byte cardNumber = 0;
        msg.Pop(ref uid).Pop(ref itemCode).Pop(ref cardNumber).Pop(ref secondUid);
        Trigger(GameEvent.INTERACTIVECREATEFACTORY_SYNC_USER_MOTION, uid, itemCode, (int)cardNumber, secondUid);
    }

    public static void OnPropActionStatusClearAck(Message msg)
    {
        Trigger(GameEvent.PLAYERINTERACTION_ON_PROPACTION_STATUS_CLEAR_ACK, PopResult(msg));
    }

    /// <summary> uid and the other player whose shared state ends. </summary>
    public static void OnPropActionStatusClearNTF(Message msg)
    {
        InterActiveCommunityMsg.OnClearStatus(msg);
    }

    /// <summary> int result, then the invited uid and the seconds the invitation waits. </summary>
    public static void OnInviteACK(Message msg)
    {
        if (PopResult(msg) == 0)
        {
            uint secondUid = 0;
            int timesLimit = 0;
            msg.Pop(ref secondUid).Pop(ref timesLimit);
            Trigger(GameEvent.INTERACTIVECOMMUNITY_INVITE_ACK, secondUid, timesLimit);
        }
    }

    /// <summary> inviter's uid, action, invitation id. </summary>
    public static void OnInviteNTF(Message msg)
    {
        msg.Clear();
        uint inviterUid = 0;
        byte action = 0;
        int inviteId = 0;
        msg.Pop(ref inviterUid).Pop(ref action).Pop(ref inviteId);
        Trigger(GameEvent.PLAYERINTERACTION_ON_PROMPT_INVITE, inviterUid, (int)action, inviteId);
    }

    /// <summary> int result, then the inviter's and the accepter's uid, who now ride together. </summary>
    public static void OnAccecptInviteACK(Message msg)
    {
        if (PopResult(msg) == 0)
        {
            uint uid = 0, secondUid = 0;
            msg.Pop(ref uid).Pop(ref secondUid);
            Trigger(GameEvent.INTERACTIVECREATEFACTORY_SYNC_TOGETHERRIDER, uid, secondUid);
        }
    }

    public static void OnInviteCancelAck(Message msg)
    {
        PopResult(msg);
    }
}
