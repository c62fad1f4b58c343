/*
 * Data layer for the gift ranking panel: it holds the display collection, the selected list type
 * and the red-dot remind state. AddToDataCollection copies a member's cached entries of one type
 * into the collection and puts a header row in front: a total for Send and Receive, or a remind
 * count for the icebox when reminding is on. GetResouceByCellIndex maps each cell position to a
 * layout resource using the same type and remind state, so both agree on whether row 0 is a
 * header.
 */
using System.Collections.Generic;

public class FriendsGiftRankData : FriendsBlogPerBaseData<GiftRankInfo>
{
    FriendsGiftRankCollection m_GiftRankList = new FriendsGiftRankCollection();
    private bool m_IsWaitAck;

    private bool m_isRemind;
    private int m_RemindNum;

    private GiftRankListType m_SelectType;

    private List<long>[] m_ReqIdLists = new List<long>[3]{new List<long>(), new List<long>(), new List<long>()};
    private List<int> m_PageNos = new List<int>();

    public void Reset()
    {

    }

    public void ClearData(long memberId)
    {
        // Drops the cached entries of all five list kinds for the member and resets the selected
        // tab to Receive.
        ClearDataInformation(GiftRankListType.Send, memberId);
        ClearDataInformation(GiftRankListType.Receive, memberId);
        ClearDataInformation(GiftRankListType.IceBox, memberId);
        ClearDataInformation(BoxGiftListType.GiftBoxSigle, memberId);
        ClearDataInformation(BoxGiftListType.GiftRemind, memberId);
        m_SelectType = GiftRankListType.Receive;
    }

    public int GetResouceByCellIndex(int index)
    {
        // Icebox cells all use resource 4 except a remind header at index 0, which uses 5. Other
        // lists use 0 for index 0, 1 for index 1, 2 for indexes 2 and 3, and 3 from index 4 on;
        // for example, cell 7 gives 3.
        if (m_SelectType == GiftRankListType.IceBox)
        {
            if (index == 0 && m_isRemind)
            {
                return 5;
            }
            return 4;
        }
        switch (index)
        {
            case 0:
                return 0;
            case 1:
                return 1;
            case 2:
            case 3:
                return 2;
            default:
                return 3;
        }
    }

    public FriendsGiftRankCollection GetFriendsGiftRankCollection()
    {
        return m_GiftRankList;
    }

    public void AcceptChanges()
    {
        m_GiftRankList.AcceptChanges();
    }

    public void ClearDataCollection()
    {
        m_GiftRankList.ClearData();
    }

    public void SetRankType(GiftRankListType type)
    {
        m_SelectType = type;
    }

    public GiftRankListType M_SelectType
    {
        get
        {
            return m_SelectType;
        }
    }

    public void GetIceBoxInfoByIndex(int index, out int itemCode, out string name, out int num)
    {
        // This goes through GetDataValueAt, so reading an entry also sets its background sprite.
        GiftRankInfo info = m_GiftRankList.GetDataValueAt(index);
        itemCode = info.M_ItemCodeNum;
        name = info.M_GiftName;
        num = info.M_GiftNum;
    }

    public long GetClickMemberIdByIndex(int index)
    {
        return m_GiftRankList.GetDataValueAt(index).M_MemberId;
    }

    public bool M_IsRemind
    {
        get
        {
            return m_isRemind;
        }
    }

    public int M_RemindNum
    {
        get
        {
            return m_RemindNum;
        }
    }

    public void SetIsRemind(bool state, int num)
    {
        // The new state takes effect on the next AddToDataCollection; the current collection is
        // not rebuilt here.
        m_isRemind = state;
        m_RemindNum = num;
    }

    public void AddToDataCollection(long memberid, GiftRankListType type)
    {
        List<GiftRankInfo> infos = GetDataInformations(type, memberid);
        m_GiftRankList.SetGiftRankList(infos, type);
        // The header is a new entry that carries only a formatted total, inserted at index 0 after
        // the copied entries.
        if (type != GiftRankListType.IceBox)
        {
            GiftRankInfo info = new GiftRankInfo();
            FriendsBlogHomePageUserDetail data = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage();
            info.SetTotalWeight(type == GiftRankListType.Send ? data.M_TotalFeeding : data.M_TotalWeight);
            m_GiftRankList.InsertIceBoxInfo(info);
        }
        else if (m_isRemind)
        {
            GiftRankInfo info = new GiftRankInfo();
            info.SetRemindNum(m_RemindNum);
            m_GiftRankList.InsertIceBoxInfo(info);
        }
    }
}
