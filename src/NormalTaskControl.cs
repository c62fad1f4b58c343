/*
 * Drives the normal-task panel. It registers handlers for the view's open, close and click events
 * and for the server replies. It keeps track of the selected task and cell and pushes the task
 * text, rewards and button states into the view. Opening the panel requests the task list and
 * binds the shared task collection; each list reply re-sorts the collection and restores the
 * earlier selection. Accept and claim send a request for the selected task, and a successful reply
 * asks for the list again, so the view refreshes through the same list-reply path.
 */
using UnityEngine;
using System.Collections.Generic;

public class NormalTaskControl : BaseViewControl<NormalTaskView>
{
    /// <summary>
    /// Data index of the selected task; the accept and reward requests look the task up by this
    /// index.
    /// </summary>
    int m_TaskIndexSel;
    /// <summary>
    /// Cell index of the selected row, restored after each list reply.
    /// </summary>
    int m_CellSelectedIndex;
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.NORMALTASK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.NORMALTASK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.NORMALTASK_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.NORMALTASK_GETTASK_CLICK, OnGetTaskClick);
        AddSingleViewEvent(GameEvent.NORMALTASK_TASKCELL_CLICK, OnTaskCellClick);
        AddSingleViewEvent(GameEvent.NORMALTASK_GETLIST_ACK, OnGetTaskListAck);
        AddSingleViewEvent(GameEvent.NORMALTASK_ACCETP_ACK, OnTaskAcceptAck);
        AddSingleViewEvent(GameEvent.NORMALTASK_GETREWARD_CLICK, OnGetRewardClick);
        AddSingleViewEvent(GameEvent.NORMALTASK_GETREWARD_ACK, OnGetRewardAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
        
    }

    protected override void OnInitView(params object[] objs)
    {
        // acn is the bound view; when it is missing, no request is sent and only an error is
        // logged.
        if (acn != null)
        {
            // 记录初始选择状态
            m_TaskIndexSel = 0;
            m_CellSelectedIndex = 0;

            // The request goes out before the collection is bound; the reply handler fills in the
            // description and rewards later.
            ActiveTaskMessage.GetNormalTaskListReq();
            acn.SetListDataCollection(DataShortcut.M_NormalTaskData.GetTaskDataCollection());           
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("NormalTask View Missing!");
        }
    }

    protected override void OnUpdate()
    {
        
    }

    public override void Reset()
    {
        
    }

    void OnGetTaskListAck(params object[] objs)
    {
        // When the server sends no tasks, a placeholder with ID 0 is added so the list still shows
        // one row. ID 0 skips the table lookup, so the placeholder has no detail and no table
        // rewards.
        if (DataShortcut.M_NormalTaskData.GetTaskDataCollection().count == 0)
        {
            DataShortcut.M_NormalTaskData.AddNewTask(0, 0, 2);
            DataShortcut.M_NormalTaskData.GetTaskDataCollection().selectIndex = 0;
            acn.SetTaskDesc(UserMgr.getInstance.languageReader["ACTIVETASK_NOTASKDESC"]);
            SetTaskViewNoReward();
        }

        // 触发指示数据修改
        DataShortcut.M_NormalTaskData.OnDataChange();

        // 当数据更新后Cell数量不够，则不执行cell选择
        if (DataShortcut.M_NormalTaskData.GetTaskDataCollection().count <= m_CellSelectedIndex)
        {
            // The saved cell lies past the end of the new list (for example index 3 with 2 tasks),
            // so the description and rewards are cleared instead of a row being selected.
            acn.SetTaskDesc(string.Empty);
            SetTaskViewNoReward();
        }
        else // 恢复选择状态
        {
            // The cell index is passed as both the data index and the cell index. The collection's
            // selectIndex is then set to match.
            OnTaskCellClick(m_CellSelectedIndex, m_CellSelectedIndex);
            DataShortcut.M_NormalTaskData.GetTaskDataCollection().selectIndex = m_CellSelectedIndex;
        }
    }

    void OnTaskCellClick(params object[] objs)
    {
        // objs[0] is the data index and objs[1] the cell index, the order in which NormalTaskView
        // raises them.
        m_TaskIndexSel = (int)objs[0];
        m_CellSelectedIndex = (int)objs[1];

        NormalTaskData.TaskData taskData = DataShortcut.M_NormalTaskData.GetTaskInfoByIndex(m_TaskIndexSel);
        // The ID-0 placeholder has no detail, so it, like a missing task, shows no rewards and no
        // buttons.
        if (taskData == null || taskData.M_TaskDetail == null)
        {
            SetTaskViewNoReward();
            return;
        }

        // The table description is a format string whose {0} receives the progress value.
        acn.SetTaskDesc(string.Format(taskData.M_TaskDetail.desc, taskData.progress));
        acn.SetTaskRewards(taskData.listRewards);
        // The three state checks exclude each other, so at most one of the claim button, the
        // accept button and the accepted mark is shown.
        acn.SetButtonGetRewardActive(taskData.M_TaskState == TaskState.Accomplish);
        acn.SetButtonGetTaskActive(taskData.M_TaskState == TaskState.NotAccept);
        acn.SetTaskStateAccept(taskData.M_TaskState == TaskState.OnGoing);
    }

    void OnGetTaskClick(params object[] objs)
    {
        ActiveTaskMessage.NormalTaskAcceptReq(DataShortcut.M_NormalTaskData.GetTaskInfoByIndex(m_TaskIndexSel).M_TaskID);
    }

    void OnTaskAcceptAck(params object[] objs)
    {
        // objs[0] is the error code. 0 means success, and the list is fetched again to pick up the
        // new state; any other code shows the matching error text.
        int err = (int)objs[0];

        if (err == 0)
        {
            ActiveTaskMessage.GetNormalTaskListReq();            
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(err), "Notice");            
        }
    }

    void OnGetRewardClick(params object[] objs)
    {
        ActiveTaskMessage.NormalTaskGetRewardReq(DataShortcut.M_NormalTaskData.GetTaskInfoByIndex(m_TaskIndexSel).M_TaskID);
    }

    void OnGetRewardAck(params object[] objs)
    {
        int err = (int)objs[0];
        
        if (err == 0)
        {
            // On success, objs[1] holds the task ID returned in the reply.
            int taskID = (int)objs[1];
            // Rewards come from the task whose ID is sent back in the reply.
            NormalTaskData.TaskData taskData = DataShortcut.M_NormalTaskData.GetTaskInfoByID(taskID);

            // Earlier reward entries are cleared before the new rewards are added, so only this
            // claim's rewards are listed.
            DataShortcut.M_BagData.ClearRewards();
            if (taskData != null)
            foreach (NormalTaskData.TaskData.Reward reward in taskData.listRewards)
            {
                int itemCode = reward.nItemcode;
                int itemCount = reward.nTimes;
                int itemDays = reward.nDays;

                // Each reward is recorded in three places: the reward list, the bag and the
                // reward-item data.
                DataShortcut.M_BagData.AddReward(itemCode, itemCount, itemDays);
                DataShortcut.M_BagData.AddItemToBag(itemCode, itemCount, 0, string.Empty,0,0,0);
                DataShortcut.M_RewardItemData.AddRewardItem(itemCode, itemCount, itemDays, 0, 0);
            }

            // Listeners are told that the rewards changed. Then the task list and the task
            // red-point state are requested again.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_REWARDS_UPDATE);
            ActiveTaskMessage.GetNormalTaskListReq();

            MenuMessage.RequestTaskRedPoint();
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(err), "Notice");
        }
    }

    /// <summary>
    /// Empties the reward slots and hides all three state indicators; the description is left
    /// unchanged.
    /// </summary>
    void SetTaskViewNoReward()
    {
        acn.SetTaskRewards(new List<NormalTaskData.TaskData.Reward>());
        acn.SetButtonGetTaskActive(false);
        acn.SetButtonGetRewardActive(false);
        acn.SetTaskStateAccept(false);
    }
}
