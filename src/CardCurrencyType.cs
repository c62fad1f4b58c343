/// <summary>
/// Currency of an interaction card, as the shop's cost type gives it (7 is the mahjong coin).
/// </summary>
public enum CardCurrencyType
{
	Gold = 0,
	Diamond = 1,
	RelaxationCoin = 7
}
