/*
 * Static configuration row for one task. It holds type and timing strings, up to five action
 * targets with counts and guide texts, and reward amounts. M_RewardInfos builds the reward list on
 * first read from the gold, diamond and experience amounts plus an optional reward-table entry. It
 * caches that list for later reads, and M_RewardCount reports 0 until the first read.
 */
using System.Collections.Generic;

public class InterActiveTaskModelInfo
{
    public int m_TaskId;               // 任务ID
    public byte m_Type;                // 任务类型
    public string m_TaskName;        // 任务名称
    public int m_ShouldLevel;          // 玩家开启等级
    public byte m_TimeType;            // 任务 时间类型   0-时效任务   1-日常任务   2-某时段任务
    public string m_TaskDate;          // 任务时间。  
    public string m_TaskTime;          // 任务时间
    public byte m_TaskTimes;           // 完成次数
    public byte m_TaskType;            // 任务动作
    public string m_TaskParams;      // 参数1
    public int m_TaskNum;              // 完成次数
    public string m_TaskLanguage;    // 引导文本
    public byte m_TaskType1;           // 任务动作1
    public string m_TaskParams1;     // 参数2
    public int m_TaskNum1;             // 完成次数1
    public string m_TaskLanguage1;     // 引导文本1

    public byte m_TaskType2;           // 任务动作2
    public string m_TaskParams2;     // 参数3
    public int m_TaskNum2;             // 完成次数2
    public string m_TaskLanguage2;     // 引导文本2

    public byte m_TaskType3;           // 任务动作3
    public string m_TaskParams3;     // 参数4
    public int m_TaskNum3;             // 完成次数3
    public string m_TaskLanguage3;     // 引导文本3

    public byte m_TaskType4;           // 任务动作4
    public string m_TaskParams4;     // 参数5
    public int m_TaskNum4;             // 完成次数4
    public string m_TaskLanguage4;     // 引导文本4

    public int m_Gold;                 // 金币奖励 
    public int m_Diamond;              // 钻石奖励 
    public int m_Exp;                  // 经验奖励 
    public int m_Reward;               // 动态获取道具奖励
    public string m_Dest;            // 任务介绍
    
    // reward
    List<InterActiveRewardInfo> m_RewardInfos;

    void AddToRewards(int itemCode, int value, int day)
    {
        // Zero amounts add no row, so a task without gold has no gold entry; negative amounts are
        // still added.
        if (value == 0) return;

        InterActiveRewardInfo rewardInfo = new InterActiveRewardInfo();
        rewardInfo.SetInfo(itemCode, value, day);
        m_RewardInfos.Add(rewardInfo);
    }

    public List<InterActiveRewardInfo> M_RewardInfos
    {
        get
        {
            // Built once and then cached, so the reward table is read with the player's gender at
            // the time of the first read only.
            if (m_RewardInfos == null)
            {
                m_RewardInfos = new List<InterActiveRewardInfo>();
                // The three fixed rows all use day -1; M_ItemCount shows them by their count.
                AddToRewards(1, m_Gold, -1);         // 金币
                AddToRewards(2, m_Diamond, -1);      // 钻石
                AddToRewards(5, m_Exp, -1);          // 经验

                // The reward id must be positive and present in the reward table; otherwise only
                // the fixed rows exist.
                if (m_Reward > 0 && Singleton<RewardSimpleCSVModel>.instance.ContainsRewardKey(m_Reward))
                {
                    List<RewardSimpleCSVModel.RewardNode> rewards = Singleton<RewardSimpleCSVModel>.instance.GetItemCodeByID(m_Reward, DataShortcut.GetMyDetail().M_Gender);
                    for (int i = 0; i < rewards.Count; i++)
                    {
                        int itemCode = rewards[i].itemCode;
                        int day = -1;
                        int num = rewards[i].itemCount; 
                        // For codes of 100000000 and above, the shop entry's item code, times
                        // limit and day limit replace the node's values. For example, a node count
                        // of 5 is replaced by the shop entry's timesLimit.
                        if (itemCode >= 100000000)
                        {
                            // 道具
                            ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[itemCode];
                            itemCode = info.itemCode;
                            num = info.timesLimit;
                            day = info.dayLimit;
                        }
                        AddToRewards(itemCode, num, day);
                    }
                }
            }
            return m_RewardInfos;
        }
    }

    public int M_RewardCount
    {
        get { return m_RewardInfos != null ? m_RewardInfos.Count : 0; }
    }
}
