/// <summary>
/// Row of the ladder season bonus table (LadderCSVBonus): the rewards of a rank range in a season.
/// </summary>
public class LadderCSVBonusNode
{
    public int id;
    public int season;
    public int rankMin;
    public int rankMax;
    public int itemCode1;
    public int itemCode2;
    public int itemCode3;
    public int itemCode4;

    /// <summary>
    /// The reward item at this position (0 to 3), or 0.
    /// </summary>
    public int GetItemCode(int index)
    {
        switch (index)
        {
            case 0: return itemCode1;
            case 1: return itemCode2;
            case 2: return itemCode3;
            case 3: return itemCode4;
        }
        return 0;
    }
}
