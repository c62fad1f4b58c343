using System.Collections.Generic;

/// <summary>
/// The users that chat lines came from, with the id of each one's latest line and whether the
/// user has unread lines on a channel. LockedIndex is the list row held while a voice note plays
/// (-1 for none).
/// </summary>
public class ChatUserListManager : Singleton<ChatUserListManager>
{
    private Dictionary<string, ChatListNode> m_Nodes = new Dictionary<string, ChatListNode>();
    private Dictionary<ChatInfoType, List<string>> m_Unread = new Dictionary<ChatInfoType, List<string>>();
    private int m_LockedIndex = -1;

    public int LockedIndex { get { return m_LockedIndex; } set { m_LockedIndex = value; } }

    /// <summary> Users with unread private, couple or cross-server lines. </summary>
    public int M_UnreadPrivateMessageCount
    {
        get { return UnreadCount(ChatInfoType.PRIVATE) + UnreadCount(ChatInfoType.COUPLE) + UnreadCount(ChatInfoType.GS); }
    }

    private static string Key(string nickname, int gsCode)
    {
        return nickname + "_" + gsCode;
    }

    public ChatListNode this[string nickname, int gsCode]
    {
        get
        {
            ChatListNode node;
            return m_Nodes.TryGetValue(Key(nickname, gsCode), out node) ? node : null;
        }
    }

    public void Update(ChatListNode node)
    {
        m_Nodes[Key(node.nickname, node.gsCode)] = node;
    }

    /// <summary> Marks the user unread on the channel (a line came in). </summary>
    public void AddUnread(ChatInfoType chatInfoType, string nickname)
    {
        List<string> list;
        if (!m_Unread.TryGetValue(chatInfoType, out list))
        {
            list = new List<string>();
            m_Unread.Add(chatInfoType, list);
        }
        if (!list.Contains(nickname))
        {
            list.Add(nickname);
        }
    }

    /// <summary>
    /// The user's lines on the channel are shown (the user was selected, or the stored history was
    /// loaded), so the user is no longer unread there.
    /// </summary>
    public void SelectUserChatListNodeUnread(ChatInfoType chatInfoType, string nickname)
    {
        List<string> list;
        if (m_Unread.TryGetValue(chatInfoType, out list))
        {
            list.Remove(nickname);
        }
    }

    public bool IsUnread(ChatInfoType chatInfoType, string nickname)
    {
        List<string> list;
        return m_Unread.TryGetValue(chatInfoType, out list) && list.Contains(nickname);
    }

    private int UnreadCount(ChatInfoType chatInfoType)
    {
        List<string> list;
        return m_Unread.TryGetValue(chatInfoType, out list) ? list.Count : 0;
    }

    public void ClearAllLocked()
    {
        m_LockedIndex = -1;
    }
}
