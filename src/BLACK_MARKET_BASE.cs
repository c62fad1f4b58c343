/// <summary>
/// Minors of the black market's major (Major.BLACK_MARKET_BASE): each request and then its reply.
/// </summary>
public enum BLACK_MARKET_BASE
{
	BLACK_MARKET_ENTER_REQ = 0,
	BLACK_MARKET_ENTER_ACK,
	BLACK_MARKET_REFRESH_REQ,
	BLACK_MARKET_REFRESH_ACK,
}
