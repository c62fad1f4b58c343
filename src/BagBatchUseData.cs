/// <summary>
/// The item being used several at a time from the bag, and how many of it.
/// </summary>
public class BagBatchUseData : BaseData
{
    private int m_CurBatchUseItem;
    private int m_UseCount = 1;

    public int M_CurBatchUseItem
    {
        get { return m_CurBatchUseItem; }
    }

    public int M_UseCount
    {
        get { return m_UseCount; }
    }

    /// <summary>
    /// A new item starts at a count of one.
    /// </summary>
    public void SetCurBatchUseItem(int itemCode)
    {
        m_CurBatchUseItem = itemCode;
        m_UseCount = 1;
    }

    public void SetUseCount(int count)
    {
        m_UseCount = count;
    }

    public void Reset()
    {
        m_CurBatchUseItem = 0;
        m_UseCount = 1;
    }
}
