/// <summary>
/// Item code of an avatar part slot that holds nothing.
/// </summary>
public enum PartareCode
{
	NoPart = 0
}
