/// <summary>
/// A user in the chat user list and the id of that user's latest line.
/// </summary>
public class ChatListNode
{
    public string nickname = string.Empty;
    public int gsCode;
    public int lateChatID;
    public bool unread;
}
