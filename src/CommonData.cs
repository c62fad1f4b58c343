/// <summary>
/// Holds the selected player's nickname together with the GS code and member id given to it, and
/// builds a lookup key from them.
/// </summary>
public class CommonData : BaseData
{
    private int m_GSCode;           //在GS上：Lobby自动计算加入。在临时组队：Lobby没有。是他人GSCode
    private int m_MemberId;         //临时组队Match会话送过来的,教会MemberId，方便通过MemberId记忆
    private string m_selectNickName = string.Empty;

    #region Methods

    public void Reset()
    {
    }

    public string GetSelectNickName()
    {
        return m_selectNickName;
    }

    #endregion

    #region Properties
    /// <summary>
    /// 获取查看的Key
    /// </summary>
    public string M_SelectNickKey {
        get {
            // The GS code is prefixed only when it differs from the current server's. For example,
            // code 7 with nickname "abc" gives "7_abc"; otherwise the key is just "abc".
            return M_HasGS ? (m_GSCode + "_" + m_selectNickName) : m_selectNickName;
        }
    }

    /// <summary>
    /// 是否在其他GS上
    /// </summary>
    public bool M_HasGS {
        get {
            // Compares the GS code of the server found by Msg.serverID with the stored code, and
            // is true when they differ.
            return Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode != m_GSCode;
        }
    }

    public int M_SelectGSCode {
        get {
            return m_GSCode;
        }
    }

    public int M_MemberId {
        get {
            return m_MemberId;
        }
    }
    #endregion

    public void SetInfo(int gsCode, string nickName)
    {
        m_GSCode = gsCode;
        m_selectNickName = nickName;
    }

    public void SetMemberId(int memberId)
    {
        m_MemberId = memberId;
    }
}
