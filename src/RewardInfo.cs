/// <summary>
/// Holds a reward's times and days values in public fields.
/// </summary>
public class RewardInfo
{
    public int times;
    public int days;
}
