/// <summary>
/// Majors of the user-detail requests that GameUserData and GameGSUserData send: community details
/// under the game-common major, baby details under the baby major, badges under the item major,
/// cross-server details under the world-friends major.
/// </summary>
public enum AppNetServerCode
{
	COMMUNITY = Major.XG_BASE,
	PERSONAL = Major.HO_BASE,
	BABY = Major.BABY_BASE,
	CROSS_SERVER_FIGHT = Major.WORLD_FRIENDS_BASE,
}
