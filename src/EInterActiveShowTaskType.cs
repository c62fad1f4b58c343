/// <summary>
/// Which page the community task window shows.
/// </summary>
public enum EInterActiveShowTaskType
{
	None,
	TaskList,
	TaskDetail,
	TaskAdenture
}
