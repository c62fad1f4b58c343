/*
 * Models badges as chains. Each chain starts at a config row flagged as a beginning and links
 * forward through upMarkId to later badges. FriendsMarkData builds one chain per beginning row,
 * applies server updates to the first chain holding a mark id, and builds one display cell per
 * chain. Cells cache whether any step is owned or in use, and the list orders chains by the head
 * badge's display priority, highest first. Controller lookups by UI index go through this list, so
 * its order decides which chain an index means.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One badge step in a chain. The head node stands for the whole chain in the display list.
/// </summary>
public class FriendsMarkItemInfo
{
    public int id;
    public int nMarkId;
    public bool isUse = false;

    public FriendsMarkItemInfo nextMarkItem;

    /// <summary>
    /// -1 means no time has been set. serialIsGet treats any value above -1 as owned.
    /// </summary>
    public int nGetTime = -1;
    public int nEndTime = -1;

    public int getDispPriority()
    {
        // A mark id with no config row is treated as priority 0 when sorting.
        FriendsMarkCfgInfo cfgData = Singleton<FriendsMarkModel>.instance[this.nMarkId];
        if (cfgData != null)
        {
            return cfgData.dispPriority;
        }
        return 0;
    }

    public void addNextMark(FriendsMarkItemInfo next)
    {
        this.nextMarkItem = next;
    }

    /// <summary>
    /// Walks the chain counting steps. For A -&gt; B -&gt; C, index 0 returns A and 2 returns C,
    /// while 3 or any negative index returns null.
    /// </summary>
    public FriendsMarkItemInfo getMarkByIndex(int idxSize)
    {
        if (idxSize == 0)
        {
            return this;
        }
        int idx = 0;
        FriendsMarkItemInfo nextItem = this.nextMarkItem;
        while (nextItem != null)
        {
            idx++;
            if (idxSize == idx)
            {
                return nextItem;
            }
            nextItem = nextItem.nextMarkItem;
        }
        return null;
    }

    /// <summary>
    /// True when any step in the chain has a get time above -1.
    /// </summary>
    public bool serialIsGet()
    {
        if (this.nGetTime > -1)
        {
            return true;
        }
        FriendsMarkItemInfo nextItem = this.nextMarkItem;
        while (nextItem != null)
        {
            if (nextItem.nGetTime > -1)
            {
                return true;
            }
            nextItem = nextItem.nextMarkItem;
        }
        return false;
    }

    /// <summary>
    /// True when any step in the chain is marked in use.
    /// </summary>
    public bool serialIsUse()
    {
        if (this.isUse)
        {
            return true;
        }
        FriendsMarkItemInfo nextItem = this.nextMarkItem;
        while (nextItem != null)
        {
            if (nextItem.isUse)
            {
                return true;
            }
            nextItem = nextItem.nextMarkItem;
        }
        return false;
    }

    public bool isExistMarkId(int markId)
    {
        if (this.nMarkId == markId)
        {
            return true;
        }
        FriendsMarkItemInfo nextItem = this.nextMarkItem;
        while (nextItem != null)
        {
            if (nextItem.nMarkId == markId)
            {
                return true;
            }
            nextItem = nextItem.nextMarkItem;
        }
        return false;
    }

    /// <summary>
    /// Counts every node including this one, so a lone head gives 1 and A -&gt; B -&gt; C gives 3.
    /// </summary>
    public int getMarkSize()
    {
        int size = 1;
        FriendsMarkItemInfo nextItem = this.nextMarkItem;
        while (nextItem != null)
        {
            nextItem = nextItem.nextMarkItem;
            size++;
        }
        return size;
    }

    /// <summary>
    /// Updates only the first node with this mark id and reports whether one was found. A byte of 1
    /// means in use; any other value means not in use.
    /// </summary>
    public bool setMarkInfo(int markId, byte isUse, int nGetTime, int nEndTime, int id)
    {
        if (this.nMarkId == markId)
        {
            this.nGetTime = nGetTime;
            this.isUse = (isUse==1?true:false);
            this.nEndTime = nEndTime;
            this.id = id;
            return true;
        }
        FriendsMarkItemInfo nextItem = this.nextMarkItem;
        while (nextItem != null)
        {
            if (nextItem.nMarkId == markId)
            {
                nextItem.nGetTime = nGetTime;
                nextItem.isUse = (isUse == 1 ? true : false);
                nextItem.nEndTime = nEndTime;
                nextItem.id = id;
                return true;
            }
            nextItem = nextItem.nextMarkItem;
        }
        return false;
    }

    /// <summary>
    /// Uses the same search as setMarkInfo but changes only the use flag.
    /// </summary>
    public bool updateMarkUse(int markId, byte isUse)
    {
        if (this.nMarkId == markId)
        {
            this.isUse = (isUse == 1 ? true : false);
            return true;
        }
        FriendsMarkItemInfo nextItem = this.nextMarkItem;
        while (nextItem != null)
        {
            if (nextItem.nMarkId == markId)
            {
                nextItem.isUse = (isUse == 1 ? true : false);
                return true;
            }
            nextItem = nextItem.nextMarkItem;
        }
        return false;
    }
}

public class FriendsMarkUIMarkCell : IComparable<FriendsMarkUIMarkCell>
{
    public bool isUse = false;
    public bool isGet = false;
    public int markId;
    public string name;
    public FriendsMarkItemInfo beginItem;

    public string M_markId
    {
        get
        {
            return markId.ToString();
        }
    }
    public string M_name
    {
        get
        {
            return name;
        }
    }
    public bool M_isUse
    {
        get
        {
            return isUse;
        }
    }

    /// <summary>
    /// A badge in use reports not-got here, so the two flags never both read true.
    /// </summary>
    public bool M_isGet
    {
        get
        {
            if (isUse)
            {
                return false;
            }
            return isGet;
        }
    }

    /// <summary>
    /// Orders by the head's display priority, highest first. Priorities 5 and 3 return -1, which
    /// puts 5 first. Ties return 0, and List.Sort does not keep their earlier order.
    /// </summary>
    public int CompareTo(FriendsMarkUIMarkCell data)
    {
        int a = this.beginItem.getDispPriority();
        int b = data.beginItem.getDispPriority();
        if (a == b)
        {
            return 0;
        }
        else if (a > b)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
}

public class FriendsMarkUIListCollection : DataCollection<FriendsMarkUIMarkCell>
{
    /// <summary>
    /// Holds one cell per chain. After sortDisp runs, UI indexes refer to positions in this list.
    /// </summary>
    private List<FriendsMarkUIMarkCell> m_Infos = new List<FriendsMarkUIMarkCell>();

    public override int count
    {
        get { return m_Infos.Count; }
    }

    //排序
    public void sortDisp()
    {
        m_Infos.Sort();
    }

    public void reset()
    {
        m_Infos.Clear();
    }

    /// <summary>
    /// Finds the cell whose chain contains the mark id at any step, not only at its head. Returns
    /// null if no chain does.
    /// </summary>
    public FriendsMarkUIMarkCell getDataCellByMarkId(int nMarkId)
    {
        for (int i = 0; i < m_Infos.Count; i++)
        {
            FriendsMarkUIMarkCell one = m_Infos[i];
            if (one.beginItem.isExistMarkId(nMarkId) == true)
            {
                return one;
            }
        }
        return null;
    }

    public void addCellData(FriendsMarkUIMarkCell data)
    {
        m_Infos.Add(data);
    }

    public override FriendsMarkUIMarkCell GetDataValueAt(int index)
    {
        // An index at or past the end returns null instead of throwing.
        return m_Infos.Count > index ? m_Infos[index] : null;
    }
}

public class FriendsMarkData : BaseData
{
    private FriendsMarkUIListCollection m_showUIList = new FriendsMarkUIListCollection();

    //所有徽章数据
    private List<FriendsMarkItemInfo> m_allMarks = new List<FriendsMarkItemInfo>();

    public void Reset()
    {
    }

    public FriendsMarkUIListCollection getUIDataCollection()
    {
        return m_showUIList;
    }

    public void refeshUIShowList()
    {
        m_showUIList.AcceptChanges();
    }

    public void initUIListCollection()
    {
        // Clears and refills the same collection instance, so anything already holding it keeps a
        // valid reference.
        m_showUIList.reset();

        foreach (FriendsMarkItemInfo oneItem in m_allMarks)
        {
            ItemInformationManager.ItemInformation itemData =
            Singleton<ItemInformationManager>.instance[oneItem.nMarkId];
            FriendsMarkUIMarkCell cellData = new FriendsMarkUIMarkCell();
            cellData.markId = oneItem.nMarkId;
            cellData.name = itemData.itemName;
            // Flags summarise the whole chain, so a chain counts as used or got if any one of its
            // steps is.
            cellData.isUse = oneItem.serialIsUse();
            cellData.isGet = oneItem.serialIsGet();
            cellData.beginItem = oneItem;

            m_showUIList.addCellData(cellData);
        }

        // Sorting happens before the change notice, so the view reads the final order.
        m_showUIList.sortDisp();

        refeshUIShowList();
    }

    public void updateMarkInfo(int markId, byte isUse, int nGetTime, int nEndTime, int id)
    {
        // Mark ids with no config row are ignored entirely.
        FriendsMarkCfgInfo cfgData = Singleton<FriendsMarkModel>.instance[markId];
        if (cfgData != null)
        {
            foreach (FriendsMarkItemInfo oneItem in m_allMarks)
            {
                // Stops at the first chain holding the mark id. If two chains share an id, only
                // the earlier one is updated.
                if (oneItem.setMarkInfo(markId, isUse, nGetTime, nEndTime, id) == true)
                {
                    break;
                }
            }
        }
    }

    public void updateMarkUse(int markId, byte isUse)
    {
        FriendsMarkCfgInfo cfgData = Singleton<FriendsMarkModel>.instance[markId];
        if (cfgData != null)
        {
            foreach (FriendsMarkItemInfo oneItem in m_allMarks)
            {
                if (oneItem.updateMarkUse(markId, isUse) == true)
                {
                    break;
                }
            }

            // The display cell is fixed in place without resorting. Sort order depends only on
            // display priority, not on use state.
            FriendsMarkUIMarkCell uiData = m_showUIList.getDataCellByMarkId(markId);
            if (null != uiData)
            {
                // The cell flag is recomputed over the whole chain.
                uiData.isUse = uiData.beginItem.serialIsUse();
            }
        }
    }

    public void initAllMark()
    { 
        m_allMarks.Clear();

        // Only config rows with isBegin equal to 1 start a chain. Other rows join a chain only
        // through upMarkId links.
        int cnt = Singleton<FriendsMarkModel>.instance.count;
        for (int i = 0; i < cnt; i++)
        {
            FriendsMarkCfgInfo cfgData = Singleton<FriendsMarkModel>.instance.GetDataValueAt(i);
            if (cfgData.isBegin != 1)
            {
                continue;
            }
            addRootItem(cfgData);
        }
    }

    public void addRootItem(FriendsMarkCfgInfo data)
    {
        int loopCnt = 0;
        FriendsMarkItemInfo beginItem = new FriendsMarkItemInfo();
        beginItem.nMarkId = data.markId;
        this.m_allMarks.Add(beginItem);
        FriendsMarkItemInfo parent = beginItem;

        FriendsMarkItemInfo oneItem;
        FriendsMarkCfgInfo nextData;
        int nextId = data.upMarkId;
        // Follows upMarkId until it is 0 or less or names a missing config. Rows 10 -> 20 -> 0
        // give the two-node chain 10, 20.
        while (nextId > 0)
        {
            loopCnt++;
            // Caps the walk at 999 added nodes, so a cycle in upMarkId cannot loop forever.
            if (loopCnt >= 1000)
            {
                break;
            }
            nextData = Singleton<FriendsMarkModel>.instance[nextId];
            if (nextData == null)
            {
                // A missing config ends the chain. Setting nextId to 0 makes the loop condition
                // fail.
                nextId = 0;
                continue;
            }
            oneItem = new FriendsMarkItemInfo();
            oneItem.nMarkId = nextId;
            parent.addNextMark(oneItem);
            parent = oneItem;
            nextId = nextData.upMarkId;
        }
    }

    public FriendsMarkItemInfo getMarkByUIIndex(int idx)
    {
        // Maps a displayed row to its chain head, or to null for an index past the end.
        FriendsMarkUIMarkCell cell = m_showUIList.GetDataValueAt(idx);
        return cell != null ? cell.beginItem : null;
    }
}
