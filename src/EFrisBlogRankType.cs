/// <summary>
/// Gift rank period; the value indexes two-slot arrays.
/// </summary>
public enum EFrisBlogRankType
{
    EFrisBlogRankType_Week = 0,     //周榜
    EFrisBlogRankType_Total = 1,    //总榜
}
