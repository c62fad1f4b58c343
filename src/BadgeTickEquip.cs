/// <summary>
/// Whether a badge shows the worn tick.
/// </summary>
public enum BadgeTickEquip
{
	RemoveShow = 0,
	TickShow = 1,
}
