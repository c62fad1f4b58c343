/// <summary>
/// Holds no state; its constructor and Reset are both empty.
/// </summary>
public class WeddingRingData : BaseData
{
    public WeddingRingData()
	{
	}

    public void Reset()
    {
    }
}
