using System.Collections.Generic;

/// <summary>
/// The daily tasks that the list reply gives (with the VIP energy and sweep claims as tasks 0 and
/// 1), the player's activity value, and the activity milestones of the daily reward table with
/// whether each was claimed.
/// </summary>
public class ActiveTaskData : BaseData
{
    /// <summary>
    /// State of a daily task row: not done, done and waiting to be claimed, claimed.
    /// </summary>
    public enum TaskCellState : byte
    {
        NotFinish = 0,
        CanGet = 1,
        Received = 2,
    }

    public class ActiveTaskCellInfo
    {
        private int m_TaskID;
        public int progress;
        public TaskCellState state;

        public ActiveTaskCellInfo()
        {
        }

        public ActiveTaskCellInfo(int taskID)
        {
            m_TaskID = taskID;
        }

        public int M_TaskID { get { return m_TaskID; } }

        /// <summary>
        /// The table row; null for the VIP claims (tasks 0 and 1), which have none.
        /// </summary>
        public ActiveTaskInfo M_TaskDetail { get { return Singleton<ActiveTaskModel>.instance[m_TaskID]; } }

        public bool M_CanGet { get { return state == TaskCellState.CanGet; } }
        public bool M_Received { get { return state == TaskCellState.Received; } }
    }

    public class DailyTaskRewardInfo
    {
        public byte m_Index;
        public int[] m_ItemCode;
        public int m_RewardCount;
        public int m_ActiveValue;
        public bool m_IsAccepted;
    }

    public class ActiveTaskCollection : DataCollection<ActiveTaskCellInfo, int>
    {
    }

    private ActiveTaskCollection m_TaskDataCollection = new ActiveTaskCollection();
    private List<DailyTaskRewardInfo> m_DailyRewards;
    private int m_ActiveValue;

    public ActiveTaskCollection M_TaskDataCollection { get { return m_TaskDataCollection; } }

    public int M_ActiveValue { get { return m_ActiveValue; } }

    public void SetActiveValue(int activeValue)
    {
        m_ActiveValue = activeValue;
    }

    public void ClearTasks()
    {
        m_TaskDataCollection.Clear();
    }

    /// <summary>
    /// Adds the task or, when it is listed, sets its progress and state.
    /// </summary>
    public void SetTask(int taskID, int progress, byte state)
    {
        ActiveTaskCellInfo info = GetTaskInfoByID(taskID);
        if (info == null)
        {
            info = new ActiveTaskCellInfo(taskID);
            m_TaskDataCollection.AddInformation(taskID, info);
        }
        info.progress = progress;
        info.state = (TaskCellState)state;
    }

    public void SetTaskState(int taskID, TaskCellState state)
    {
        ActiveTaskCellInfo info = GetTaskInfoByID(taskID);
        if (info != null)
        {
            info.state = state;
        }
    }

    public ActiveTaskCellInfo GetTaskInfoByID(int taskID)
    {
        return m_TaskDataCollection.ContainsKey(taskID) ? m_TaskDataCollection[taskID] : null;
    }

    /// <summary>
    /// Tells the list view that the tasks changed.
    /// </summary>
    public void OnDataChanged()
    {
        m_TaskDataCollection.AcceptChanges();
    }

    #region daily rewards
    /// <summary>
    /// The milestones in table order, built from DailyActiveRewardModel on first use; m_Rewards
    /// holds the item codes, separated by ';' or ','.
    /// </summary>
    private List<DailyTaskRewardInfo> DailyRewards
    {
        get
        {
            if (m_DailyRewards == null)
            {
                m_DailyRewards = new List<DailyTaskRewardInfo>();
                List<int> keys = Singleton<DailyActiveRewardModel>.instance.keys;
                for (int i = 0; i < keys.Count; i++)
                {
                    DailyActiveRewardInfo row = Singleton<DailyActiveRewardModel>.instance[keys[i]];
                    DailyTaskRewardInfo info = new DailyTaskRewardInfo();
                    info.m_Index = (byte)row.m_ID;
                    string[] codes = (row.m_Rewards ?? string.Empty).Split(new char[] { ';', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                    info.m_ItemCode = new int[codes.Length];
                    for (int j = 0; j < codes.Length; j++)
                    {
                        int.TryParse(codes[j], out info.m_ItemCode[j]);
                    }
                    info.m_RewardCount = row.m_Quantity;
                    info.m_ActiveValue = row.m_AvtiveValue;
                    m_DailyRewards.Add(info);
                }
            }
            return m_DailyRewards;
        }
    }

    public int GetDailyRewardCount()
    {
        return DailyRewards.Count;
    }

    public DailyTaskRewardInfo GetDailyRewardInfoByIndex(int index)
    {
        return index >= 0 && index < DailyRewards.Count ? DailyRewards[index] : null;
    }

    /// <summary>
    /// The milestones' index fields, in list order.
    /// </summary>
    public List<byte> GetDailyRewardKeys()
    {
        List<byte> keys = new List<byte>();
        for (int i = 0; i < DailyRewards.Count; i++)
        {
            keys.Add(DailyRewards[i].m_Index);
        }
        return keys;
    }

    public int GetDailyRewardMaxValue()
    {
        int max = 0;
        for (int i = 0; i < DailyRewards.Count; i++)
        {
            if (DailyRewards[i].m_ActiveValue > max)
            {
                max = DailyRewards[i].m_ActiveValue;
            }
        }
        return max;
    }

    /// <summary>
    /// Marks the milestone with this index field claimed or not; an unknown index changes nothing.
    /// </summary>
    public void SetDailyRewardAccepted(byte index, bool accepted)
    {
        for (int i = 0; i < DailyRewards.Count; i++)
        {
            if (DailyRewards[i].m_Index == index)
            {
                DailyRewards[i].m_IsAccepted = accepted;
            }
        }
    }
    #endregion

    public void Reset()
    {
        m_TaskDataCollection.Clear();
        m_DailyRewards = null;
        m_ActiveValue = 0;
    }
}
