/*
 * Keeps a fixed table of five flower entries in a singleton, keyed 0 to 4 and filled by
 * AddFlowerInfomation. The indexer and the count read that table, so the fill must run first or
 * the indexer throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlowerInfo : Singleton<FlowerInfo>
{
    //! 产品管理
    private Dictionary<int, FlowerManager> flowermanager = new Dictionary<int, FlowerManager>();

    /// <summary>
    /// This is a dictionary lookup, so a key outside 0 to 4 throws KeyNotFoundException rather than
    /// returning null.
    /// </summary>
    public FlowerManager this[int index]
    {
        get { return flowermanager[index]; }
    }

    //! 产品管理数
    public int GetFlowerManagerCount()
    {
        // Returns 0 before AddFlowerInfomation runs and 5 after it.
        return flowermanager.Count;
    }
    
    public void AddFlowerInfomation() 
    {
        // Clearing first lets the fill run more than once; without it, the second Add of key 0
        // would throw ArgumentException.
        flowermanager.Clear();

        flowermanager.Add(0, new FlowerManager());
        // All five entries share the same three material IDs and a zero nGBCost; only the item
        // code, nProfitSec and the material counts differ.
        flowermanager[0].nItemcode = 800001;
        flowermanager[0].nProfitSec = 300;
        flowermanager[0].nMaterialIDA = 800064;
        flowermanager[0].byMaterialNumA = 1;
        flowermanager[0].nMaterialIDB = 800065;
        flowermanager[0].byMaterialNumB = 1;
        flowermanager[0].nMaterialIDC = 800066;
        flowermanager[0].byMaterialNumC = 1;
        flowermanager[0].nGBCost = 0;

        flowermanager.Add(1, new FlowerInfo.FlowerManager());
        flowermanager[1].nItemcode = 800002;
        flowermanager[1].nProfitSec = 10;
        flowermanager[1].nMaterialIDA = 800064;
        flowermanager[1].byMaterialNumA = 1;
        flowermanager[1].nMaterialIDB = 800065;
        flowermanager[1].byMaterialNumB = 2;
        flowermanager[1].nMaterialIDC = 800066;
        flowermanager[1].byMaterialNumC = 3;
        flowermanager[1].nGBCost = 0;

        flowermanager.Add(2, new FlowerInfo.FlowerManager());
        flowermanager[2].nItemcode = 800003;
        flowermanager[2].nProfitSec = 3;
        flowermanager[2].nMaterialIDA = 800064;
        flowermanager[2].byMaterialNumA = 8;
        flowermanager[2].nMaterialIDB = 800065;
        flowermanager[2].byMaterialNumB = 5;
        flowermanager[2].nMaterialIDC = 800066;
        flowermanager[2].byMaterialNumC = 2;
        flowermanager[2].nGBCost = 0;

        flowermanager.Add(3, new FlowerInfo.FlowerManager());
        flowermanager[3].nItemcode = 800004;
        flowermanager[3].nProfitSec = 3;
        flowermanager[3].nMaterialIDA = 800064;
        // Material counts are bytes, so any value here must stay within 0 to 255.
        flowermanager[3].byMaterialNumA = 12;
        flowermanager[3].nMaterialIDB = 800065;
        flowermanager[3].byMaterialNumB = 6;
        flowermanager[3].nMaterialIDC = 800066;
        flowermanager[3].byMaterialNumC = 12;
        flowermanager[3].nGBCost = 0;

        flowermanager.Add(4, new FlowerInfo.FlowerManager());
        flowermanager[4].nItemcode = 800005;
        flowermanager[4].nProfitSec = 6;
        flowermanager[4].nMaterialIDA = 800064;
        flowermanager[4].byMaterialNumA = 25;
        flowermanager[4].nMaterialIDB = 800065;
        flowermanager[4].byMaterialNumB = 25;
        flowermanager[4].nMaterialIDC = 800066;
        flowermanager[4].byMaterialNumC = 25;
        flowermanager[4].nGBCost = 0;
    }

    /// <summary>
    /// Plain record for one entry, in which each material ID is paired with its byte count, A, B
    /// and C.
    /// </summary>
    public class FlowerManager 
    {
        public int nItemcode;
        public int nProfitSec;
        public int nMaterialIDA;
        public byte byMaterialNumA;
        public int nMaterialIDB;
        public byte byMaterialNumB;
        public int nMaterialIDC;
        public byte byMaterialNumC;
        public int nGBCost;
    }
}
