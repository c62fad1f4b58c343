/// <summary>
/// The task table (ConfigTableType.Task) that NormalTaskData reads each task's texts and rewards
/// from.
/// </summary>
public class TaskInfomationManager : CollectionSingleton<TaskInfomationManager, TaskInfo, int>
{
    protected override int indexerFieldID { get { return 1; } }
}
