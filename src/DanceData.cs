/// <summary>
/// The player's dance choices kept between rooms: the revert (rollback) difficulty, saved in the
/// game text file under TxtFileEnum.revertDiff.
/// </summary>
public class DanceData : BaseData
{
    private byte m_RevertModeDiff;
    private bool m_RevertState;

    public byte M_RevertModeDiff { get { return m_RevertModeDiff; } }

    /// <summary>True once the saved difficulty has been read, so the revert panel can show it.</summary>
    public bool M_RevertState { get { return m_RevertState; } }

    public void SetRevertModeDiff(byte diff)
    {
        m_RevertModeDiff = diff;
    }

    /// <summary>
    /// Reads the saved revert difficulty from the game text file (which PanelRevertMode writes
    /// back when it closes).
    /// </summary>
    public void UpdateRevertState()
    {
        TxtFileHelper.Open();
        m_RevertModeDiff = TxtFileHelper.ReadValue<byte>(TxtFileHelper.TxtFileEnum.revertDiff);
        m_RevertState = true;
    }

    public void Reset()
    {
        m_RevertModeDiff = 0;
        m_RevertState = false;
    }
}
