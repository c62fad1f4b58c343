/// <summary>
/// Buildings of the community scene; the menu table gives them as numbers in its parameter column.
/// </summary>
public enum CommunityBuilding
{
	GameLobby,
	Shop,
	Wedding,
	Achievement,
	Casino,
	Family,
	WorkShop,
	Rank,
	GoldNiudan,
	DiamondNiudan
}
