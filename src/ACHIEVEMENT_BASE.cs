/// <summary>
/// Minors under Major.ACHIEVEMENT_BASE (4300); as in the other *_BASE ranges a request is even and
/// its reply the next number.
/// </summary>
public enum ACHIEVEMENT_BASE
{
	ACHIEVEMENT_GET_INFO_REQ = 0,
	ACHIEVEMENT_GET_REWARD_REQ = 2,
}
