/// <summary>
/// The shop theme table (ConfigTableType.Shop_theme): the shop tabs keyed by title id, the title
/// that each product names.
/// </summary>
public class ShopTitleModel : CollectionSingleton<ShopTitleModel, ShopTitle, int>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
