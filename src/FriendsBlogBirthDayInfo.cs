/// <summary>
/// Despite its names, this holds a year, month or day value.
/// </summary>
public class FriendsBlogBirthDayInfo {
    private int m_Day;

    public void SetInfo(int day) {
        this.m_Day = day;
    }

    public int M_Day { get { return this.m_Day; } }

    /// <summary>
    /// 0 shows strProvince[0], so that array must not be empty.
    /// </summary>
    public string M_StrDay { get { return this.m_Day != 0 ? this.m_Day.ToString() : Singleton<PlayerInfoManger>.instance.strProvince[0]; } }
}
