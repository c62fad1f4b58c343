/// <summary>
/// Buttons of the chat detail popup and the interactive menu.
/// </summary>
public enum ChatDetialOperation
{
    WatchPlayer,    //查看信息
    PrivateChat,    //私聊
    AddFriend,      //添加好友
    SendFlower,     //送花
    CourtShip,      //求婚
    Invite,         //邀请
    ChaseRoom,      //追踪
    CopyName,       //复制名字
    Family,         //家族
    FriendsBlog,    //朋友圈
    InterActive,    //互动
    Remove,         //删除
    StickTop,       //置顶
    Tease,          //调戏
    TogetherMount,  //共乘坐骑
}
