/// <summary>
/// One reward of the month card: an item and how many of it (as the server sends it, text).
/// </summary>
public class MonthCardInfo
{
    private int m_ItemCode;
    private string m_Times = string.Empty;

    public MonthCardInfo(int itemCode, string times)
    {
        m_ItemCode = itemCode;
        m_Times = times;
    }

    public int GetItemCode()
    {
        return m_ItemCode;
    }

    public string GetTimes()
    {
        return m_Times;
    }

    /// <summary>
    /// The item's icon is named after its code.
    /// </summary>
    public string GetResourceName()
    {
        return m_ItemCode.ToString();
    }
}
