/*
 * Owns the search-result collection that the search view displays, and lets the controller
 * replace, add to, query and edit it. Entries are identified by the pair of user index and server
 * code. The same user index on two servers therefore stays as two separate entries.
 */
using System.Collections.Generic;

public class SocialSearchUserData : BaseData
{
    private SocialSearchUserDataCollection m_UserDataCollection = new SocialSearchUserDataCollection();

    public SocialSearchUserDataCollection GetDataCollection()
    {
        return m_UserDataCollection;
    }

    public void ClearDataCollection()
    {
        m_UserDataCollection.Clear();
    }

    public void SetInfos(List<SocialInformation> infos)
    {
        // A null list leaves the current results untouched instead of clearing them.
        if (infos != null)
        {
            m_UserDataCollection.Clear();
            m_UserDataCollection.SetInfos(infos);
            m_UserDataCollection.AcceptChanges();
        }
    }

    public void UpdateInfo(int userIndex, string nickname, string head, int headFrame, string serverName, string remark, byte sex, byte isCouple, byte vipLevel, int friendsBlogId, byte isAttention, byte onlineState, int gsCode)
    {
        // Duplicates are skipped: adding user 10 on server 2 twice keeps one entry, while user 10
        // on server 3 is added as a second entry.
        if (!Contains(userIndex, gsCode))
        {
            m_UserDataCollection.AddInfo(userIndex, nickname, head, headFrame, serverName, remark, sex, isCouple, vipLevel, friendsBlogId, isAttention, onlineState, gsCode);
        }
    }

	public SocialInformation GetInfomation(int index)
	{
        return m_UserDataCollection.GetDataValueAt(index);
    }
    /// <summary>
    /// Matches on user index alone, ignoring the server code, and returns the first match or null.
    /// </summary>
    public SocialInformation GetInfomationByUserIndex(int userIndex)
    {
        return m_UserDataCollection.GetInfoByUserIndex(userIndex);
    }

    private bool Contains(int memberID , int gsCode)
    {
        return GetIndex(memberID, gsCode) == -1 ? false : true;
    }

    private int GetIndex(int memberID, int gsCode)
    {
        // Linear scan that returns the first position where both the user index and the server
        // code match, or -1.
        for (int i = 0; i < m_UserDataCollection.count; i++)
        {
            SocialInformation socialInfo = m_UserDataCollection.GetDataValueAt(i);
            if (socialInfo.userIndex == memberID && gsCode == socialInfo.M_GSCode)
            {
                return i;
            }
        }
        return -1;
    }

    public void UpdateInformation(int memberId, int gsCode, byte attention)
    {
        int findIndex =  GetIndex(memberId , gsCode);
        if (findIndex != -1)
        {
            // A missing entry is ignored. The change is not committed until AcceptChanges runs.
            m_UserDataCollection.GetDataValueAt(findIndex).m_AttentionApply = attention;
        }
    }

    public void AcceptChanges()
    {
        m_UserDataCollection.AcceptChanges();
    }

    public void Reset()
    {
        m_UserDataCollection.Clear();
    }
}
