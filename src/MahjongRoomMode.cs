/// <summary>
/// Room modes start at 1, so the default value 0 matches no mode.
/// </summary>
public enum MahjongRoomMode
{
	BloodyBattle = 1,
	BloodFlow
}
