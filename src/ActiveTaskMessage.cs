/// <summary>
/// Daily tasks, their activity milestones and coin shop, the VIP energy and sweep claims, and the
/// normal tasks. A request goes out as the number before its reply's (MESSAGE_PROTOCOL); each
/// reply is read in the order listed at its Ack, stored in ActiveTaskData, ActiveRewardData or
/// NormalTaskData, and raised as the event its controller listens to.
/// </summary>
public class ActiveTaskMessage
{
    static void Send(MESSAGE_PROTOCOL reply, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)reply - 1, 0, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    #region daily tasks
    public static void DailyTaskGetListReq()
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_LIST_ACK);
    }

    /// <summary>
    /// result (int); on 0: activity value (int), active coin (int), current season id (int), task
    /// count (byte) and per task id (int), progress (int), state (byte: 0 not done, 1 to claim,
    /// 2 claimed), then milestone count (byte) and per milestone its index (byte) and claimed
    /// (byte, 1 claimed).
    /// </summary>
    public static void DailyTaskGetListAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            ActiveTaskData taskData = DataShortcut.M_ActiveTaskData;
            int activeValue = 0;
            int activeCoin = 0;
            int seasonID = 0;
            byte taskCount = 0;
            msg.Pop(ref activeValue).Pop(ref activeCoin).Pop(ref seasonID).Pop(ref taskCount);
            taskData.SetActiveValue(activeValue);
            if (DataShortcut.M_ActiveRewardData.M_CurrentSeasonID != seasonID)
            {
                DataShortcut.M_ActiveRewardData.SetActiveSeasonID(seasonID);
            }
            DataShortcut.M_ActiveRewardData.SetActiveCoin(activeCoin);

            taskData.ClearTasks();
            for (int i = 0; i < taskCount; i++)
            {
                int taskID = 0;
                int progress = 0;
                byte state = 0;
                msg.Pop(ref taskID).Pop(ref progress).Pop(ref state);
                taskData.SetTask(taskID, progress, state);
            }

            byte rewardCount = 0;
            msg.Pop(ref rewardCount);
            for (int i = 0; i < rewardCount; i++)
            {
                byte index = 0;
                byte accepted = 0;
                msg.Pop(ref index).Pop(ref accepted);
                taskData.SetDailyRewardAccepted(index, accepted == 1);
            }
        }
        Trigger(GameEvent.DAILYTASK_GETLIST_ACK, result);
    }

    public static void DailyTaskGetRewardReq(int taskID)
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_REWARD_ACK, taskID);
    }

    /// <summary>
    /// result (int), task id (int); on 0 the activity value (int) and the active coin (int) after
    /// the claim. The task is marked claimed.
    /// </summary>
    public static void DailyTaskGetRewardAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int taskID = 0;
        msg.Pop(ref result).Pop(ref taskID);
        if (result == 0)
        {
            int activeValue = 0;
            int activeCoin = 0;
            msg.Pop(ref activeValue).Pop(ref activeCoin);
            DataShortcut.M_ActiveTaskData.SetActiveValue(activeValue);
            DataShortcut.M_ActiveTaskData.SetTaskState(taskID, ActiveTaskData.TaskCellState.Received);
            DataShortcut.M_ActiveRewardData.SetActiveCoin(activeCoin);
        }
        Trigger(GameEvent.DAILYTASK_GETREWARD_ACK, result, taskID);
    }

    public static void DailyTaskActRewardReq(byte index)
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_ACT_REWARD_ACK, index);
    }

    /// <summary>
    /// result (int); on 0 the milestone's index (byte), the item code (int), its days (int) and
    /// count (int). The milestone is marked claimed.
    /// </summary>
    public static void DailyTaskActRewardAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            Trigger(GameEvent.DAILYTASK_ACTREWARD_ACK, result);
            return;
        }
        byte index = 0;
        int itemCode = 0;
        int itemType = 0;
        int itemNum = 0;
        msg.Pop(ref index).Pop(ref itemCode).Pop(ref itemType).Pop(ref itemNum);
        DataShortcut.M_ActiveTaskData.SetDailyRewardAccepted(index, true);
        Trigger(GameEvent.DAILYTASK_ACTREWARD_ACK, result, index, itemCode, itemType, itemNum);
    }

    public static void DailyTaskExchangeReq(int seasonID, byte productIndex)
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_TASK_EXCHANGE_ACK, seasonID, productIndex);
    }

    /// <summary>
    /// result (int); on 0 the item code (int), its count (int), days (int; -1 both for an item
    /// that may be resolved) and the active coin left (int).
    /// </summary>
    public static void DailyTaskExchangeAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            Trigger(GameEvent.DAILYTASK_EXCHANGE_ACK, result);
            return;
        }
        int itemCode = 0;
        int count = 0;
        int days = 0;
        int activeCoin = 0;
        msg.Pop(ref itemCode).Pop(ref count).Pop(ref days).Pop(ref activeCoin);
        DataShortcut.M_ActiveRewardData.SetActiveCoin(activeCoin);
        Trigger(GameEvent.DAILYTASK_EXCHANGE_ACK, result, itemCode, count, days);
    }

    public static void DailyTaskFriendRankReq()
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_FRIEND_RAND_ACK);
    }

    /// <summary>
    /// The player's rank (int) and coin (int), then count (byte) and per friend, from rank 1, the
    /// nickname (string) and coin (int).
    /// </summary>
    public static void DailyTaskFriendRandAck(Message msg)
    {
        msg.Clear();
        ActiveRewardData rewardData = DataShortcut.M_ActiveRewardData;
        int myRank = 0;
        int myCoin = 0;
        byte count = 0;
        msg.Pop(ref myRank).Pop(ref myCoin).Pop(ref count);
        rewardData.ClearRankInfo();
        for (int i = 0; i < count; i++)
        {
            string name = string.Empty;
            int coin = 0;
            msg.Pop(ref name).Pop(ref coin);
            rewardData.AddRankInfo(i + 1, name, coin);
        }
        rewardData.SetMyRank(myRank, myCoin);
        Trigger(GameEvent.DAILYTASK_FRIENDRANK_INFO);
    }
    #endregion

    #region VIP claims (tasks 0 and 1 of the daily list)
    public static void VipGetEnergyReq()
    {
        Send(MESSAGE_PROTOCOL.MSG_HOI_VIP_GET_ENERGY_ACK);
    }

    /// <summary>
    /// state (byte: 0 nothing to claim, 1 to claim, 2 claimed), kept as task 0 unless 0.
    /// </summary>
    public static void VipGetEnergyInfoAck(Message msg)
    {
        msg.Clear();
        byte state = 0;
        msg.Pop(ref state);
        if (state != 0)
        {
            DataShortcut.M_ActiveTaskData.SetTask(0, 0, state);
        }
        Trigger(GameEvent.DAILYTASK_ENERGYINFO_ACK, state);
    }

    /// <summary>
    /// result (int); on 0 task 0 is claimed.
    /// </summary>
    public static void VipGetEnergyAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            DataShortcut.M_ActiveTaskData.SetTaskState(0, ActiveTaskData.TaskCellState.Received);
        }
        Trigger(GameEvent.DAILYTASK_GETENERGY_ACK, result);
    }

    public static void VipGetCleanReq()
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_VIP_GET_CLEAN_ACK);
    }

    /// <summary>
    /// state (byte, as VipGetEnergyInfoAck), kept as task 1.
    /// </summary>
    public static void VipGetCleanInfoAck(Message msg)
    {
        msg.Clear();
        byte state = 0;
        msg.Pop(ref state);
        if (state != 0)
        {
            DataShortcut.M_ActiveTaskData.SetTask(1, 0, state);
        }
        Trigger(GameEvent.DAILYTASK_CLEANINFO_ACK, state);
    }

    /// <summary>
    /// result (byte: CleanState.CanGet when the sweep was given); then task 1 is claimed.
    /// </summary>
    public static void VipGetCleanAck(Message msg)
    {
        msg.Clear();
        byte result = 0;
        msg.Pop(ref result);
        if (result == (byte)CleanState.CanGet)
        {
            DataShortcut.M_ActiveTaskData.SetTaskState(1, ActiveTaskData.TaskCellState.Received);
        }
        Trigger(GameEvent.DAILYTASK_GETCLEAN_ACK, result);
    }
    #endregion

    #region normal tasks
    public static void GetNormalTaskListReq()
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_TASK_LIST_ACK);
    }

    /// <summary>
    /// count (byte) and per task id (int), progress (int), state (byte, TaskState), then its item
    /// rewards: count (byte) and per reward item code (int), times (int), days (int). The list
    /// replaces the one held.
    /// </summary>
    public static void TaskGetListAck(Message msg)
    {
        msg.Clear();
        NormalTaskData taskData = DataShortcut.M_NormalTaskData;
        byte count = 0;
        msg.Pop(ref count);
        taskData.ClearTaskData();
        for (int i = 0; i < count; i++)
        {
            int taskID = 0;
            int progress = 0;
            byte state = 0;
            byte rewardCount = 0;
            msg.Pop(ref taskID).Pop(ref progress).Pop(ref state).Pop(ref rewardCount);
            taskData.AddNewTask(taskID, progress, state);
            for (int j = 0; j < rewardCount; j++)
            {
                int itemCode = 0;
                int times = 0;
                int days = 0;
                msg.Pop(ref itemCode).Pop(ref times).Pop(ref days);
                taskData.AddRewardInfoToTask(taskID, itemCode, times, days);
            }
        }
        Trigger(GameEvent.NORMALTASK_GETLIST_ACK);
    }

    public static void NormalTaskAcceptReq(int taskID)
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_NORMAL_GET_ACK, taskID);
    }

    /// <summary>
    /// result (int), task id (int).
    /// </summary>
    public static void NormalTaskAcceptAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int taskID = 0;
        msg.Pop(ref result).Pop(ref taskID);
        Trigger(GameEvent.NORMALTASK_ACCETP_ACK, result, taskID);
    }

    public static void NormalTaskGetRewardReq(int taskID)
    {
        Send(MESSAGE_PROTOCOL.MSG_XG_NORMAL_REWARD_ACK, taskID);
    }

    /// <summary>
    /// result (int), task id (int).
    /// </summary>
    public static void NormalTaskGetRewardAck(Message msg)
    {
        msg.Clear();
        int result = 0;
        int taskID = 0;
        msg.Pop(ref result).Pop(ref taskID);
        Trigger(GameEvent.NORMALTASK_GETREWARD_ACK, result, taskID);
    }
    #endregion
}
