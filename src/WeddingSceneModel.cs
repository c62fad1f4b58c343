/// <summary>
/// The wedding scene table: one row a scene item, keyed by its item code.
/// </summary>
public class WeddingSceneModel : CollectionSingleton<WeddingSceneModel, WeddingSceneModel.WeddingSceneInfo, int>
{
    public class WeddingSceneInfo
    {
        public int itemCode;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
