/*
 * Holds the friends blog home page state. This covers which member is selected and whether that
 * member is the player, a per-member cache of home page details and person card info, the fans red
 * point, the recent visit history, and person card editing. The setters create a member's cache
 * entry when it is missing. The getters return null for a member with no entry. Most getters key
 * on GetSelectMemberId, so SetSelectMemberId must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendsBlogHomePageData : BaseData
{
    private class HomePageInfo
    {
        public FriendsBlogHomePageUserDetail m_HomePages = new FriendsBlogHomePageUserDetail();

        public FriendsBlogPersonCardInfo m_CardInfos = new FriendsBlogPersonCardInfo();
    }

    /// <summary>
    /// True when the selection is the player. In that case GetSelectMemberId ignores
    /// m_SelectMemberId and returns the player's own id.
    /// </summary>
    private bool m_SelectSelf;
    private int m_RedId;
    private bool m_HasRed;

    /// <summary>
    /// One entry per member id. Entries are added by the setters and removed only by
    /// ClearHomePageInfo, for the currently selected member.
    /// </summary>
    private Dictionary<long, HomePageInfo> infos = new Dictionary<long, HomePageInfo>();

    private FriendsBlogHistroyVisitorDataCollection m_HistorysVisit = new FriendsBlogHistroyVisitorDataCollection();

    private FriendsBlogPersonCardEditData m_PersonCardEdit = new FriendsBlogPersonCardEditData();

    /// <summary>
    /// The selection starts as the official id from GlobalManager, so GetSelectMemberId returns
    /// that id until another member is selected.
    /// </summary>
    private long m_SelectMemberId = Singleton<GlobalManager>.instance.M_FriendsBlog_Official_ID;

    public FriendsBlogHomePageData()
        : base()
    {
    }

    public void Reset()
    {
    }

    public void ClearHomePageInfo()
    {
        long memberId = GetSelectMemberId();
        if (infos.ContainsKey(memberId))
        {
            infos.Remove(memberId);
        }
        // Social data for the same member is cleared together with the page cache.
        DataShortcut.M_FriendsBlogSocialData.ClearDataByMemberID(memberId);
    }

    public void AddInfo(long memberId)
    {
        if (!infos.ContainsKey(memberId))
        {
            infos.Add(memberId, new HomePageInfo());
        }
    }

    public FriendsBlogHomePageUserDetail GetHomePage(long memberId)
    {
        return infos.ContainsKey(memberId) ? infos[memberId].m_HomePages : null;
    }

    public FriendsBlogHomePageUserDetail GetSelectMemberHomePage()
    {
        return infos.ContainsKey(GetSelectMemberId()) ? infos[GetSelectMemberId()].m_HomePages : null;
    }

    /// <summary>
    /// 玩家基本信息
    /// </summary>
    public void SetHomePage(long memberId, int attentionNum, int fansNum, int visitNum, string personInfo,
        int forbidden, int inForbidden, string converImg, int sex, int totalWeight, int totalFeeding, string[] topFeedingImg)
    {
        // Creating the entry first makes any later setter or getter for this member find a
        // HomePageInfo.
        if (!infos.ContainsKey(memberId))
        {
            infos.Add(memberId, new HomePageInfo());
        }
        // forbidden and inForbidden go into SetInfo's inOtherForbidden and inMyForbidden slots, in
        // that order.
        infos[memberId].m_HomePages.SetInfo(memberId, attentionNum, fansNum, visitNum, personInfo, 
            forbidden, inForbidden, converImg, sex, totalWeight, totalFeeding, topFeedingImg);
    }

    /// <summary>
    /// 粉丝红点信息
    /// </summary>
    public void SetFansRed(int hasRed, int redId)
    {
        m_RedId = redId;
        // Only 1 counts as having the red point. For example, 0 and 2 both give false.
        m_HasRed = hasRed == 1;
    }

    public bool HasFansRed()
    {
        return m_HasRed;
    }

    public int FansRedId()
    {
        return m_RedId;
    }

    public void UpdateInMyForbidden(long memberId, bool inMyForbidden)
    {
        if (!infos.ContainsKey(memberId))
        {
            infos.Add(memberId, new HomePageInfo());
        }
        infos[memberId].m_HomePages.UpdateInMyForbidden(inMyForbidden);
    }

    public void UpdateMyCoverImg(string coverImg)
    {
        // The entry is keyed by the player's own id, whatever member is currently selected.
        long memberId = DataShortcut.M_FriendsBlogData.GetMyMemberID();
        if (!infos.ContainsKey(memberId))
        {
            infos.Add(memberId, new HomePageInfo());
        }
        infos[memberId].m_HomePages.UpdateCoverImg(coverImg);
    }

    /// <summary>
    /// 是否被查看对象拉黑
    /// </summary>
    public bool HasInOtherForbidden()
    {
        long memberId = GetSelectMemberId();
        // With no cached entry for the selected member, this returns false.
        return infos.ContainsKey(memberId) ? infos[memberId].m_HomePages.M_HasInOtherForbidden : false;
    }

    /// <summary>
    ///Set and Get
    /// </summary>
    public void SetSelectMemberId(long memberId)
    {
        // Selecting the player leaves m_SelectMemberId unchanged. For example, selecting member 5
        // and then the player, and then calling SetSelectSelfState(false), makes GetSelectMemberId
        // return 5 again.
        m_SelectSelf = memberId == DataShortcut.M_FriendsBlogData.GetMyMemberID();
        if (!m_SelectSelf)
        {
            m_SelectMemberId = memberId;
        }
    }

    public FriendsBlogHistroyVisitorDataCollection GetHistoryVisitDataCollection()
    {
        return m_HistorysVisit;
    }

    public long GetHistroyMemberId(int index)
    {
        // The index must be smaller than count. GetDataValueAt returns null beyond that, and this
        // line then reads a member id from that null.
        return m_HistorysVisit.GetDataValueAt(index).M_MemberId;
    }

    public void SetHistoryVisit(long memberId, string nickname)
    {
        m_HistorysVisit.Insert(memberId, nickname);
    }

    public void SetSelectSelfState(bool isSelf)
    {
        m_SelectSelf = isSelf;
    }

    public long GetSelectMemberId()
    {
        if(m_SelectSelf)
        {
            return DataShortcut.M_FriendsBlogData.GetMyMemberID();
        }
        return m_SelectMemberId;
    }

    public bool IsSelfSelectMemberId()
    {
        return m_SelectSelf;
    }

    public FriendsBlogPersonCardInfo GetSelectMemberPersonCardInfo()
    {
        if (infos.ContainsKey(GetSelectMemberId()))
        {
            return infos[GetSelectMemberId()].m_CardInfos;
        }
        return null;   
    }

    /// <summary>
    /// birthDay arrives as an int and is widened to long for SetInfo. A value of 0 means no
    /// birthday.
    /// </summary>
    public void SetCardInfo(long memberId, string address, string personInfo, int birthDay, byte chargeVip, 
        byte vip, string sgName, string familyName, EmotionState emotionState)
    {
        if (!infos.ContainsKey(memberId))
        {
            infos.Add(memberId, new HomePageInfo());
        }
        infos[memberId].m_CardInfos.SetInfo(memberId, address, personInfo, birthDay, chargeVip, vip, 
            sgName, familyName, emotionState);
    }

    public void InitAddress()
    {
        // The address and birthday members below all pass straight through to m_PersonCardEdit.
        m_PersonCardEdit.InitAddress();
    }

    public FriendsBlogAddressDataCollection GetProviceDataCollection()
    {
        return m_PersonCardEdit.GetProviceDataCollection();
    }

    public FriendsBlogAddressDataCollection GetCityDataCollection()
    {
        return m_PersonCardEdit.GetCityDataCollection();
    }

    public void SetCity(int index)
    {
        m_PersonCardEdit.SetCity(index);
    }

    public string GetProvince(int index)
    {
        return m_PersonCardEdit.GetProvince(index);
    }

    public string GetCity()
    {
        return m_PersonCardEdit.GetCity();
    }

    public string GetCity(int index)
    {
        return m_PersonCardEdit.GetCity(index);
    }

    public FriendsBlogBirthDayDataCollection GetYearsDataCollection()
    {
        return m_PersonCardEdit.GetYearsDataCollection();
    }

    public FriendsBlogBirthDayDataCollection GetMonthsDataCollection()
    {
        return m_PersonCardEdit.GetMonthsDataCollection();
    }

    public FriendsBlogBirthDayDataCollection GetDaysDataCollection()
    {
        return m_PersonCardEdit.GetDaysDataCollection();
    }

    public string GetYear()
    {
        return m_PersonCardEdit.GetStrYear();
    }

    public string GetMonth()
    {
        return m_PersonCardEdit.GetStrMonth();
    }

    public string GetDay()
    {
        return m_PersonCardEdit.GetStrDay();
    }

    public void InitBirthDay()
    {
        m_PersonCardEdit.InitBirthDay();
    }

    public void SelectMonths()
    {
        m_PersonCardEdit.SelectMonths();
    }

    public void SelectDays()
    {
        m_PersonCardEdit.SelectDays();
    }

    public void GetAddress(string address, out string province, out string city)
    {
        m_PersonCardEdit.GetAddress(address, out province, out city);
    }
}
