/// <summary>
/// Row model for the gift ranking lists, extending BlogBase with gift, weight, remind and ranking
/// fields that are set through Set methods and read through M_ properties. Weights are stored
/// already formatted by CommonUtil.GetWeightString. Some getters compute a value on every read:
/// M_AttentionState asks the social data for the member's relation sprite, and M_VipName and M_Sex
/// build names from BlogBase values.
/// </summary>
public class GiftRankInfo : BlogBase
{
    private int m_Switch;
    private string m_TotalWeight;
    private string m_ID;
    private string m_Weight;
    private string m_AttentionState;
    private string m_FansName;
    private string m_BgName;
    private float m_FansAlpha;

    private int m_GiftId;
    private int m_ItemCode;
    private string m_GiftName;
    private int m_GiftNum;
    private int m_RenindNum;
    private int m_RankNum;

    public GiftRankInfo()
    {

    }

    public int M_Switch
    {
        get
        {
            return m_Switch;
        }
    }

    public string M_TotalWeight
    {
        get
        {
            return m_TotalWeight;
        }
    }

    public void SetTotalWeight(int totalWeight)
    {
        m_TotalWeight = CommonUtil.GetWeightString(totalWeight);
    }

    public int M_ItemCodeNum
    {
        get
        {
            return m_ItemCode;
        }
    }

    /// <summary>
    /// Text form of the item code; M_ItemCodeNum returns the raw int.
    /// </summary>
    public string M_ItemCode
    {
        get
        {
            return m_ItemCode.ToString();
        }
    }

    public void SetItemCode(int code)
    {
        m_ItemCode = code;
    }

    public void SetMemBerId(long memeberId)
    {
        m_memberid = memeberId;
    }

    public void SetWeight(int weight)
    {
        m_Weight = CommonUtil.GetWeightString(weight);
    }

    public string M_Weight
    {
        get
        {
            return m_Weight;
        }
    }

    public string M_AttentionState
    {
        get
        {
            return DataShortcut.M_FriendsBlogSocialData.GetMySocialRelationSprite(m_memberid);
        }
    }

    public string M_FansName
    {
        get
        {
            return m_FansName;
        }
    }

    public void SetFansName(string fansName)
    {
        m_FansName = fansName;
    }

    public float M_FansAlpha
    {
        get
        {
            return m_FansAlpha;
        }
    }

    /// <summary>
    /// True once SetWeight has stored non-empty text from GetWeightString.
    /// </summary>
    public bool M_HaveWeight
    {
        get
        {
            return !string.IsNullOrEmpty(m_Weight);
        }
    }

    public string M_GiftName
    {
        get
        {
            return m_GiftName;
        }
    }

    public void SetGiftName(string name)
    {
        m_GiftName = name;
    }

    public int M_GiftNum
    {
        get
        {
            return m_GiftNum;
        }
    }

    public void SetGiftNum(int num)
    {
        m_GiftNum = num;
    }

    public int M_GiftId
    {
        get
        {
            return m_GiftId;
        }
    }

    public void SetGiftId(int giftId)
    {
        m_GiftId = giftId;
    }

    /// <summary>
    /// Returned as text, and "0" until SetRemindNum runs.
    /// </summary>
    public string M_RemindNum
    {
        get
        {
            return m_RenindNum.ToString();
        }
    }

    public void SetRemindNum(int num)
    {
        m_RenindNum = num;
    }

    public string M_BgName
    {
        get
        {
            return m_BgName;
        }
    }

    public void SetSpriteName(int index)
    {
        // Only positions 2 and 3 assign a background. Other indexes keep whatever was set before,
        // so an entry that moves from index 2 to index 5 still shows the index-2 background.
        if (index == 2)
        {
            m_BgName = "Paiming2_2";
        }
        if (index == 3)
        {
            m_BgName = "Paiming2_3";
        }
    }

    public string M_VipName
    {
        get
        {
            // For example, M_Vip 3 gives "vipnew3".
            return "vipnew" + M_Vip;
        }
    }

    public string M_Sex
    {
        get
        {
            // Gender 0 maps to "Woman" and every other value maps to "Man".
            return (int)M_Gender == 0 ? "Woman" : "Man";
        }
    }

    public void SetRankNum(int rank)
    {
        m_RankNum = rank;
    }

    public int M_RankNum
    {
        get
        {
            return m_RankNum;
        }
    }
}
