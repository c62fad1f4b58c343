/// <summary>
/// One row of the daily task table (ConfigTableType.Active_DailyTask): where "Go" leads
/// (m_GotoType, ActiveTaskGotoType; m_Destination) and what a claim gives.
/// </summary>
public class ActiveTaskInfo
{
    public int m_TaskID;
    public byte m_GotoType;
    public string m_Destination;
    public int m_ActiveCoin;
    public int m_Exp;
    public int m_Gold;
}
