/*
 * Holds the compose shop's recipe table, the player's material counts and the material list of the
 * currently selected product. GetMatListCountByPId is the entry point: it rebuilds the list from
 * the product's recipe and sets the can-buy flag. GetCanBuyCurItem, GetComposeMatCellInfoByIndex
 * and GetCurDataDic then read that result. Item codes 1 and 2 come from the player's gold and
 * diamond totals; any other code must first be stored through SetMatCountByItemCode.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComposeShopData : BaseData
{
    private bool m_IsCanBuy = false;
    private Dictionary<int, ShopInformationManager.ComposeShopInformation> m_DataDic;
    private Dictionary<int, int> m_MatCountDic = new Dictionary<int, int>();
    private List<ComposeMatCellInfo> m_MatDataDic = new List<ComposeMatCellInfo>();

    /// <summary>
    /// Must be called before any lookup, because the recipe table is null until then.
    /// </summary>
    public void Init()
    {
        m_DataDic = Singleton<ShopInformationManager>.instance.GetComposeShopInformation();
    }
    public void Reset()
    {
        m_DataDic.Clear();
    }
    public void SetMatCountByItemCode(int itemCode, int value)
    {
        // Adds an unseen code and then overwrites it, so repeated calls keep the latest count.
        if (!m_MatCountDic.ContainsKey(itemCode))
        {
            m_MatCountDic.Add(itemCode, 0);
        }
        m_MatCountDic[itemCode] = value;
    }
    /// <summary>
    /// Slots are read in order, and the first empty ItemId ends the list. The flag stays true
    /// unless some listed material falls short. For example ItemId1=1 with Amount1=500 and
    /// ItemId2=0 gives one entry, which is buyable only with at least 500 gold. If ItemId1 is 0,
    /// the list is empty and the flag remains true.
    /// </summary>
    private void SetData(int productId)
    {
        m_MatDataDic.Clear();
        m_IsCanBuy = true;
        int haveCount = -1;
        // A product id missing from the recipe table throws KeyNotFoundException.
        ShopInformationManager.ComposeShopInformation info = m_DataDic[productId];
        if (info.ItemId1 != 0)
        {
            haveCount = GetMyCountByItemCode(info.ItemId1);
            if (haveCount < info.Amount1)
            {
                m_IsCanBuy = false;
            }
            m_MatDataDic.Add(new ComposeMatCellInfo(info.ItemId1, haveCount, info.Amount1));
        }
        else
        {
            return;
        }

        if (info.ItemId2 != 0)
        {
            haveCount = GetMyCountByItemCode(info.ItemId2);
            if (haveCount < info.Amount2)
            {
                m_IsCanBuy = false;
            }
            m_MatDataDic.Add(new ComposeMatCellInfo(info.ItemId2, haveCount, info.Amount2));
        }
        else
        {
            return;
        }

        if (info.ItemId3 != 0)
        {
            haveCount = GetMyCountByItemCode(info.ItemId3);
            if (haveCount < info.Amount3)
            {
                m_IsCanBuy = false;
            }
            m_MatDataDic.Add(new ComposeMatCellInfo(info.ItemId3, haveCount, info.Amount3));
        }
        else
        {
            return;
        }

        if (info.ItemId4 != 0)
        {
            haveCount = GetMyCountByItemCode(info.ItemId4);
            if (haveCount < info.Amount4)
            {
                m_IsCanBuy = false;
            }
            m_MatDataDic.Add(new ComposeMatCellInfo(info.ItemId4, haveCount, info.Amount4));
        }
        else
        {
            return;
        }

        if (info.ItemId5 != 0)
        {
            haveCount = GetMyCountByItemCode(info.ItemId5);
            if (haveCount < info.Amount5)
            {
                m_IsCanBuy = false;
            }
            m_MatDataDic.Add(new ComposeMatCellInfo(info.ItemId5, haveCount, info.Amount5));
        }
    }
    public int GetMatCountByItemCode(int itemCode)
    {
        // Throws KeyNotFoundException for a code that was never recorded.
        return m_MatCountDic[itemCode];
    }
    public bool GetCanBuyCurItem()
    {
        return m_IsCanBuy;
    }
    public int GetMatListCountByPId(int productId)
    {
        SetData(productId);
        return m_MatDataDic.Count;
    }

    public ComposeMatCellInfo GetComposeMatCellInfoByIndex(int index)
    {
        return m_MatDataDic[index];
    }
    public List<ComposeMatCellInfo> GetCurDataDic()
    {
        return m_MatDataDic;
    }
    private int GetMyCountByItemCode(int itemCode)
    {
        if (itemCode == 1)
        {
            return DataShortcut.GetMyDatail().M_GoldCash;
        }
        else if (itemCode == 2)
        {
            return DataShortcut.GetMyDatail().M_DiamondCash;
        }
        else
        {
            return GetMatCountByItemCode(itemCode);
        }
    }
}

/// <summary>
/// Describes one material row: its item code, the amount owned when the list was built, and the
/// amount needed.
/// </summary>
public class ComposeMatCellInfo
{
    private const string COLOR_WHITE = "[FFFFFF]";
    private const string COLOR_RED = "[FF0000]";
    private const string COLOR_GREEN = "[00FF41]";
    private int m_ItemCode;
    private int m_HaveCount;
    private int m_NeedCount;
    public ComposeMatCellInfo(int itemCode, int haveCount, int needCount)
    {
        m_ItemCode = itemCode;
        m_HaveCount = haveCount;
        m_NeedCount = needCount;
    }

    public string IconName
    {
        get
        {
            return m_ItemCode.ToString();
        }
    }

    public string Count
    {
        get
        {
            if (m_ItemCode == 1 || m_ItemCode == 2)
            {
                // Gold and diamonds show only the required amount, in red when the player has too
                // little and in green otherwise.
                return (m_HaveCount < m_NeedCount ? COLOR_RED : COLOR_GREEN) + m_NeedCount;
            }
            // Other materials show owned/needed. For example, 1 owned of 3 needed gives the owned
            // count in red, a white slash and 3 in green.
            return (m_HaveCount < m_NeedCount ? COLOR_RED : COLOR_GREEN) + m_HaveCount + COLOR_WHITE + "/" + COLOR_GREEN + m_NeedCount;
        }
    }

    public int NeedCount
    {
        get
        {
            return m_NeedCount;
        }
    }
    public string Name
    {
        get
        {
            return Singleton<ItemInformationManager>.instance[m_ItemCode].itemName;
        }
    }
    public int ItemCode
    {
        get
        {
            return m_ItemCode;
        }
    }
}
