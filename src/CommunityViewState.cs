/// <summary>
/// Which community menu list a view shows: slot 0 of CommunityMenuData holds every entry, slot 1,
/// the minimap's, leaves out tips and pop-ups.
/// </summary>
public enum CommunityViewState
{
	Menu,
	MiniMap
}
