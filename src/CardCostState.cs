/// <summary>
/// Whether an interaction card costs anything.
/// </summary>
public enum CardCostState
{
	Cost,
	Free
}
