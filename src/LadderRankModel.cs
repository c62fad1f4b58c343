/// <summary>
/// The ladder ranking of the season last asked for, in the order LM_RANKLIST_ACK sends it.
/// </summary>
public class LadderRankModel : CollectionSingleton<LadderRankModel, LadderRankModelNode, int>
{
    protected override int indexerFieldID
    {
        get { return 0; }
    }
}
