/// <summary>
/// The wish tree's fragments table, keyed by the fragment's item code: its name, the tree level
/// that unlocks it, its price in gold, and whether it can be prayed for.
/// </summary>
public class BabyTreeFragmentManager : CollectionSingleton<BabyTreeFragmentManager, BabyTreeFragmentManager.FragmentInfo, int>
{
    public class FragmentInfo
    {
        public int itemCode;
        public string itemName;
        public int unlockLv;
        public int price;
        public bool locked;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
