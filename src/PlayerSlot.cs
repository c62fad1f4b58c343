/// <summary>
/// The four seats of a mahjong room, A (0) to D (3).
/// </summary>
public enum PlayerSlot
{
	PLAYERSLOT_A = 0,
	PLAYERSLOT_D = 3
}
