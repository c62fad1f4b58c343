/*
 * Client-side view of one task. It wraps the model row for id, name, description, type and
 * completion count. It adds the runtime state, that state's icon name, the NPC list and per-target
 * progress from the server. Every state change goes through SetTaskState, which also raises the
 * global InterActiveTaskStatusChange event with the task id and new state. M_TaskTarget turns up
 * to five model targets into colour-tagged progress lines.
 */
using System.Collections.Generic;

public class InterActiveTaskInfo  
{
    /// <summary>
    /// Null until SetInfo is called, so every model-backed getter throws before then.
    /// </summary>
    private InterActiveTaskModelInfo m_TaskInfo;
    private string m_StrTaskState;
    private List<uint> m_NpcList = new List<uint>();
    /// <summary>
    /// Progress counts follow the order of targets with a positive required number, not the target
    /// slots.
    /// </summary>
    private List<int> m_TaskFinishNum = new List<int>();
    private List<string> m_TaskTaget = new List<string>();

    private TaskState m_TaskState = TaskState.None;

    public InterActiveTaskInfo()
    {
    }

    public int M_TaskId
    {
        get
        {
            return m_TaskInfo.m_TaskId;
        }
    }

    public List<uint> M_NpcId
    {
        get
        {
            return m_NpcList;
        }
    }

    public TaskState M_TaskState
    {
        get
        {
            return m_TaskState;
        }
    }

    public string M_TaskName
    {
        get
        {
            return m_TaskInfo.m_TaskName;
        }
    }
    public string M_TaskDest
    {
        get
        {
            return m_TaskInfo.m_Dest;
        }
    }
    public byte M_TaskTimes
    {
        get
        {
            return m_TaskInfo.m_TaskTimes;
        }
    }
    public InterActiveTaskType M_TaskType
    {
        get
        {
            return (InterActiveTaskType)m_TaskInfo.m_Type;
        }
    }

    public bool M_TaskAccomplish
    {
        get { return m_TaskState == TaskState.Accomplish; }
    }

    public string M_StrType
    {
        get
        {
            // Returns an empty string for an unlisted type.
            string state = string.Empty;
            switch (M_TaskType)
            {
                case InterActiveTaskType.Convention: state = "changgui02"; break;
                case InterActiveTaskType.Daily: state = "richang"; break;
                case InterActiveTaskType.Activity: state = "huodong"; break;
                case InterActiveTaskType.LimitTime: state = "xianshi"; break;
            }
            return state;
        }
    }

    public string M_StrTaskState
    {
        get { return m_StrTaskState; }
    }

    public List<string> M_TaskTarget
    {
        get
        {
            // The same list instance is cleared and refilled on every read, so a caller holding an
            // earlier result sees it change.
            m_TaskTaget.Clear();
            int index = 0;
            for (int i = 0; i < 5; i++)
            {
                int targetNum = 0;
                int finishNum = 0;
                string targetLanguage = string.Empty;
                switch (i)
                {
                    case 0:
                        targetNum = m_TaskInfo.m_TaskNum;
                        targetLanguage = m_TaskInfo.m_TaskLanguage;
                        break;
                    case 1:
                        targetNum = m_TaskInfo.m_TaskNum1;
                        targetLanguage = m_TaskInfo.m_TaskLanguage1;
                        break;
                    case 2:
                        targetNum = m_TaskInfo.m_TaskNum2;
                        targetLanguage = m_TaskInfo.m_TaskLanguage2;
                        break;
                    case 3:
                        targetNum = m_TaskInfo.m_TaskNum3;
                        targetLanguage = m_TaskInfo.m_TaskLanguage3;
                        break;
                    case 4:
                        targetNum = m_TaskInfo.m_TaskNum4;
                        targetLanguage = m_TaskInfo.m_TaskLanguage4;
                        break;
                }
                if(targetNum > 0)
                {
                    // Only targets with a positive count consume progress, so progress entry k
                    // belongs to the k-th such target, and missing entries read as 0. Example:
                    // counts 2, 0, 3 with progress [2, 1] give a green line for the first target
                    // and a white one for the third.
                    finishNum = m_TaskFinishNum.Count > index ? m_TaskFinishNum[index++] : 0;
                    string color = finishNum >= targetNum ? "[00FF00]" : "[FFFFFF]";
                    // targetLanguage is a format string whose {0} receives the finished count.
                    string str = color + string.Format(targetLanguage, finishNum) + "[-]"; 
                    m_TaskTaget.Add(str);
                }
            }
            return m_TaskTaget;
        }
    }
    public int M_RewardCount
    {
        // Returns 0 until the model's M_RewardInfos has been read once, because that list is built
        // lazily.
        get { return m_TaskInfo.M_RewardCount; }
    }

    public void SetTaskState(TaskState taskState, string strTaskState)
    {
        m_TaskState = taskState;
        m_StrTaskState = strTaskState;
        // Fires on every call, including the one inside SetInfo, even when the state is unchanged.
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.InterActiveTaskStatusChange, m_TaskInfo.m_TaskId, m_TaskState);
    } 

    public void SetInfo(InterActiveTaskModelInfo info, List<uint> npcList, List<int> finishNum, int taskTimes, TaskState taskState, string strTaskState)
    {
        m_TaskInfo = info;
        m_NpcList = npcList;
        m_TaskFinishNum = finishNum;
        // A completion count at or above the model's m_TaskTimes forces state value 3. The lists
        // are kept by reference, so later changes by the caller show here.
        SetTaskState((TaskState)(taskTimes >= m_TaskInfo.m_TaskTimes ? 3 : (int)taskState), strTaskState);
    }
}
