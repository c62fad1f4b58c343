/// <summary>
/// Minors of the wish tree requests, under MessageId.MSG_LOTTERY.
/// </summary>
public enum MsgSubType
{
    MSG_LOTTERY_GET_PRAY_INFO = LOTTERY_BASE.LOTTERY_GET_PRAY_INFO_REQ,
    MSG_LOTTERY_GET_PRAY_PRIZE = LOTTERY_BASE.LOTTERY_GET_PRAY_PRIZE_REQ,
}
