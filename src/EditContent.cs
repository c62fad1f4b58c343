/// <summary>
/// Field of the person card being edited.
/// </summary>
public enum EditContent
{
    None = 0,
    Province,
    City,
    Year,
    Month,
    Day,
}
