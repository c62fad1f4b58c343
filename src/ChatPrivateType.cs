/// <summary>
/// Kind of a private chat line, sent as a byte with it.
/// </summary>
public enum ChatPrivateType
{
	Tease = 1,
}
