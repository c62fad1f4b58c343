/// <summary>
/// Whether an interaction card is sold below full price.
/// </summary>
public enum CardDiscountState
{
	NoDiscount,
	Discount
}
