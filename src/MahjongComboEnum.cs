/// <summary>
/// Combo codes start at 1: PENG cards are 1 to 4, GENERAL_GANG 5 to 8, ADD_GANG 9 to 12 and
/// DARK_GANG_CARD 13.
/// </summary>
public enum MahjongComboEnum
{
	PENG_CARD_0 = 1,
	PENG_CARD_1,
	PENG_CARD_2,
	PENG_CARD_3,
	GENERAL_GANG_CARD_0,
	GENERAL_GANG_CARD_1,
	GENERAL_GANG_CARD_2,
	GENERAL_GANG_CARD_3,
	ADD_GANG_CARD_0,
	ADD_GANG_CARD_1,
	ADD_GANG_CARD_2,
	ADD_GANG_CARD_3,
	DARK_GANG_CARD
}
