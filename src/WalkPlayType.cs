/// <summary>
/// How a walk-play node of a super-team show picks its motion; stored as an int in the stage file.
/// </summary>
public enum WalkPlayType
{
	Random = 0,//随机动作
	Specific,//指定动作
}
