/*
 * Singleton holding a fixed eight-row upgrade table keyed 1 to 8, filled by AddGardenUpdateInfo
 * before the indexer can be used; each row's level equals its key.
 */
using UnityEngine;
using System.Collections.Generic;

public class GardenUpdateManager : Singleton<GardenUpdateManager>
{
    //! 游戏策划表管理
    private Dictionary<int, GardenUpdateInfo> gardenupdateinfo = new Dictionary<int, GardenUpdateInfo>();
    
    public GardenUpdateInfo this[int index]
    {
        // There is no key 0, so index 0, or any index above 8, throws KeyNotFoundException.
        get { return gardenupdateinfo[index]; }
    }

    public void AddGardenUpdateInfo() 
    {
        // Clearing first allows repeat calls; otherwise Add would throw on the existing key 1.
        gardenupdateinfo.Clear();

        gardenupdateinfo.Add(1, new GardenUpdateInfo());
        gardenupdateinfo[1].level = 1;
        // slot is always twice the level: level 1 gives 2 and level 8 gives 16.
        gardenupdateinfo[1].slot = 2;
        // userlevel and GCash both rise with level, from 20 and 0 at level 1 to 50 and 7200000 at
        // level 8.
        gardenupdateinfo[1].userlevel = 20;
        gardenupdateinfo[1].GCash = 0;

        gardenupdateinfo.Add(2, new GardenUpdateInfo());
        gardenupdateinfo[2].level = 2;
        gardenupdateinfo[2].slot = 4;
        gardenupdateinfo[2].userlevel = 22;
        gardenupdateinfo[2].GCash = 8000;

        gardenupdateinfo.Add(3, new GardenUpdateInfo());
        gardenupdateinfo[3].level = 3;
        gardenupdateinfo[3].slot = 6;
        gardenupdateinfo[3].userlevel = 25;
        gardenupdateinfo[3].GCash = 50000;

        gardenupdateinfo.Add(4, new GardenUpdateInfo());
        gardenupdateinfo[4].level = 4;
        gardenupdateinfo[4].slot = 8;
        gardenupdateinfo[4].userlevel = 27;
        gardenupdateinfo[4].GCash = 200000;

        gardenupdateinfo.Add(5, new GardenUpdateInfo());
        gardenupdateinfo[5].level = 5;
        gardenupdateinfo[5].slot = 10;
        gardenupdateinfo[5].userlevel = 30;
        gardenupdateinfo[5].GCash = 1000000;

        gardenupdateinfo.Add(6, new GardenUpdateInfo());
        gardenupdateinfo[6].level = 6;
        gardenupdateinfo[6].slot = 12;
        gardenupdateinfo[6].userlevel = 35;
        gardenupdateinfo[6].GCash = 3000000;

        gardenupdateinfo.Add(7, new GardenUpdateInfo());
        gardenupdateinfo[7].level = 7;
        gardenupdateinfo[7].slot = 14;
        gardenupdateinfo[7].userlevel = 40;
        gardenupdateinfo[7].GCash = 5000000;

        gardenupdateinfo.Add(8, new GardenUpdateInfo());
        gardenupdateinfo[8].level = 8;
        gardenupdateinfo[8].slot = 16;
        gardenupdateinfo[8].userlevel = 50;
        gardenupdateinfo[8].GCash = 7200000;
    }

    /// <summary>
    /// level and userlevel are bytes capped at 255, slot is a ushort and GCash is an int.
    /// </summary>
    public class GardenUpdateInfo
    {
        public byte level;
        public ushort slot;
        public byte userlevel;
        public int GCash;
    }
}
