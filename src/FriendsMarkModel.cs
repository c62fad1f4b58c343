/// <summary>
/// Defines one badge config row, where upMarkId links to the next badge in a chain and isBegin
/// marks chain heads, plus a collection of these rows keyed by int.
/// </summary>
public class FriendsMarkCfgInfo
{
    public int markId;
    public short day;
    public short dispPriority;
    public short taskType;
    public int taskParm;
    public int upMarkId;
    public short useDispPriority;
    public int isBegin;

    public string tips;
}

public class FriendsMarkModel : CollectionSingleton<FriendsMarkModel, FriendsMarkCfgInfo, int>
{
    #region Override Properties

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    #endregion
}
