using System;

/// <summary>
/// The chat dialog's recent contacts and the private chat partner chosen in it. Lines older than
/// M_EnterDate (the time the data was last reset) are not shown in the dialog.
/// </summary>
public class ChatNewDialogData : BaseData
{
    protected SocialDataCollection m_RecentContactsData = new SocialDataCollection();
    protected string m_SelectNickname = string.Empty;
    protected int m_UserIndex;
    protected int m_GSCode;
    private DateTime m_EnterDate = DateTime.Now;

    public DateTime M_EnterDate { get { return m_EnterDate; } }
    public string M_SelectNickname { get { return m_SelectNickname; } }
    public int M_UserIndex { get { return m_UserIndex; } }
    public int M_GSCode { get { return m_GSCode; } }

    public ChatNewDialogData()
    {
    }

    public virtual void Reset()
    {
        m_RecentContactsData.Clear();
        m_SelectNickname = string.Empty;
        m_UserIndex = 0;
        m_GSCode = 0;
        m_EnterDate = DateTime.Now;
    }

    public SocialDataCollection GetRecentContactsData()
    {
        return m_RecentContactsData;
    }

    /// <summary> The friend at the index of the friend list becomes the private chat partner. </summary>
    public virtual SocialInformation GetFriendSelectInfo(int index)
    {
        SocialInformation info = DataShortcut.M_SocialData.GetAttentionFriendInfoByIndex(index);
        SetPrivateSelectNickname(info.userIndex, info.nickName);
        AddInformation(info, info.M_GSCode);
        return info;
    }

    /// <summary> Makes sure the user has a social entry and selects it. </summary>
    protected virtual void GetSocialInfo(int userIndex, string nickname)
    {
        SocialData data = DataShortcut.M_SocialData;
        if (!data.Contains(userIndex))
        {
            data.AddInfo(userIndex, SocialType.All);
        }
        SocialInformation info = data.GetInfomationByUserIndex(userIndex);
        info.userIndex = userIndex;
        info.nickName = nickname;
        m_SelectNickname = nickname;
        m_UserIndex = userIndex;
        m_GSCode = info.M_GSCode;
    }

    public void SetPrivateSelectNickname(int userIndex, string nickname)
    {
        GetSocialInfo(userIndex, nickname);
    }

    /// <summary> Puts the contact first in the recent list, once. </summary>
    public void AddInformation(SocialInformation info, int gsCode)
    {
        info.UpdateGSCode(gsCode);
        m_RecentContactsData.Remove(info);
        m_RecentContactsData.InsertInfo(info);
        m_RecentContactsData.AcceptChanges();
    }

    public void RemoveInformation(string nickname)
    {
        for (int i = m_RecentContactsData.count - 1; i >= 0; i--)
        {
            SocialInformation info = m_RecentContactsData.GetDataValueAt(i);
            if (info.nickName == nickname)
            {
                m_RecentContactsData.Remove(info);
            }
        }
        m_RecentContactsData.AcceptChanges();
    }
}
