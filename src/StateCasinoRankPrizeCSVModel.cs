/// <summary>
/// The prizes of the wheel's spend ranking (Casino_zhuanpan_rank table), a row a rank.
/// </summary>
public class StateCasinoRankPrizeCSVModel : CollectionSingleton<StateCasinoRankPrizeCSVModel, StateCasinoRankPrizeCSVModel.RankPrizeNode, int>
{
    public class RankPrizeNode
    {
        public int rank;
        public int itemCode;
        public int number;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
