/*
 * Singleton holding a fixed nine-row money box table keyed 1 to 9, filled by AddMoneyBoxInfomation
 * before the indexer can be used.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoneyBoxInfo : Singleton<MoneyBoxInfo>
{
    //! 游戏策划表管理
    private Dictionary<int, MoneyBoxManager> moneyboxmanager = new Dictionary<int, MoneyBoxManager>();
    
    public MoneyBoxManager this[int index]
    {
        // Key 0 and keys above 9 throw KeyNotFoundException.
        get { return moneyboxmanager[index]; }
    }

    public void AddMoneyBoxInfomation() 
    {
        // Clearing first allows the table to be rebuilt; otherwise a second Add of key 1 would
        // throw.
        moneyboxmanager.Clear();

        moneyboxmanager.Add(1, new MoneyBoxManager());
        // MoneyBoxLevel is always the key plus one, so key 1 describes level 2 and key 9 describes
        // level 10.
        moneyboxmanager[1].MoneyBoxLevel = 2;
        // UseGCash grows from 10000 at key 1 to 8000000 at key 9.
        moneyboxmanager[1].UseGCash = 10000;
        // MoneyBoxVolumn is 30240 times MoneyBoxLevel: level 2 gives 60480 and level 10 gives
        // 302400.
        moneyboxmanager[1].MoneyBoxVolumn = 60480;

        moneyboxmanager.Add(2, new MoneyBoxManager());
        moneyboxmanager[2].MoneyBoxLevel = 3;
        moneyboxmanager[2].UseGCash = 50000;
        moneyboxmanager[2].MoneyBoxVolumn = 90720;

        moneyboxmanager.Add(3, new MoneyBoxManager());
        moneyboxmanager[3].MoneyBoxLevel = 4;
        moneyboxmanager[3].UseGCash = 100000;
        moneyboxmanager[3].MoneyBoxVolumn = 120960;

        moneyboxmanager.Add(4, new MoneyBoxManager());
        moneyboxmanager[4].MoneyBoxLevel = 5;
        moneyboxmanager[4].UseGCash = 500000;
        moneyboxmanager[4].MoneyBoxVolumn = 151200;

        moneyboxmanager.Add(5, new MoneyBoxManager());
        moneyboxmanager[5].MoneyBoxLevel = 6;
        moneyboxmanager[5].UseGCash = 1000000;
        moneyboxmanager[5].MoneyBoxVolumn = 181440;

        moneyboxmanager.Add(6, new MoneyBoxManager());
        moneyboxmanager[6].MoneyBoxLevel = 7;
        moneyboxmanager[6].UseGCash = 1500000;
        moneyboxmanager[6].MoneyBoxVolumn = 211680;

        moneyboxmanager.Add(7, new MoneyBoxManager());
        moneyboxmanager[7].MoneyBoxLevel = 8;
        moneyboxmanager[7].UseGCash = 2500000;
        moneyboxmanager[7].MoneyBoxVolumn = 241920;

        moneyboxmanager.Add(8, new MoneyBoxManager());
        moneyboxmanager[8].MoneyBoxLevel = 9;
        moneyboxmanager[8].UseGCash = 4000000;
        moneyboxmanager[8].MoneyBoxVolumn = 272160;

        moneyboxmanager.Add(9, new MoneyBoxManager());
        moneyboxmanager[9].MoneyBoxLevel = 10;
        moneyboxmanager[9].UseGCash = 8000000;
        moneyboxmanager[9].MoneyBoxVolumn = 302400;
    }

    /// <summary>
    /// MoneyBoxLevel is a byte, while UseGCash and MoneyBoxVolumn are ints.
    /// </summary>
    public class MoneyBoxManager
    {
        public byte MoneyBoxLevel;
        public int UseGCash;
        public int MoneyBoxVolumn;
    }
}
