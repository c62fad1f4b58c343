/// <summary>
/// Club result events on the DanceControl hub; they start at 500.
/// </summary>
internal enum ClubStatisEvent
{
	StatisDance = 500,
}
