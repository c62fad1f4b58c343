/*
 * Keeps one count per int key, set by addMaterial, which overwrites. The indexer returns 0 for
 * keys never added and for every key after clear.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialInfoMangager : StateManager<MaterialInfoMangager>
{
    private Dictionary<int, int> _MaterialInfos = new Dictionary<int, int>();

    public int this[int bySlot]
    {
        get
        {
            if (_MaterialInfos.ContainsKey(bySlot))
                return _MaterialInfos[bySlot];
            return 0;
        }
    }

    public void clear()
    {
        _MaterialInfos.Clear();
    }

    public void addMaterial(int itemCode, int count)
    {
        _MaterialInfos[itemCode] = count;
    }
}
