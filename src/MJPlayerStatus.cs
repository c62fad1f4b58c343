/// <summary>
/// Player statuses numbered in declared order, from INIT at 0 to END at 5.
/// </summary>
public enum MJPlayerStatus
{
	INIT,
	READY,
	START,
	DINGQUE,
	PLAYING,
	END
}
