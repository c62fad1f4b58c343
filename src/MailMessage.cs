/// <summary>
/// 邮件消息请求及应答. Requests go under Major.ML_BASE with the ML_BASE minors; the divorce,
/// refuse and attention answers to a mail, which have no minor named in the client, go out as
/// their reply's number less one.
/// </summary>
public class MailMessage
{
    private static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    private static void Send(ML_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.ML_BASE, (int)minor, args);
    }

    private static void SendMarry(int code, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MESSAGE_PROTOCOL.MSG_XG_SET_MAIL_ATTA_MARRY_ACK - 1, code, args);
    }

    // Minors of the answers to a marriage mail, sent with SendMarry.
    private const int MARRY_DIVORCE = 0;
    private const int MARRY_REFUSE_DIVORCE = 1;
    private const int MARRY_ACCEPT_DIVORCE = 2;

    public static void RequestMailList(int page)
    {
        Send(ML_BASE.ML_MAILLIST_REQ, page);
    }

    /// <summary>
    /// int page, int hasMore (1 more pages), int count, int read, int unread, then count mails:
    /// int mailId, string sender, string title, string date, int attachment (int.MaxValue none),
    /// byte isRead, int seconds left; then int attachment count and that many (int itemCode,
    /// int count, int date limit).
    /// </summary>
    public static void RespondMailList(Message msg)
    {
        msg.Clear();
        int page = 0, hasMore = 0, count = 0, read = 0, unread = 0;
        msg.Pop(ref page).Pop(ref hasMore).Pop(ref count).Pop(ref read).Pop(ref unread);
        MailData data = DataShortcut.M_MailData;
        data.SetPageData(page, hasMore, count);
        data.SetMailReadState(read, unread);
        for (int i = 0; i < count; i++)
        {
            int mailId = 0, attachment = 0, leftTime = 0;
            string sender = string.Empty, title = string.Empty, date = string.Empty;
            byte isRead = 0;
            msg.Pop(ref mailId).Pop(ref sender).Pop(ref title).Pop(ref date).Pop(ref attachment).Pop(ref isRead).Pop(ref leftTime);
            data.AddMail(mailId, sender, title, date, attachment, isRead, mailId == data.GetSelectId(), leftTime);
        }
        ReadAttachments(msg, data);
        Trigger(GameEvent.MAIL_GET_MAIL_LIST_ACK);
    }

    private static void ReadAttachments(Message msg, MailData data)
    {
        int attachCount = 0;
        msg.Pop(ref attachCount);
        data.ClearAttachment();
        for (int i = 0; i < attachCount; i++)
        {
            int itemCode = 0, itemCount = 0, dateLimit = 0;
            msg.Pop(ref itemCode).Pop(ref itemCount).Pop(ref dateLimit);
            data.AddAttachment(itemCount, itemCode, dateLimit);
        }
    }

    public static void RequestMailToHasRead(int mailId)
    {
        Send(ML_BASE.ML_MAILREAD_REQ, mailId);
    }

    /// <summary>
    /// int result; on success int mailId, byte mail type, string content, int attachment count
    /// and that many (int itemCode, int count, int date limit), int read, int unread.
    /// </summary>
    public static void RespondMailToHasRead(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            return;
        }
        int mailId = 0, attachCount = 0, read = 0, unread = 0;
        byte mailType = 0;
        string content = string.Empty;
        msg.Pop(ref mailId).Pop(ref mailType).Pop(ref content).Pop(ref attachCount);
        MailData data = DataShortcut.M_MailData;
        MailInfo info = data.GetMailInfo(mailId);
        info.ClearMailAttachment();
        for (int i = 0; i < attachCount; i++)
        {
            int itemCode = 0, count = 0, dateLimit = 0;
            msg.Pop(ref itemCode).Pop(ref count).Pop(ref dateLimit);
            info.AddMailAttachment(itemCode, count, dateLimit);
        }
        msg.Pop(ref read).Pop(ref unread);
        data.UpdateMailInfo(mailId, mailType, content);
        data.SetMailReadState(read, unread);
        Trigger(GameEvent.MAIL_REFRESH_SELECTED_MAIL_ACK, mailId);
        Trigger(GameEvent.MAIL_UPDATE_STATE_ACK);
    }

    public static void RequestDeleteMail(int mailId)
    {
        Send(ML_BASE.ML_MAILDELETE_REQ, mailId);
    }

    /// <summary> int result, int mailId. </summary>
    public static void RespondDeleteMail(Message msg)
    {
        msg.Clear();
        int result = 0, mailId = 0;
        msg.Pop(ref result).Pop(ref mailId);
        Trigger(GameEvent.MAIL_DELETE_ACK, result, mailId);
    }

    public static void RequestDeleteAllHasReadMail()
    {
        Send(ML_BASE.ML_MAILDELETEALL_REQ);
    }

    /// <summary> int result, int count of deleted mails and their ids. </summary>
    public static void RespondDeleteAllHasReadMail(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int count = 0;
            msg.Pop(ref count);
            for (int i = 0; i < count; i++)
            {
                int mailId = 0;
                msg.Pop(ref mailId);
                DataShortcut.M_MailData.DealWithRemove(mailId);
            }
        }
        Trigger(GameEvent.MAIL_DELETEALL_ACK, result);
    }

    public static void RequestGetMailAttach(int mailId)
    {
        Send(ML_BASE.ML_MAILGETATTACH_REQ, mailId);
    }

    /// <summary> int result; on success int mailId (the claimed mail goes). </summary>
    public static void RespondMailAttach(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int mailId = 0;
            msg.Pop(ref mailId);
            Trigger(GameEvent.MAIL_GET_ATTACHMENT_ACK, result, mailId);
        }
        else
        {
            Trigger(GameEvent.MAIL_GET_ATTACHMENT_ACK, result);
        }
    }

    public static void RequestGetAllMailAttach()
    {
        Send(ML_BASE.ML_MAIL_ALL_GET_REQ);
    }

    /// <summary> int result; on success the first page again follows (the claimed mails went). </summary>
    public static void RespondMailAllAttach(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            DataShortcut.M_MailData.ClearMailData();
            Trigger(GameEvent.MAIL_VIEW_RESET_ACK);
            RequestMailList(1);
        }
        else
        {
            Trigger(GameEvent.MAIL_GET_ATTACHMENT_ACK, result);
        }
    }

    public static void RequestDivorce()
    {
        SendMarry(MARRY_DIVORCE);
    }

    public static void RequestRefuseDivorceByAgreement(string sender, byte coupleState)
    {
        SendMarry(MARRY_REFUSE_DIVORCE, sender, coupleState);
    }

    public static void RequestAcceptDivorceByAgreement(string sender, byte coupleState)
    {
        SendMarry(MARRY_ACCEPT_DIVORCE, sender, coupleState);
    }

    /// <summary>
    /// int result, byte couple state; a message to show follows when there is one (byte dialog
    /// type, string language key).
    /// </summary>
    public static void RespondMarry(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte coupleState = 0;
        msg.Pop(ref result).Pop(ref coupleState);
        if (result == 0)
        {
            DataShortcut.GetMyDatail().SetCoupleState(coupleState);
        }
        byte dialogType = 0;
        string text = string.Empty;
        msg.Pop(ref dialogType).Pop(ref text);
        if (dialogType != 0)
        {
            Trigger(GameEvent.MAIL_SHOW_POPUP_ACK, (int)dialogType, text);
        }
    }

    /// <summary> Follows the sender of a mail (GW_FRIENDADD_REQ). </summary>
    public static void RequestAttentionIt(string nickname)
    {
        SocialMessage.XG_FRIENDADD_REQ(nickname);
    }

    /// <summary> Refuses the pay request of the selected mail. </summary>
    public static void RequestRefusePay()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MESSAGE_PROTOCOL.MSG_XG_NTF_PAY_SUCCESS_MAIL_ACK - 1, 0, DataShortcut.M_MailData.GetSelectId());
    }

    /// <summary> int result, int mailId: the pay mail was settled and goes. </summary>
    public static void RespondPayRet(Message msg)
    {
        msg.Clear();
        int result = 0, mailId = 0;
        msg.Pop(ref result).Pop(ref mailId);
        Trigger(GameEvent.MAIL_DELETE_ACK, result, mailId);
    }
}
