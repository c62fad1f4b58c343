/*
 * Holds the client-side records behind the friends home page. FriendsBlogHomePageUserDetail keeps
 * the counters, flags and images that SetInfo writes in one call. FriendsBlogPersonCardInfo keeps
 * card fields and splits a birthday timestamp into year, month and day.
 * FriendsBlogHistroyVisitorDataCollection keeps up to ten visited members, newest first, one per
 * nickname. Each visit is stored as a FriendsBlogHistroyVisitorInfo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 交友主页玩家信息内容
/// </summary>
public class FriendsBlogHomePageUserDetail:BlogBase
{
    private string m_PersonInfo;
    private int m_AttentionNum;
    private int m_FansNum;
    private int m_VisitNum;
    /// <summary>
    /// Flags stay as the ints that were received. The bool properties treat only 1 as set.
    /// </summary>
    private int m_InOtherForbidden;
    private int m_InMyForbidden;
    private string m_CoverImg = string.Empty;
    private Gender m_Sex;
    private int m_TotalWeight;
    private int m_TotalFeeding;
    private string[] m_TopFeedingImg;

    public FriendsBlogHomePageUserDetail()
        : base()
    {
    }

    public void SetInfo(long memberId, int attentionNum, int fansNum,
        int visitNum, string personInfo, int inOtherForbidden, int inMyForbidden, string converImg, int sex, int totleWeight, int totleFeeding, string[] topFeedingImg)
    {
        m_memberid = memberId;
        m_PersonInfo = personInfo;
        m_AttentionNum = attentionNum;
        m_FansNum = fansNum;        
        m_VisitNum = visitNum;
        m_InOtherForbidden = inOtherForbidden;
        m_InMyForbidden = inMyForbidden;
        m_CoverImg = converImg;
        // The int is cast to Gender as it is, so a value outside the enum stays as that number.
        m_Sex = (Gender)sex;
        m_TotalWeight = totleWeight;
        m_TotalFeeding = totleFeeding;
        m_TopFeedingImg = topFeedingImg;
    }

    public void UpdateInMyForbidden(bool isForbidden)
    {
        m_InMyForbidden = isForbidden ? 1 : 0;
    }
    
    public void UpdateCoverImg(string coverImg)
    {
        m_CoverImg = coverImg;
    }

    public string M_PersonInfo
    {
        get { return m_PersonInfo; }
    }

    public int M_AttentionNum
    {
        get { return m_AttentionNum; }
    }

    public int M_FansNum
    {
        get { return m_FansNum; }
    }

    public int M_VisitNum
    {
        get { return m_VisitNum; }
    }

    /// <summary>
    /// 当前被查看对象是否有黑名单，拉黑则不允许访问
    /// </summary>
    public bool M_HasInOtherForbidden
    {
        // Only 1 counts. For example, 0 or 2 both read as not forbidden.
        get { return m_InOtherForbidden == 1; }
    }

    /// <summary>
    /// 当前查看对象是否把查看者拉黑，拉黑则不允许操作
    /// </summary>
    public bool M_HasInMyForbidden
    {
        get { return m_InMyForbidden == 1; }
    }

    public string M_CoverImg
    {
        get { return m_CoverImg; }
    }

    public Gender M_Gender
    {
        get { return m_Sex; }
    }

    public int M_TotalWeight
    {
        get { return m_TotalWeight; }
    }

    public int M_TotalFeeding
    {
        get { return m_TotalFeeding; }
    }

    public string[] M_TopFeedingImg
    {
        get { return m_TopFeedingImg; }
    }
}

/// <summary>
/// 交友个人名片内容
/// </summary>
public class FriendsBlogPersonCardInfo:BlogBase
{
    private string m_Address;
    private string m_PersonInfo;
    private long m_BirthDay;
    private byte m_ChargeVip;
    private byte m_MemberVip;
    private string m_SGName;
    private string m_FamilyName;
    private EmotionState m_EmotionState;
    private int m_Year;
    private int m_Month;
    private int m_Day;

    public FriendsBlogPersonCardInfo()
        : base()
    {
    }

    public void SetInfo(long memberId, string address, string personInfo, long birthDay, byte chargeVip, 
        byte vip, string sgName, string familyName, EmotionState emotionState)
    {
        m_memberid = memberId;
        // A null or empty address is replaced with the first entry of strProvince from
        // PlayerInfoManger.
        m_Address = string.IsNullOrEmpty(address) ? Singleton<PlayerInfoManger>.instance.strProvince[0] : address;
        m_PersonInfo = personInfo;
        SetBirthDay(birthDay);
        m_ChargeVip = chargeVip;
        m_MemberVip = vip;
        m_SGName = sgName;
        m_FamilyName = familyName;
        m_EmotionState = emotionState;
    }

    /// <summary>
    /// This overload changes only the editable fields. The member id, VIP bytes and names keep
    /// their earlier values, and the address is stored as given, without the empty check.
    /// </summary>
    public void SetInfo(string address, string personInfo, long birthDay, EmotionState emotionState)
    {
        m_Address = address;
        m_PersonInfo = personInfo;
        SetBirthDay(birthDay);
        m_EmotionState = emotionState;
    }

    private void SetBirthDay(long birthDay)
    {
        m_BirthDay = birthDay;
        // A timestamp of 0 means no birthday, and all three parts are set to 0.
        if (birthDay == 0)
        {
            m_Year = 0;
            m_Month = 0;
            m_Day = 0;
        }
        else
        {
            // CommonUtil.GetTime turns the stored timestamp into a DateTime, and only its date
            // parts are kept.
            DateTime birth = CommonUtil.GetTime(birthDay);
            m_Year = birth.Year;
            m_Month = birth.Month;
            m_Day = birth.Day;
        }
    }

    public string M_Address
    {
        get { return m_Address; }
    }

    public string M_PersonInfo
    {
        get { return m_PersonInfo; }
    }

    public bool M_HasBirthDay
    {
        get { return m_BirthDay != 0; }
    }

    public byte M_ChargeVip
    {
        get { return m_ChargeVip; }
    }

    public byte M_MemberVip
    {
        get { return m_MemberVip; }
    }

    public string M_SGName
    {
        get { return m_SGName; }
    }

    public string M_FamilyName
    {
        get { return m_FamilyName; }
    }

    public EmotionState M_EmotionState
    {
        get { return m_EmotionState; }
    }

    public string M_Year
    {
        // A year of 0, meaning no birthday, returns the first strProvince entry instead of a
        // number. M_Month and M_Day work the same way.
        get { return m_Year == 0 ? Singleton<PlayerInfoManger>.instance.strProvince[0] : m_Year.ToString(); }
    }

    public string M_Month
    {
        get { return m_Month == 0 ? Singleton<PlayerInfoManger>.instance.strProvince[0] : m_Month.ToString(); }
    }

    public string M_Day
    {
        get { return m_Day == 0 ? Singleton<PlayerInfoManger>.instance.strProvince[0] : m_Day.ToString(); }
    }
}

/// <summary>
/// 历史回访玩家数据集合
/// </summary>
public class FriendsBlogHistroyVisitorDataCollection : DataCollection<FriendsBlogHistroyVisitorInfo>
{
    /// <summary>
    /// Limit on stored visits. Insert trims the list before adding, so the count never goes past
    /// this.
    /// </summary>
    private const int m_MaxCount = 10;
    private List<FriendsBlogHistroyVisitorInfo> m_Infos = new List<FriendsBlogHistroyVisitorInfo>();

    public FriendsBlogHistroyVisitorDataCollection()
        : base()
    {
    }

    public override int count
    {
        get { return m_Infos.Count; }
    }

    public override FriendsBlogHistroyVisitorInfo GetDataValueAt(int index)
    {
        // Any index at or above count returns null. A negative index still reaches the list and
        // throws.
        return m_Infos.Count > index ? m_Infos[index] : null;
    }

    public void Insert(long memberId, string nickname)
    {
        // The player's own id is never recorded as a visit.
        if (DataShortcut.M_FriendsBlogData.GetMyMemberID() != memberId)
        {
            FriendsBlogHistroyVisitorInfo info = new FriendsBlogHistroyVisitorInfo();
            info.SetInfo(memberId, nickname);
            // Duplicates are matched by nickname, not member id, and the first match is removed
            // before the new entry goes to the front.
            for (int i = 0; i < m_Infos.Count; i++)
            {
                if (m_Infos[i].M_Nickname == nickname)
                {
                    m_Infos.RemoveAt(i);
                    break;
                }
            }
            // For example, with ten entries and a new nickname, index 9, the oldest, is removed.
            // If a matching nickname was removed above, the count is already nine and nothing is
            // trimmed.
            if (m_Infos.Count >= m_MaxCount)
            {
                m_Infos.RemoveAt(m_MaxCount - 1);
            }
            // The newest visit is always at index 0.
            m_Infos.Insert(0, info);
        }
    }
}

/// <summary>
/// 历史回访玩家数据
/// </summary>
public class FriendsBlogHistroyVisitorInfo
{
    private string m_Nickname;
    private long m_MemeberId;

    public FriendsBlogHistroyVisitorInfo()
        : base()
    {
    }

    public void SetInfo(long memeberId, string nickname)
    {
        m_MemeberId = memeberId;
        m_Nickname = nickname;
    }

    public string M_Nickname
    {
        get { return m_Nickname; }
    }

    public long M_MemberId
    {
        get { return m_MemeberId; }
    }
}
