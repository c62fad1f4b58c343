/// <summary>
/// How an interaction card is had: free copies, bought, or not sold.
/// </summary>
public enum CardOperType
{
	Free,
	Buy,
	NotSale
}
