/*
 * Describes one activity task and keeps its per-player state: progress, formatted text, claim
 * state and the reward list. InsertRewardID builds two parallel lists, item codes and count texts,
 * that share an index; GetRewardInfo, ParseItemTimes and AddLabaCount read them back. The count
 * text takes one of three forms chosen in AddReward or ParseReward. CostDiamond reads the trigger
 * parameters for a diamond cost.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ActivityTaskInformation
{
    public ushort ID;
    public string content;    //文本格式化：第一个值{0}，后面依次，用int来显示
    public byte limitedtype;
    public byte limitedprep;
    public byte getlimitedtype;
    public byte getlimitedprep;
    public byte timeType;
    public string period;
    public byte trigTypeS;
    public string trigValue;
    public int param1;
    public string value1;
    public int param2;
    public string value2;
    public int param3;
    public string value3;
    public int param4;
    public string value4;
    public string reward1;
    public int count1;
    public string reward2;
    public int count2;
    public string reward3;
    public int count3;
    public string reward4;
    public int count4;

    // 通过事件触发计数
    private int m_Progress;

    // 格式化参数，防重复格式化
    private string m_FormatContent;

    // 任务状态
    private ActivityTaskState m_State = ActivityTaskState.DontReceived;

    // 任务包含的物品
    private List<int> m_ItemCodes = new List<int>();
    private List<string> m_ItemCodeCounts = new List<string>();

    public ActivityTaskInformation() { }

    // 设置进度
    public void SetProgress(int value)
    {
        m_Progress = value;
        // Formats content with the progress as {0}; for content "Win {0} games" and a value of 3,
        // the text is "Win 3 games".
        m_FormatContent = string.Format(content, value);
    }

    public string M_FormatContent
    {
        get
        {
            if (string.IsNullOrEmpty(m_FormatContent))
            {
                // Formats with 0 when no progress has been set yet.
                m_FormatContent = string.Format(content, 0);
            }

            return m_FormatContent;
        }
    }

    public void SetActTaskState(ActivityTaskState state)
    {
        m_State = state;
    }

    public bool M_CanReceive
    {
        get
        {
            return m_State == ActivityTaskState.Unreceived;
        }
    }

    public bool M_DoneReceive
    {
        get
        {
            return m_State == ActivityTaskState.Received;
        }
    }

    public int CostDiamond()
    {
        // Only trigger type 56 can cost diamonds. The first of value1 to value4 that parses as 2
        // selects the matching param as the cost; text that does not parse gives type 0 and is
        // passed over. Every other case returns -1.
        if (trigTypeS == 56)
        {
            int type = 0;
            int.TryParse(value1, out type);
            if (type == 2)
            {
                return param1;
            }

            int.TryParse(value2, out type);
            if (type == 2)
            {
                return param2;
            }

            int.TryParse(value3, out type);
            if (type == 2)
            {
                return param3;
            }

            int.TryParse(value4, out type);
            if (type == 2)
            {
                return param4;
            }
        }

        return -1;
    }

    // 插入物品ID
    public void InsertRewardID()
    {
        m_ItemCodes.Clear();
        m_ItemCodeCounts.Clear();

        // Checks the four reward slots in order, skipping empty slots and "0". Clearing the lists
        // first makes repeat calls rebuild them rather than append.
        for (int i = 0; i < 4; i++)
        {
            string rewardID = string.Empty;
            int count = 0;
            switch (i)
            {
                case 0:
                    rewardID = reward1;
                    count = count1;
                    break;
                case 1:
                    rewardID = reward2;
                    count = count2;
                    break;
                case 2:
                    rewardID = reward3;
                    count = count3;
                    break;
                case 3:
                    rewardID = reward4;
                    count = count4;
                    break;
            }
            if (!string.IsNullOrEmpty(rewardID) && rewardID != "0")
            {
                ParseReward(rewardID, count);
            }
        }
    }

    public int GetRewardCount()
    {
        return m_ItemCodes.Count;
    }

    public void GetRewardInfo(int index, out int itemCode, out string strCount, out byte quaily, out int starFashion)
    {
        itemCode = m_ItemCodes[index];
        ItemInformationManager.ItemInformation mInfo = Singleton<ItemInformationManager>.instance[itemCode];
        bool isValid = (mInfo != null);
        // Unknown item codes give empty count text, quality 0 and star 0.
        strCount = isValid ? m_ItemCodeCounts[index] : string.Empty;
        quaily = isValid ? mInfo.quality : (byte)0;
        starFashion = isValid ? mInfo.star : 0;
    }

    public void AddLabaCount()
    {
        for (int i = 0; i < m_ItemCodes.Count; i++)
        {
            // Adds uses only for items that ItemHelper.IsDALABA accepts, taking the number from
            // the count text.
            if (ItemHelper.IsDALABA(m_ItemCodes[i]))
            {
                DataShortcut.M_BagData.AddItemTimes(m_ItemCodes[i], ParseItemTimes(m_ItemCodeCounts[i]));
            }
        }
    }

    public int ParseItemTimes(string strCount)
    {
        // Only the prefixed count form carries a number; the other forms stand for one item.
        string prefix = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X];
        // For a prefix P, "P5" gives 5. Empty text, text without the prefix, or a tail that is not
        // a number gives 1.
        if (!string.IsNullOrEmpty(strCount) && !string.IsNullOrEmpty(prefix) && strCount.StartsWith(prefix))
        {
            int times;
            if (int.TryParse(strCount.Substring(prefix.Length), out times))
            {
                return times;
            }
        }

        return 1;
    }

    public int GetRewardItemCode(int index)
    {
        return m_ItemCodes[index];
    }

    //判断是否有对应的物品
    public bool HasRewardItem(int index)
    {
        // Also false for slots that hold item code 0.
        return (index < m_ItemCodes.Count) && (m_ItemCodes[index] != 0);
    }

    private void ParseReward(string reward, int count)
    {
        // The reward text holds one or two ';'-separated IDs, and each must parse as an int.
        string[] shopIDs = reward.Split(';');
        int shopID1 = int.Parse(shopIDs[0]);
        int shopID2 = shopIDs.Length > 1 ? int.Parse(shopIDs[1]) : 0;
        ShopInformationManager.ShopInformation tempInfo1 = Singleton<ShopInformationManager>.instance[shopID1];
        ShopInformationManager.ShopInformation tempInfo2 = shopID2 != 0 ? Singleton<ShopInformationManager>.instance[shopID2] : null;
        // When the first ID is a shop entry, it is tried first; the second shop entry is used only
        // when the first is refused by gender or as a duplicate. When the first ID is not a shop
        // entry, it is stored as a plain item code.
        if (tempInfo1 != null)
        {
            if (!AddReward(tempInfo1))
            {
                if (tempInfo2 != null)
                {
                    AddReward(tempInfo2);
                }
            }
        }
        else
        {
            if (!m_ItemCodes.Contains(shopID1))
            {
                m_ItemCodes.Add(shopID1);
                // A count over 1 is written as the count prefix followed by the number, otherwise
                // as empty text, which is the form ParseItemTimes reads.
                string tempCount = count > 1 ? UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X] + count.ToString() : string.Empty;
                m_ItemCodeCounts.Add(tempCount);
            }
        }
    }

    private bool AddReward(ShopInformationManager.ShopInformation shopInfo)
    {
        Gender itemGender = Singleton<ItemInformationManager>.instance[shopInfo.itemCode].M_Gender;
        // Items for the player's gender or for no gender are accepted.
        bool isGender = (itemGender == DataShortcut.GetMyDatail().M_Gender || itemGender == Gender._NONE);
        if (isGender && !m_ItemCodes.Contains(shopInfo.itemCode))
        {
            string strCount = string.Empty;
            // A uses limit takes precedence over a day limit, and a uses limit not above 1 gives
            // empty text. With neither limit, the permanent text is used.
            if (shopInfo.timesLimit != -1)
            {
                strCount = (shopInfo.timesLimit > 1) ? UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X] + shopInfo.timesLimit.ToString() : string.Empty;
            }
            else if (shopInfo.dayLimit != -1)
            {
                strCount = shopInfo.dayLimit.ToString() + UserMgr.getInstance.languageReader[LanguageKey.ACTIVITY_TASK_INFO_REWRD_TIP1];
            }
            else
            {
                strCount = UserMgr.getInstance.languageReader[LanguageKey.ACTIVITY_TASK_INFO_REWRD_TIP2];
            }

            // Both lists grow together, so an index names the same reward in each.
            m_ItemCodes.Add(shopInfo.itemCode);
            m_ItemCodeCounts.Add(strCount);
            return true;
        }

        return false;
    }
}
