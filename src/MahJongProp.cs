/// <summary>
/// Four prop kinds numbered 0 to 3, with _Last equal to 4, their count.
/// </summary>
public enum MahJongProp
{
	Desk,
	CardBack,
	Font,
	Best,
	_Last
}
