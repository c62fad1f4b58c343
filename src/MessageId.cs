/// <summary>
/// Majors that the wish tree (XuYuanLogic) sends under.
/// </summary>
public enum MessageId
{
    MSG_LOTTERY = Major.LOTTERY_BASE,
}
