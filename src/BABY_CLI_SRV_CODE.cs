/// <summary>
/// Minors under AppNetServerCode.BABY (Major.BABY_BASE). Requests take even codes and their
/// replies the code after; 0 is the baby info request that UserMessage.BabyInfoReq sends.
/// </summary>
public enum BABY_CLI_SRV_CODE
{
    BABY_INFO_REQ = 0,
    BABY_AVATARINFO = 2,        //他人宝宝的形象
    BABY_INFO_HIDE_REQ = 4,
    BABY_AVATAR_CHANGE_REQ = 6,
    BABY_PACKAGE_REQ = 8,
    BABY_SHOP_BUY_REQ = 10,
    BABY_GK_BUY_TIMES_REQ = 12,
    BABY_GK_INFO_REQ = 14,
    BABY_ST_LEFT_TIMES_REQ = 16,
    BABY_ST_REWARD_REQ = 18,
    BABY_ST_EXPLORE_REQ = 20,
    BABY_ST_SPEED_M_CASH_REQ = 22,
    BABY_ST_SPEED_REQ = 24,
    BABY_ADOPT_BABY_REQ = 26,
    BABY_CHANGE_NAME_REQ = 28,
}
