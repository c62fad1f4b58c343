/// <summary>
/// Numeric kinds from None at 0 to Star at 8; _Last is 9, one past Star.
/// </summary>
public enum NumericType
{
	None,
	Gold,
	Diamond,
	Charm,
	Heart,
	Exp,
	Hope,
	Energy,
	Star,
	_Last
}
