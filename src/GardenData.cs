/*
 * Holds the garden state. m_GrardenList has one entry per owned slot, with null meaning empty,
 * followed by a marker entry carrying the open-slot item code, which stands for the purchase slot
 * at index M_TotalSlotCount. m_FlowerList is a copy of the GarderFlowerModel catalogue. Harvest
 * end times are kept on the Time.time clock, and 0 marks a slot ready to harvest.
 */
using System.Collections.Generic;
using UnityEngine;

public class GardenData : BaseData
{
    /// <summary>
    /// The item code that tags the purchase-slot marker.
    /// </summary>
    private const int  m_OpenSlotItemCode = 800000;
    private int        m_TotalSlotCount;
    private int        m_FlowerCount;
    private List<GardenInfo> m_GrardenList = new List<GardenInfo>();
    private List<GardenInfo> m_FlowerList = new List<GardenInfo>();

    public GardenData() { }

    public int M_TotalSlotCount { get { return m_TotalSlotCount; } }
    public int M_FlowerCount { get { return m_FlowerCount; } }

    public void Reset()
    {
        m_TotalSlotCount = 0;
        m_FlowerCount = 0;
        m_GrardenList.Clear();
        m_FlowerList.Clear();
    }

    /// <summary>
    /// Rebuilds the list as count nulls and zeroes the flower count; callers then fill slots with
    /// AddGarderDataInfo and append the marker with SetOpenSlotItemCode.
    /// </summary>
    public void SetTotalSlotCount(int count)
    {       
        m_TotalSlotCount = count;

        m_GrardenList.Clear();
        m_FlowerCount = 0;

        for (int i = 0; i < M_TotalSlotCount; i++)
        {
            m_GrardenList.Add(null);
        }
    }

    public void SetFlowerCount(int count)
    {
        m_FlowerCount = count;
    }

    public void AddFlowerCount()
    {
        m_FlowerCount++;
    }

    public void SetOpenSlotItemCode()
    {
        GardenInfo info = new GardenInfo();
        info.SetGarderInfoItemCode(m_OpenSlotItemCode);

        m_GrardenList.Add(info);
    }

    public bool IsOutofMaxSlot()
    {
        // Capacity is exceeded only above 50 slots.
        return m_TotalSlotCount > 50;
    }

    public void InitFlowerData()
    {
        m_FlowerList.Clear();
        for (int i = 0; i < Singleton<GarderFlowerModel>.instance.count; i++)
        {
            int garderFlowerIndex = Singleton<GarderFlowerModel>.instance.keys[i];
            GarderFlowerModelInfo garderFlowerInfo = Singleton<GarderFlowerModel>.instance[garderFlowerIndex];

            GardenInfo newGardenInfo = new GardenInfo();
            newGardenInfo.SetGarderInfo(garderFlowerInfo);
            m_FlowerList.Add(newGardenInfo);
        }
    }

    public void AddGarderDataInfo(int slot, int itemCode, int harvestTime)
    {
        // A slot past the list end is ignored; a negative slot would throw.
        if (m_GrardenList.Count <= slot) { return; }

        if (m_GrardenList[slot] == null)
        {
            m_GrardenList[slot] = new GardenInfo();
        }

        // Converts relative seconds to a Time.time end, so a value of 30 received at Time.time
        // 100.4 ends at 130.
        m_GrardenList[slot].SetHavestEndTime(harvestTime + (int)Time.time);
        m_GrardenList[slot].SetGarderInfo(Singleton<GarderFlowerModel>.instance[itemCode]);
    }

    public void RemoveGarderDataInfo(int slot)
    {
        RemoveGardenInfo(slot);
        m_FlowerCount--;
    }

    /// <summary>
    /// Clears the bought index and appends a new marker. With 5 slots and the marker at 5, buying
    /// slot 5 with a total of 6 leaves index 5 empty and moves the marker to index 6.
    /// </summary>
    public void BuyGarderDataInfo(int buySlot,int totalSlotCount)
    {
        m_TotalSlotCount = totalSlotCount;

        RemoveGardenInfo(buySlot);
        SetOpenSlotItemCode();
    }

    private void RemoveGardenInfo(int slot)
    {
        if (m_GrardenList.Count <= slot) { return; }

        if (m_GrardenList[slot] != null)
        {
            m_GrardenList[slot] = null;
        }
    }

    public int GetGarderDataInfoCount()
    {
        return m_GrardenList.Count;
    }

    public GardenInfo GetGarderDataInfo(int slot)
    {
        return HasGardenDataInfo(slot) ? m_GrardenList[slot] : null;            
    }

    public bool HasGardenDataInfo(int slot)
    {
        return m_GrardenList.Count > slot && m_GrardenList[slot] != null;       
    }

    public int GetGarderFlowerCount()
    {
        return m_FlowerList.Count;
    }

    public GardenInfo GetGarderFlowerInfo(int index)
    {
        return HasFlowerInfo(index) ? m_FlowerList[index] : null;        
    }

    public bool HasFlowerInfo(int index)
    {
        return m_FlowerList.Count > index && m_FlowerList[index] != null;        
    }

    public bool IsSelectLastSlot(int slot)
    {
        // True when the index equals the owned-slot count, which is where the marker sits.
        return M_TotalSlotCount == slot;
    }

    public void ResetFlowerHarvestTime(int slot)
    {
        if (HasGardenDataInfo(slot))
        {
            m_GrardenList[slot].SetHavestEndTime(0);
        }
    }

    public bool CanHarvest(int slot)
    {
        // Relies on the end time having been reset to 0 by ResetFlowerHarvestTime.
        return m_GrardenList.Count > slot && m_GrardenList[slot].M_HarvestEndTime == 0;
    }

    public bool CanCultivate(int slot)
    {
        // A null entry, or an index past the list end, counts as free to cultivate.
        return !HasGardenDataInfo(slot);
    }

    public bool IsOpenSlotItemCode(int itemCode)
    {
        return m_OpenSlotItemCode == itemCode;
    }
}
