/// <summary>
/// Play status of a seat as the server sends it; the paying broadcast sets 1, which opens the
/// paying popup for the local seat.
/// </summary>
public enum MAHJONG_STATUS
{
	MAHJONG_STATE_START = 1
}
