/// <summary>
/// The lottery table (ConfigTableType.Lottery): the items the diamond lottery contains, keyed by
/// row id.
/// </summary>
public class NiuDanContainsTable : CollectionSingleton<NiuDanContainsTable, NiuDanContainsTable.NiuDanContainsInfo, int>
{
    public class NiuDanContainsInfo
    {
        public int id;
        public int itemCode;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
