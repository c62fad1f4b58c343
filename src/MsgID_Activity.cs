/// <summary>
/// Minors under SysMsg.CL_ACTIVITY.
/// </summary>
public enum MsgID_Activity
{
    CC_PLAY_CUSTOM = 1,     //自定义头像
}
