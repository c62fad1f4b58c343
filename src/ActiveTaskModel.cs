/// <summary>
/// The daily task table, keyed by task id.
/// </summary>
public class ActiveTaskModel : CollectionSingleton<ActiveTaskModel, ActiveTaskInfo, int>
{
    protected override int indexerFieldID { get { return 1; } }
}
