/// <summary>
/// Item codes that the code names.
/// </summary>
public enum ItemCode
{
    FlyChip = ItemHelper.ITEMCODE_FLYCHIP,
}
