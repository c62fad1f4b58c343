/// <summary>
/// Menu kinds numbered from Total at 0 to DailySign at 8.
/// </summary>
public enum MenuType
{
	Total,
	Mail,
	Activity,
	Task,
	Achievement,
	VIP,
	Gift,
	Friend,
	DailySign
}
