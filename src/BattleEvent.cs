/// <summary>
/// Battle dance events on the DanceControl hub; they start at 400.
/// </summary>
internal enum BattleEvent
{
	ProvokeDance = 400,
}
