/// <summary>
/// Club screen events on the DanceControl hub; they start at 600.
/// </summary>
internal enum ClubUIEvent
{
	AddHearts = 600,
}
