/// <summary>
/// Keyed collection singleton of task model rows; indexerFieldID selects field 1 as the key.
/// </summary>
public class InterActiveTaskModel : CollectionSingleton<InterActiveTaskModel, InterActiveTaskModelInfo, int>
{
    protected override int indexerFieldID { get { return 1; } }
} 
