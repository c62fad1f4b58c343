using System.Collections.Generic;

/// <summary>
/// The prizes of the wheel's grids (Casino_zhuanpan_bonus table): the rows of the normal wheel,
/// one a grid, followed by the rows of the gold wheel.
/// </summary>
public class StateCasinoBonusCSVModel : CollectionSingleton<StateCasinoBonusCSVModel, StateCasinoBonusCSVModel.BonusNode, int>
{
    public class BonusNode
    {
        public int id;
        public int myItemCode;
        public int number;
        public int rank;
        /// <summary> -1 when the prize is a plain item; otherwise the shop product given. </summary>
        public int productID = -1;
        public int productDaysLimit = -1;
    }

    /// <summary> Grids whose prize differs between the normal and the gold wheel. </summary>
    public List<int> itemDiffrentBetween = new List<int>();

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    int GridCount
    {
        get { return count / 2; }
    }

    protected override void AllInformationHanlder()
    {
        itemDiffrentBetween.Clear();
        List<int> rows = keys;
        for (int i = 0; i < GridCount; i++)
        {
            if (this[rows[i]].myItemCode != this[rows[i + GridCount]].myItemCode)
            {
                itemDiffrentBetween.Add(i);
            }
        }
    }

    /// <summary> The rank of the prize on a grid of the given wheel. </summary>
    public int getRankFromRollIndex(int gridIndex, CasinoData.TurnTableType tableType)
    {
        int row = tableType == CasinoData.TurnTableType.Gold ? gridIndex + GridCount : gridIndex;
        return this[keys[row]].rank;
    }
}
