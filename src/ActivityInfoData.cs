/*
 * Keeps activities by ID in the base collection and exposes them to the window in the order held
 * in intKeys, which only Sort fills. Until Sort runs, the key list is empty. Sort drops
 * predecessors whose rewards are all claimed, then ranks the rest by score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityInfoData : DataCollection<ActivityInformation, int>
{
    // 选择活动，默认为0
    private int m_SelectIndex;
    /// <summary>
    /// Display order of activity IDs; count and keys read from this list rather than from the
    /// stored activities.
    /// </summary>
    private List<int> intKeys = new List<int>();

    public ActivityInfoData() { }

    public override int selectIndex
    {
        get
        {
            return m_SelectIndex;
        }
        set
        {
            m_SelectIndex = value;
        }
    }

    public override List<int> keys
    {
        get { return intKeys; }
    }

    public override int count
    {
        get { return intKeys.Count; }
    }

    public override void Clear()
    {
        base.Clear();
        intKeys.Clear();
        m_SelectIndex = 0;
    }

    public void AddInfo(int actID, ActivityInformation info)
    {
        // Adding an ID again keeps the first entry.
        if (!_informations.ContainsKey(actID))
        {
            _informations.Add(actID, info);
        }
    }

    // 把 actID 提到最上面
    public void Sort(int actID = -1)
    {
        intKeys.Clear();
        intKeys = CurActIDs();
        intKeys.Sort((int s1, int s2) =>
        {
            // Orders by descending score. The pinned actID scores 10000; every other activity
            // scores its weight plus 1000 when a reward awaits claiming. Because weight is a byte,
            // a claimable activity with weight 5 (1005) outranks one with weight 200 that has
            // nothing to claim, and the pinned one outranks both.
            return (_informations[s2].ID == actID ? 10000 : _informations[s2].weight + (_informations[s2].pleaseReceive ? 1000 : 0))
                .CompareTo(_informations[s1].ID == actID ? 10000 : _informations[s1].weight + (_informations[s1].pleaseReceive ? 1000 : 0));
        });
    }

    //过滤已经完成了领取任务的活动
    private List<int> CurActIDs()
    {
        List<int> intKeys = new List<int>(_informations.Keys);
        foreach (KeyValuePair<int, ActivityInformation> actInfo in _informations)
        {
            int preID = actInfo.Value.preID;
            // Only preID values above 1 count. The predecessor is hidden once SetNoneReceive has
            // marked all its tasks received.
            if (preID > 1 && _informations[preID].M_IsDoneReceive)
            {
                intKeys.Remove(preID);
            }
        }

        return intKeys;
    }
}
