/// <summary>
/// InterActiveRewardInfo :    
/// Function: 奖励数据
/// </summary>
public class InterActiveRewardInfo
{
    int m_ItemCode;
    int m_Num;  // 次数，显示后加x,(-1表示显示永久)
    int m_Days; // 天数，显示后加天,(-1表示显示永久)
    #region Property

    public int M_ItemCode
    {
        get { return m_ItemCode; }
    }
    public int M_Num
    {
        get { return m_Num; }
    }

    public int M_Days
    {
        get { return m_Days; }
    }

    public string M_ItemCount
    {
        get
        {
            // Builds the display text. If m_Num is not -1, the text is the count, so 3 gives "3".
            // If m_Num and m_Days are both -1, it is the LANGUUAGE_KEY_17 text. If only m_Num is
            // -1, it is the day count followed by the LANGUUAGE_KEY_18 text, so 7 days gives "7"
            // plus that suffix.
            if (m_Num == -1)
            {
                if (m_Days == -1)
                {
                    return UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_17];
                }
                return m_Days.ToString() + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_18];
            }
            return m_Num.ToString();
        }
    }
    #endregion

    /// <summary>
    /// The values are stored as given, with no checks; -1 in num or day selects the special texts
    /// in M_ItemCount.
    /// </summary>
    public void SetInfo(int itemCode, int num, int day)
    {
        m_ItemCode = itemCode;
        m_Num = num;
        m_Days = day;
    }
} 
