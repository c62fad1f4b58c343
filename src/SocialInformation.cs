/*
 * Holds one social list row, filled by three UpdateInfo overloads that all share SetBase for the
 * common fields. Each overload writes only its own extra fields and leaves the others as they
 * were. The offline time follows a small cycle. ClearOfflineTime re-arms the request,
 * SetOfflineTime stores the answer and closes it, and CloseReqOfflineTime closes it without text.
 * The display getters derive from state: an online row shows no offline time and green, while an
 * offline row shows the stored text in gray.
 */
using System;
using UnityEngine;

/// <summary>
/// One row of the social lists: a player (userIndex above zero) or, with userIndex 0, the title
/// row of a SocialType group, which keeps the group's open state and counts.
/// </summary>
public class SocialInformation
{
    public int userIndex;
    public string nickName = string.Empty;
    public string headString = string.Empty;
    public int headFrame;
    public byte sex;
    public byte couple;
    public byte byNumberVip;
    /// <summary> 在线状态, 0 offline </summary>
    public byte state;
    /// <summary> 关注申请 </summary>
    public byte m_AttentionApply;
    /// <summary>
    /// Group this row belongs to, defaulting to All; no method here changes it.
    /// </summary>
    public SocialType m_FriendsType = SocialType.All;
    private Relation m_Relation = Relation.None;
    public Relation M_Relation { get { return m_Relation; } set { m_Relation = value; } }

    private string m_Remark = string.Empty;
    private string m_ServerName = string.Empty;
    private int m_FriendsBlogId;
    private int m_GSCode;
    private int m_DisplayID;
    private ChaseRoomType m_ChaseRoomType = ChaseRoomType.None;
    /// <summary>
    /// Plant and channel stay at -1 until the overload with room fields sets them.
    /// </summary>
    private int m_PlantID = -1;
    private int m_ChannelID = -1;
    private int m_RoomID;
    private bool m_IsStickTop;
    /// <summary> The offline time is asked for again until an answer closes the request. </summary>
    private bool m_ReqOfflineTime = true;
    private string m_StrOfflineTime = string.Empty;

    // Title rows
    private bool m_IsOpen;
    /// <summary>
    /// The title-row counts are only stored here and never computed; whoever builds the group must
    /// set them.
    /// </summary>
    private int m_OnlineCount;
    private int m_AllCount;
    private int m_UnreadCount;

    public bool M_IsTitle { get { return userIndex == 0; } }
    public bool M_IsOpen { get { return m_IsOpen; } set { m_IsOpen = value; } }
    public int M_OnlineCount { get { return m_OnlineCount; } set { m_OnlineCount = value; } }
    public int M_AllCount { get { return m_AllCount; } set { m_AllCount = value; } }
    public int M_UnreadCount { get { return m_UnreadCount; } set { m_UnreadCount = value; } }

    public int M_GSCode { get { return m_GSCode; } }
    public int M_DisplayID { get { return m_DisplayID; } }
    public int M_FriendsBlogId { get { return m_FriendsBlogId; } }
    public bool M_IsStickTop { get { return m_IsStickTop; } }
    /// <summary>
    /// Any nonzero state counts as online, not only 1.
    /// </summary>
    public bool M_IsOnline { get { return state != 0; } }
    public string M_Remark { get { return m_Remark; } set { m_Remark = value; } }
    public string M_ServerName { get { return m_ServerName; } }
    public ChaseRoomType M_ChaseRoomType { get { return m_ChaseRoomType; } }
    public int M_PlantID { get { return m_PlantID; } }
    public int M_ChannelID { get { return m_ChannelID; } }
    public int M_RoomID { get { return m_RoomID; } }

    /// <summary> The remark, when the player set one, stands for the nickname. </summary>
    public string M_Nickname { get { return string.IsNullOrEmpty(m_Remark) ? nickName : m_Remark; } }

    /// <summary>
    /// A room ID of 0 or less gives an empty string; for example, 123 gives "123".
    /// </summary>
    public string M_StrRoomID { get { return m_RoomID > 0 ? m_RoomID.ToString() : string.Empty; } }

    /// <summary> Offline players whose offline time has not been answered yet. </summary>
    public bool M_IsOfflineTime { get { return !M_IsOnline && m_ReqOfflineTime; } }

    public string M_StrOfflineTime { get { return M_IsOnline ? string.Empty : m_StrOfflineTime; } }

    public Color M_OfflineColor { get { return M_IsOnline ? Color.green : Color.gray; } }

    /// <summary>
    /// Overload carrying the attention flag and online state. The room fields, display ID and
    /// stick-top flag keep their earlier values.
    /// </summary>
    public void UpdateInfo(int userIndex, string nickname, string head, int headFrame, string serverName, string remark, byte sex, byte isCouple, byte vipLevel, int friendsBlogId, byte isAttention, byte onlineState, int gsCode)
    {
        SetBase(userIndex, nickname, head, headFrame, sex, isCouple, vipLevel, gsCode);
        m_ServerName = serverName;
        m_Remark = remark;
        m_FriendsBlogId = friendsBlogId;
        m_AttentionApply = isAttention;
        state = onlineState;
    }

    /// <summary>
    /// Overload carrying online state and room location but no attention flag. It also sets the
    /// display ID, which no other overload writes.
    /// </summary>
    public void UpdateInfo(int userIndex, string nickname, string head, int headFrame, string serverName, string remark, byte sex, byte isCouple, byte vipLevel, int friendsBlogId, int gsCode, byte lineState, ChaseRoomType roomType, int plantID, int channelID, int roomID, int displayId)
    {
        SetBase(userIndex, nickname, head, headFrame, sex, isCouple, vipLevel, gsCode);
        m_ServerName = serverName;
        m_Remark = remark;
        m_FriendsBlogId = friendsBlogId;
        state = lineState;
        m_ChaseRoomType = roomType;
        m_PlantID = plantID;
        m_ChannelID = channelID;
        m_RoomID = roomID;
        m_DisplayID = displayId;
    }

    /// <summary>
    /// Overload without server, remark or state. It sets stick-top directly, whereas UpdateStickTop
    /// flips it.
    /// </summary>
    public void UpdateInfo(int userIndex, string nickname, string head, int headFrame, byte sex, byte isCouple, byte vipLevel, bool isStickTop, int gsCode)
    {
        SetBase(userIndex, nickname, head, headFrame, sex, isCouple, vipLevel, gsCode);
        m_IsStickTop = isStickTop;
    }

    /// <summary>
    /// Writes the shared fields, including the GS code that UpdateGSCode can also change on its
    /// own.
    /// </summary>
    private void SetBase(int userIndex, string nickname, string head, int headFrame, byte sex, byte isCouple, byte vipLevel, int gsCode)
    {
        this.userIndex = userIndex;
        this.nickName = nickname;
        this.headString = head;
        this.headFrame = headFrame;
        this.sex = sex;
        this.couple = isCouple;
        this.byNumberVip = vipLevel;
        this.m_GSCode = gsCode;
    }

    public void UpdateGSCode(int gsCode)
    {
        m_GSCode = gsCode;
    }

    public void UpdateStickTop()
    {
        // Flips the flag, so two calls restore it; the caller must know the current value.
        m_IsStickTop = !m_IsStickTop;
    }

    public void SetOfflineTime(string offlineTime)
    {
        m_StrOfflineTime = offlineTime;
        // Closing the request makes M_IsOfflineTime false, so the time is not asked for again
        // until ClearOfflineTime.
        m_ReqOfflineTime = false;
    }

    public void CloseReqOfflineTime()
    {
        m_ReqOfflineTime = false;
    }

    public void ClearOfflineTime()
    {
        // Only re-arms the request. The old text stays in place and is shown until a new answer
        // replaces it.
        m_ReqOfflineTime = true;
    }
}
