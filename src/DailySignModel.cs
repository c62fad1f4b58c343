/*
 * Groups sign-in reward rows by month and looks them up by day. Each row that the collection base
 * class hands to OnInformationHanlder is appended to its month's list. A row's position in that
 * list, not its day field, therefore decides which day it serves: day N reads entry N-1, so rows
 * must arrive in day order. DailySignInfo describes one row and derives the item to show, which
 * can depend on the player's gender. It also builds the reward count text, the VIP and diamond
 * flags, and a background sprite name.
 */
using System;
using System.Collections.Generic;

public class DailySignModel : CollectionSingleton<DailySignModel, DailySignInfo, int>
{
    private Dictionary<int, List<DailySignInfo>> m_DailySignDic = new Dictionary<int, List<DailySignInfo>>();

    private void AddInformation(DailySignInfo dailyInfo)
    {
        if (!m_DailySignDic.ContainsKey(dailyInfo.month))
        {
            m_DailySignDic.Add(dailyInfo.month, new List<DailySignInfo>());
        }

        m_DailySignDic[dailyInfo.month].Add(dailyInfo);
    }

    public int GetMonthCnt(int month)
    {
        // Throws KeyNotFoundException for a month with no rows.
        return m_DailySignDic[month].Count;
    }

    public DailySignInfo GetDailyInfoByMonthAndDay(int month, int day)
    {
        // Day is one-based; day 0 or a day past the list's end throws.
        return m_DailySignDic[month][day-1];
    }

    public DailySignInfo GetDailyInfoByMonthAndDayIndex(int month, int index)
    {
        return m_DailySignDic[month][index];
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    protected override bool OnInformationHanlder(DailySignInfo information)
    {
        AddInformation(information);
        return true;
    }
}

public class DailySignInfo
{
    public int ID;
    public int month;
    public int day;
    public string award;
    public int awardnum;
    public int awardtime;
    public int vip;


    public bool M_IsVip
    {
        get { return vip == 1; }
    }

    public int M_itemCode
    {
        get
        {
            // award is either a single item code or two codes separated by ';'. Any other count of
            // parts falls back to item 900001.
            string[] stra = award.Split(';');
            if (stra.Length == 1)
            {
                return int.Parse(stra[0]);
            }
            else if (stra.Length == 2)
            {
                // The first code's item type decides the order. For "A;B", if A's smallType is at
                // least 100, males get A and others get B; otherwise males get B and others get A.
                if (Singleton<ItemInformationManager>.instance[int.Parse(stra[0])].smallType >= 100)
                    return (int)DataShortcut.GetMyDatail().M_Gender == (int)Gender.Male ? int.Parse(stra[0]) : int.Parse(stra[1]);
                else
                    return (int)DataShortcut.GetMyDatail().M_Gender == (int)Gender.Male ? int.Parse(stra[1]) : int.Parse(stra[0]);
            }
            else
                return 900001;
        }
    }

    public string M_RewardNum
    {
        get
        {
            // Same rules as DailySignData.GetRewardNum, but without a multiplier and without a
            // leading space.
            if (awardnum == -1 && awardtime == -1)
                return UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_MANAGER_REWARD_TIME_TIP1];
            else if (awardnum != -1)
                return "×" + awardnum.ToString();
            else if (awardtime != -1)
                return "×" + awardtime.ToString() + UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_MANAGER_REWARD_TIME_TIP2];
            return string.Empty;
        }
    }

    public bool M_IsDiamond
    {
        get { return M_itemCode == 2; }
    }


    public string strBG
    {
        // Even and odd IDs alternate the two background sprites.
        get { return ID % 2 == 0 ? "ItemBack1" : "ItemBack2"; }
    }
}
