/// <summary>
/// Kinds of item tip: None shows no button, Btn a button with the given text, Avatar the shop button.
/// </summary>
public enum TipsStyle
{
	None,
	Btn,
	Avatar,
}
