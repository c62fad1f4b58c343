/*
 * Registers DressUpInfo entries in a collection singleton with int keys.
 */
using UnityEngine;

public class DressUpModel : CollectionSingleton<DressUpModel, DressUpInfo, int>
{
    public DressUpModel()
    { }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
