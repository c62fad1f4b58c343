/// <summary>
/// Minor codes of the community requests (major AppNetServerCode.COMMUNITY): the player detail
/// request comes after the own character's info request and its reply.
/// </summary>
public enum COMMUNITY_CLI_SRV_CODE
{
	REQUEST_USER_DETAIL = 2
}
