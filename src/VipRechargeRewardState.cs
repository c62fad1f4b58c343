/// <summary>
/// State of a VIP level's reward, as the server sends it: 2 is a reward waiting to be taken
/// (VipRechargeData counts those).
/// </summary>
public enum VipRechargeRewardState
{
    None = 0,
    Received = 1,
    CanReceive = 2,
}
