/// <summary>
/// One row of the task table (ConfigTableType.Task), keyed by its id.
/// </summary>
public class TaskInfo
{
    public int id;
    public int type;
    public string taskName;
    public string desc;
    public string iconName;
    public int gold;
    public int diamond;
    public int exp;
    public int activeCoin;
}
