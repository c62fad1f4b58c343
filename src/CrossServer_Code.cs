/// <summary>
/// Minor codes of the cross-server requests (major AppNetServerCode.CROSS_SERVER_FIGHT).
/// </summary>
public enum CrossServer_Code
{
	CROSS_REQUEST_UER_DETAIL_INFO,
}
