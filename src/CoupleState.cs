/// <summary>
/// UserDetail couple state (byte): 2 is married, as LoversControl reads it (1 engaged).
/// </summary>
public enum CoupleState
{
	Married = 2,
}
