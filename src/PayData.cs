using System.Collections.Generic;

/// <summary>
/// The month card as PayMessage fills it: its state (0 reward ready, 1 claimed today, anything
/// else not bought), the days it still runs and its daily rewards by item code.
/// </summary>
public class PayData : BaseData
{
    private byte m_MonthCardState = 2;
    private int m_MonthCardEndDays;
    private Dictionary<int, MonthCardInfo> m_MonthCardData = new Dictionary<int, MonthCardInfo>();

    public byte GetMonthCardState()
    {
        return m_MonthCardState;
    }

    public int GetMonthCardEndDays()
    {
        return m_MonthCardEndDays;
    }

    public Dictionary<int, MonthCardInfo> GetMonthCardData()
    {
        return m_MonthCardData;
    }

    public void SetMonthCardState(byte state, int endDays)
    {
        m_MonthCardState = state;
        m_MonthCardEndDays = endDays;
    }

    public void ClearMonthCardData()
    {
        m_MonthCardData.Clear();
    }

    public void AddMonthCardData(int itemCode, string times)
    {
        m_MonthCardData[itemCode] = new MonthCardInfo(itemCode, times);
    }

    public void Reset()
    {
        m_MonthCardState = 2;
        m_MonthCardEndDays = 0;
        m_MonthCardData.Clear();
    }
}
