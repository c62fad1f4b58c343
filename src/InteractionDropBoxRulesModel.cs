/*
 * Collection singleton of InteractionDropBoxRule records keyed by uint, adding no lookups of its
 * own.
 */
using UnityEngine;

public class InteractionDropBoxRulesModel : CollectionSingleton<InteractionDropBoxRulesModel, InteractionDropBoxRule, uint>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}
