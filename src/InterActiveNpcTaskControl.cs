/*
 * Controls the NPC task dialog in two modes fixed at creation: TaskList shows an NPC's dialogue
 * and task list, and any other mode goes straight to one task's detail. Once the view opens,
 * accepted tasks are fetched through OnTaskInfoReq and the rest are refreshed from local task
 * data. Accept and reward clicks check the task's state before sending a server request, and their
 * acks clear the selection and close. With no view open, RefreshTaskInfo can instead fire
 * COMMUNITYNPC_ONFINISHCLOSETONPC with TaskAdenture and the task id.
 */
using UnityEngine;
using System;

public class InterActiveNpcTaskControl : InterActiveBaseTaskControl<InterActiveNpcTaskView>
{
    private EInterActiveShowTaskType m_Type = EInterActiveShowTaskType.None;

    private uint m_NpcId = 0;
    private int m_TaskdId = 0;

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.INTERACTIVENPCTASK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.INTERACTIVENPCTASK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.INTERACTIVENPCTASK_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.INTERACTIVENPCTASK_ACCEPT_ACK, OnAcceptAck);
        AddSingleViewEvent(GameEvent.INTERACTIVENPCTASK_REWARD_ACK, OnRewardAck);
        AddCustomerEvent(GameEvent.INTERACTIVENPCTASK_REFRESH_TASK_INFO, RefreshTaskInfo);
        AddSingleViewEvent(GameEvent.SWITCH_BUTTON_STATE, OnActionTypeIsNotNone);
        AddSingleViewEvent(GameEvent.INTERACTIVENPCTASK_CLOSE_CLICK, OnCloseClick);
        base.AddEvent();
    }

    /// <summary>
    /// objs[1] is unboxed according to the mode: a uint NPC id for TaskList, an int task id
    /// otherwise. Boxing the other numeric type throws InvalidCastException.
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {
        m_Type = (EInterActiveShowTaskType)objs[0];
        if(m_Type == EInterActiveShowTaskType.TaskList)
        {
            m_NpcId = (uint)objs[1];
        }
        else
        {
            m_TaskdId = (int)objs[1];
        }
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            InterActiveTaskData taskData = DataShortcut.M_InterActiveTaskData;
            acn.InitDataView(taskData.GetTaskDataColl(), taskData.GetRewardDataColl());
            if(m_Type == EInterActiveShowTaskType.TaskList)
            {
                OnTaskListReq();
            }
            else
            {
                GetTaskDetail(m_TaskdId);
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("InterActiveNpcTask View Miss");
        }
    }

    protected override void OnInitTaskView()
    {
        // This control also handles SWITCH_BUTTON_STATE in OnActionTypeIsNotNone, so once that
        // handler runs the view closes if M_IsCanOperate is false.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SWITCH_BUTTON_STATE, false);
        if(m_Type == EInterActiveShowTaskType.TaskList)
        {
            // TaskList mode puts the NPC's name and dialogue on the list page; other modes refresh
            // the stored task with openFrame false and switch to the detail page.
            NPCInfo npcInfo = Singleton<CommunityNPCModel>.instance[m_NpcId];
            acn.RefreshInitView(npcInfo.name);
            acn.RefreshContent(npcInfo.dialog);
            acn.RefreshView(false);

            DataShortcut.M_InterActiveTaskData.GetTaskInfosByNpcID(m_NpcId);
        }
        else
        {
            RefreshTaskInfo(m_TaskdId, false);
            acn.RefreshView(true);
        }
    }

    /// <summary>
    /// m_Type is tested before it is reset to None at the end; in the reverse order the
    /// cancel-track event would always fire. TaskAdenture dialogs leave NPC tracking untouched.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        m_NpcId = 0;
        m_TaskdId = 0;

        if(m_Type != EInterActiveShowTaskType.TaskAdenture)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYNPC_CANCELTRACKNPC);
        }

        m_Type = EInterActiveShowTaskType.None;
    }

    protected override void OnTaskItemClicked(params object[] objs)
    {
        int itemIndex = (int)objs[0];
        InterActiveTaskData taskData = DataShortcut.M_InterActiveTaskData;

        InterActiveTaskInfo taskInfo = GetTaskInfo(itemIndex);
        GetTaskDetail(taskInfo.M_TaskId);
    }

    /// <summary>
    /// Accepted tasks go through OnTaskInfoReq, and tasks not yet accepted are drawn straight from
    /// local data without opening a frame.
    /// </summary>
    private void GetTaskDetail(int taskId)
    {
        InterActiveTaskData dataCollection = DataShortcut.M_InterActiveTaskData;

        if (dataCollection.AcceptTaskContains(taskId))
        {
            OnTaskInfoReq(taskId);
        }
        else
        {
            RefreshTaskInfo(taskId, false);
        }
    }

    /// <summary>
    /// In TaskList mode objs[0] is the clicked row index; otherwise m_TaskdId is looked up, in
    /// accepted tasks first. Only state None sends the accept request, using server, scene and own
    /// uid from community data, and any other state shows the no-accept prompt.
    /// </summary>
    protected override void OnAcceptClick(params object[] objs)
    {
        InterActiveTaskInfo taskInfo = null;
        InterActiveTaskData dataCollection = DataShortcut.M_InterActiveTaskData;
        if(m_Type == EInterActiveShowTaskType.TaskList)
        {
            int itemIndex = (int)objs[0];
            taskInfo = GetTaskInfo(itemIndex);
        }
        else
        {
            taskInfo = dataCollection.AcceptTaskContains(m_TaskdId) ? dataCollection.GetAcceptTaskInfo(m_TaskdId) : dataCollection.GetNotAcceptTaskInfo(m_TaskdId);
        }

        if (taskInfo.M_TaskState == TaskState.None)
        {
            InterActiveCommunityData interActiveData = DataShortcut.M_InterActiveCommunityData;

            InterActiveTaskMsg.OnNewSceneAcceptTaskReq(interActiveData.M_ServerId, interActiveData.M_SceneId, interActiveData.M_Uid, taskInfo.M_TaskId);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTER_ACTIVE_TASK_NO_ACCEPT_TIPS, -250);
        }
    }

    /// <summary>
    /// Outside TaskList the task is looked up only among accepted ones. A reward request goes out
    /// only for state Accomplish, and other states show the no-reward prompt.
    /// </summary>
    protected override void OnRewardClick(params object[] objs)
    {
        InterActiveTaskInfo taskInfo = null;
        if (m_Type == EInterActiveShowTaskType.TaskList)
        {
            int itemIndex = (int)objs[0];
            taskInfo = GetTaskInfo(itemIndex);
        }
        else
        {
            taskInfo = DataShortcut.M_InterActiveTaskData.GetAcceptTaskInfo(m_TaskdId);
        }

        if (taskInfo.M_TaskState == TaskState.Accomplish)
        {
            InterActiveCommunityData interActiveData = DataShortcut.M_InterActiveCommunityData;
            InterActiveTaskMsg.OnNewSceneGetTaskRewardReq(interActiveData.M_ServerId, interActiveData.M_SceneId, interActiveData.M_Uid, taskInfo.M_TaskId);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTER_ACTIVE_TASK_NO_GET_REWARD_TIPS, -250);
        }
    }

    private InterActiveTaskInfo GetTaskInfo(int index)
    {
        return DataShortcut.M_InterActiveTaskData.GetTaskInfoByIndex(index);
    }

    /// <summary>
    /// Clears the selection in both view and task data, then closes as the close button would; in
    /// TaskList mode with the detail page showing, that returns to the list instead.
    /// </summary>
    private void OnAcceptAck(params object[] objs)
    {
        int taskId = (int)objs[0];
        PromptDlg.getInstance.initSimple(LanguageKey.INTER_ACTIVE_TASK_ACCEPT_TIPS, -250);
        acn.ClearDataViewSelectIndex();
        DataShortcut.M_InterActiveTaskData.ClearSelectIndex();
        OnCloseClick();
    }

    private void OnRewardAck(params object[] objs)
    {
        int taskId = (int)objs[0];

        RewardItemData dataCollection = DataShortcut.M_RewardItemData;
        // Every reward entry is added to the reward data, but each item code is requested once.
        // Example: rewards A×2, A×1 and B×5 give three AddRewardItem calls and the request [A, B].
        System.Collections.Generic.List<InterActiveRewardInfo> rewardList = DataShortcut.M_InterActiveTaskData.GetTaskRewardInfos(taskId);
        System.Collections.Generic.List<int> itemIds = new System.Collections.Generic.List<int>();
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (!itemIds.Contains(rewardList[i].M_ItemCode))
            {
                itemIds.Add(rewardList[i].M_ItemCode);
            }

            dataCollection.AddRewardItem(rewardList[i].M_ItemCode, rewardList[i].M_Num, rewardList[i].M_Days);
        }

        BackPackMessage.HOGetItemsInfoReq(itemIds.ToArray());
        SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems(null, false);

        acn.ClearDataViewSelectIndex();
        DataShortcut.M_InterActiveTaskData.ClearSelectIndex();
        OnCloseClick();
    }

    /// <summary>
    /// Reads objs[0] as an int task id and objs[1] as a bool, and serves both as the
    /// REFRESH_TASK_INFO handler and as a direct call. With no view it only forwards to
    /// OpenActiveTask; with a view but an unknown task id nothing changes.
    /// </summary>
    private void RefreshTaskInfo(params object[] objs)
    {
        int taskId = (int)objs[0];
        bool openFrame = (bool)objs[1];

        InterActiveTaskData dataCollection = DataShortcut.M_InterActiveTaskData;
        InterActiveTaskInfo taskInfo = dataCollection.AcceptTaskContains(taskId) ? dataCollection.GetAcceptTaskInfo(taskId) : dataCollection.GetNotAcceptTaskInfo(taskId);

        if (acn == null)
        {
            OpenActiveTask(openFrame, taskId);
        }
        else
        {
            if (taskInfo != null)
            {
                acn.RefreshView(true);
                acn.RefreshTaskState(taskInfo.M_StrTaskState);
                acn.RefreshInitView(taskInfo.M_TaskName);

                dataCollection.GetRewardInfos(taskInfo.M_TaskId);

                // TaskAdenture mode always shows the detail as Accomplish, whatever the stored
                // state is.
                TaskState state = m_Type == EInterActiveShowTaskType.TaskAdenture ? TaskState.Accomplish : taskInfo.M_TaskState;
                acn.RefreshSelectedRight(taskInfo.M_TaskDest, taskInfo.M_TaskTarget, taskInfo.M_RewardCount, state);

                acn.RefreshRewardDataView();
            }
        }
    }

    private void OpenActiveTask(bool open, int taskId)
    {
        if (open)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYNPC_ONFINISHCLOSETONPC, EInterActiveShowTaskType.TaskAdenture, taskId);
        }
    }

    /// <summary>
    /// In TaskList mode with the detail page showing, closing returns to the list through
    /// OnInitTaskView, which fires SWITCH_BUTTON_STATE again; every other case closes the view.
    /// </summary>
    private void OnCloseClick(params object[] objs)
    {
        switch(m_Type)
        {
            case EInterActiveShowTaskType.TaskList:
                if(acn.TaskDetailActiveSelf())
                {
                    OnInitTaskView();
                }
                else
                {
                    acn.OnViewClose();
                }
                break;
            default:
                acn.OnViewClose();
                break;
        }
    }

    /// <summary>
    /// Ignores the event's argument and closes the view whenever community data reports
    /// M_IsCanOperate false.
    /// </summary>
    private void OnActionTypeIsNotNone(params object[] objs)
    {
        if(!DataShortcut.M_InterActiveCommunityData.M_IsCanOperate)
        {
            acn.OnViewClose();
        }
    }
}
