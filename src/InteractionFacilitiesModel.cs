/*
 * Collection singleton of InteractionFacilities records keyed by uint, with no extra lookups.
 */
using UnityEngine;

public class InteractionFacilitiesModel : CollectionSingleton<InteractionFacilitiesModel, InteractionFacilities, uint>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}
