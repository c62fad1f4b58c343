/// <summary>
/// The star table (ConfigTableType.Star): per star rank level, the diamonds and the two items given
/// as its reward, keyed by level.
/// </summary>
public class StarLevelManager : CollectionSingleton<StarLevelManager, StarLevelManager.StarLevelInfo, int>
{
    public class StarLevelInfo
    {
        public int level;
        public int reward1;
        public int itemcode1;
        public int num1;
        public int itemcode2;
        public int num2;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
