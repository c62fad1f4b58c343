/*
 * Holds the client's interactive task state. m_TaskInfos maps task ids to the tasks reported by
 * the server. The task and reward collections hold whatever list the UI currently shows, and the
 * Get... methods rebuild them. AddInfo and UpdateTaskState derive the effective state from
 * completion counts and from the open and accept time windows. They then recompute the icon of
 * each NPC attached to the task and raise the red-dot event. GetStrTaskState builds each icon name
 * from a state prefix and a type suffix.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// InterActiveTaskData :   
/// Function: 主要数据model--bean，存储服务器接受与客户端发送数据
/// </summary>
public class InterActiveTaskData : BaseData
{
    /// <summary>
    /// Tasks reported by the server, keyed by task id. AddInfo inserts or overwrites entries;
    /// RemoveTaskInfo and Reset remove them.
    /// </summary>
    private Dictionary<int, InterActiveTaskInfo> m_TaskInfos = new Dictionary<int, InterActiveTaskInfo>();
    InterActiveTaskDataColl m_TaskDataColl = new InterActiveTaskDataColl();
    InterActiveRewardDataColl m_RewardDataColl = new InterActiveRewardDataColl();

    /// <summary>
    /// Reference time for every open and accept check. It starts at the local clock and changes
    /// only through InitServerTime.
    /// </summary>
    DateTime m_ServerTime = DateTime.Now;

    public InterActiveTaskData() { }

    /// <summary>
    /// The displayed task and reward collections keep their rows until they are next rebuilt.
    /// </summary>
    public void Reset()
    {
        ClearSelectIndex();
        m_TaskInfos.Clear();
    }

    public void ClearSelectIndex()
    {
        m_TaskDataColl.selectIndex = -1;
    }

    public InterActiveTaskDataColl GetTaskDataColl()
    {
        return m_TaskDataColl;
    }

    public InterActiveRewardDataColl GetRewardDataColl()
    {
        return m_RewardDataColl;
    }

    /// <summary>
    /// The index is a row of the currently displayed, sorted list, not a task id.
    /// </summary>
    public InterActiveTaskInfo GetTaskInfoByIndex(int index)
    {
        return m_TaskDataColl.GetDataValueAt(index);
    }

    public int GetRewardItemCodeByIndex(int index)
    {
        return m_RewardDataColl.GetDataValueAt(index).M_ItemCode;
    }

    /// <summary>
    /// True only when an Activity-type task is reported as OnGoing and the local record either
    /// lacks it or has it Accomplish or RewardAccepted. Example: a new Activity task reported
    /// OnGoing with no local entry gives true; one already OnGoing locally gives false.
    /// </summary>
    public bool IsActivityTask(int taskId, TaskState taskState)
    {
        bool isOngoingActivity = Singleton<InterActiveTaskModel>.instance[taskId].m_Type == (int)InterActiveTaskType.Activity && taskState == TaskState.OnGoing;
        bool isUnknownLocally = !m_TaskInfos.ContainsKey(taskId);
        bool isFinishedLocally = m_TaskInfos.ContainsKey(taskId) && (m_TaskInfos[taskId].M_TaskState == TaskState.Accomplish || m_TaskInfos[taskId].M_TaskState == TaskState.RewardAccepted);
        return isOngoingActivity && (isUnknownLocally || isFinishedLocally);
    } 

    /// <summary>
    /// Rebuilds the displayed list for one NPC and sorts it before AcceptChanges. Adventure tasks
    /// are skipped. Known tasks come from m_TaskInfos unless their reward was taken. Unknown tasks
    /// are built from the model when open.
    /// </summary>
    public void GetTaskInfosByNpcID(uint npcId)
    {
        m_TaskDataColl.Clear();

        List<int> taskIDs = Singleton<CommunityNPCModel>.instance.GetTaskIDByNPCID(npcId);
        for (int i = 0; i < taskIDs.Count; i++)
        {
            int taskId = taskIDs[i];
            if (InAdventure(taskId)) continue;

            InterActiveTaskInfo info = null;
            if (AcceptTaskContains(taskId))
            {
                info = GetAcceptTaskInfo(taskId);
            }
            else
            {
                info = GetNotAcceptTaskInfo(taskId);
            }
            if(info != null)m_TaskDataColl.AddInformation(info);
        }
        m_TaskDataColl.SortByTaskState();
        m_TaskDataColl.AcceptChanges();
    }

    /// <summary>
    /// With accept true, lists the known tasks that are OnGoing or Accomplish. With false, walks
    /// every model task id, so tasks the server never reported can also appear.
    /// </summary>
    public void GetTaskInfos(bool accept)
    {
        m_TaskDataColl.Clear();

        if (accept)
        {
            foreach (KeyValuePair<int, InterActiveTaskInfo> pair in m_TaskInfos)
            {
                TaskState taskState=pair.Value.M_TaskState;
                if (taskState == TaskState.OnGoing || taskState == TaskState.Accomplish)
                    m_TaskDataColl.AddInformation(pair.Value);
            }
        }
        else
        {
            List<int> taskIds = Singleton<InterActiveTaskModel>.instance.keys;
            for (int i = 0; i < taskIds.Count; i++)
            {
                int taskId = taskIds[i];
                if (InAdventure(taskId)) continue;

                InterActiveTaskInfo info = null;
                if (m_TaskInfos.ContainsKey(taskId))
                {
                    // Known tasks with a positive state value, or in Invalid, are kept out of the
                    // not-accepted list. The rest reuse the stored entry.
                    if ((int)m_TaskInfos[taskId].M_TaskState > 0 || m_TaskInfos[taskId].M_TaskState == TaskState.Invalid) continue;
                    info = m_TaskInfos[taskId];
                }
                else
                {
                    info = GetNotAcceptTaskInfo(taskId);
                }
                if (info != null) m_TaskDataColl.AddInformation(info);
            }
        }
        m_TaskDataColl.SortByTaskState();
        m_TaskDataColl.AcceptChanges();
    }

    /// <summary>
    /// 从model数据创建一个未接任务
    /// </summary>
    public InterActiveTaskInfo GetNotAcceptTaskInfo(int taskId)
    {
        InterActiveTaskInfo info = null;
        InterActiveTaskModelInfo taskModelInfo = Singleton<InterActiveTaskModel>.instance[taskId];
        // Both checks use m_ServerTime and the task's m_Type. CanAccept runs with checkAcceptTime
        // false, so only the date rules apply here, not the daily window.
        if (TaskIsOpen(m_ServerTime, taskModelInfo.m_Type, taskModelInfo.m_TaskDate, taskModelInfo.m_TaskTime)
            && CanAccept(m_ServerTime, taskModelInfo.m_Type, taskModelInfo.m_TaskDate, taskModelInfo.m_TaskTime, false))
        {
            info = new InterActiveTaskInfo();
            List<uint> npcIds = new List<uint>() { Singleton<CommunityNPCModel>.instance.GetNPCIDByTaskID(taskId) };
            // Type 3 tasks start at state value -1 and all others at 0. GetStrTaskState turns an
            // Activity task at or below 0 into "none".
            TaskState taskState = (TaskState)(taskModelInfo.m_Type == 3 ? -1 : 0);
            info.SetInfo(taskModelInfo, npcIds, new List<int>(), 0, taskState, GetStrTaskState(taskState, (InterActiveTaskType)taskModelInfo.m_Type));
        }
        return info;
    }

    private bool InAdventure(int taskId)
    {
        // An adventure task is hidden unless the player already has it OnGoing or Accomplish here.
        bool acceptedInAdvantage = m_TaskInfos.ContainsKey(taskId) && (m_TaskInfos[taskId].M_TaskState == TaskState.OnGoing || m_TaskInfos[taskId].M_TaskState == TaskState.Accomplish);
        return Singleton<InteractionAdventureModel>.instance.ContainsTask(taskId) && !acceptedInAdvantage;
    }

    /// <summary>
    /// Reading M_RewardInfos also builds the model's cached list on first use, which is what makes
    /// the task's M_RewardCount nonzero.
    /// </summary>
    public void GetRewardInfos(int taskId)
    {
        m_RewardDataColl.Clear();
        List<InterActiveRewardInfo> infos = Singleton<InterActiveTaskModel>.instance[taskId].M_RewardInfos;
        for (int i = 0; i < infos.Count; i++)
        {
            m_RewardDataColl.AddInformation(infos[i]);
        }
        m_RewardDataColl.AcceptChanges();
    }

    public bool AcceptTaskContains(int taskId)
    {
        return m_TaskInfos.ContainsKey(taskId);
    }

    /// <summary>
    /// Returns null for unknown tasks and for tasks whose reward was already taken, so callers drop
    /// them.
    /// </summary>
    public InterActiveTaskInfo GetAcceptTaskInfo(int taskId)
    {
        if (m_TaskInfos.ContainsKey(taskId) && m_TaskInfos[taskId].M_TaskState != TaskState.RewardAccepted)
        {
            return m_TaskInfos[taskId];
        }
        return null;
    }

    /// <summary>
    /// 刷新npc身上的图标
    /// </summary>
    /// <param name="npcIds"></param>
    public void GetStrNpcTaskState(List<uint> npcIds)
    {
        for(int i=0;i<npcIds.Count;i++)
        {
            if(npcIds[i] != 0)GetStrNpcTaskState(npcIds[i]);
        }
    }

    /// <summary>
    /// Ranks states for display: Accomplish 3000, NotAccept 2000, OnGoing 1000, all others 0.
    /// Callers add the type's integer, so the type only breaks ties within a state while its values
    /// stay below 1000.
    /// </summary>
    private int GetLevel(TaskState taskState)
    {
        switch (taskState)
        {
            case TaskState.Accomplish:
                return 3 * 1000;
            case TaskState.NotAccept:
                return 2 * 1000;
            case TaskState.OnGoing:
                return 1 * 1000;
            default:
                return 0;
        }
    }

    /// <summary>
    /// True when the second pair outranks the first. Example with type values 1 and 2: Accomplish
    /// with type 1 scores 3001 and beats NotAccept with type 2, which scores 2002.
    /// </summary>
    private bool ComparShow(TaskState taskState, InterActiveTaskType taskType, TaskState taskState2, InterActiveTaskType taskType2)
    {
        return GetLevel(taskState) + (int)taskType < GetLevel(taskState2) + (int)taskType2;
    }

    /// <summary>
    /// 刷新npc身上的图标
    /// </summary>
    /// <param name="npcId"></param>
    public void GetStrNpcTaskState(uint npcId)
    {
        // Picks the highest-ranked task on the NPC and raises INTERACTIVENPCTASK_REFRESH_NPC_STATE
        // with its icon name. If no task qualifies, the starting Invalid state remains and the
        // icon is "empty".
        List<int> taskIds = Singleton<CommunityNPCModel>.instance.GetTaskIDByNPCID(npcId);

        TaskState skinTaskState = TaskState.Invalid;
        InterActiveTaskType skinTaskType = InterActiveTaskType.Convention;
        for (int i=0;i<taskIds.Count;i++)
        {
            TaskState taskState = TaskState.None;
            InterActiveTaskType taskType = InterActiveTaskType.Convention;

            InterActiveTaskModelInfo taskModelInfo = Singleton<InterActiveTaskModel>.instance[taskIds[i]];
            bool taskIsOpen = TaskIsOpen(m_ServerTime, taskModelInfo.m_Type, taskModelInfo.m_TaskDate, taskModelInfo.m_TaskTime);
            bool canAccept = CanAccept(m_ServerTime, taskModelInfo.m_Type, taskModelInfo.m_TaskDate, taskModelInfo.m_TaskTime);
            // A known task counts when it is Accomplish, or when it is open and acceptable now,
            // with the daily window included. A RewardAccepted task is skipped.
            if (m_TaskInfos.ContainsKey(taskIds[i]) && (m_TaskInfos[taskIds[i]].M_TaskState == TaskState.Accomplish || (taskIsOpen && canAccept)))
            {
                if (m_TaskInfos[taskIds[i]].M_TaskState == TaskState.RewardAccepted)continue;
                taskState = m_TaskInfos[taskIds[i]].M_TaskState;
                taskType = m_TaskInfos[taskIds[i]].M_TaskType;
            }
            else if (taskIsOpen && canAccept)
            {
                taskState = TaskState.None;
                taskType = (InterActiveTaskType)taskModelInfo.m_Type;
                // An unknown but open task ranks as not accepted: state value -1 for Activity, 0
                // otherwise.
                taskState = taskType == InterActiveTaskType.Activity ? (TaskState)(-1) : 0;
            }
            else
            {
                continue;
            }

            if (ComparShow(skinTaskState, skinTaskType, taskState, taskType))
            {
                skinTaskState = taskState;
                skinTaskType = taskType;
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVENPCTASK_REFRESH_NPC_STATE, npcId, GetStrTaskState(skinTaskState, skinTaskType));
    }

    public void AcceptChanges()
    {
        m_TaskDataColl.AcceptChanges();
    }

    public void SetTaskSelectIndex(int index)
    {
        m_TaskDataColl.selectIndex = index;
    }

    /// <summary>
    /// Marks a task OnGoing, creating its entry through AddInfo when unknown, then refreshes its
    /// NPCs' icons.
    /// </summary>
    public void UpdateTaskState(int taskId)
    {
        if (!m_TaskInfos.ContainsKey(taskId))
        {
            AddInfo(taskId, new List<int>(), 0, TaskState.OnGoing);
        }
        // Overrides whatever state AddInfo just derived, so the result is always OnGoing.
        m_TaskInfos[taskId].SetTaskState(TaskState.OnGoing, GetStrTaskState(TaskState.OnGoing, m_TaskInfos[taskId].M_TaskType));

        List<uint> npcs = m_TaskInfos[taskId].M_NpcId;
        GetStrNpcTaskState(npcs);
    }

    /// <summary>
    /// Tasks last reported Accomplish. A task enters the list only once, and entering shows the
    /// completion prompt. The red-dot event carries whether this list is non-empty.
    /// </summary>
    private List<int> m_AccomplishList = new List<int>();

    public void UpdateTaskState(int taskId,byte taskTimes, TaskState taskState)
    {
        // Updates for unknown tasks are ignored; AddInfo creates the entry first.
        if (m_TaskInfos.ContainsKey(taskId))
        {

            InterActiveTaskModelInfo taskModelInfo = Singleton<InterActiveTaskModel>.instance[taskId];
            bool taskIsOpen = TaskIsOpen(m_ServerTime, taskModelInfo.m_Type, taskModelInfo.m_TaskDate, taskModelInfo.m_TaskTime);
            bool canAccept = CanAccept(m_ServerTime, taskModelInfo.m_Type, taskModelInfo.m_TaskDate, taskModelInfo.m_TaskTime);

            // Server states of value 2 or more are kept. Otherwise, a completion count reaching
            // the model's m_TaskTimes gives 3. A closed or not-acceptable task gives -2. None on a
            // type 3 task gives -1. Anything else keeps the server state. Example: state 1, times
            // 0, model times 2, open and acceptable, stays 1. A model count of 0 always gives 3
            // here.
            TaskState realTaskState = (TaskState)((int)taskState >= 2 ? (int)taskState : (int)taskTimes >= m_TaskInfos[taskId].M_TaskTimes ? 3 :
                        (!taskIsOpen || !canAccept) ? -2 : (taskState == TaskState.None && taskModelInfo.m_Type == 3 ? -1 : (int)taskState));

            m_TaskInfos[taskId].SetTaskState(realTaskState, GetStrTaskState(realTaskState, m_TaskInfos[taskId].M_TaskType));

            List<uint> npcs = m_TaskInfos[taskId].M_NpcId;
            GetStrNpcTaskState(npcs);

            // Keyed on the server's state rather than realTaskState. The prompt shows again only
            // after a non-Accomplish update has removed the id.
            if (taskState == TaskState.Accomplish)
            {
                if (!m_AccomplishList.Contains(taskId))
                {
                    m_AccomplishList.Add(taskId);
                    PromptDlg.getInstance.initSimple(string.Format(UserMgr.getInstance.languageReader[LanguageKey.INTER_ACTIVE_TASK_ACCOMPLISH_TIPS], m_TaskInfos[taskId].M_TaskName), -250);
                }
            }
            else if (m_AccomplishList.Contains(taskId))
            {
                m_AccomplishList.Remove(taskId);
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVETASK_REFRESH_RED_DOT, m_AccomplishList.Count > 0);
        }
    }

    public List<InterActiveRewardInfo> GetTaskRewardInfos(int taskId)
    {
        return Singleton<InterActiveTaskModel>.instance[taskId].M_RewardInfos;
    }

    public void InitServerTime(long serverTime)
    {
        m_ServerTime = CommonUtil.GetTime(serverTime);
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    public void AddInfo(int taskId, List<int> finishNum, byte taskTimes, TaskState taskState)
    {
        // A repeated id overwrites the existing entry. SetInfo applies the completion-count rule.
        // UpdateTaskState then applies the time windows, refreshes NPC icons and raises the red
        // dot.
        if (!m_TaskInfos.ContainsKey(taskId))
        {
            m_TaskInfos.Add(taskId, new InterActiveTaskInfo());
        }

        InterActiveTaskModelInfo info = Singleton<InterActiveTaskModel>.instance[taskId];
        List<uint> npcIds = new List<uint>() { Singleton<CommunityNPCModel>.instance.GetNPCIDByTaskID(taskId) };
        m_TaskInfos[taskId].SetInfo(info, npcIds, finishNum, taskTimes, taskState, GetStrTaskState(taskState, (InterActiveTaskType)info.m_Type));

        UpdateTaskState(taskId, taskTimes, taskState);
    }

    /// <summary>
    /// 放弃任务
    /// </summary>
    public void RemoveTaskInfo(int taskId)
    {
        // Only the record is dropped; nothing here refreshes NPC icons or the displayed list.
        if (m_TaskInfos.ContainsKey(taskId))
        {
            m_TaskInfos.Remove(taskId);
        }
    }

    /// <summary>
    /// 是否开启
    /// </summary>
    public bool TaskIsOpen(DateTime serverTime, byte taskType, string taskDate, string taskTime)
    {
        // For type 3, the daily window's end is checked only while the date range parses and has
        // not ended. Every other case returns true.
        return taskType == 3 && CheckOpenYearDay(serverTime, taskDate) ? CheckOpenTaskTime(serverTime, taskTime) : true;
    }

    public bool CanAccept(DateTime serverTime, byte timeType, string taskDate, string taskTime, bool checkAcceptTime=true)
    {
        // With checkAcceptTime false, the daily window is ignored and this value is true.
        bool taskTimeAccept = checkAcceptTime ? CheckAcceptTaskTime(serverTime, taskTime) : !checkAcceptTime;
        // WeekTime needs today's weekday to be allowed by taskDate. SomeTime needs the time to
        // fall inside the date range. Each is combined with the window result; other values use
        // the window alone.
        switch ((InterActiveTaskTimeType)timeType)
        {
            case InterActiveTaskTimeType.WeekTime: return CheckDayOfWeek(serverTime, taskDate) && taskTimeAccept;
            case InterActiveTaskTimeType.SomeTime: return CheckAcceptYearDay(serverTime, taskDate) && taskTimeAccept;
            default: return taskTimeAccept;
        }
    }

    private bool CheckAcceptTaskTime(DateTime serverTime, string taskTime)
    {
        DateTime startTime, endTime;
        // An unparsable window counts as satisfied. Accepting needs start <= now < end, while
        // CheckOpenTaskTime only needs now < end, so a window that has not begun yet still counts
        // as open.
        if (CommonUtil.GetDayLimitTime(taskTime, out startTime, out endTime))
        {
            return serverTime >= startTime && serverTime < endTime;
        }
        return true;
    }

    private bool CheckOpenTaskTime(DateTime serverTime, string taskTime)
    {
        DateTime startTime, endTime;
        if (CommonUtil.GetDayLimitTime(taskTime, out startTime, out endTime))
        {
            return serverTime < endTime;
        }
        return true;
    }

    private bool CheckDayOfWeek(DateTime serverTime, string taskDate)
    {
        // DayOfWeek runs from Sunday = 0 to Saturday = 6 and is passed as that integer.
        int dayOfWeek = (int)serverTime.DayOfWeek;
        return CommonUtil.GetWeekLimitTime(taskDate, dayOfWeek);
    }

    private bool CheckAcceptYearDay(DateTime serverTime, string taskDate)
    {
        DateTime startTime, endTime;
        if (CommonUtil.GetYearLimitTime(taskDate, out startTime, out endTime))
        {
            return serverTime >= startTime && serverTime < endTime;
        }
        return true;
    }

    private bool CheckOpenYearDay(DateTime serverTime, string taskDate)
    {
        DateTime startTime, endTime;
        if (CommonUtil.GetYearLimitTime(taskDate, out startTime, out endTime))
        {
            return serverTime < endTime;
        }
        return true;
    }

    /// <summary>
    /// Builds an icon name from a state prefix and a type suffix; for example, OnGoing with Daily
    /// gives "ing_richang_lan". Invalid gives "empty". An Activity task at or below 0, or any
    /// unlisted state, gives "none". An unlisted type leaves only the prefix, such as "ing_".
    /// </summary>
    public string GetStrTaskState(TaskState taskState, InterActiveTaskType taskType)
    {
        string strTaskState = "none";
        if (taskType == InterActiveTaskType.Activity && (int)taskState <= 0) return strTaskState;

        switch (taskState)
        {
            case TaskState.NotAccept:
                strTaskState = "jieshou_";
                break;
            case TaskState.OnGoing:
                strTaskState = "ing_";
                break;
            case TaskState.Accomplish:
                strTaskState = "wancheng_";
                break;
            case TaskState.Invalid:
                return "empty";
            default:
                return strTaskState;
        }

        switch (taskType)
        {
            case InterActiveTaskType.Convention:
                strTaskState += "changgui_huang";
                break;
            case InterActiveTaskType.Daily:
                strTaskState += "richang_lan";
                break;
            case InterActiveTaskType.Activity:
                strTaskState += "huodong_lv";
                break;
            case InterActiveTaskType.LimitTime:
                strTaskState += "xianshi_hong";
                break ;
        }

        return strTaskState;
    }
}
