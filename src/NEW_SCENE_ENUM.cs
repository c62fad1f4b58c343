/// <summary>
/// Scene kinds start at 1 and end with INTER_SERVER_DANCE at 3.
/// </summary>
public enum NEW_SCENE_ENUM
{
	INTER_ACTIVE_COMMUNITY = 1,
	HOUSE,
	INTER_SERVER_DANCE
}
