/// <summary>
/// Sends the mail-state and task red-dot requests and parses their replies into the events the menu
/// listens for. RespondMailState pops nine fields in a fixed order, stores the read and unread mail
/// counts, and forwards five counts as ints. RespondTaskRedPoint forwards its two flags as bytes.
/// The Pop order must match the reply's field order, and the boxed types must match what the event
/// handlers unbox.
/// </summary>
public class MenuMessage
{
    #region 邮件
    /// <summary>
    /// 邮件统计请求
    /// </summary>
    public static void RequestMailState()
    {
        Singleton<ClientSocket>.instance.SendMessage(1800, 12);
    }

    public static void RespondMailState(Message msg)
    {
        msg.Clear();
        int mailCount = 0;
        int mailReadCount = 0;
        int giftCount = 0;
        byte missionOverCount = 0;
        int getCount = 0;
        byte activityFlag = 0;
        byte haveFlag = 0;
        int serverCount = 0;
        int systemMailCount = 0;
        msg.Pop(ref mailCount).Pop(ref mailReadCount).Pop(ref giftCount).Pop(ref missionOverCount).Pop(ref getCount)
            .Pop(ref activityFlag).Pop(ref haveFlag).Pop(ref serverCount).Pop(ref systemMailCount);
        
        DataShortcut.M_MailData.SetMailReadState(mailReadCount, mailCount - mailReadCount);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAIL_UPDATE_STATE_ACK);
        // missionOverCount is widened to int because the handler unboxes every argument as int; a
        // boxed byte would fail that cast.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_STATU_REFRESH, mailCount - mailReadCount, mailReadCount, giftCount, (int)missionOverCount, getCount);
    }
    #endregion


    #region 任务
    /// <summary>
    /// 请求任务红点显示
    /// </summary>
    public static void RequestTaskRedPoint()
    {
        Singleton<ClientSocket>.instance.SendMessage(4000, 14);
    }

    /// <summary>
    /// 响应任务红点显示
    /// </summary>
    /// <param name="message"></param>
    public static void RespondTaskRedPoint(Message message)
    {
        message.Clear();
        byte haveTask = 0;
        byte activeTask = 0;
        message.Pop(ref haveTask);
        message.Pop(ref activeTask);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_TASK_REFRESH, haveTask, activeTask);
    }
    #endregion
}
