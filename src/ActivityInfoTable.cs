/*
 * Loads activity rows into a singleton collection and, as each row is handled, records which
 * activities name a predecessor. ContainsActId answers from that map. ActSort can reorder the
 * stored rows by period.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ActivityInfoTable : CollectionSingleton<ActivityInfoTable, ActivityInformation, int>
{
    private Dictionary<int, int> m_DicActIds = new Dictionary<int, int>();

    protected override bool OnInformationHanlder(ActivityInformation information)
    {
        int preActivityID = information.preID;
        // Rows with preID 0 are left out; for a repeated ID, the first predecessor stays.
        if (preActivityID != 0 && !m_DicActIds.ContainsKey((information.ID)))
        {
            m_DicActIds.Add(information.ID, preActivityID);
        }

        return base.OnInformationHanlder(information);
    }

    public bool ContainsActId(int actID)
    {
        return m_DicActIds.ContainsKey(actID);
    }

    // 排序（预留接口）
    public void ActSort()
    {
        List<KeyValuePair<int, ActivityInformation>> mList = new List<KeyValuePair<int, ActivityInformation>>(_informations);
        // Rebuilds _informations in descending order of period, compared as strings.
        mList.Sort((KeyValuePair<int, ActivityInformation> s1, KeyValuePair<int, ActivityInformation> s2) =>
        {
            return s2.Value.period.CompareTo(s1.Value.period);
        });

        _informations.Clear();
        foreach (KeyValuePair<int, ActivityInformation> item in mList)
        {
            _informations.Add(item.Key, item.Value);
        }
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
