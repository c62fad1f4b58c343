/// <summary>
/// The horse card table (ConfigTableType.Horse_Card), keyed by the card's item code.
/// </summary>
public class HorseCardModel : CollectionSingleton<HorseCardModel, HorseCardInfo, int>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }

    /// <summary>
    /// The row of a horse card; null when the table has none.
    /// </summary>
    public HorseCardInfo GetHorseCardInfoByHorseItemCode(int horseCardItemCode)
    {
        return this[horseCardItemCode];
    }
}
