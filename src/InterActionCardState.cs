/// <summary>
/// What an interaction card cell shows: its count, nothing, or the price icon.
/// </summary>
public enum InterActionCardState
{
	ShowTimes,
	NoShowTimes,
	ShowIcon
}
