/*
 * Holds the gift rows shown for one member's ice box. The FriendsBlogPerBaseData base caches rows
 * by list type and member id. AddToDataCollection copies the cached rows for one type into
 * IceBoxSingleCollection, which the view is bound to, and AcceptChanges publishes the result.
 * IceBoxSingleInfo formats the raw gift fields as display text.
 */
using System.Collections.Generic;

public class IceBoxSingleData : FriendsBlogPerBaseData<IceBoxSingleInfo>
{

    IceBoxSingleCollection m_IceBoxSingleCollection = new IceBoxSingleCollection();
    public IceBoxSingleCollection M_IceBoxSingleCollection
    {
        get 
        { 
            return m_IceBoxSingleCollection; 
        }
    }

    public long GetClickMemberIdByIndex(int index)
    {
        return m_IceBoxSingleCollection.GetDataValueAt(index).M_MemberId;
    }

    public void AddToDataCollection(long memberid, object type)
    {
        // This replaces the collection's contents rather than appending, because SetGiftRankList
        // clears it before copying.
        var data = GetDataInformations(type, memberid);
        m_IceBoxSingleCollection.SetGiftRankList(data);
    }


    public void AcceptChanges()
    {
        m_IceBoxSingleCollection.AcceptChanges();
    }

    /// <summary>
    /// AcceptChanges runs after the clear so the bound view also sees the empty list.
    /// </summary>
    public void Reset()
    {
        m_IceBoxSingleCollection.ClearData();
        m_IceBoxSingleCollection.AcceptChanges();
    }
}

public class IceBoxSingleInfo : BlogBase
{
    int m_GiftId;
    int m_GiftNum;
    string m_Content;
    string m_SendTime;
    int m_ItemCode;

    public int M_GiftId
    {
        get { return m_GiftId; }
    }

    /// <summary>
    /// Display text with an "X" prefix. For example, a count of 3 gives "X3".
    /// </summary>
    public string M_GiftNum
    {
        get { return "X" + m_GiftNum; }
    }

    public string M_Content
    {
        get { return m_Content; }
    }

    public string M_Sex
    {
        get { return M_Gender == Gender.Woman ? "Woman" : "Man"; }
    }

    public string M_SendTime
    {
        get { return m_SendTime; }
    }

    /// <summary>
    /// Returns the item code as text, not a separate field. For example, code 1024 gives "1024".
    /// </summary>
    public string M_Avatar
    {
        get { return m_ItemCode.ToString(); }
    }

    public void SetGiftId(int id)
    {
        m_GiftId = id;
    }

    public void SetItemCode(int code)
    {
        m_ItemCode = code;
    }

    public void SetGiftNum(int num)
    {
        m_GiftNum = num;
    }

    public void SetMemberId(long memberId)
    {
        m_memberid = memberId;
    }

    public void SetContent(string content)
    {
        m_Content = content;
    }

    public void SetSendTime(int timeSecond)
    {
        m_SendTime = GetTime(timeSecond);
    }

    /// <summary>
    /// Formats as month.day hour:minute with two digits each, and drops the year and seconds. For
    /// example, 5 March 09:07 becomes "03.05 09:07".
    /// </summary>
    string GetTime(int timeSecond)
    {
        var date = CommonUtil.GetTime(timeSecond);
        return date.Month.ToString("00") + "." + date.Day.ToString("00") + " " + date.Hour.ToString("00") + ":" + date.Minute.ToString("00");
    }
}



public class IceBoxSingleCollection : DataCollection<IceBoxSingleInfo>
{
    List<IceBoxSingleInfo> _Information = new List<IceBoxSingleInfo>();
    public void clear()
    {
        _Information.Clear();
    }
    public IceBoxSingleCollection()
    {

    }

    public override int count
    {
        get { return _Information.Count; }
    }
    public override IceBoxSingleInfo GetDataValueAt(int index)
    {
        // Throws ArgumentOutOfRangeException when index is outside 0..count-1.
        return _Information[index];

    }

    public void AddInfo(IceBoxSingleInfo info)
    {
        _Information.Add(info);
    }


    public int GetGiftIdByIndex(int index)
    {
        return _Information[index].M_GiftId;
    }

    /// <summary>
    /// Returns the member ids of rows index..index+count-1. List.GetRange throws when that span
    /// runs past the end.
    /// </summary>
    public List<long> GetRange(int index, int count)
    {
        List<long> memberIdGroup = new List<long>();
        var range = _Information.GetRange(index, count);
        for (int i = 0; i < range.Count; i++)
        {
            memberIdGroup.Add(range[i].M_MemberId);
        }
        return memberIdGroup;
    }

    /// <summary>
    /// Only rows whose M_HaveUser is true are kept, so the count and indexes here can be smaller
    /// than the cached list.
    /// </summary>
    public void SetGiftRankList(List<IceBoxSingleInfo> list)
    {
        _Information.Clear();
        foreach (var item in list)
        {
            if (item.M_HaveUser)
                _Information.Add(item);
        }
    }

    public void ClearData()
    {
        _Information.Clear();
    }
}
