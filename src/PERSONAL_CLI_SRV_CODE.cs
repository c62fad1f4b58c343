/// <summary>
/// Minors under AppNetServerCode.PERSONAL.
/// </summary>
public enum PERSONAL_CLI_SRV_CODE
{
    CLI_SRV_BADGE_INUSING_REQ = 0,  //使用中的徽章
}
