/*
 * Checks whether an interactive task is in a given state. StartListen parses the parameter, asks
 * the server for the scene's task list and subscribes to the reply. The reply unsubscribes the
 * listener and looks the task up among accepted tasks, falling back to not-accepted ones. It then
 * compares the state number and reports ready through the callback with 0, so readiness waits for
 * the server.
 */
using System;
using UnityEngine;
using MyJSON;

/// <summary>
/// 互动任务完成或未完成监听器
/// </summary>
public class InterActiveTaskConditionListener : IConditionListenr
{
    private int taskId;     //任务ID
    private int taskState;  //任务状态
    private ListenerInitCallBack initCallBack;
    private bool result;

    public void StartListen(string param, ListenerInitCallBack initCallBack = null)
    {
        this.initCallBack = initCallBack;

        // The param is "taskId;state", for example "12;2" for task 12 in state 2. A missing part
        // or a non-number throws.
        string[] strs = param.Split(';');
        taskId = int.Parse(strs[0]);
        taskState = int.Parse(strs[1]);

        InterActiveCommunityData communityData = DataShortcut.M_InterActiveCommunityData;
        InterActiveTaskMsg.OnNewSceneGetTaskListReq(communityData.M_ServerId, communityData.M_SceneId, communityData.M_Uid);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVETASK_TASK_LIST_ACK, OnGetTaskList);
    }

    public bool FinishResult()
    {
        return result;
    }

    private void OnGetTaskList(params object[] param)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVETASK_TASK_LIST_ACK, OnGetTaskList);

        InterActiveTaskData taskData = DataShortcut.M_InterActiveTaskData;
        InterActiveTaskInfo taskInfo = taskData.AcceptTaskContains(taskId) ? taskData.GetAcceptTaskInfo(taskId) : taskData.GetNotAcceptTaskInfo(taskId);     //获取任务信息
        // A task found in neither list counts as not met.
        if (taskInfo != null && (int)taskInfo.M_TaskState == taskState)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        if (initCallBack != null)
        {
            initCallBack(0);
        }
    }
}
