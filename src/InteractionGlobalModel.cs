/*
 * Collection singleton of InteractionAdventure records keyed by uint, with no extra lookups.
 */
using UnityEngine;

public class InteractionGlobalModel : CollectionSingleton<InteractionGlobalModel, InteractionAdventure, uint>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}
