/// <summary>
/// Minor codes of the game-common messages (major Protocol.XY_GAMECOMMON, 700). The codes that the
/// client sends as plain numbers under 700 run up to 159, so these start above them; a reply is
/// its request plus one.
/// </summary>
public enum XG_BASE
{
	XG_GET_NOW_MB_REQ = 160,
	XG_GAME_SET_REQ = 162,
	XG_GAME_VERTIFY_VERSION_REQ = 164,
	XG_GAME_SHARE_REQ = 166,
}
