using System.Collections.Generic;

/// <summary>
/// Which panel asked for the activity list (the reply is shared), and the activities that the
/// lobby's new-activity pop-up shows.
/// </summary>
public class NewActivityData : BaseData
{
    public enum MSG_STATE
    {
        None,
        Activity,
        CommunityHall,
    }

    private MSG_STATE m_MsgState = MSG_STATE.None;
    private List<int> m_CurNewActivities = new List<int>();

    public void SetMSGState(MSG_STATE state)
    {
        m_MsgState = state;
    }

    public MSG_STATE GetMSGState()
    {
        return m_MsgState;
    }

    /// <summary>
    /// An id already listed is not added twice.
    /// </summary>
    public void AddCurActivities(int id)
    {
        if (!m_CurNewActivities.Contains(id))
        {
            m_CurNewActivities.Add(id);
        }
    }

    public List<int> GetCurNewActivities()
    {
        return m_CurNewActivities;
    }

    public void Reset()
    {
        m_MsgState = MSG_STATE.None;
        m_CurNewActivities.Clear();
    }
}
