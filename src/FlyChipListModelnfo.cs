/// <summary>
/// FileName:FlyChipListModelnfo.cs
/// Description:FlyChipUp列表的数据结构
/// </summary>
public class FlyChipListModelnfo
{
    /// <summary>
    /// Base price in fly chips before any discount. GetPrice scales it by the stored percentage.
    /// </summary>
    private const int FlyUpNeedChipCount = 100;

    private int m_itemCode; //ItemCode
    private string m_Name; //名称
    private SignType m_SignType; //标志位
    /// <summary>
    /// Percentage of the base price, so 80 means 80%. A value of -1 marks an entry that got no
    /// discount, and GetPrice treats it as full price.
    /// </summary>
    private int m_Discount; //折扣
    private bool m_selection; //是否选中

    public FlyChipListModelnfo()
    {
    }

    public SignType M_SignType
    {
        get
        {
            return m_SignType;
        }
    }

    public string M_Name
    {
        get
        {
            return m_Name;
        }
    }

    public bool IsSelection
    {
        get
        {
            return m_selection;
        }
        set
        {
            m_selection = value;
        }
    }

    public int M_ItemCode
    {
        get
        {
            return m_itemCode;
        }
    }

    public int M_Discount
    {
        get
        {
            return m_Discount;
        }
    }

    //设置信息
    public void SetInfo(int itemCode, string name, SignType signType, int discount)
    {
        m_itemCode = itemCode;
        m_Name = name;
        m_SignType = signType;
        m_Discount = discount;
        // Every SetInfo call leaves the entry unselected. Inside this class, the selection changes
        // only through IsSelection.
        m_selection = false;
    }

    //设置标志
    public void SetSignType(SignType signType)
    {
        m_SignType = signType;
    }

    //获取折扣后的价格
    public int GetPrice()
    {
        if (m_Discount == -1)
        {
            return FlyUpNeedChipCount;
        }
        // The float product is truncated to an int. Discount 80 gives 100 * 0.8 = 80, and discount
        // 100 gives the full 100.
        return (int)(FlyUpNeedChipCount * (m_Discount / 100.0f));
    }
}
