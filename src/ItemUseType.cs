/// <summary>
/// Values of ItemInformation.useType that the code names; the field is a byte, so these are byte
/// constants.
/// </summary>
public static class ItemUseType
{
	public const byte NotUsable = 0;
}
