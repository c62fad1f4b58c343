/// <summary>
/// Pairs an item code with a times count in public fields.
/// </summary>
public class ResolveItemInfo
{
    public int itemCode;
    public int times;
}
