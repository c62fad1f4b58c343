/// <summary>
/// Data class with no fields; its Reset method has an empty body.
/// </summary>
public class ActiveCurrentSeasonData : BaseData
{
    public void Reset()
    {
    }
}
