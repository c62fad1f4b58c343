/// <summary>
/// UserDetail couple state (byte): 1 engaged, 2 married, as LoversControl reads it.
/// </summary>
public enum CoupleState
{
	Engaged = 1,
	Married = 2,
}
