/// <summary>
/// Shop type ids with explicit jumps: Finger is 301, CardBack 311, Font 312 and Best 313.
/// </summary>
public enum MahJongShopType
{
	None = 0,
	Hand = 300,
	Finger,
	Shouwan = 306,
	Table = 310,
	CardBack,
	Font,
	Best
}
