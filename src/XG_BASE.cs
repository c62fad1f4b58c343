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
	XG_DALABA_REQ = 170,
	XG_PRIVATE_CHAT_REQ = 172,
	XG_SEND_FLOWER_REQ = 174,
	XG_OFFLINE_MESSAGE_REQ = 176,
	XG_FAMILY_CHAT_REQ = 178,
	XG_PRIVATE_TALK_NTF = 181,
}
