/*
 * Builds and serves evolve chains from the AvatarEvolveInfo table, where each record links an item
 * to the item it evolves into. AllInformationHanlder groups the records into chains once, and the
 * query methods then read only the cached chains.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarEvolveModel : CollectionSingleton<AvatarEvolveModel,AvatarEvolveInfo,int>
{
    /// <summary>
    /// Maps every code in a chain to that chain's single shared List, so GetEvolveItemsByItem hands
    /// out the cached list itself.
    /// </summary>
    private Dictionary<int, List<int>> m_EvolveItems = new Dictionary<int, List<int>>();
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    protected override void AllInformationHanlder()
    {
        for (int i = 0; i < count; i++)
        {
            AvatarEvolveInfo info = GetDataValueAt(i);
            List<int> evolveItems = new List<int>();
            // Relies on each chain's records sitting consecutively. For records X→Y and Y→Z: Y has
            // a record, so X is added and i moves on; Z has none, so Y and Z are added, giving
            // [X,Y,Z]. The outer i++ then starts the next chain, and Dictionary.Add throws if a
            // code appears in two chains.
            while (this[info.m_EvolveItemCode] != null)
            {
                i++;
                evolveItems.Add(info.m_ItemCode);
                info = GetDataValueAt(i);
            }

            if (this[info.m_EvolveItemCode] == null)
            {
                evolveItems.Add(info.m_ItemCode);
                evolveItems.Add(info.m_EvolveItemCode);
            }

            foreach (int code in evolveItems)
            {
                m_EvolveItems.Add(code, evolveItems);//缓存变异物品列表
            }
        }

    }


    public bool IsMaxEvolveItem(int itemCode)
    {
        if (m_EvolveItems.ContainsKey(itemCode))
        {
            int length = m_EvolveItems[itemCode].Count;
            return m_EvolveItems[itemCode][length - 1] == itemCode;
        }
        return false;
    }

    public bool ContainsEvolveItem(int evloveItemCode)
    {
        return m_EvolveItems.ContainsKey(evloveItemCode);
    }

    public List<int> GetEvolveItemsByItem(int itemCode)
    {
        return m_EvolveItems.ContainsKey( itemCode) ?  m_EvolveItems[itemCode] : null;
    }

    public int GetBaseItemCode(int itemCode)
    {
        return m_EvolveItems.ContainsKey(itemCode) ? m_EvolveItems[itemCode][0] : 0;
    }


    public int GetMaxItemCode(int itemCode)
    {
        return m_EvolveItems.ContainsKey(itemCode) ? m_EvolveItems[itemCode][m_EvolveItems[itemCode].Count - 1] : 0;
    }
}
