/*
 * Backs one ranked list of gift friends for DataCollection consumers: AddGiftFriendsInfo appends
 * rows, count and GetDataValueAt read them by position, and Clear empties the list.
 */
using System.Collections.Generic;

/// <summary>
/// 好友礼物数据
/// </summary>
public class GiftFriendsColletion : DataCollection<GiftFriendsInfo>
{
    private List<GiftFriendsInfo> m_GiftFriends = new List<GiftFriendsInfo>();

    public GiftFriendsColletion() { }

    public override int count { get { return m_GiftFriends.Count; } }

    public void AddGiftFriendsInfo(int rank, string nickName, string head, int headFrame, int friendValue)
    {
        GiftFriendsInfo info = new GiftFriendsInfo();
        // Rows keep the order in which they were added; rank comes from the caller and is not
        // derived from list position.
        info.SetInformation(rank, 0, 0, nickName, Singleton<ServerManager>.instance.M_MyGSCode, head, headFrame, friendValue);
        m_GiftFriends.Add(info);
    }

    public override GiftFriendsInfo GetDataValueAt(int index)
    {
        return m_GiftFriends[index];
    }

    public void Clear()
    {
        m_GiftFriends.Clear();
    }
}
