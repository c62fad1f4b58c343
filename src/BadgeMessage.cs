/// <summary>
/// Badge replies: the player's own badge summary (for the player info panel, or for the badge
/// scene, which gets its own replies handed on), the badges a player wears, and the own worn
/// badges at login.
/// </summary>
public class BadgeMessage
{
    /// <summary>
    /// The summary request (badge minor 10), as the badge scene sends it.
    /// </summary>
    public static void BadgeCheckReq()
    {
        Singleton<BadgeSystemManager>.instance.SendMessage(10);
    }

    /// <summary>
    /// The summary, read by BadgeSystemManager.badgeCheckAck; BADGE_CHECK_ACK carries its result.
    /// </summary>
    public static void BadgeCheckACK(Message msg)
    {
        // In the badge scene the scene reads the summary itself, and shows once it has it.
        StateBadgeSystem scene = UnityEngine.Object.FindObjectOfType<StateBadgeSystem>();
        if (scene != null)
        {
            scene.GetAllInfo_BADGECHECKACK(msg);
            return;
        }
        int result = Singleton<BadgeSystemManager>.instance.badgeCheckAck(msg);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_CHECK_ACK, result);
    }

    /// <summary>
    /// The badge scene's replies to its activate (4), upgrade (2), wear (6) and take-off (8)
    /// requests, handed to the scene's handlers; away from the scene nothing waits for them.
    /// </summary>
    public static void BadgeSceneAck(Message msg)
    {
        StateBadgeSystem scene = UnityEngine.Object.FindObjectOfType<StateBadgeSystem>();
        if (scene == null)
        {
            return;
        }
        switch (msg.protocol)
        {
            case (int)MESSAGE_PROTOCOL.MSG_XG_BADGE_JIHUO_ACK:
                scene.Active_BADGEJIHUOACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_BADGE_UP_ACK:
                scene.UpGrade_BADGEUPACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_BADGE_USE_ACK:
                scene.Equip_BADGEUSEACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_BADGE_NOUSE_ACK:
                scene.Remove_BADGENOUSEACK(msg);
                break;
        }
    }

    /// <summary>
    /// Asks for the badges a player wears, unless they are cached (GameUserData).
    /// </summary>
    public static void BadgeInUsingReq(string nickname)
    {
        DataShortcut.M_UserData.RequestBagdeDetail(nickname);
    }

    /// <summary>
    /// nickname (string), count (byte), the worn badge ids (int each); cached for the player (and
    /// kept as the own badges when it is the player), then BADGE_MSG_INUSING_ACK with 0.
    /// </summary>
    public static void BadgeInUsingAck(Message msg)
    {
        msg.Clear();
        string nickname = string.Empty;
        msg.Pop(ref nickname);
        BadgeDetail badgeDetail = PopBadges(msg);
        GameUserData userData = DataShortcut.M_UserData;
        userData.AddBadgeDetail(nickname, badgeDetail);
        if (nickname == userData.M_MyDetail.M_NickName)
        {
            userData.SeteBadgeDetail(badgeDetail);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_MSG_INUSING_ACK, 0);
    }

    /// <summary>
    /// count (byte), the own worn badge ids (int each).
    /// </summary>
    public static void BadgeGetLoginAck(Message msg)
    {
        msg.Clear();
        DataShortcut.M_UserData.SeteBadgeDetail(PopBadges(msg));
    }

    static BadgeDetail PopBadges(Message msg)
    {
        byte count = 0;
        msg.Pop(ref count);
        BadgeDetail badgeDetail = new BadgeDetail();
        for (int i = 0; i < count; i++)
        {
            int badgeID = 0;
            msg.Pop(ref badgeID);
            badgeDetail.Add(badgeID);
        }
        return badgeDetail;
    }
}
