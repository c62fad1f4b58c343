using System.Collections.Generic;

/// <summary>
/// Requests and replies of the community tasks (NEW_SCENE_BASE_TRANSFER). Replies fill
/// DataShortcut.M_InterActiveTaskData and raise the INTERACTIVETASK_* and INTERACTIVENPCTASK_*
/// events.
/// </summary>
public class InterActiveTaskMsg
{
    static void Send(NEW_SCENE_BASE_TRANSFER minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.NEW_SCENE_BASE_TRANSFER, (int)minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    public static void OnNewSceneGetTaskListReq(int serverId, int sceneId, uint uid)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_GET_TASK_LIST_REQ, serverId, sceneId, uid);
    }

    public static void OnNewSceneGetTaskInfoReq(int serverId, int sceneId, uint uid, int taskId)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_GET_TASK_INFO_REQ, serverId, sceneId, uid, taskId);
    }

    public static void OnNewSceneAcceptTaskReq(int serverId, int sceneId, uint uid, int taskId)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_ACCEPT_TASK_REQ, serverId, sceneId, uid, taskId);
    }

    public static void OnNewSceneGetTaskRewardReq(int serverId, int sceneId, uint uid, int taskId)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_GET_TASK_REWARD_REQ, serverId, sceneId, uid, taskId);
    }

    public static void OnNewSceneChangeRideReq(int serverId, int sceneId, uint uid, int itemCode)
    {
        Send(NEW_SCENE_BASE_TRANSFER.NEW_SCENE_CHANGE_RIDE_REQ, serverId, sceneId, uid, itemCode);
    }

    /// <summary>
    /// One task: id, times done, state, then the count of conditions and each one's finished
    /// number.
    /// </summary>
    static void PopTask(Message msg)
    {
        int taskId = 0;
        byte taskTimes = 0, state = 0, count = 0;
        msg.Pop(ref taskId).Pop(ref taskTimes).Pop(ref state).Pop(ref count);
        List<int> finishNum = new List<int>();
        for (int i = 0; i < count; i++)
        {
            int num = 0;
            msg.Pop(ref num);
            finishNum.Add(num);
        }
        DataShortcut.M_InterActiveTaskData.AddInfo(taskId, finishNum, taskTimes, (TaskState)state);
    }

    /// <summary> server time (ms), task count, then each task. </summary>
    public static void OnNewSceneGetTaskListAck(Message msg)
    {
        msg.Clear();
        long serverTime = 0;
        short count = 0;
        msg.Pop(ref serverTime).Pop(ref count);
        DataShortcut.M_InterActiveTaskData.InitServerTime(serverTime);
        for (int i = 0; i < count; i++)
        {
            PopTask(msg);
        }
        Trigger(GameEvent.INTERACTIVETASK_TASK_LIST_ACK);
    }

    /// <summary> One task, as in the list. </summary>
    public static void OnNewSceneGetTaskInfoAck(Message msg)
    {
        msg.Clear();
        PopTask(msg);
        Trigger(GameEvent.INTERACTIVENPCTASK_REFRESH_TASK_INFO);
    }

    /// <summary> int result, task id. </summary>
    public static void OnNewSceneAcceptTaskAck(Message msg)
    {
        int taskId;
        if (PopResult(msg, out taskId))
        {
            DataShortcut.M_InterActiveTaskData.UpdateTaskState(taskId);
            Trigger(GameEvent.INTERACTIVENPCTASK_ACCEPT_ACK, taskId);
        }
    }

    /// <summary> int result, task id: the reward is taken and the task leaves the list. </summary>
    public static void OnNewSceneGetTaskRewardAck(Message msg)
    {
        int taskId;
        if (PopResult(msg, out taskId))
        {
            DataShortcut.M_InterActiveTaskData.RemoveTaskInfo(taskId);
            Trigger(GameEvent.INTERACTIVENPCTASK_REWARD_ACK, taskId);
        }
    }

    /// <summary> int result of changing the ride. </summary>
    public static void OnNewSceneChangeRideAck(Message msg)
    {
        int itemCode;
        PopResult(msg, out itemCode);
    }

    static bool PopResult(Message msg, out int value)
    {
        msg.Clear();
        int result = 0;
        value = 0;
        msg.Pop(ref result).Pop(ref value);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
        return result == 0;
    }
}
