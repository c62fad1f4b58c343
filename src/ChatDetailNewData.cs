/*
 * Holds the target of the chat-detail popup. SetInfo overwrites all four values together, and the
 * control reads them back through read-only properties when it builds the view.
 */
using UnityEngine;

public class ChatDetailNewData : BaseData
{
    private ChatDetailType m_Type;
    private int m_UserIndex;
    private string m_Nickname;
    private int m_GSCode;

    public ChatDetailNewData()
    { }

    public void Reset()
    { }

    /// <summary>
    /// This is the only way to set the values. Each call replaces the previous target completely.
    /// </summary>
    public void SetInfo(ChatDetailType type, int userIndex, string nickname,int gsCode)
    {
        m_Type = type;
        m_UserIndex = userIndex;
        m_Nickname = nickname;
        m_GSCode = gsCode;
    }

    public string M_Nickname
    {
        get { return m_Nickname; }
    }

    public int M_UserIndex
    {
        get { return m_UserIndex; }
    }

    public int M_GSCode
    {
        get { return m_GSCode; }
    }

    public ChatDetailType M_ChatDetailType
    {
        get { return m_Type; }
    }
}
