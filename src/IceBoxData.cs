/// <summary>
/// Adds no state or behavior to BaseData; Reset has an empty body.
/// </summary>
public class IceBoxData : BaseData
{
    public void Reset()
    {
        
    }

}
