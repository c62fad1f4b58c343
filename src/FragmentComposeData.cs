/*
 * Holds the fragment compose screen's state, filled by the reply handlers in
 * FragmentComposeMessage and read by the controller. It keeps the free, voucher and diamond
 * refresh figures, an absolute refresh deadline, the selected product, the pending compose type
 * and a preview avatar, plus a list of three slot entries. InitFragmentProducts must run before
 * any slot is set or reset, since those calls index into the list directly.
 */
using System.Collections.Generic;
using UnityEngine;


public class FragmentComposeData : BaseData {
    /// <summary>
    /// Pending action that decides what the confirm event sends: refresh or convert.
    /// </summary>
    private FragmentComposeType m_FragmentComposeType;
    private int m_TypeOfFreshOrCheck;
    private int m_ReaminFreeCount;
    private int m_CostMoney;
    private int m_VoucherCount;
    private int m_SysRefleshTime;

    
    private int m_ConvertCode = 0;

    private int m_SelectedProductID;

    /// <summary>
    /// Filled-slot count taken from the reply byte; slots at or past it hold reset entries.
    /// </summary>
    private int m_PidCount;
    private RoleInfo m_RoleInfo;
    private AvatarInfo m_AvatarInfoRole;

    private List<FragmentComposeDetail> m_FragmentProducts = new List<FragmentComposeDetail>();

    public FragmentComposeData() { }

    public void Reset() { }

    public FragmentComposeType M_FragmentCompseType
    {
        get { return this.m_FragmentComposeType; }
    }

    public void SetFragmentComposeType(FragmentComposeType type)
    {
        this.m_FragmentComposeType = type;
    }


    public void SetFragmentComposeDetail(int index, int ProductID, int IsConverted)
    {
        // index must be 0 to 2 after InitFragmentProducts, or the list indexer throws.
        this.m_FragmentProducts[index].SetProductID(ProductID);
        this.m_FragmentProducts[index].SetIsConverted(IsConverted);
    }
    /// <summary>
    /// 预置m_FragmentProducts
    /// </summary>
    public void InitFragmentProducts()
    {
        // New entries keep the C# defaults, product 0 and not converted, until they are set or
        // reset.
        m_FragmentProducts.Clear();
        for (int i = 0; i < 3; i++)
        {
            m_FragmentProducts.Add(new FragmentComposeDetail());
        }
    }
    /// <summary>
    /// 获取碎片类产品信息的数量
    /// </summary>
    /// <returns></returns>
    public int GetFragmentProductsCount()
    {
        return this.m_FragmentProducts.Count;
    }
    /// <summary>
    /// 根据索引得到products
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetProdectIDByIndex(int index)
    {
        return this.m_FragmentProducts[index].GetProductId();
    }

    public FragmentComposeDetail GetFragmentProductByIndex(int index)
    {
        return this.m_FragmentProducts[index];
    }
    /// <summary>
    /// 碎片信息刷新成功后，更新池中碎片的数量
    /// </summary>
    public int M_PidCount
    {
        get { return this.m_PidCount; }
    }

    public void SetPidCount(int count)
    {
        this.m_PidCount = count;
    }

    public int M_SelectedProductID
    {
        get { return this.m_SelectedProductID; }
    }

    public int M_ReaminFreeCount
    {
        get { return this.m_ReaminFreeCount; }
    }

    public void SetReaminFreeCount(int count)
    {
        this.m_ReaminFreeCount = count;
    }

    public int M_CostMoney
    {
        get { return this.m_CostMoney; }
    }
    public void SetCostMoney(int money)
    {
        this.m_CostMoney = money;
    }

    public int M_VoucherCount
    {
        get { return this.m_VoucherCount; }
    }
    public void SetVoucherCount(int count)
    {
        this.m_VoucherCount = count;
        
    }

    public int M_SysRefleshTime
    {
        get { return this.m_SysRefleshTime; }
    }
    public void SetSysRefleshTime(int time)
    {
        // Turns seconds-from-now into an absolute Time.time deadline: at 120.7 with 3600, the
        // fraction is dropped and the result is 3720.
        this.m_SysRefleshTime = (int)Time.time + time;
    }


    public void SetConvertCode(int code)
    {
        this.m_ConvertCode = code;
    }

    public void InitRoleInfo()
    {
        // A fresh RoleInfo on each call discards preview equipment changes made since the last
        // refresh.
        m_RoleInfo = new RoleInfo();
        m_RoleInfo.InitMainRoleInfo(DataShortcut.GetMyDatail().GetAvatarInfo());
        m_AvatarInfoRole = m_RoleInfo.M_MainAvatar;
    }

    public AvatarInfo M_AvatarInfoRole
    {
        get { return m_AvatarInfoRole; }
    }

    public void SetSelectProductId(int value)
    {
        this.m_SelectedProductID = value;
    }

    /// <summary>
    /// reset
    /// </summary>
    public void ResetFragmentComposeDetail(int index)
    {
        // Marks the slot empty through Init.
        this.m_FragmentProducts[index].Init();
    }



}

public class FragmentComposeDetail
{
    private int m_ProductID ;
    private bool m_IsConverted  ;
    public FragmentComposeDetail(){ }

    public void Init()
    {
        // -1 marks an empty slot, and the converted flag is set true.
        this.m_ProductID = -1;
        this.m_IsConverted = true;
    }
    public int GetProductId()
    {
        return this.m_ProductID;
    }

    public void SetProductID(int id)
    {
        this.m_ProductID = id;
    }

    public bool M_IsConverted
    {
        get { return this.m_IsConverted;}
    }

    public void SetIsConverted(int IsConverted)
    {
        // Only 0 maps to true; 1 or any other value gives false.
        this.m_IsConverted = (IsConverted == 0) ? true : false;
    }




}
