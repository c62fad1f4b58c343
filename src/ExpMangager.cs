/*
 * Level table filled from a binary stream and queried by level or by experience. Setting
 * streamReader rebuilds the table keyed by each row's Lv, and the lookups treat Exp as the
 * experience threshold for that level. GetExpProgress turns experience into the fraction between
 * the previous and current thresholds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpMangager : StateManager<ExpMangager>, ICollectionSingleton
{
    public class ExpMangagerInfo
    {

        public  int Lv;				
        public  int Exp;			
        public  int Star;		
    }

    private Dictionary<int, ExpMangagerInfo> _ExpMangagerInfos = new Dictionary<int, ExpMangagerInfo>();

    public ExpMangagerInfo this[int bySlot]
    {
        get
        {
            // Returns null for a level that is not in the table.
            return _ExpMangagerInfos.ContainsKey(bySlot) ? _ExpMangagerInfos[bySlot] : null;
        }
    }

    public int GetExp(int level)
    {
        // A missing level counts as 0 experience, so level 1's lower bound is 0 when there is no
        // row 0.
        if (_ExpMangagerInfos.ContainsKey(level))
            return _ExpMangagerInfos[level].Exp;
        return 0;
    }

    public int GetLevel(int exp)
    {
        // Expects keys 1 to Count with no gaps; with rows 1:100, 2:300 and 3:600, exp 250 returns
        // level 2 and exp 700 falls through to row 3.
        for (int i = 1; i < _ExpMangagerInfos.Count; i++)
        {
            if(exp < _ExpMangagerInfos[i].Exp)
                return _ExpMangagerInfos[i].Lv;
        }
        return _ExpMangagerInfos[_ExpMangagerInfos.Count].Lv;
    }

    public float GetExpProgress(int level, int exp)
    {
        float var = (float)exp - GetExp(level - 1);
        float vla2 = GetExp(level) - GetExp(level - 1);
        // Clamped to at most 1; for level 2 with thresholds 100 and 300, exp 200 gives
        // (200-100)/(300-100) = 0.5.
        return var / vla2 > 1 ? 1 : var / vla2;
    }

    public byte[] streamReader
    {
        set
        {
            _ExpMangagerInfos.Clear();

            byte[] data = (byte[])value;
                int index = 0;

                int len = BytesReader.ReadInt32(data, ref index);
                int fieldLen = BytesReader.ReadInt32(data, ref index);
                byte[] fieldidxTable = new byte[fieldLen];
                for (int i = 0; i < fieldLen; ++i)
                {
                    fieldidxTable[i] = BytesReader.ReadUInt8(data, ref index);
                }

                for (int i = 0; i < len; i++)
                {
                    ExpMangagerInfo _ExpMangager = new ExpMangagerInfo();
                    if (BytesReader.readFields<ExpMangagerInfo>(_ExpMangager, data, ref index, fieldidxTable, fieldLen))
                    {
                        _ExpMangagerInfos[_ExpMangager.Lv] = _ExpMangager;
                    }
                }
        }
    } 

}
