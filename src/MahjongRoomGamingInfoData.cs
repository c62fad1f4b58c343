/// <summary>
/// Accumulates settlement cells for the gaming info panel. Each AddInfo adds the cell's score
/// change to a running total and appends the cell to the collection; Reset zeroes both, and
/// AcceptChanges forwards to the collection.
/// </summary>
public class MahjongRoomGamingInfoData : BaseData
{
    private int m_TotalChangeScore;
    private CalInfosCollection m_Infos = new CalInfosCollection();

    public MahjongRoomGamingInfoData()
    {
    }

    public int M_TotalChangeScore
    {
        get
        {
            return m_TotalChangeScore;
        }
    }

    public CalInfosCollection GetDataCollection()
    {
        return m_Infos;
    }

    public void AddInfo(MJCalEvdevanShuiCell cell)
    {
        m_TotalChangeScore += cell.m_changeScore;

        m_Infos.AddInformation(cell);
    }

    public void AcceptChanges()
    {
        m_Infos.AcceptChanges();
    }

    public void Reset()
    {
        m_TotalChangeScore = 0;
        m_Infos.Clear();
    }
}
