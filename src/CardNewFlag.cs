/// <summary>
/// Corner mark of an interaction card.
/// </summary>
public enum CardNewFlag
{
	NoNew,
	New,
	Hot
}
