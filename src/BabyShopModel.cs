/// <summary>
/// The baby shop's table: a product, the outfit it gives and up to four materials with the number
/// of each (0 for an unused slot), keyed by the outfit.
/// </summary>
public class BabyShopModel : CollectionSingleton<BabyShopModel, BabyShopModel.Row, int>
{
    public class Row
    {
        public int productID;
        public int itemCode;
        public int matItemCode1;
        public int matCount1;
        public int matItemCode2;
        public int matCount2;
        public int matItemCode3;
        public int matCount3;
        public int matItemCode4;
        public int matCount4;
    }

    protected override int indexerFieldID
    {
        get { return 2; }
    }
}
