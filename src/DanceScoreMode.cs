/*
 * Judges each note hit in the score dance mode. It grades the hit by how far it lands from the
 * beat, picks the next level step from a count of judged clicks, and plays the grade's effect and
 * sound. It then reports the result as JSON through the dance events. NotesJudge does all of this
 * in one call, while OnStart only sends a target-score refresh built from local data. The click
 * counter and step counter live on the instance, so they keep counting across every judged note of
 * the round.
 */
using UnityEngine;

public class DanceScoreMode : DanceMode
{
    /// <summary>
    /// Counts every NotesJudge call, whether it hit or missed, and is never reset here; its
    /// multiples of _taskCnt trigger the pass display.
    /// </summary>
    private int _clickCnt = 0;

    /// <summary>
    /// Starts at 1 and is incremented before being sent, so the first judged note reports 2 with
    /// CheckSetScoreString.
    /// </summary>
    protected int m_StepCount = 1;

    /// <summary>
    /// Read from the dance data on every access rather than cached. A missing "ScoreTaskCount"
    /// gives 0, which turns off the periodic pass display in NotesJudge.
    /// </summary>
    private int _taskCnt
    {
        get
        {
            MyJSON.JsonData count = DanceControl.instance.GetDanceData("ScoreTaskCount");
            if (count != null)
                return count.ToInt();

            return 0;
        }
    }
    /// <summary>The round's target score comes with the round's start.</summary>
    protected override void OnStart()
    {
        CheckUpdateScore();
    }

    protected override void NotesJudge(object[] args)
    {
        // args[0] must be a JSON string carrying notesHit, notesLevel and revertKeysNum.
        string json = (string)args[0];
        MyJSON.JsonData data = MyJSON.JsonMapper.ToObject( json );

        int notesHit = data["notesHit"].ToInt();
        int notesLevelSourceValue = data["notesLevel"].ToInt();
        // notesLevel can arrive signed, so the hit count is compared with its absolute value; the
        // signed value is still the one sent back in judgeResult.
        int notesLevel = Mathf.Abs(data["notesLevel"].ToInt());
        int revertKeysNum = data["revertKeysNum"].ToInt();//revert key count
        int grade = 4;//miss
        float baseScore = 0f;
        float unitScore = 0f;

        // The time since the first note is wrapped into one beat and then shifted back by three
        // quarters of a beat, so offset runs from -0.75 to +0.25 beats. For example, with a 0.5 s
        // beat and 2.4 s elapsed: 2.4 % 0.5 = 0.4, and 0.4 - 0.375 = 0.025.
        float offset = (DanceControl.instance.passTime - _startNotesTime) % _oneBeatTime  - _oneBeatTime * 0.75f;

        _combo = 0;

        // Only a full hit, where every key of the note is pressed, is graded; anything else keeps
        // grade 4 and both scores at 0.
        if (notesHit == notesLevel)
        {
            m_lastPerfectTime = m_perfectTime;

            // The first window that strictly contains offset gives the grade, so the order of the
            // windows matters. An offset that falls in no window stays a miss with no score.
            for (int i = 0; i != judageRange.Length; ++i)
            {
                Vector2 range = judageRange[i];
                if (offset > range.x && offset < range.y)
                {
                    grade = i;

                    baseScore = CalculateBaseScore(grade, notesLevel, _combo, revertKeysNum);
                    unitScore = baseScore + CalculateExtraScore(grade, notesLevel, _combo);

                    break;
                }
            }
        }

        _judgeBeats = _beats;
        _beatStep = 0;

        // The score manager may replace the computed grade, and everything below (effect, sound
        // and report) uses the replaced value.
        grade = DanceScoreMgr.instance.SelectNowGrade(grade);
        _clickCnt++;

        // Grade 4 has no effect prefab, so gradeEffects needs entries only for grades 0 to 3.
        if (grade < 4)
        {
            EffectPlay("EffectPrefab", gradeEffects[grade]);
        }

        if (m_curLevel < 0)//结束关节
        {
            m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
            m_pasCount = 3;
        }
        else if (_taskCnt == 0 || _clickCnt % _taskCnt != 0)
        {
            m_levelStep = LEVEL_STEP.LS_NONE;
        }
        else
        {
            m_levelStep = LEVEL_STEP.LS_SHOW_PAS;
            m_pasCount = 1;
        }

        _beatStep = 1;

        switch (grade)
        {
            case 0:
                SoundPlay("effect_p");
                break;
            case 1:
                SoundPlay("effect_g");
                break;
            case 2:
                SoundPlay("effect_c");
                break;
            case 3:
                SoundPlay("effect_b");
                break;
            case 4:
                SoundPlay("effect_m");
                break;
            default:
                break;
        }
        // Scores are truncated to whole numbers when written; the same JSON goes to both
        // JudgeResult and RefreshScoreStringData.
        MyJSON.JsonData judgeResult = new MyJSON.JsonData();
        judgeResult["grade"] = (MyJSON.JsonData)grade;
        judgeResult["combo"] = (MyJSON.JsonData)_combo;
        judgeResult["notesLevel"] = (MyJSON.JsonData)data["notesLevel"].ToInt();
        judgeResult["baseScore"] = (MyJSON.JsonData)(int)baseScore;
        judgeResult["unitScore"] = (MyJSON.JsonData)(int)unitScore;
        judgeResult["PasName"] = (MyJSON.JsonData)m_curPasName;
        judgeResult["UserName"] = (MyJSON.JsonData)DataShortcut.GetMyDatail().M_WorldNickName;
        DanceControl.instance.TriggerEvent(DanceEvent.JudgeResult, judgeResult.ToJson());

        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RefreshScoreStringData, judgeResult.ToJson());

        m_StepCount++;
        Singleton<LogManager>.instance.DebugLogError("LS_NONE Step Cnt : " + m_StepCount);
        // The step count is raised before these two events, so handlers see the new value.
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.CompleteScoreStringData);
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.CheckSetScoreString, m_StepCount);
    }

    /// <summary>
    /// Builds a target-score message entirely from local values: team and property 0, the player's
    /// own index and name, a rank size of 3, then three zeroed user/score pairs. It hands this
    /// message straight to the network component's refresh handler. The push order has to match the
    /// order in which that handler reads the message.
    /// </summary>
    void CheckUpdateScore()
    {
        Message msg = new Message();
        const int iTeamId = 0;
        const int iProperty = 0;
        const byte bRankSize = 3;
        msg.Push(iTeamId).Push(iProperty).Push(DataShortcut.GetMyDatail().userIndex).Push(DataShortcut.GetMyDatail().M_NickName).Push(bRankSize);
        for (int i = 0; i < bRankSize; i++)
        {
            int iUserIndex = 0;
            int iScore = 0;
            msg.Push(iUserIndex).Push(iScore);
        }
        SingletonBehaviour<DanceNetwork>.instance.OnTargetScoreRefreshNTF(msg);
    }

    /// <summary>
    /// The empty override means calls through this mode play no per-role grade effect; NotesJudge
    /// plays its own effect instead.
    /// </summary>
    protected override void PlayGradeEffect(string roleName, int grade, int combo)
    {
    }
    protected override void OnBeatEnd()
    {
        base.OnBeatEnd();

        if (m_levelStep == LEVEL_STEP.LS_NONE)
        {
        }
    }
}
