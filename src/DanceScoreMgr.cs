/*
 * Picks, among the offered tasks, the one whose score would bring the current score closest to the
 * target, and exposes that task's arrange digits as grade hints. SetTaskScore starts a round.
 * SelectTask and UpdateTaskAfterBeat compete for the choice, ReCount clears it before each
 * re-evaluation, and UpdateScore and CompleteTask reset the baseline.
 */
using UnityEngine;
using MyJSON;

public class DanceScoreMgr : Singleton<DanceScoreMgr>
{
    int m_targetScore;
    int m_nowScore;
    /// <summary>
    /// Distance of the best choice so far from the target. A candidate must come at least this
    /// close to be chosen.
    /// </summary>
    int m_abDifference;
    string m_arrange = string.Empty;
    int m_clickIndex;

    int m_taskId;
    public int M_TaskId { get { return m_taskId; } }

    public void SetTaskScore(int target)
    {
        m_targetScore = target;
        m_nowScore = 0;
        m_abDifference = target;
        m_clickIndex = 0;
    }

    public void SelectTask(int taskId, int score)
    {
        int selectScore = m_nowScore + score;
        int curAB = Mathf.Abs(m_targetScore - selectScore);
        // The >= lets a later task with an equal distance replace the earlier one. For example,
        // with target 1000, now 600 and score 300, the distance is 100; that beats the starting
        // 400 after UpdateScore(600).
        if (m_abDifference >= curAB)
        {
            m_abDifference = curAB;
            m_arrange = Singleton<QTELibraryMode>.instance[taskId].arrange;
            m_taskId = taskId;
        }
        object arrangeLength = EventControl<DanceControl, int>.instance.GetDanceData("ScoreTaskCount");
        // The first non-empty arrange sets ScoreTaskCount once, using its length. This is the beat
        // count CheckTaskComplete waits for.
        if (arrangeLength == null && m_arrange.Length > 0)
            EventControl<DanceControl, int>.instance.SetDanceData("ScoreTaskCount", m_arrange.Length);
    }

    public void ReCount()
    {
        m_abDifference = m_targetScore;
        m_arrange = string.Empty;
        m_clickIndex = 0;
        m_taskId = 0;
    }

    public void UpdateTaskAfterBeat(int taskid, int score, string arrange)
    {
        // An empty remaining arrange removes that task from the contest.
        if (arrange == string.Empty)
        {
            return;
        }
        int selectScore = m_nowScore + score;
        int curAB = Mathf.Abs(m_targetScore - selectScore);
        if (m_abDifference >= curAB)
        {
            m_abDifference = curAB;
            m_arrange = arrange;
            m_taskId = taskid;
        }
    }

    public int GetGrade()
    {
        // Reads the next grade digit from the chosen arrange, or -1 when no task is chosen or its arrange is empty.
        // m_clickIndex is never advanced, so this is always the first digit.
        return (m_taskId != 0 && m_clickIndex < m_arrange.Length) ? int.Parse(m_arrange[m_clickIndex].ToString()) : -1;
    }

    public int GetNowScore()
    {
        return m_nowScore;
    }

    public void UpdateScore(int nowScore)
    {
        m_nowScore = nowScore;
        // After a score update, only tasks that bring the score at least as close as it already is
        // can be chosen.
        m_abDifference = Mathf.Abs(m_targetScore - m_nowScore);
    }

    public void CompleteTask()
    {
        // m_taskId is kept but the arrange is cleared, so GetGrade returns -1 until a task is
        // chosen again.
        m_arrange = string.Empty;
        m_clickIndex = 0;
    }

    public int SelectNowGrade(int grade)
    {
        return grade;
    }

}
