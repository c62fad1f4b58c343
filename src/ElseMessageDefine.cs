/// <summary>
/// Minor codes of the channel messages sent under MessageDefine.CG_ELSE; they are the GW_BASE
/// codes of the same requests. Leaving a channel has no GW_BASE name and takes 42, a code that
/// GW_BASE leaves unused.
/// </summary>
public enum ElseMessageDefine
{
	CG_PLANETLIST_REQ = GW_BASE.GW_PLANETLIST_REQ,
	CG_GETCHANNELLIST_REQ = GW_BASE.GW_CHANNELLIST_REQ,
	CG_CHANNELSEL_REQ = GW_BASE.GW_CHANNELSEL_REQ,
	CG_CHANNELOUT_REQ = 42
}
