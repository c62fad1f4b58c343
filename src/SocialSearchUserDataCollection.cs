/*
 * List-backed collection of SocialInformation entries kept in insertion order, with a count and
 * positional access.
 */
using System.Collections.Generic;

public class SocialSearchUserDataCollection : DataCollection<SocialInformation>
{
    private List<SocialInformation> m_Keys = new List<SocialInformation>();

    public override int count
    {
        get { return m_Keys.Count; }
    }

    public override SocialInformation GetDataValueAt(int index)
    {
        // An index at or past the end yields null instead of throwing.
        return m_Keys.Count > index ? m_Keys[index] : null;
    }

    public void Clear()
    {
        m_Keys.Clear();
    }

    public void AddInfo(int userIndex , string nickname , string head , int headFrame , string serverName , string remark , byte sex , byte isCouple , byte vipLevel , int friendsBlogId , byte isAttention , byte onlineState , int gsCode)
    {
        SocialInformation tempInfo = new SocialInformation();
        tempInfo.UpdateInfo(userIndex, nickname, head, headFrame, serverName, remark, sex, isCouple, vipLevel, friendsBlogId, isAttention, onlineState, gsCode);
        m_Keys.Add(tempInfo);
    }

    public void SetInfos(List<SocialInformation> infos)
    {
        // Copies the caller's list, so later changes to that list do not reach these results.
        m_Keys = new List<SocialInformation>(infos);
    }

    public SocialInformation GetInfoByUserIndex(int userIndex)
    {
        // Returns the first entry with this user index, whatever its server code.
        for (int i = 0; i < m_Keys.Count; i++)
        {
            if (m_Keys[i].userIndex == userIndex)
            {
                return m_Keys[i];
            }
        }
        return null;
    }
}
