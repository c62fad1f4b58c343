/// <summary>
/// Playing statuses numbered in declared order, from NONE at 0 to END at 9.
/// </summary>
public enum MJPlayingStatus
{
	NONE,
	BEGIN,
	INIT,
	ROLLTHEDICE,
	DEALCARD,
	SELECTLOST,
	MASTERPLAY,
	PLAY,
	RECONNECT,
	END
}
