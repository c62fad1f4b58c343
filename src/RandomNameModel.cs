/*
 * Singleton collection of RandomNameInfo entries, keyed by int, with indexerFieldID fixed at 0.
 */
using UnityEngine;

public class RandomNameModel : CollectionSingleton<RandomNameModel, RandomNameInfo, int>
{
    protected override int indexerFieldID
    {
        get { return 0; }
    }
}
