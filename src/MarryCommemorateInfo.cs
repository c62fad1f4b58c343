/// <summary>
/// A plain wedding commemoration record, plus an int-keyed collection singleton whose indexer field
/// id is fixed at 1.
/// </summary>
public class MarryCommemorateInfo
{
    public int index;
    public string weddingDate;
    public string weddingSceneIcon;
    public string playerName;
    public string playerCoupleName;
    public int blessing;
}

public class MarryCommemorateInfoCollection : CollectionSingleton<MarryCommemorateInfoCollection, MarryCommemorateInfo, int>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
