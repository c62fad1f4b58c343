/// <summary>
/// One mail attachment, holding an item code, a count and a date limit, with display text built
/// from them. A value of -1 in the count or the date limit decides which text is shown.
/// </summary>
public class MailAttachment
{
    int m_ItemCode;
    int m_Count;
	int m_dateLimit;
    public MailAttachment()
    {
    }

    public void SetMailAttachmentInfo(int itemcode, int count, int datelimit)
    {
        // An item code of int.MaxValue leaves every field unchanged, which is zero on a new
        // object.
        if(itemcode != int.MaxValue)
        {
            m_ItemCode = itemcode;
            m_Count = count;
            m_dateLimit = datelimit;
        }
    }

    public string M_ItemName{ get{ return Singleton<ItemInformationManager>.instance[M_ItemCode].itemName; } }
    public int M_ItemCode { get { return m_ItemCode; } }
	public int M_DateLimit { get { return m_dateLimit;}}
    public int M_Count { get { return m_Count;} }
    public string M_Cpunt {
        get {

            string lockText;
            // With a count of -1 and a date limit of 7, the text is "×7" followed by the TIP1
            // text. With a count of 5 and a date limit of -1, it is "×5". When both are -1, or
            // neither is, the TIP2 text is shown.
            if (m_Count == -1 && m_dateLimit != -1)
            {
                lockText = "×" + m_dateLimit + UserMgr.getInstance.languageReader[LanguageKey.NEWMAIL_DLG_ML_MAILREAD_ACK_TIP1];
            }
            else if (m_dateLimit == -1 && m_Count != -1)
            {
                lockText = "×" + m_Count.ToString();
            }
            else
            {
                lockText = UserMgr.getInstance.languageReader[LanguageKey.NEWMAIL_DLG_ML_MAILREAD_ACK_TIP2];
            }
            return lockText;
        }
    }
}
