/// <summary>
/// The marriage proposal and wedding invitation in hand: who proposed (or was proposed to) with
/// the server's result, and who invited the player to which wedding room.
/// </summary>
public class MarryData : BaseData
{
    private string m_RequesterName = string.Empty;
    private int m_RequestResult;
    private string m_InviterName = string.Empty;
    private int m_InviteRoomNum;

    public void Reset()
    {
        m_RequesterName = string.Empty;
        m_RequestResult = 0;
        m_InviterName = string.Empty;
        m_InviteRoomNum = 0;
    }

    public void SetRequest(int result, string nickName)
    {
        m_RequestResult = result;
        m_RequesterName = nickName;
    }

    public string M_RequesterName { get { return m_RequesterName; } }
    public int M_RequestResult { get { return m_RequestResult; } }

    public void SetInvite(string nickName, int roomNum)
    {
        m_InviterName = nickName;
        m_InviteRoomNum = roomNum;
    }

    public string M_InviterName { get { return m_InviterName; } }
    public int M_InviteRoomNum { get { return m_InviteRoomNum; } }
}
