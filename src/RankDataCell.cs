/// <summary>
/// One wedding rank row, with helpers that choose a place icon for the top three and number text
/// for the rest.
/// </summary>
public class RankDataCell
{
    public string m_NickName = string.Empty;
    public string m_NickNameCouple = string.Empty;
    public string m_WeddingTime = string.Empty;
    public int m_Blessing;
    public int m_Index;

    public string Icon
    {
        // Indexes 0 to 2 map to "G_icon_no1" to "G_icon_no3"; every other index uses "G_dengjidi".
        get { return m_Index < 3 ? "G_icon_no" + (m_Index + 1).ToString() : "G_dengjidi"; }
    }

    public string Index
    {
        // Gives text only from index 3 on, shown one-based, so 3 gives "4". The top three get
        // empty text.
        get { return m_Index >= 3 ? (m_Index + 1).ToString() : string.Empty; }
    }
}
