/*
 * Describes one activity row and derives its display state: a claimable, new or hot icon, and the
 * task IDs the player may see. The viewed state comes from ActivityData's viewed list and the
 * claim state from ActivityData.SetPleaseReceive. The task IDs are filtered against the player's
 * VIP level and membership.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityInformation
{
    public int ID;
    public string title;
    public string icon;
    public string description;
    public byte minLevel;
    public byte limitedtype;
    public byte limitedprep;
    public byte weight;
    public byte hot;
    public string timeWord;
    public byte timeType;

    public string period;
    public string activityIds;
    public string url;
    public string bigImage;
    public string channelLimit;
    public int preID;

    // 是否领取全部奖励
    private bool m_IsDoneReceive;

    // 必须领取
    public bool pleaseReceive;

    // 格式化参数，防重复格式化
    private int memberShip = -1;
    /// <summary>
    /// Together with memberShip, holds the player values the cached task list was built for; -1
    /// forces a build on the first read.
    /// </summary>
    private int vipLv = -1;
    
    private List<int> taskIDs = new List<int>();

    public ActivityInformation() { }

    // 状态标签
    public string M_StateNamePrefix
    {
        get
        {
            // Falls back to the new icon name when no flag is set; M_StateEnable is then false.
            string stateName = "G_Icon_New";
            if (pleaseReceive)
            {
                stateName = "G_Icon_Kelingqu";
            }
            else if (newFlag)
            {
                stateName = "G_Icon_New";
            }
            else if (hotFlag)
            {
                stateName = "G_Icon_Hot";
            }

            return stateName;
        }
    }

    // 展示控制
    public bool M_StateEnable
    {
        get
        {
            return pleaseReceive || newFlag || hotFlag;
        }
    }

    private bool newFlag
    {
        get
        {
            // An activity counts as new until its ID appears in the viewed list.
            return !DataShortcut.M_ActivityData.HasNewFlags(ID);
        }
    }

    private bool hotFlag
    {
        get
        {
            // Never true while the activity is new, so the new icon outranks the hot one.
            return (hot == 1 && !newFlag);
        }
    }

    public List<int> M_TaskIDs
    {
        get
        {
            // The cached list is rebuilt only when the player's membership or VIP level differs
            // from the values it was built for.
            if (memberShip != DataShortcut.GetMyDetail().M_Membership || vipLv != DataShortcut.GetMyDetail().M_VIPLevel)
            {
                taskIDs.Clear();
                string[] tempIds = activityIds.Split(';');
                for (int i = 0; i < tempIds.Length; i++)
                {
                    int id = int.Parse(tempIds[i]);
                    // Entries of 0 are skipped; each other entry must be a number and a row in
                    // ActivityTaskTable. For example, with "101;102;0", where task 102 has
                    // limitedtype 1 and limitedprep 3, a VIP level of 2 gives the list [101].
                    if (id == 0) continue;
                    ActivityTaskInformation taskData = Singleton<ActivityTaskTable>.instance[id];
                    // limitedtype 1 gates the task on VIP level and 2 on membership; any other
                    // type is added without a check.
                    if (taskData.limitedtype == 1)
                    {
                        if (taskData.limitedprep <= DataShortcut.GetMyDetail().M_VIPLevel)
                        {
                            taskIDs.Add(id);
                        }
                    }
                    else if (taskData.limitedtype == 2)
                    {
                        if (taskData.limitedprep <= DataShortcut.GetMyDetail().M_Membership)
                        {
                            taskIDs.Add(id);
                        }
                    }
                    else
                    {
                        taskIDs.Add(id);
                    }
                }

                memberShip = DataShortcut.GetMyDetail().M_Membership;
                vipLv = DataShortcut.GetMyDetail().M_VIPLevel;
            }

            return taskIDs;
        }
    }

    public void SetNoneReceive(bool noneReceive)
    {
        m_IsDoneReceive = noneReceive;
    }

    public bool M_IsDoneReceive
    {
        get { return m_IsDoneReceive; }
    }
}
