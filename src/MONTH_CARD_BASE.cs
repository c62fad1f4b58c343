/// <summary>
/// Month card message codes start at 1, so REFRESH_MONTH_CARD_ACK is 5.
/// </summary>
public enum MONTH_CARD_BASE
{
	GET_MONTH_CARD_INFO_REQ = 1,
	GET_MONTH_CARD_INFO_ACK,
	GET_MONTH_CARD_PRIZE_REQ,
	GET_MONTH_CARD_PRIZE_ACK,
	REFRESH_MONTH_CARD_ACK
}
