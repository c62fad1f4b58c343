/// <summary>
/// Keyed collection of flower model rows whose key field is chosen by indexerFieldID, plus the row
/// type that holds a flower's item code and three material requirements.
/// </summary>
public class GarderFlowerModel : CollectionSingleton<GarderFlowerModel, GarderFlowerModelInfo, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

}

public class GarderFlowerModelInfo
{
    public int itemCode;
    public int matItemCode1;
    public byte matCount1;
    public int matItemCode2;
    public byte matCount2;
    public int matItemCode3;
    public byte matCount3;
    public int cutDownTime; 
}
