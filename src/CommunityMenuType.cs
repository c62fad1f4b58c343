/// <summary>
/// Type column of the community menu table.
/// </summary>
public enum CommunityMenuType
{
	BuidSetting = 1,
	Npc,
	Tips,
	Popup,
	Audio
}
