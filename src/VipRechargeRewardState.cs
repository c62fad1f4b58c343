/// <summary>
/// State of a VIP level's reward, as the server sends it.
/// </summary>
public enum VipRechargeRewardState
{
    None,
    CanReceive,
    Received,
}
