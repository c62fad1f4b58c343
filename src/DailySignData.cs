/// <summary>
/// Holds the player's current sign-in date and sign counts, and answers per-day queries by passing
/// the stored month to DailySignModel. SetDaiySignDate, SetSignCnt and SetTotalSignCnt must run
/// before any query; until then the month is 0 and lookups will not find that month. A day can be
/// signed only when it is the current day and fewer signs were made than allowed.
/// </summary>
public class DailySignData : BaseData
{
    private int m_CurYear;
    private int m_CurMonth;
    private int m_CurDay;

    private int m_SignCnt;
    private int m_SignTotalCnt;

    public int M_CurYear
    {
        get { return m_CurYear; }
    }

    public int M_CurMonth
    {
        get { return m_CurMonth; }
    }

    public int M_CurDay
    {
        get { return m_CurDay; }
    }

    public int M_SignCnt
    {
        get { return m_SignCnt; }
    }

    public void SetSignCnt(int cnt)
    {
        m_SignCnt = cnt;
    }

    public void SetTotalSignCnt(int totalCnt)
    {
        m_SignTotalCnt = totalCnt;
    }

    public DailySignInfo GetDailyInfoByDay(int day)
    {
        return Singleton<DailySignModel>.instance.GetDailyInfoByMonthAndDay(m_CurMonth, day);
    }

    /// <summary>
    /// Takes a zero-based index, unlike GetDailyInfoByDay, which takes a one-based day.
    /// </summary>
    public DailySignInfo GetDailyInfoByDayIndex(int index)
    {
        return Singleton<DailySignModel>.instance.GetDailyInfoByMonthAndDayIndex(m_CurMonth, index);
    }

    public DailySignInfo GetNowDayDailyInfo()
    {
        return GetDailyInfoByDay(m_CurDay);
    }

    public bool CheckCanSignByDay(int day)
    {
        // Example: with CurDay 5, SignCnt 0 and a total of 1, day 5 returns true. After
        // SetSignCnt(1), it returns false.
        return (m_CurDay == day && m_SignCnt < m_SignTotalCnt);
    }

    public int GetDayCntOfCurMonth()
    {
        return Singleton<DailySignModel>.instance.GetMonthCnt(m_CurMonth);
    }

    public void SetDaiySignDate(int year, int month, int day)
    {
        m_CurYear = year;
        m_CurMonth = month;
        m_CurDay = day;
    }

    public void Reset()
    {

    }

    /// <summary>
    /// A value of -1 marks a field as absent. When both fields are -1, tip text is returned. A
    /// count is multiplied, so awardnum 3 with mulity 2 gives " ×6". A duration gets the multiplied
    /// number followed by the time-suffix text.
    /// </summary>
    public string GetRewardNum(int day, int mulity)
    {
        DailySignInfo info = GetDailyInfoByDay(day);
        if (info.awardnum == -1 && info.awardtime == -1)
            return UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_MANAGER_REWARD_TIME_TIP1];
        else if (info.awardnum != -1)
            return " ×" + (info.awardnum * mulity).ToString();
        else if (info.awardtime != -1)
            return " ×" + (info.awardtime * mulity).ToString() + UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_MANAGER_REWARD_TIME_TIP2];
        return string.Empty;
    }
}
