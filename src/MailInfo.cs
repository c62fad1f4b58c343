using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One mail. It holds the summary set from the list, the type and content loaded later, the
/// selection and new flags, the remaining-time text and its attachments. AddMail fills the summary,
/// and RefreshMail stores the type and content and marks the mail as loaded.
/// </summary>
public class MailInfo
{
    public enum MailType
    {
        Normal = 1,
        Pay = 2,
        System = 3,
        Friend = 4,
        DivorceByAgreement = 5,
        MarrySucceed = 6,
        MarryEscape = 7,
        Unknown = 8,
        Flower = 9,
		Divorce = 10,
    }

    int m_Mailid;
	string m_Title = string.Empty;
	string m_Sender = string.Empty;
    string m_Date = string.Empty;
    bool m_HasAttachment;
    bool m_IsNew;
    bool m_IsSelect;

    MailType m_MailType;
    string m_MailContent;
    bool m_IsRequest;
    string m_LeftTime;

    List<MailAttachment> m_MailAttList = new List<MailAttachment>();
    List<int> m_MailAttListKey = new List<int>();

    public MailInfo()
    {
    }

    public void SetSelect(bool isSelect)
    {
        m_IsSelect = isSelect;
        // Selecting a mail clears its new flag, and deselecting it leaves the flag alone.
        if (isSelect)
        {
            m_IsNew = false;
        }
    }

    public List<int> GetMailAttListKey()
    {
        // The keys are positions 0 to Count-1, which cells pass back to GetMailAttachmentInfo.
        List<int> resultKeys = new List<int>();
        for(int i = 0; i < m_MailAttList.Count; i++)
        {
            resultKeys.Add(i);
        }

        return resultKeys;
    }

    public void ClearMailAttachment()
    {
        m_MailAttList.Clear();
    }

    public void AddMailAttachment(int itemcode, int count, int datelimit)
    {
        MailAttachment att = new MailAttachment();
        att.SetMailAttachmentInfo(itemcode, count, datelimit);
        m_MailAttList.Add(att);
    }

    public MailAttachment GetMailAttachmentInfo(int index)
    {
        return m_MailAttList[index];
    }

    public int GetMailAttachmentCnt()
    {
        return m_MailAttList.Count;
    }

    public void AddMail(int mailid, string sendernickname, string title, string arriveDate, int hasAttachment, byte isRead, bool isSelect, int LeftTime)

    {
        m_Mailid = mailid;
        m_Title = title; 
        m_Sender = sendernickname; 
        m_Date = arriveDate;
        m_IsSelect = isSelect;

        // int.MaxValue means no attachment and any other value means there is one. This never sets
        // the flag back to false; only SetMailAttachment does that.
        if(hasAttachment!=int.MaxValue)
        {
            m_HasAttachment = true;
        }

        // A mail is new only if it is unread and not already selected.
        if (isRead == 0)
        {
            m_IsNew = true;

            if(isSelect)
            {
                m_IsNew = false;
            }
        }

        // LeftTime is in seconds. 90000 gives the days text with 1 and 1, 7200 gives the hours
        // text with 2 and 0, and 59 gives the minutes text with 0.
        System.TimeSpan span = new System.TimeSpan(0, 0, LeftTime);

        if (span.Days > 0)
        {
            m_LeftTime = string.Format(UserMgr.getInstance.languageReader[LanguageKey.LEFT_TIME_DAYS], span.Days, span.Hours);
        }
        else if (span.Hours > 0)
        {
            m_LeftTime = string.Format(UserMgr.getInstance.languageReader[LanguageKey.LEFT_TIME_HOURS], span.Hours, span.Minutes);
        }
        else
        {
            m_LeftTime = string.Format(UserMgr.getInstance.languageReader[LanguageKey.LEFT_TIME_MINUTES], span.Minutes);
        }
        
    }

    public void RefreshMail(byte mailType, string mailContent)
    {
        m_MailType = (MailType)(mailType);
        m_MailContent = mailContent;
        // MailControl checks this flag to show the stored content instead of asking the server
        // again.
        m_IsRequest = true;
    }

    public MailType M_MailType { get { return m_MailType; } }
    public int GetMailId() { return m_Mailid; }
    public bool M_IsRequest { get { return m_IsRequest; } }
    public bool M_HasAttachment { get { return m_HasAttachment; } }
    public void SetMailAttachment()
    {
        m_HasAttachment =false;
    }
    public bool M_IsNew { get { return m_IsNew; } }
    public bool M_IsSelect { get { return m_IsSelect; } }
    public string M_Title { get { return m_Title; } }
    public string M_Date { get { return m_Date; } }
    public string M_Sender { get { return m_Sender; } }
    public string M_MailContent { get { return m_MailContent; } }
    public string M_LeftTime { get { return m_LeftTime; } }
}
