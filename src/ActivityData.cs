/*
 * Holds the client-side state of activities: the activity collection shown by the window, a task
 * table keyed by task ID, and the list of viewed activity IDs with a count of unviewed ones. A
 * list reply first calls ClearData. It then calls AddActivityData and AddTaskData for each
 * activity and its tasks, then SetPleaseReceive, and finally InfoSort. Viewed IDs are loaded by
 * InitNewFlags, grown by AddNewFlags and written out by FileNewFlags.
 */
using System.Collections.Generic;

public class ActivityData : BaseData
{
    // 有几个未查看的活动
    private int m_NewFlagsCount;

    // 保存活动ID表
    private List<int> m_NewFlags;

    // 保存任务数据的表
    private Dictionary<int, ActivityTaskInformation> m_ActivityTaskInfo = new Dictionary<int, ActivityTaskInformation>();

    // 保存活动数据的表
    private ActivityInfoData m_ActivityInfoData = new ActivityInfoData();

    public ActivityData() { }

    public void Reset()
    {
        m_NewFlags = null;
        m_ActivityTaskInfo.Clear();
        m_ActivityInfoData.Clear();
    }

    public void ClearData()
    {
        m_NewFlagsCount = 0;
        m_ActivityTaskInfo.Clear();
        m_ActivityInfoData.Clear();
    }

    public bool InitNewFlag()
    {
        // True while any listed activity is still unviewed.
        return m_NewFlagsCount > 0;
    }

    public void AddActivityData(int actID)
    {
        // IDs missing from ActivityInfoTable are logged and skipped. Their tasks that follow are
        // then dropped by AddTaskData.
        if (ActivityInfoTableIsNull(actID))
        {
            Singleton<LogManager>.instance.DebugLogError("Activity Error(4501): ID " + actID + ", DONT EXIST");
            return;
        }

        if (!m_ActivityInfoData.ContainsKey(actID))
        {
            ActivityInformation curActInfo = Singleton<ActivityInfoTable>.instance[actID];
            if (curActInfo != null)
            {
                m_ActivityInfoData.AddInfo(actID, curActInfo);
                //先在ActivityTaskInformation里添加活动ID所属的任务ID
                List<int> taskIDs = curActInfo.M_TaskIDs;
                for (int i = 0; i < taskIDs.Count; i++)
                {
                    int taskID = taskIDs[i];
                    ActivityTaskInformation taskInfo = Singleton<ActivityTaskTable>.instance[taskID];
                    if (!m_ActivityTaskInfo.ContainsKey(taskID))
                    {
                        //将任务ID和Info加入到任务表中
                        m_ActivityTaskInfo.Add(taskID, taskInfo);
                        //将Info里的ItemID整理到m_ItemCode
                        m_ActivityTaskInfo[taskID].InsertRewardID();
                    }
                }

                // m_NewFlags must already be loaded by InitNewFlags. Each newly added activity
                // that is not yet viewed raises the unviewed count by one.
                if (!m_NewFlags.Contains(actID))
                {
                    m_NewFlagsCount++;
                }
            }
        }
    }

    public void AddTaskData(int actID, int taskID, int progress, byte overdue, byte state)
    {
        // Tasks of activities not added by AddActivityData are ignored.
        if (!m_ActivityInfoData.ContainsKey(actID)) return;

        ActivityInformation curActInfo = m_ActivityInfoData[actID];
        ActivityTaskInformation taskInfo = Singleton<ActivityTaskTable>.instance[taskID];

        if (taskInfo != null)
        {
            if (!m_ActivityTaskInfo.ContainsKey(taskID))
            {
                m_ActivityTaskInfo.Add(taskID, taskInfo);
            }

            ActivityTaskInformation activityTaskInfo = m_ActivityTaskInfo[taskID];
            activityTaskInfo.SetProgress(progress);
            // An overdue task reported with state 1 is stored as state 0. Every other state value
            // is cast to ActivityTaskState unchanged.
            ActivityTaskState mTaskState = (ActivityTaskState)(overdue == 1 && state == 1 ? 0 : state);
            activityTaskInfo.SetActTaskState(mTaskState);
        }
    }

    public void SetPleaseReceive(int actID)
    {
        if (!m_ActivityInfoData.ContainsKey(actID)) return;

        ActivityInformation activity = m_ActivityInfoData[actID];
        List<int> taskIDs = GetTaskIDs(actID);

        int needReceive = 0;
        // doneReceive counts down from the task total, once per received task, so it reaches 0
        // only when every task is received. With tasks Unreceived, Received, Received it ends at 1
        // and needReceive at 1, giving pleaseReceive true and not done. An empty task list marks
        // the activity done.
        int doneReceive = taskIDs.Count;

        for (int i = 0; i < taskIDs.Count; i++)
        {
            ActivityTaskInformation activityTaskInfo = m_ActivityTaskInfo[taskIDs[i]];
            if (activityTaskInfo.M_CanReceive)
            {
                needReceive++;
            }

            if (activityTaskInfo.M_DoneReceive)
            {
                doneReceive--;
            }
        }

        activity.pleaseReceive = needReceive > 0;
        bool noneReceive = doneReceive == 0;
        activity.SetNoneReceive(noneReceive);
    }

    public void InfoSort(int actID = -1)
    {
        m_ActivityInfoData.Sort(actID);
    }

    public void UpdateRewardData(int actID, int taskID)
    {
        // Both IDs must already be stored; the dictionary indexers throw otherwise.
        ActivityInformation activity = m_ActivityInfoData[actID];
        ActivityTaskInformation activityTask = m_ActivityTaskInfo[taskID];

        activityTask.SetActTaskState(ActivityTaskState.Received);
        // Recomputes the activity's claim flags once the task is marked received, then adds uses
        // for the task's reward items.
        SetPleaseReceive(actID);
        activityTask.AddLabaCount();
    }

    public List<int> GetTaskIDs(int actID)
    {
        if (m_ActivityInfoData.ContainsKey(actID))
        {
            return m_ActivityInfoData[actID].M_TaskIDs;
        }
        else
        {
            // Unknown IDs get a fresh empty list rather than null.
            return new List<int>();
        }
    }

    public ActivityInfoData GetActivityInfoData()
    {
        return m_ActivityInfoData;
    }

    private bool ActivityInfoTableIsNull(int actID)
    {
        ActivityInformation actInfo = Singleton<ActivityInfoTable>.instance[actID];
        return (actInfo == null);
    }

    public void InfoChangeAccept()
    {
        m_ActivityInfoData.AcceptChanges();
    }

    public ActivityInformation GetActInfoByIndex(int index)
    {
        return m_ActivityInfoData.GetDataValueAt(index);
    }

    public ActivityTaskInformation GetActTaskData(int taskID)
    {
        return m_ActivityTaskInfo[taskID];
    }

    public void InitNewFlags(string value)
    {
        m_NewFlags = CommonUtil.GetListByString(value);
    }

    public void AddNewFlags(int value)
    {
        if (!m_NewFlags.Contains(value))
        {
            // Only the first view of an ID lowers the unviewed count.
            m_NewFlagsCount--;
            m_NewFlags.Add(value);
        }
    }

    public bool HasNewFlags(int id)
    {
        return m_NewFlags.Contains(id);
    }

    public string FileNewFlags()
    {
        // Each ID is followed by ';', so IDs 12 and 34 give the text "12;34;".
        string tempFlags = string.Empty;
        for (int i = 0; i < m_NewFlags.Count; i++)
        {
            tempFlags += m_NewFlags[i] + ";";
        }

        return tempFlags;
    }

    public List<int> GetNewFlags()
    {
        return m_NewFlags;
    }
}
