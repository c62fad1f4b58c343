/*
 * Ladder season cells keyed by season number; the keys getter returns a new ascending-sorted copy
 * on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class LadderSeasonListCollection : DataCollection<LadderSeasonCell, int>
{
    public override List<int> keys
    {
        get
        {
            List<int> temp = new List<int>(_informations.Keys);
            temp.Sort();
            return temp;
        }
    }

    public override int selectIndex
    {
        get;
        set;
    }
}
