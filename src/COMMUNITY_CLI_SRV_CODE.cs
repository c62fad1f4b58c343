/// <summary>
/// Minor codes of the community requests (major AppNetServerCode.COMMUNITY): the player detail
/// request comes after the game-common messages (XG_BASE, up to 181), on a number of its own.
/// </summary>
public enum COMMUNITY_CLI_SRV_CODE
{
	REQUEST_USER_DETAIL = 182
}
