/*
 * Drives the team battle overlay: a start panel picked by player count, a red/blue balance bar and
 * two animated team scores. Awake subscribes handlers to the EventControl singleton's dance
 * events. Each handler re-parses the full dance JSON (danceData) when it fires, so no score state
 * is kept between events. RefreshScores sums each team's role scores, then restarts the coroutines
 * that ease the labels and the slider toward the new values.
 */
using System.Collections;
using MyJSON;
using UnityEngine;

public class BattleGameUI : MonoBehaviour
{
    [SerializeField] private GameObject[] m_StartUI;
    [SerializeField] private GameObject m_BloodUI;
    [SerializeField] private UISlider m_BloodProgressBar;
    [SerializeField] private UILabel m_RedScore;
    [SerializeField] private UILabel m_BlueScore;

    /// <summary>
    /// Clamp margin for the red share, so neither side's bar ever fills completely. With 0.1, a 950
    /// to 50 split gives a share of 0.95, which is shown as 0.9.
    /// </summary>
    [SerializeField] private float m_CriticalValue = 0.1f;
    [SerializeField] private float m_Duration = 0.3f;
    [SerializeField] private AnimationCurve m_ProgressCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    [SerializeField] private AnimationCurve m_ScoreCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

    void Awake()
    {
        // The start panel is wanted in every mode, so this is registered before the ladder check;
        // ladder score mode returns early and never gets the bar or score handlers.
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitData, ShowStartUI);

        if (DataShortcut.M_LadderData.IsLadderScoreMode)
        {
            return;
        }

        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartNotes, ShowBloodUI);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.OnlookerSet, ShowBloodUI);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleState, RefreshScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleLeave, RefreshScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RefreshScores, RefreshScores);
    }

    void ShowStartUI(params object[] args)
    {
        JsonData json = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        int roleCount = json["roleCount"].ToInt();
        // Every two players share one panel: roleCount 1 or 2 picks index 0, 3 or 4 picks 1, 5 or
        // 6 picks 2.
        m_StartUI[(roleCount - 1) / 2].SetActive(true);
    }

    void ShowBloodUI(params object[] args)
    {
        m_BloodUI.SetActive(true);
    }

    void EndDance(params object[] args)
    {
        m_BloodUI.SetActive(false);
    }

    void RefreshScores(params object[] args)
    {
        JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        JsonData roles = danceData["roles"];
        JsonData redTeam = danceData["red_team"];
        JsonData blueTeam = danceData["blue_team"];

        int redScore = GetTeamScore(redTeam, roles);
        int blueScore = GetTeamScore(blueTeam, roles);
        int totalScore = redScore + blueScore;
        // A 0 to 0 score would divide by zero, so it shows an even bar instead. For example, 300
        // to 100 gives 0.75.
        float redRatio = totalScore == 0 ? 0.5f : (redScore * 1f / totalScore);
        redRatio = Mathf.Clamp(redRatio, m_CriticalValue, 1f - m_CriticalValue);

        // Stops any running tweens before starting new ones, so two tweens never write the same
        // label. Each new tween starts from the value currently shown, so an interrupted tween
        // carries on from where it stopped.
        StopAllCoroutines();
        StartCoroutine(NumberChangeTo(m_RedScore, redScore, m_Duration));
        StartCoroutine(NumberChangeTo(m_BlueScore, blueScore, m_Duration));
        StartCoroutine(RatioChangeTo(m_BloodProgressBar, redRatio, m_Duration));
    }

    int GetTeamScore(JsonData teamData, JsonData rolesData)
    {
        int score = 0;

        // Team entries are keys into the roles object; an id with no role entry adds nothing to
        // the total.
        for (int i = 0; i != teamData.Count; ++i)
        {
            string key = teamData[i].ToString();
            if (rolesData.ContainsKey(key))
            {
                JsonData roleData = rolesData[key];
                int _score = roleData["score"].ToInt();
                score += _score;
            }
        }

        return score;
    }

    IEnumerator NumberChangeTo(UILabel label, int to, float duration)
    {
        float time = EventControl<DanceControl, int>.instance.realTime;
        // The label must already hold an integer as text, or int.Parse throws and the tween never
        // runs.
        int from = int.Parse(label.text);
        float passTime = 0f;

        do
        {
            // The do/while yields before the first update, so the label changes no earlier than
            // the next frame even when duration is already spent.
            yield return 1;
            passTime = EventControl<DanceControl, int>.instance.realTime - time;

            float factor = passTime / duration;
            // For example, going from 100 to 200 with a curve value of 0.5 shows 150; the cast
            // truncates toward zero.
            label.text = ((int)Mathf.Lerp(from, to, m_ScoreCurve.Evaluate(factor))).ToString();
        } while (passTime < duration);

        // Snaps to the exact target after the loop, since the last frame's factor can overshoot 1.
        label.text = to.ToString();
    }

    IEnumerator RatioChangeTo(UISlider progressBar, float to, float duration)
    {
        float time = EventControl<DanceControl, int>.instance.realTime;
        float from = progressBar.sliderValue;
        float passTime = 0f;

        do
        {
            yield return 1;
            passTime = EventControl<DanceControl, int>.instance.realTime - time;

            float factor = passTime / duration;
            progressBar.sliderValue = Mathf.Lerp(from, to, m_ProgressCurve.Evaluate(factor));
        } while (passTime < duration);

        progressBar.sliderValue = to;
    }
}
