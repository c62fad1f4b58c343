/// <summary>
/// Holds a year, month or day value; M_Day returns it and M_StrDay returns it as text.
/// </summary>
public class FriendsBlogBirthDayInfo {
    private int m_Value;

    public void SetInfo(int value) {
        this.m_Value = value;
    }

    public int M_Day { get { return this.m_Value; } }

    /// <summary>
    /// 0 shows strProvince[0], so that array must not be empty.
    /// </summary>
    public string M_StrDay { get { return this.m_Value != 0 ? this.m_Value.ToString() : Singleton<PlayerInfoManger>.instance.strProvince[0]; } }
}
