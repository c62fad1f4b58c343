/// <summary>
/// Private lines of a given kind (a tease from the player info, for one).
/// </summary>
public partial class ChatManager
{
    public bool OnXGPrivateChatReq(int userIndex, string nickname, string content, ChatPrivateType privateType)
    {
        return SendPrivateChat(userIndex, nickname, content, (byte)privateType);
    }
}
