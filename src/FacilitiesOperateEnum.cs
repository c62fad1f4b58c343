/// <summary>
/// Gives LEAVE the value 0 and ENTER the value 1, so an unset field reads as LEAVE.
/// </summary>
public enum FacilitiesOperateEnum
{
	LEAVE,
	ENTER
}
