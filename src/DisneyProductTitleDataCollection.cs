/*
 * Holds product title entries keyed by integer title, with a stored selection index.
 */
using UnityEngine;

public class DisneyProductTitleDataCollection : DataCollection<DisneyProductType, int>
{
    public override int selectIndex
    {
        get;
        set;
    }
}
