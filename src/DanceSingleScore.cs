/*
 * Drives one task card that shows a row of grade icons the player has to match, plus a signed
 * score. SetBaseData loads a task id and score; if a tween is still playing, the redraw waits
 * until OnTweenFinish. SetView reads the task's grade list, shows one icon per grade and starts
 * the come-in tween. RefreshData then ticks off the first unmatched icon equal to each judged
 * grade. A grade that matches nothing marks the whole card as failed and ignores all later calls.
 * GetLeftGrade reports the grades still unmatched.
 */
using UnityEngine;
using System.Collections.Generic;

public class DanceSingleScore : MonoBehaviour
{
    [SerializeField]
    TweenPosition m_ComeTween;
    [SerializeField]
    TweenPosition m_ToTween;
    [SerializeField]
    UILabel m_retLabel;
    [SerializeField]
    UISprite[] m_target;
    [SerializeField]
    UISprite m_DiBan;

    /// <summary>
    /// Kept in parallel with m_clickStatus: index i holds the required grade and whether it has
    /// been matched.
    /// </summary>
    List<int> m_grades = new List<int>();
    List<bool> m_clickStatus = new List<bool>();

    int m_id;
    int m_taskCnt;
    int m_score;

    bool isPlaying;
    bool needUpdateData;
    bool isComplete;
    bool isErr;

    private const string COMPLETE_SUC = "dui";
    private const string COMPLETE_FALSE = "hui";

    /// <summary>
    /// Sprite names indexed by grade 0 to 4, in the same order used by the judging code.
    /// </summary>
    public string[] GRADE = new string[]
    {
        "P","G","C","B","M"
    };

    void Awake()
    {
    }

    /// <summary>
    /// Ends the playing state and applies any data that SetBaseData deferred while the hide tween
    /// ran.
    /// </summary>
    void OnTweenFinish(UITweener tween)
    {
        isPlaying = false;
        if (needUpdateData)
        {
            SetView();
            needUpdateData = false;
        }
    }

    public int GetTaskId()
    {
        return m_id;
    }

    public int GetScore()
    {
        return m_score;
    }

    /// <summary>
    /// Clearing isErr here lets a failed card accept a new task; the card's lists are rebuilt only
    /// in SetView.
    /// </summary>
    public void SetBaseData(int id, int getScore)
    {
        isErr = false;
        m_id = id;
        m_score = getScore;

        if (isPlaying == false)
        {
            SetView();
        }
        else
        {
            needUpdateData = true;
        }
    }


    void SetView()
    {
        m_grades.Clear();
        m_clickStatus.Clear();
        isComplete = false;

        QTELibrary data = QTELibraryMode.instance[m_id];
        // The task's grade count must not exceed m_target.Length, because each grade needs an icon
        // slot.
        m_taskCnt = data.arrange.Length;

        if (m_taskCnt < m_target.Length)
        {
            for (int i = m_taskCnt; i < m_target.Length; i++)
            {
                m_target[i].alpha = 0;
            }
        }

        // Positive scores get an explicit plus sign ("+5"), while 0 and negative values print
        // as-is ("0", "-3").
        m_retLabel.text = m_score > 0 ? "+" + m_score : m_score.ToString();
        m_retLabel.alpha = 1;

        for (int i = 0; i < m_taskCnt; i++)
        {
            // Each arrange element must parse to 0 to 4 to index GRADE. For example, "013" gives
            // grades 0, 1 and 3.
            int grade = int.Parse(data.arrange[i].ToString());
            m_target[i].alpha = 1;
            m_target[i].spriteName = GRADE[grade];
            m_grades.Add(grade);
            m_clickStatus.Add(false);
        }

        m_DiBan.spriteName = m_score < 0 ? "hong" : "lv";

        m_ComeTween.Reset();
        m_ComeTween.Play(true);
    }

    /// <summary>
    /// Sets isPlaying so that a SetBaseData arriving mid-tween is deferred until OnTweenFinish.
    /// </summary>
    public void HideTask()
    {
        m_ToTween.Reset();
        m_ToTween.Play(true);
        isPlaying = true;
    }

    public bool GetComplete()
    {
        return isComplete;
    }

    /// <summary>
    /// Each call consumes at most one icon, the first unmatched one with the same grade. With
    /// grades [0,1,3], RefreshData(1) marks slot 1, and a later RefreshData(2) fails the card.
    /// Calls after failure or completion are ignored.
    /// </summary>
    public void RefreshData(int score)
    {
        if (m_grades.Count == 0 || isErr || isComplete)
            return;

        bool isTap = false;
        for (int i = 0; i < m_clickStatus.Count; ++i)
        {
            if (isTap == false && m_grades[i] == score && m_clickStatus[i] == false) // the first time
            {
                m_target[i].spriteName = COMPLETE_SUC;
                m_clickStatus[i] = true;
                isTap = true;
            }
        }

        if (isTap == false)
        {
            isErr = true;
            // Failure changes every slot, including hidden ones, by appending "01" to its sprite
            // name.
            for (int i = 0; i < m_target.Length; i++)
            {
                m_target[i].spriteName += "01";
            }
            m_DiBan.spriteName = COMPLETE_FALSE;

            m_retLabel.alpha = 0.5f;
        }

        // The card is complete only once every grade is matched. A failed card never reaches that
        // state, because its failing call matched nothing.
        isComplete = true;
        for (int i = 0; i < m_clickStatus.Count; ++i)
        {
            if (m_clickStatus[i] == false)
            {
                isComplete = false;
                break;
            }
        }
    }

    /// <summary>
    /// Returns the unmatched grades as concatenated digits, such as "03" when grades [0,1,3] have
    /// slot 1 matched. A failed card returns an empty string.
    /// </summary>
    public string GetLeftGrade() // for when the target did not see the score line;it will be all miss
    {
        string rev = string.Empty;
        if (isErr == false)
        {
            for (int i = 0; i < m_grades.Count; ++i)
            {
                if (m_clickStatus[i] == false)
                {
                    rev += m_grades[i].ToString();
                }
            }
        }
        return rev;
    }
}
