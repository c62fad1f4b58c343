/// <summary>
/// Commit flag of a member's super-team show dress-up, as the server sends it (byte).
/// </summary>
public enum SuperTeamStateEnum
{
	NotComit = 0,//未提交
	IsComit = 1,//已提交
}
