/*
 * Stores the player's normal tasks in a collection keyed by task ID and looks them up by ID or by
 * position. Tasks are added with their progress and state, and rewards can be appended to an
 * existing task. A change to a task's state raises a global status event. Setting a nonzero task
 * ID loads that task's table entry and adds its gold, diamond and experience rewards, so table
 * rewards come first in each list. The collection keeps its own sorted key order, which it
 * rebuilds before accepting changes.
 */
using System;
using System.Collections.Generic;

public class NormalTaskData : BaseData
{
    NormalTaskCollection taskCollection = new NormalTaskCollection();

    public void ClearTaskData()
    {
        taskCollection.Clear();
    }

    public TaskData GetTaskInfoByID(int taskID)
    {        
        // Returns null for an unknown ID instead of throwing.
        return taskCollection.ContainsKey(taskID) ? taskCollection[taskID] : null;
    }

    public TaskData GetTaskInfoByIndex(int index)
    {
        return taskCollection.GetDataValueAt(index);
    }

    public IDataCollection GetTaskDataCollection()
    {
        return taskCollection;
    }

    public void AddNewTask(int taskID, int taskProgress, int taskState)
    {
        // The constructor assigns the ID first, so the table rewards are in listRewards before any
        // that AddRewardInfoToTask adds.
        TaskData newTask = new TaskData(taskID);

        newTask.progress = taskProgress;
        // On a new task, the global status event fires unless the given state equals the zero
        // value of TaskState.
        newTask.SetTaskState(taskState);

        taskCollection.AddInformation(taskID, newTask);
    }

    public void AddRewardInfoToTask(int taskID, int itemCode, int times, int day)
    {
        // Rewards for an unknown task ID are dropped without notice.
        if (taskCollection.ContainsKey(taskID))
        {
            TaskData.Reward reward = new TaskData.Reward();
            reward.nItemcode = itemCode;
            reward.nTimes = times;
            reward.nDays = day;

            taskCollection[taskID].listRewards.Add(reward);
        }
    }

    public void SetTaskState(int taskID, int taskState)
    {
        if (taskCollection.ContainsKey(taskID))
        {
            taskCollection[taskID].SetTaskState(taskState);
        }
    }

    public void SetTaskState(int taskID, TaskState taskState)
    {
        SetTaskState(taskID, (int)taskState);
    }

    public void OnDataChange()
    {
        taskCollection.AcceptChanges();
    }

    public void Reset()
    {
        
    }

    #region class define
    //-- 任务数据信息
    public class TaskData
    {
        /// <summary>
        /// Table entry for this ID. It stays null for ID 0 and for the parameterless constructor.
        /// </summary>
        TaskInfo m_TaskTableInfo;

        int taskID;                         // 任务ID
        public int progress;                // 任务当前完成进度值        
        TaskState m_TaskState;              // 任务状态

        public int last;
        public int prizeCnt;
        public int itemCode;
        public int times;
        public int days;
        public List<Reward> listRewards;    // 奖励列表

        public bool isSelected;

        #region ctor
        /// <summary>
        /// Leaves listRewards null; only the ID constructor creates the list.
        /// </summary>
        public TaskData()
        {

        }

        public TaskData(int taskID)
        {
            this.listRewards = new List<Reward>();

            // Goes through the M_TaskID setter, which may add rewards, so the list must already
            // exist at this point.
            M_TaskID = taskID;           
        }
        #endregion

        //-- 任务状态修改
        public void SetTaskState(int taskState)
        {
            M_TaskState = (TaskState)taskState;
        }

        public void SetTaskState(TaskState taskState)
        {
            M_TaskState = taskState;
        }

        #region properties
        public int M_TaskID
        {
            get { return this.taskID; }
            set
            {
                this.taskID = value;

                // ID 0 marks the placeholder task and skips the table lookup.
                if (this.taskID != 0)
                {
                    m_TaskTableInfo = Singleton<TaskInfomationManager>.instance[this.taskID];

                    // Each positive table amount becomes one reward with no day limit: gold as
                    // item code 1, diamond as 2 and experience as 5, in that order. A task with
                    // gold 100 and exp 30 gets two rewards.
                    if (m_TaskTableInfo.gold > 0)
                    {
                        Reward goldReward = new Reward();
                        goldReward.nItemcode = 1;
                        goldReward.nTimes = Singleton<TaskInfomationManager>.instance[this.taskID].gold;
                        goldReward.nDays = 0;
                        this.listRewards.Add(goldReward);
                    }

                    if (m_TaskTableInfo.diamond > 0)
                    {
                        Reward diamondReward = new Reward();
                        diamondReward.nItemcode = 2;
                        diamondReward.nTimes = Singleton<TaskInfomationManager>.instance[this.taskID].diamond;
                        diamondReward.nDays = 0;
                        this.listRewards.Add(diamondReward);
                    }

                    if (m_TaskTableInfo.exp > 0)
                    {
                        Reward expReward = new Reward();
                        expReward.nItemcode = 5;
                        expReward.nTimes = Singleton<TaskInfomationManager>.instance[this.taskID].exp;
                        expReward.nDays = 0;
                        this.listRewards.Add(expReward);
                    }
                }
            }
        }

        public TaskInfo M_TaskDetail
        {
            get { return m_TaskTableInfo; }
        }

        public TaskState M_TaskState
        {
            get
            {
                return m_TaskState;
            }
            set
            {
                // The global event fires only when the state actually changes, and it carries the
                // task ID and the new state.
                if (m_TaskState != value)
                {
                    m_TaskState = value;
                    Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.TaskStatusChange, taskID, m_TaskState);
                }
                else
                {
                    m_TaskState = value;
                }
            }
        }

        public int M_TaskType
        {
            get
            {
                return m_TaskTableInfo.type;
            }
        }

        public string M_TaskName
        {
            // ID 0 shows a localized placeholder name instead of reading the table.
            get { return taskID == 0 ? UserMgr.getInstance.languageReader["ACTIVETASK_TOBECONTINUE"] : m_TaskTableInfo.taskName; }
        }

        public string M_ActiveCoin
        {
            get { return taskID == 0 ? string.Empty : m_TaskTableInfo.activeCoin.ToString(); }
        }

        public bool M_IsTaskNotAccept
        {
            get { return m_TaskState == TaskState.NotAccept; }
        }

        public bool M_IsTaskOnGoing
        {
            get { return m_TaskState == TaskState.OnGoing; }
        }

        public bool M_IsTaskAccomplish
        {
            get { return m_TaskState == TaskState.Accomplish; }
        }

        public string M_IconName
        {
            // ID 0 uses a fixed icon name because it has no table entry.
            get { return taskID == 0 ? "Huoyue_icon_renwu" : m_TaskTableInfo.iconName; }
        }
        #endregion

        public class Reward
        {
            public int nItemcode;
            public int nTimes;
            public int nDays;
        }
    }

    //-- 任务数据集合对象，追加排序功能
    public class NormalTaskCollection : DataCollection<TaskData, int>
    {
        /// <summary>
        /// Built on first use from the dictionary's keys in their own order, then replaced by the
        /// sorted list in BeforeAcceptChanges.
        /// </summary>
        List<int> m_SortedKeys;
        /// <summary>
        /// -1 means no selection until a value is set.
        /// </summary>
        int m_SelectIndex = -1;

        #region override
        public override List<int> keys
        {
            get
            {
                if (m_SortedKeys == null)
                {
                    m_SortedKeys = new List<int>(_informations.Keys);
                }

                return m_SortedKeys; 
            }
        }

        public override int selectIndex
        {
            get { return m_SelectIndex; }
            set { m_SelectIndex = value; }
        }

        protected override void BeforeAcceptChanges()
        {
            m_SortedKeys = new List<int>(_informations.Keys);

            // Sorts by task type, ascending. Within one type, two different states are ordered by
            // descending state value only when one of them is Accomplish or Default; every other
            // pair compares equal. List.Sort is not stable, so pairs that compare equal may change
            // order.
            m_SortedKeys.Sort(
                (x, y) =>
                {
                    TaskData taskX = _informations[x];
                    TaskData taskY = _informations[y];

                    if (taskX.M_TaskType != taskY.M_TaskType)
                    {
                        return taskX.M_TaskType.CompareTo(taskY.M_TaskType);
                    }
                    else
                    {
                        if ((taskX.M_TaskState != taskY.M_TaskState) && (taskX.M_TaskState == TaskState.Accomplish || taskY.M_TaskState == TaskState.Accomplish || taskX.M_TaskState == TaskState.Default || taskY.M_TaskState == TaskState.Default))
                        {
                            return -taskX.M_TaskState.CompareTo(taskY.M_TaskState);
                        }
                        //-- 同类型比较状态,Accomplish的有比较性，其他均无比较性. True 则 return 0
                        else
                        {
                            return 0;
                        }
                    }
                }
                );
        }
        #endregion
    }
    #endregion
}
