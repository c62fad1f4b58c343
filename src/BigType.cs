/// <summary>
/// Item big types that the item filter tells apart: worn parts, and the currency-like items.
/// </summary>
public enum BigType
{
    EQUIPPART = 0,
    GOLD = 20,
    DIAMOND = 21,
    JEWEL = 23,
    ENERGY = 24,
}
