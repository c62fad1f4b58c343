/// <summary>
/// 新人引导表项的class
/// </summary>
public class GuideCsv
{
    public int guideId;
    public int start;
    public int startParam1;
    public int startParam2;
    public int finish;
    public int finishParam1;
    public int finishParam2;
    public int inviteOn;
}

/// <summary>
/// 引导CSV表的Manager类
/// </summary>
public class GuideCsvManager : CollectionSingleton<GuideCsvManager, GuideCsv, int>
{
    /// <summary>
    /// The key field index is 0, and the int key type matches guideId, the first declared field of
    /// GuideCsv.
    /// </summary>
    protected override int indexerFieldID
    {
        get
        {
            return 0;
        }
    }
}
