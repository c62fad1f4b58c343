/// <summary>
/// Minors under SysMsg.CL_HACK.
/// </summary>
public enum MsgID_Hack
{
	CC_REPORT = 1,
}
