/// <summary>
/// Major codes of the channel messages (the channel range of the server).
/// </summary>
public enum MessageDefine
{
	CG_ELSE = 600
}
