/*
 * Holds the fly chip upgrade lists. Bag items with M_IsForever set are split between m_AllMing and
 * m_AllMount, and each entry is priced from the current discount settings. The prop type picks
 * which list is shown, and sorting copies that list into m_CurList grouped by sign type. Index
 * access, the data count and the CanUp count all read m_CurList, so SortCurList must run first.
 * One entry is selected at a time, and each select or clear raises FLYCHIPUP_REFRESH_UP_BTN with
 * whether the upgrade can be afforded.
 */
using System.Collections.Generic;
/// <summary>
/// FileName:FlyChipUpData.cs
/// Description:翅膀升级数据类
/// </summary>
public class FlyChipUpData : BaseData
{
    private List<FlyChipListModelnfo> m_AllMount = new List<FlyChipListModelnfo>(); //存储所有坐骑的数据
    private List<FlyChipListModelnfo> m_AllMing = new List<FlyChipListModelnfo>(); //存储所有明的数据
    /// <summary>
    /// Null until SortCurList runs. It is a new list that refers to the same entry objects.
    /// </summary>
    private List<FlyChipListModelnfo> m_CurList; //当前显示的列表
    private FlyChipListModelnfo m_CurInfo; //当前被选择的信息
    private PropType m_CurPropType; //当前道具类型
    private int m_FlyChipCount; //飞行翅膀的数量
    private int m_Discount; //全局折扣
    private int[] m_DiscountItemCodes; //折扣道具

    public FlyChipUpData()
    {
    }

    //购买成功后置位
    public void UpdateSignByItemCode(int itemCode)
    {
        //坐骑
        foreach (FlyChipListModelnfo info in m_AllMount)
        {
            if (info.M_ItemCode == itemCode)
            {
                // The item code is searched in both lists, and every matching entry is marked Fly.
                info.SetSignType(SignType.Fly);
            }
        }

        //翅膀
        foreach (FlyChipListModelnfo info in m_AllMing)
        {
            if (info.M_ItemCode == itemCode)
            {
                info.SetSignType(SignType.Fly);
            }
        }
    }

    //设置折扣数据
    public void SetDiscount(int discount, int[] discountItemCodes)
    {
        m_Discount = discount;
        m_DiscountItemCodes = discountItemCodes;
    }

    //根据ItemCode获取返回的折扣
    private int GetDiscountByItemCode(int itemCode)
    {
        // Discount 100 means no discount for anything. Otherwise a first code of 0 applies the
        // discount to every item, and any other codes limit it to the listed items. At least one
        // code is expected whenever the discount isn't 100. Example: discount 80 with codes {5, 9}
        // gives item 9 a discount of 80 and item 7 a discount of 100.
        if (m_Discount == 100)
        {
            return 100;
        }
        //全场折扣
        else if (m_DiscountItemCodes[0] == 0)
        {
            return m_Discount;
        }
        //单一折扣
        else
        {
            for (int i = 0; i < m_DiscountItemCodes.Length; i++)
            {
                if (m_DiscountItemCodes[i] == itemCode)
                {
                    return m_Discount;
                }
            }

            return 100;
        }
    }

    //添加数据到AllMount,AllMing中
    public void AddBagList(BagInformation itemInfo)
    {
        // Time-limited items never enter either list.
        if (!itemInfo.M_IsForever)
        {
            return;
        }
        FlyChipListModelnfo info = new FlyChipListModelnfo();

        byte smallType = itemInfo.GetSmallType();
        int itemCode = itemInfo.GetItemCode();
        string name = itemInfo.GetDisplayName();
        SignType signType = itemInfo.GetSignType();
        // Entries that are not CanUp keep -1, so only upgradable entries get a discount.
        int discount = -1;
        if (signType == SignType.CanUp)
        {
            discount = GetDiscountByItemCode(itemInfo.GetItemCode());
        }

        // Small type 6 for a male player, or 106 otherwise, goes to m_AllMing; every other small
        // type goes to m_AllMount.
        if (smallType == (DataShortcut.GetMyDatail().M_Gender == Gender.Male ? 6 : 106))
        {
            info.SetInfo(itemCode, name, signType, discount);
            m_AllMing.Add(info);
        }
        else
        {
            info.SetInfo(itemCode, name, signType, discount);
            m_AllMount.Add(info);
        }
    }

    //设置飞行翅膀的数量
    public void SetFlyChipCount(int count)
    {
        m_FlyChipCount = count;
    }

    //设置道具类型
    public void SetCurPropType(PropType propType)
    {
        m_CurPropType = propType;
        SortCurList();
    }

    //获取当前列表数据
    private List<FlyChipListModelnfo> GetCurList()
    {
        return m_CurPropType == PropType.Mount ? m_AllMount : m_AllMing;
    }

    //设置当前选中信息
    public void SetCurInfo(FlyChipListModelnfo curInfo)
    {
        if (m_CurInfo != null)
        {
            m_CurInfo.IsSelection = false;
        }
        curInfo.IsSelection = true;
        m_CurInfo = curInfo;
        // Example: 90 chips and a price of 80 sends true. The previous entry is deselected first,
        // so only one row is marked selected.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FLYCHIPUP_REFRESH_UP_BTN, m_FlyChipCount >= m_CurInfo.GetPrice());
    }

    //获取当前选中信息
    public FlyChipListModelnfo GetCurInfo()
    {
        return m_CurInfo;
    }

    //清除当前选中信息
    public void ClearCurInfo()
    {
        if (m_CurInfo != null)
        {
            m_CurInfo.IsSelection = false;
        }
        m_CurInfo = null;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FLYCHIPUP_REFRESH_UP_BTN, false);
    }

    //设置getter方法
    public PropType GetCurPropType()
    {
        return m_CurPropType;
    }

    public int GetFlyChipCount()
    {
        return m_FlyChipCount;
    }

    public int GetDataCount()
    {
        return m_CurList.Count;
    }

    public FlyChipListModelnfo GetInfoByIndex(int index)
    {
        // The index is one-based, so 1 returns the first sorted entry.
        return m_CurList[index - 1];
    }

    //排序
    public void SortCurList()
    {
        m_CurList = Sort();
    }

    private List<FlyChipListModelnfo> Sort()
    {
        List<FlyChipListModelnfo> curList = GetCurList();
        List<FlyChipListModelnfo> sortedList = new List<FlyChipListModelnfo>();

        // The order is CanUp, then Fly. For prop type Ming the result stops there; otherwise Walk
        // and then Stop follow, and any other sign type is left out. Example: a mount list [Stop
        // A, CanUp B, Fly C, Walk D] becomes [B, C, D, A].
        SortRule(curList, sortedList, SignType.CanUp);
        SortRule(curList, sortedList, SignType.Fly);

        if (m_CurPropType == PropType.Ming)
        {
            return sortedList;
        }

        SortRule(curList, sortedList, SignType.Walk);
        SortRule(curList, sortedList, SignType.Stop);
        return sortedList;
    }

    //将排好序的数据添加到对应的sortedList中去
    private void SortRule(List<FlyChipListModelnfo> list, List<FlyChipListModelnfo> sortedList, SignType signType)
    {
        // Entries keep their stored order within each sign group.
        foreach (FlyChipListModelnfo info in list)
        {
            if (info.M_SignType == signType)
            {
                sortedList.Add(info);
            }
        }
    }

    //重置
    public void Reset()
    {
    }

    //获取可升级的数量 用于提示
    public int GetCanUpCount()
    {
        int count = 0;
        // Counts only the sorted list, so the result follows the prop type currently shown.
        foreach (FlyChipListModelnfo info in m_CurList)
        {
            if (info.M_SignType == SignType.CanUp)
            {
                count++;
            }
        }
        return count;
    }

    public void ClearData()
    {
        // m_CurList and m_CurInfo are left as they are.
        m_AllMing.Clear();
        m_AllMount.Clear();
    }
}
