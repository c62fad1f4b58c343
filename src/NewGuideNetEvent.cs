/// <summary>
/// The guide's messages to the server under GUIDE_BASE (major 4400): the step reached is asked
/// for and stored.
/// </summary>
public class NewGuideNetEvent : Singleton<NewGuideNetEvent>
{
    private const int m_Major = (int)Major.GUIDE_BASE;

    public void GuideGetStepIdReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, (int)GUIDE_BASE.GUIDE_GET_STEP_ID_REQ);
    }

    public void GuideSetStepIdReq(int stepId)
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, (int)GUIDE_BASE.GUIDE_GET_SET_ID_REQ, stepId);
    }

    /// <summary>
    /// int step id; the guide starts from there.
    /// </summary>
    public static void GuideGetStepIdAck(Message msg)
    {
        msg.Clear();
        int stepId = 0;
        msg.Pop(ref stepId);
        NewGuideData.instance.SetStartStep(stepId);
    }
}
