/// <summary>
/// A task of an activity as the server reports it: 0 not reached (an overdue reached task counts as
/// 0), 1 reached and waiting to be claimed, 2 claimed.
/// </summary>
public enum ActivityTaskState
{
	DontReceived = 0,
	Unreceived = 1,
	Received = 2,
}
