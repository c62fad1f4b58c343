/// <summary>
/// Chat channel of a line. Private, Couple, MarryMsg and WorldPrivate are the names the social
/// screens use for the same channels as PRIVATE, COUPLE and GS, so they share those values.
/// </summary>
public enum ChatInfoType
{
    SYSTEM = 0,     //系统
    ROOM,           //房间
    PRIVATE,        //私聊
    FAMILY,         //家族
    NOTICE,         //喇叭
    FLOWER,         //送花
    GS,             //跨服私聊
    COUPLE,         //夫妻

    Private = PRIVATE,
    Couple = COUPLE,
    MarryMsg = COUPLE,
    WorldPrivate = GS,
}
