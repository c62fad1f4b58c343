/// <summary>
/// A horse card row: the card's item code and the ride it gives.
/// </summary>
public class HorseCardInfo
{
    public int horseCardItemCode;
    public int itemCode;

    public int M_ItemCode
    {
        get { return itemCode; }
    }
}
