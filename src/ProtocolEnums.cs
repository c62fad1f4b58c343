/// <summary>
/// Request numbers sent whole as the major (minor 0); a reply is its request plus one.
/// </summary>
public enum ProtocolEnums
{
    FriendsBlogLoginReq = MESSAGE_PROTOCOL.MSG_XG_BLOG_REGISTER_ACK - 1,
}
