/// <summary>
/// Minors of the black market's major (Major.BLACK_MARKET_BASE). Entering is request 0 and its
/// reply 1, so refreshing is request 2.
/// </summary>
public enum BLACK_MARKET_BASE
{
	BLACK_MARKET_REFRESH_REQ = 2,
}
