/// <summary>
/// Two line states: Offline is 0, and so the default, and Online is 1.
/// </summary>
public enum LineState
{
	Offline,
	Online
}
