/// <summary>
/// Tabs of the player info panel; the value is the index of the tab's panel in
/// PlayerInfoView.m_checkBoxPanel.
/// </summary>
public enum CheckBoxPanel
{
	Base = 0,
	Couple = 1,
	Photo = 2,
	Rank = 3,
	SuperGroup = 4,
	FriendsBlog = 5,
}
