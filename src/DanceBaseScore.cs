/*
 * Drives the dance score-mode task panel from dance events registered in Awake. TasksSave parses
 * task groups per step, CheckTaskIds loads the chosen group into the m_singleScore widgets and
 * DanceScoreMgr, and RefreshScoreString feeds each local judged beat to those widgets.
 * CheckTaskComplete then decides which task finished once the beat count reaches ScoreTaskCount.
 * m_completeTaskIndex links one step to the next: it picks which group CheckTaskIds loads.
 * Subclasses override SetTargetScore and UpdateScore to draw the score, using the NumberChangeTo
 * and RatioChangeTo tween coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using MyJSON;
using UnityEngine;
using Utility;

public class DanceBaseScore : MonoBehaviour
{
    [SerializeField]
    private DanceSingleScore[] m_singleScore;
    [SerializeField]
    private UILabel m_targetScoretipLabel;
    [SerializeField]
    private UITweener m_targetTip;
    [SerializeField]
    private UISprite m_BingoSprite;
    [SerializeField]
    private GameObject m_BingGo;
    [SerializeField]
    private Popup m_HelpPopup;
    [SerializeField]
    private UISprite m_GradeTip;
    [SerializeField]
    private GameObject m_slidergame;

    [SerializeField]
    private GameObject m_TotalGo;

    [SerializeField]
    private AnimationCurve m_ProgressCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    [SerializeField]
    private AnimationCurve m_ScoreCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    [SerializeField]
    protected float m_CriticalValue = 0.1f;

    [SerializeField]
    protected float m_Duration = 0.3f;

    /// <summary>
    /// Task ids loaded by the last CheckTaskIds or SetTaskData. Its count bounds every loop over
    /// m_singleScore, so m_singleScore needs at least that many entries.
    /// </summary>
    List<int> m_ids = new List<int>();
    /// <summary>
    /// Keyed by step, then by group index. A step's group index matches a value of
    /// m_completeTaskIndex from the previous step. Step 1 holds a single group at key 0.
    /// </summary>
    Dictionary<int, Dictionary<int, QTEInfo>> m_stepQTEDic = new Dictionary<int, Dictionary<int, QTEInfo>>();
    protected int m_targetScore;
    /// <summary>
    /// Index of the widget whose task completed in the last CheckTaskComplete, or
    /// m_completeTaskLength when none did. CheckTaskIds reads it to choose the next group.
    /// </summary>
    int m_completeTaskIndex = 0;
    /// <summary>
    /// Beats counted since the last CheckTaskIds reset. CheckTaskComplete compares it with the
    /// ScoreTaskCount dance data.
    /// </summary>
    int m_beatNum = 0;
    int m_completeTaskLength;

    private void Awake()
    {
        m_BingGo.SetActive(false);
        if (m_GradeTip != null)
        {
            m_GradeTip.gameObject.SetActive(false);
        }
        if (m_targetTip != null)
        {
            m_targetTip.gameObject.SetActive(false);
        }
        // Handlers are registered by name through the shared EventControl instance. EndDance is
        // bound to both EndDance and EndNotes, so either event hides the total panel.
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.GetTargetScore, SetTargetScore);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SetScoreStringData, TasksSave);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.CheckSetScoreString,CheckTaskIds);

        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RefreshScoreStringData, RefreshScoreString);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RefreshScoreStringScoreData,  RefreshScoreSlider);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.CompleteScoreStringData, CheckTaskComplete);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);

        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.CheckLooker, CheckLooker);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndNotes, EndDance);
        
    }

    void CheckLooker(params object[] args)
    {
        // The onlooker flag comes from the shared danceData JSON. An onlooker does not see the
        // score slider.
        JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        bool isLooker = danceData["onlooker"].ToBoolean();

        m_slidergame.SetActive(!isLooker);
    }

    void EndDance(params object[] args)
    {
        m_TotalGo.SetActive(false);
    }

    protected virtual void SetTargetScore(object[] args)
    {
        m_targetTip.gameObject.SetActive(true);
        m_targetTip.Play(true);
        m_targetScore = EventControl<DanceControl, int>.instance.GetDanceData("TargetScore").ToInt();
        m_targetScoretipLabel.text = string.Format(UserMgr.getInstance.languageReader["RIFT_UI_JINDU_TARGET_TIP"], m_targetScore);
        Singleton<DanceScoreMgr>.instance.SetTaskScore(m_targetScore);
        // GetInt returns 0 when the key is unset, so the help popup opens until DanceScoreHelp
        // stores 1.
        if (PlayerPrefs.GetInt("NeedTargetScoreHelp") == 0)
        {
            m_HelpPopup.Open();
        }
    }

    /// <summary>
    /// args[0] is the per-step score JSON and args[1] is the task JSON. Each step is stored only on
    /// its first arrival; a repeated step leaves the existing groups untouched.
    /// </summary>
    void TasksSave(object[] args)
    {
        string scoreStr = (string)args[0];
        string taskStr = (string)args[1];
        JsonData qteData = JsonMapper.ToObject(taskStr);
        int step = qteData["step"].ToInt();
        // Only step 1 reads the task string. Its "index" is a plain array forming one group. Its
        // length becomes m_completeTaskLength, the "no task completed" value, and step 1 is loaded
        // into the widgets at once.
        if (step == 1)
        {
            JsonData tasksData = qteData["index"];
            if (!m_stepQTEDic.ContainsKey(step))
            {
                m_stepQTEDic.Add(step, new Dictionary<int, QTEInfo>());
                QTEInfo qte = new QTEInfo();
                m_completeTaskLength = tasksData.Count;

                for (int i = 0; i < tasksData.Count; i++)
                {
                    JsonData task = tasksData[i];
                    QTETaskInfo taskInfo = new QTETaskInfo();
                    taskInfo.taskId = task["taskId"].ToInt();
                    taskInfo.score = task["score"].ToInt();
                    qte.tasks.Add(taskInfo);
                }

                m_stepQTEDic[step].Add(0, qte);
            }

            object[] pargs1 = { step };
            CheckTaskIds(pargs1);
        }

        // For the score string, "index" is an object keyed "0", "1", and so on, each holding one
        // group's task array. For example, keys "0".."2" become groups 0..2 of sStep.
        JsonData scoreData = JsonMapper.ToObject(scoreStr);
        int sStep = scoreData["step"].ToInt();
        JsonData tasksData1 = scoreData["index"];

        if (!m_stepQTEDic.ContainsKey(sStep))
        {
            m_stepQTEDic.Add(sStep, new Dictionary<int, QTEInfo>());
            for (int i1 = 0; i1 < tasksData1.Count; i1++)
            {
                QTEInfo qte = new QTEInfo();

                JsonData tasks = tasksData1[i1.ToString()];

                for (int i = 0; i < tasks.Count; i++)
                {
                    JsonData task = tasks[i];
                    QTETaskInfo taskInfo = new QTETaskInfo();
                    taskInfo.taskId = task["taskId"].ToInt();
                    taskInfo.score = task["score"].ToInt();
                    qte.tasks.Add(taskInfo);

                }
                m_stepQTEDic[sStep].Add(i1, qte);
            }

        }
    }

    /// <summary>
    /// Resets the completed index to the no-completion value. It then takes the first widget
    /// reporting completion: with three tasks and widget 1 complete, the index becomes 1 and that
    /// widget's score is added.
    /// </summary>
    void CheckTaskComplete(params object[] obj)
    {
        m_completeTaskIndex = m_completeTaskLength;
        int score = 0;
        for (int i = 0; i < m_ids.Count; i++)
        {
            if (m_singleScore[i].GetComplete())
            {
                m_completeTaskIndex = i;
                score = m_singleScore[i].GetScore();
                break;
            }
        }

        // The task round ends only when the beats counted since CheckTaskIds equal ScoreTaskCount.
        // Earlier calls still update m_completeTaskIndex but show nothing.
        if (EventControl<DanceControl, int>.instance.GetDanceData("ScoreTaskCount").ToInt() == m_beatNum)
        {
            Singleton<DanceScoreMgr>.instance.CompleteTask();
            for (int i = 0; i < m_ids.Count; i++)
            {
                m_singleScore[i].HideTask();
            }

            if (m_completeTaskIndex != m_completeTaskLength)
            {
                ShowBingo();
                PlayEffect("Bingo");
                // The bonus is added to DanceScoreMgr's current score and pushed through
                // UpdateScore, so subclasses redraw with the new total.
                int newScore = Singleton<DanceScoreMgr>.instance.GetNowScore() + score;
                UpdateScore(newScore, DataShortcut.GetMyDatail().M_NickName);
            }

        }
    }

    void CheckTaskIds(params object[] args)
    {

        int step = (int)args[0];
        // Loads the group selected by m_completeTaskIndex for this step. If the step or group is
        // absent, nothing changes, including m_beatNum.
        if (m_stepQTEDic.ContainsKey(step) && m_stepQTEDic[step].ContainsKey(m_completeTaskIndex))
        {
            m_beatNum = 0;
            QTEInfo qte = m_stepQTEDic[step][m_completeTaskIndex];
            m_ids.Clear();
            // Each task is bound to the widget at the same position and offered to
            // DanceScoreMgr.SelectTask, which keeps the one landing closest to the target score.
            for (int i = 0; i < qte.tasks.Count; i++)
            {
                int id = qte.tasks[i].taskId;
                int score = qte.tasks[i].score;
                m_ids.Add(id);
                m_singleScore[i].SetBaseData(id, score);
                Singleton<DanceScoreMgr>.instance.SelectTask(id, score);
            }
            Singleton<LogManager>.instance.DebugLogError(
                "step :" + step + " -- complete index:" + m_completeTaskIndex + " tasks:" + qte.tasks[0].taskId + "," +
                qte.tasks[1].taskId + "," + qte.tasks[2].taskId);
        }
    }

    /// <summary>
    /// Loads widgets from a JSON "task" array in the same way as CheckTaskIds, but without
    /// resetting m_beatNum.
    /// </summary>
    void SetTaskData(params object[] args)
    {
        m_ids.Clear();
        string nodeStr = (string)args[0];
        JsonData jsonNode = JsonMapper.ToObject(nodeStr);
        JsonData jsonData = jsonNode[ "task"];
        for (int i = 0; i < jsonData.Count; i++)
        {
            JsonData data = jsonData[i];
            int taskId = data["taskId"].ToInt();
            int score = data["score"].ToInt();
            m_ids.Add(taskId);
            m_singleScore[i].SetBaseData(taskId, score);
            Singleton<DanceScoreMgr>.instance.SelectTask(taskId, score);
        }
    }

    void RefreshScoreString(params object[] obj)
    {
        // Counts the local player's judged beats: only the local judge (DanceScoreMode and
        // DanceBattleMode NotesJudge) sends this event.
        m_beatNum++;
        string nodeStr = (string)obj[0];
        JsonData jsonNode = JsonMapper.ToObject(nodeStr);
        // Only the local player's beats update the widgets. Other players' messages leave the
        // grade tip untouched.
        int grade = jsonNode["grade"].ToByte();
        string name = jsonNode["UserName"].ToString();
        int selectGrade = -1;
        if (name == DataShortcut.GetMyDatail().M_WorldNickName)
        {
            for (int i = 0; i < m_ids.Count; i++)
            {
                m_singleScore[i].RefreshData(grade);
            }

            // Clears the manager's choice and then re-offers every widget's task with its
            // remaining arrange, so the hint follows the task that is still closest to the target.
            Singleton<DanceScoreMgr>.instance.ReCount();
            for (int i = 0; i < m_ids.Count; i++)
            {
                Singleton<DanceScoreMgr>.instance.UpdateTaskAfterBeat(m_singleScore[i].GetTaskId(),m_singleScore[i].GetScore(),m_singleScore[i].GetLeftGrade());
            }

            selectGrade = Singleton<DanceScoreMgr>.instance.GetGrade();
            // The tip shows only when the global score-mode tip switch is on and a grade exists.
            // The grade number indexes the first widget's GRADE sprite names.
            m_GradeTip.gameObject.SetActive(Singleton<GlobalManager>.instance.M_ScoreModeTipOpen && selectGrade != -1);
            if (selectGrade != -1)
            {
                m_GradeTip.spriteName = m_singleScore[0].GRADE[selectGrade];
            }
        }
    }

    /// <summary>
    /// Every player's score message redraws the display through UpdateScore. Only the local
    /// player's message updates DanceScoreMgr.
    /// </summary>
    protected void RefreshScoreSlider(params object[] obj)
    {
        string nodeStr = (string)obj[0];
        JsonData jsonNode = JsonMapper.ToObject(nodeStr);
        int nowScore = jsonNode["nowScore"].ToInt();
        string name = jsonNode["UserName"].ToString();
        UpdateScore(nowScore, name);
        if (name == DataShortcut.GetMyDatail().M_WorldNickName)
        {
            Singleton<DanceScoreMgr>.instance.UpdateScore(nowScore);
        }
    }


    /// <summary>
    /// Ends the current task like CheckTaskComplete, but a taskId of 0 skips the bingo display.
    /// </summary>
    void CompleteScoreString(params object[] obj)
    {
        string nodeStr = (string)obj[0];
        JsonData jsonNode = JsonMapper.ToObject(nodeStr);
        int nowScore = jsonNode["nowScore"].ToInt();
        int taskId = jsonNode["taskId"].ToInt();
        Singleton<DanceScoreMgr>.instance.CompleteTask();

        for (int i = 0; i < m_ids.Count; i++)
        {
            m_singleScore[i].HideTask();
        }
        if (taskId == 0)
        {
            return;
        }

        ShowBingo();
        PlayEffect("Bingo");
    }

    IEnumerator DisableWhenPlayFinish()
    {
        yield return new WaitForSeconds(0.5f);
        m_BingGo.SetActive(false);
    }

    /// <summary>
    /// The bingo object appears 0.25 s after the call and hides 0.5 s after appearing, using the
    /// two chained coroutines below.
    /// </summary>
    void ShowBingo(string spriteName = "bingo")
    {
        m_BingoSprite.spriteName = spriteName;
        StartCoroutine(PlayBingo());
    }


    IEnumerator PlayBingo()
    {
        yield return new WaitForSeconds(0.25f);
        m_BingGo.SetActive(true);
        StartCoroutine(DisableWhenPlayFinish());
    }

    private void PlayEffect(string effctName)
    {
        JsonData param = new JsonData();
        param["effectFolder"] = "EffectPrefab";
        param["effectName"] = effctName;
    }

    protected virtual void UpdateScore(int score, string nickName)
    {

    }

    /// <summary>
    /// Tweens an integer label over duration, measured with EventControl.realTime. The label must
    /// already hold an integer text, because it is parsed as the start value.
    /// </summary>
    protected IEnumerator NumberChangeTo(UILabel label, int to, float duration)
    {
        float time = EventControl<DanceControl, int>.instance.realTime;
        var from = int.Parse(label.text);
        var passTime = 0.0f;
        // The do-while waits at least one frame. The final assignment sets the exact target even
        // if the curve or the last factor does not end on it.
        do
        {
            yield return 1;
            passTime = EventControl<DanceControl, int>.instance.realTime - time;
            var factor = passTime / duration;


            label.text = ((int)Mathf.Lerp(from, to, m_ScoreCurve.Evaluate(factor))).ToString();
        } while (passTime < duration);
        label.text = to.ToString();
    }

    /// <summary>
    /// Works like NumberChangeTo but on the slider value and with m_ProgressCurve.
    /// </summary>
    protected IEnumerator RatioChangeTo(UISlider progressBar, float to, float duration)
    {
        float time = EventControl<DanceControl, int>.instance.realTime;
        var from = progressBar.sliderValue;
        var passTime = 0.0f;
        do
        {
            yield return 1;
            passTime = EventControl<DanceControl, int>.instance.realTime - time;
            var factor = passTime / duration;
            progressBar.sliderValue = Mathf.Lerp(from, to, m_ProgressCurve.Evaluate(factor));
        } while (passTime < duration);
        progressBar.sliderValue = to;
    }

}

/// <summary>
/// One group of candidate tasks for a step, in widget order.
/// </summary>
public class QTEInfo
{
    public List<QTETaskInfo> tasks = new List<QTETaskInfo>();
}

public class QTETaskInfo
{
    public int taskId;
    public int score;
}
