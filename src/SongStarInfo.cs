/// <summary>
/// 玩首字母榜单的歌信息
/// </summary>
public class SongStarInfo
{
    /// <summary>
    /// Entries arrive already sorted; m_Weight only breaks ties when play count and star count are
    /// equal.
    /// </summary>
    public int m_songID;
    public byte m_starNum;
    /// <summary>
    /// 游玩次数
    /// </summary>
    public int m_playCount;
    /// <summary>
    /// 游玩次数文本
    /// </summary>
    public string m_playCountText;
    /// <summary>
    ///  在首字母中权重,计数,星星数只一样 时按此值排序(传过来的时候就排序好)
    /// </summary>
    public int m_Weight;

    public string M_Singer;
}
