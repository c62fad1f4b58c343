/*
 * Fills the score summary labels once a dance ends. On StatisDance it shows each role's score
 * against the round's target score and the absolute gap between them, using localized format
 * strings. On RefreshScoreStatis it hands the rank keys that the statistics manager has just
 * rebuilt to a byte grid.
 */
using UnityEngine;
public class DanceScoreStatic : MonoBehaviour
{
    [SerializeField]
    UILabel[] m_nowScore;
    [SerializeField]
    UILabel[] m_leftScore;

    [SerializeField]
    GridByteContents m_girdContent;


    void Awake()
    {
        // Handlers are registered in Awake, so the component must be awake before the events fire.
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StatisDance, StatisDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RefreshScoreStatis, StatisDanceScore);
    }

    void StatisDanceScore(object[] objs)
    {
        // DanceStatis raises RefreshScoreStatis only after it has refilled the manager, so the
        // keys here are complete and include the rank 0 placeholder.
        m_girdContent.byteContents = DanceStatisManager.instance.keys;

    }
    void StatisDance(object[] objs)
    {
        string json = (string)objs[0];

        MyJSON.JsonData root = MyJSON.JsonMapper.ToObject(json);
        MyJSON.JsonData roles = root["roles"];

        int targetScore = DanceControl.instance.GetDanceData("TargetScore").ToInt();

        // Role i writes to label slot i, so both label arrays need at least as many entries as
        // there are roles.
        for (int i = 0; i != roles.Count; ++i)
        {
            MyJSON.JsonData data = roles[i];

            int gradeExpAdd = data["score"].ToInt();
            m_nowScore[i].text = string.Format(UserMgr.getInstance.languageReader["DANCESCORETIP2"], gradeExpAdd, targetScore);
            // The gap is an absolute value. A score of 1200 against a target of 1000 shows 200,
            // exactly as a score of 800 would.
            m_leftScore[i].text = string.Format(UserMgr.getInstance.languageReader["DANCESCORETIP1"], Mathf.Abs(targetScore - gradeExpAdd));
        }
    }
}
