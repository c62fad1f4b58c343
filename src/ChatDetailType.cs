/// <summary>
/// Which menu the chat detail popup shows; 0 (Normal) is the default.
/// </summary>
public enum ChatDetailType
{
    Normal = 0,     //普通
    Normal_GS,      //跨服普通
    Friend,         //好友
    Stranger,       //陌生人
    Msg,            //消息
    GS,             //跨服
}
