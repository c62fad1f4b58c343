/// <summary>
/// Controller for the interactive task window. When the view initialises, it binds the view to the
/// shared task and reward collections and requests the task list. The list acknowledgement, handled
/// in the base class, then calls back to check the accept state. Selecting a task refills the
/// reward collection and refreshes the detail panel. Switching the accept filter rebuilds the list
/// and reselects its first row. Accept and reward clicks both close the view and raise a find-NPC
/// event for the task.
/// </summary>
public class InterActiveTaskControl : InterActiveBaseTaskControl<InterActiveTaskView>
{
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.INTERACTIVETASK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.INTERACTIVETASK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.INTERACTIVETASK_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.INTERACTIVETASK_CHECK_ACCEPT_CLICK, OnCheckAcceptClick);
        AddSingleViewEvent(GameEvent.DIALOG_POPUP_ClOSE, CloseView);
        base.AddEvent();
    }

    #region Event

    protected override void OnInitTaskView()
    {
        acn.CheckAcceptState(true);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            InterActiveTaskData taskData = DataShortcut.M_InterActiveTaskData;
            acn.InitDataView(taskData.GetTaskDataColl(), taskData.GetRewardDataColl());
            OnTaskListReq(null);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("InterActiveTask View Miss");
        }
    }

    protected override void OnTaskItemClicked(params object[] objs)
    {
        int dataIndex = (int)objs[0];

        InterActiveTaskData taskData = DataShortcut.M_InterActiveTaskData;
        InterActiveTaskInfo info = taskData.GetTaskInfoByIndex(dataIndex);

        if (info != null)
        {
            // This must run before RefreshSelectedRight. It reads the model's lazily built reward
            // list, and until that list exists info.M_RewardCount returns 0.
            taskData.GetRewardInfos(info.M_TaskId);
            acn.RefreshSelectedRight(info.M_TaskDest, info.M_TaskTarget, info.M_RewardCount, info.M_TaskState);
            acn.RefreshRewardDataView();
        }
        // The detail panel is hidden when the index yields no task, for example when the filtered
        // list is empty.
        acn.ShowRight(info != null);
    }

    void OnCheckAcceptClick(params object[] objs)
    {
        bool isAccept = (bool)objs[0];

        InterActiveTaskData taskData = DataShortcut.M_InterActiveTaskData;
        taskData.GetTaskInfos(isAccept);
        taskData.SetTaskSelectIndex(0);
        // Passes 0 as objs[0], so the first row of the rebuilt list is shown, matching the index
        // set just above.
        OnTaskItemClicked(0);
        acn.RefreshTaskDataView();
        taskData.AcceptChanges();
    }

    protected override void OnAcceptClick(params object[] objs)
    {
        int dataIndex = (int)objs[0];
        FindNpc(dataIndex);
    }

    protected override void OnRewardClick(params object[] objs)
    {
        int dataIndex = (int)objs[0];
        FindNpc(dataIndex);
    }

    void FindNpc(int dataIndex)
    {
        acn.OnViewClose();
        InterActiveTaskData taskData = DataShortcut.M_InterActiveTaskData;
        InterActiveTaskInfo info = taskData.GetTaskInfoByIndex(dataIndex);
        // Only the first NPC id is used; InterActiveTaskData always builds M_NpcId with a single
        // entry.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_FIND_NPC,
            info.M_NpcId[0], info.M_TaskId);
    }

    void CloseView(params object[] objs)
    {
        acn.OnViewClose();
    }
    #endregion
}
