/// <summary>
/// Checks a task's state once a fresh task list arrives. StartListen parses "taskId;state", sends
/// message 4000 with 0 and waits for the task-list ack. OnGetTaskList unsubscribes, sets result
/// true only when the task exists with that state number, then calls the init callback with 0;
/// FinishResult stays false until then.
/// </summary>
public class TaskConditionListener : IConditionListenr
{
    int taskId;
    int taskState;
    private ListenerInitCallBack initCallBack;

    bool result;

    public void StartListen(string param, ListenerInitCallBack initCallBack = null)
    {
        this.initCallBack = initCallBack;

        string[] ary = param.Split(';');
        taskId = int.Parse(ary[0]);
        taskState = int.Parse(ary[1]);
        ClientSocket.instance.SendMessage(4000, 0);

        GameEventControl.instance.AddEventHandler(GameEvent.NORMALTASK_GETLIST_ACK, OnGetTaskList);
    }

    public bool FinishResult()
    {
        return result;
    }

    private void OnGetTaskList(params object[] param)
    {
        GameEventControl.instance.RemoveEventHandler(GameEvent.NORMALTASK_GETLIST_ACK, OnGetTaskList);
        if (DataShortcut.M_NormalTaskData.GetTaskInfoByID(taskId) != null && (int)DataShortcut.M_NormalTaskData.GetTaskInfoByID(taskId).M_TaskState == taskState)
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
