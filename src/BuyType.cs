/// <summary>
/// How a purchase is made: bought for oneself, sent to another player, or paid by another player
/// (a bill sent to them).
/// </summary>
public enum BuyType
{
    Buy,
    Send,
    AgencyPay,
}
