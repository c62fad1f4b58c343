/*
 * Singleton table of compose recipes, which StarComposeCellInfo indexes by material item code.
 */
using UnityEngine;

public class StarComposeModel : CollectionSingleton<StarComposeModel , StarComposeInfo , int>
{
    protected override int indexerFieldID
    {
        get { return 4; }
    }
}
