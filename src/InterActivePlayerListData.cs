/*
 * Builds the rows of the player list: each character's user detail becomes a PlayerInfo with
 * server name, background, membership, VIP level and a friend rank, and AcceptChanges sorts the
 * rows by that rank before committing them.
 */
using System;

public class InterActivePlayerListData : BaseData
{
    private PlayerInfoDataCollection m_PlayerInfoData = new PlayerInfoDataCollection();

    public void ClearDataCollection()
    {
        m_PlayerInfoData.Clear();
    }

    public PlayerInfoDataCollection GetPlayerInfoDataCollection()
    {
        return m_PlayerInfoData;
    }

    public void AcceptChanges()
    {
        m_PlayerInfoData.SortByIsFriend();
        m_PlayerInfoData.AcceptChanges();
    }

    public void Reset()
    {

    }

    public void AddPlayerData(uint uid, UserDetail userDetail)
    {
        PlayerInfo playerInfo = new PlayerInfo();

        string serverName = Singleton<ServerManager>.instance.GetServerNameByGSCode(userDetail.M_GSCode);
        // The row whose uid equals the scene's own community uid gets a different background and
        // active "false"; every other row gets "pindao" and "true".
        string bgSpriteName = uid == DataShortcut.M_InterActiveCommunityData.M_Uid ? "huangdiban" : "pindao";
        string active = uid == DataShortcut.M_InterActiveCommunityData.M_Uid ? "false" : "true";
        // Friend lookup uses the local social data for players on the local server and the
        // cross-server social data otherwise.
        SocialData tempData = userDetail.M_GSCode == Singleton<ServerManager>.instance.M_MyGSCode ? DataShortcut.M_SocialData : DataShortcut.M_GSSocialData;
        // Rank 2 marks the local player, 1 a friend and 0 anyone else.
        byte isFriend = (byte)((long)uid == DataShortcut.GetMyDetail().M_Uid ? 2 : tempData.FriendContains(userDetail.M_MemberID) ? 1 : 0);

        playerInfo.SetInfo(bgSpriteName, active, userDetail.M_NickName, serverName, userDetail.GetAvatarInfo().Membership, userDetail.GetAvatarInfo().VIPLevel, uid, isFriend);

        m_PlayerInfoData.AddInformation(playerInfo);
    }
}

public class PlayerInfoDataCollection : DataCollectionL<PlayerInfo>
{
    /// <summary>
    /// Sorts by rank in descending order, so the local player comes first, then friends, then
    /// everyone else; List.Sort is unstable, so rows of equal rank may change order.
    /// </summary>
    public void SortByIsFriend()
    {
        _infomation.Sort((PlayerInfo info1, PlayerInfo info2) =>
        {
            return info2.M_IsFriend.CompareTo(info1.M_IsFriend);
        });
    }
}

public class PlayerInfo
{
    private string m_BgSpriteName;
    private string playerName;
    private string serverName;
    private int m_vipLevel;
    private int m_shipLevel;
    private uint uid;
    private byte m_IsFriend;

    private string m_Active = "true";

    public string M_Active
    {
        get { return m_Active; }
    }

    public string M_BgSpriteName
    {
        get { return m_BgSpriteName; }
    }

    public string M_PlayerName
    {
        get { return playerName; }
    }

    public string M_ServerName
    {
        get { return serverName; }
    }

    /// <summary>
    /// Builds names from the levels: vipLevel 3 gives "vipnew3", and membership 2 gives "vip2"
    /// through M_Rank.
    /// </summary>
    public string M_Level
    {
        get { return "vipnew" + m_vipLevel; }
    }
    public string M_Rank
    {
        get { return "vip" + m_shipLevel; }
    }

    public uint M_Uid
    {
        get { return uid; }
    }

    public byte M_IsFriend
    {
        get { return m_IsFriend; }
    }

    public void SetInfo(string bgSpriteName, string active, string name, string server, int membership, int vipLevel, uint uid, byte isFriend)
    {
        playerName = name;
        serverName = server;
        m_vipLevel = vipLevel;
        m_shipLevel = membership;
        this.uid = uid;

        m_BgSpriteName = bgSpriteName;
        m_Active = active;
        m_IsFriend = isFriend;
    }
}
