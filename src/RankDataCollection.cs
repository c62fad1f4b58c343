/// <summary>
/// Names the DataCollection of RankDataCell entries keyed by string that holds the wedding rank.
/// </summary>
public class RankDataCollection : DataCollection<RankDataCell, string>
{

}
