/*
 * Holds one seat's state in a mahjong room: identity and server, casual cash, ready and master
 * flags, play status and sub status, and the avatar, hand avatar and dress-up data used to draw
 * the player. Other players are filled from server data through the two SetInfo overloads, while
 * the local player is built from lobby and personal data by CreateMyDetail. The status setters and
 * SetMaster raise refresh events after changing their fields, so display code re-reads the state
 * through the properties.
 */
using System.Collections.Generic;



public class MahjongRoomUser
{
    private byte m_Slot = 0;
    private uint m_UID = 0;
    private int m_UserIndex = 0;
    private int m_GSCode = 0;
    private string m_ServerName;
    private uint m_CasualCash = 0;
    /// <summary>
    /// Ready and master states are stored as raw bytes; only the value 1 counts as true in
    /// M_IsReady and M_IsMaster.
    /// </summary>
    private byte m_ReadyState = 0;
    private byte m_MasterState = 0;
    private MJPlayerStatus m_PlayerStatus = MJPlayerStatus.INIT;
    private MJPlayerSubStatus m_PlayerSubStatus = MJPlayerSubStatus.None;
    private UserDetail m_UserDetail = null;
    private MJHandAvatarInfo m_HandAvatar = null;
    /// <summary>
    /// Dress-up data exists from construction, unlike the user detail and hand avatar, so its
    /// methods have no null guard.
    /// </summary>
    private MJDressUpInfo m_DressUp = new MJDressUpInfo();

    public MahjongRoomUser()
    {
    }

    public int M_Slot
    {
        get
        {
            return m_Slot;
        }
    }

    public uint M_UID
    {
        get
        {
            return m_UID;
        }
    }

    public int M_UserIndex
    {
        get
        {
            return m_UserIndex;
        }
    }

    public int M_GSCode
    {
        get
        {
            return m_GSCode;
        }
    }

    public string M_ServerName
    {
        get
        {
            return m_ServerName;
        }
    }

    /// <summary>
    /// Returns the cash as text; numeric checks go through CheckScore instead.
    /// </summary>
    public string M_CasualCash
    {
        get
        {
            return m_CasualCash.ToString();
        }
    }

    public bool M_IsReady
    {
        get
        {
            return m_ReadyState == 1;
        }
    }

    public bool M_IsMaster
    {
        get
        {
            return m_MasterState == 1;
        }
    }

    public UserDetail M_UserDetail
    {
        get
        {
            return m_UserDetail;
        }
    }

    public MJPlayerStatus M_PlayerStatus
    {
        get
        {
            return m_PlayerStatus;
        }
    }

    public MJPlayerSubStatus M_PlayerSubStatus
    {
        get
        {
            return m_PlayerSubStatus;
        }
    }

    /// <summary>
    /// Players on this client's own game server are identified by user index and others by uid. A
    /// uid above int.MaxValue turns negative in the default unchecked cast.
    /// </summary>
    public int M_MemberId
    {
        get
        {
            return m_GSCode == Singleton<ServerManager>.instance.M_MyGSCode ? m_UserIndex : (int)m_UID;
        }
    }

    /// <summary>
    /// Fills identity from server data. An existing UserDetail is reused and a new one is created
    /// only when missing. Its user index is set from uid, and a head frame is added only when
    /// headFrame is positive.
    /// </summary>
    public void SetInfo(byte slot, uint uid, int gsCode, int userIndex, byte sex, string nickname, string photo, int headFrame)
    {
        m_Slot = slot;
        m_UID = uid;
        m_GSCode = gsCode;
        m_UserIndex = userIndex;
        m_ServerName = Singleton<ServerManager>.instance.GetServerNameByGSCode(gsCode);

        if (m_UserDetail == null)
        {
            m_UserDetail = new UserDetail();
        }

        m_UserDetail.Init(sex, nickname);
        m_UserDetail.SetUserIndex((int)uid);
        m_UserDetail.strHeadTime = photo;
        if (headFrame > 0)
        {
            m_UserDetail.AddDressItemCode(headFrame);
        }
    }

    /// <summary>
    /// Updates only seat, ready and master state, leaving identity and avatar untouched.
    /// </summary>
    public void SetInfo(byte slot, byte ready, byte master)
    {
        m_Slot = slot;
        m_ReadyState = ready;
        m_MasterState = master;
    }

    public void SetCash(uint cash)
    {
        m_CasualCash = cash;
    }

    /// <summary>
    /// Builds the local player's seat from lobby data and the player's own detail. The cash is the
    /// relaxation coin cast to uint, and the hand avatar and dress-up are replaced with what the
    /// lobby returns.
    /// </summary>
    public void CreateMyDetail(byte slot)
    {
        m_Slot = slot;
        MahjongLobbyData lobbyData = DataShortcut.M_MahjongLobbyData;
        m_UID = lobbyData.M_Uid;
        m_GSCode = Singleton<ServerManager>.instance.M_MyGSCode;
        m_ServerName = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).ShowServerName;
        m_UserDetail = DataShortcut.GetMyDetail();
        m_UserIndex = m_UserDetail.userIndex;
        m_CasualCash = (uint)m_UserDetail.M_RelaxationCoin;
        m_UserDetail.GetAvatarInfo().RestPart(6);
        m_HandAvatar = lobbyData.GetHandAvatar();
        m_DressUp = lobbyData.GetMyDressUp();
    }

	/// <summary>
	/// Does nothing until SetInfo or CreateMyDetail has set a user detail; the equip methods below
	/// follow the same rule.
	/// </summary>
	public void UnEquipWing()
	{
		if (m_UserDetail == null)
		{
			return;
		}

		m_UserDetail.GetAvatarInfo().RestPart(6);
	}

    public void InitDefaultAvatar(int hair, int face, int coat, int pants, int shoes)
    {
        if (m_UserDetail == null)
        {
            return;
        }

        m_UserDetail.InitDefaultAvatar(hair, face, coat, pants, shoes);
    }

    public void EquipItem(int itemCode, int quality, int effectItem)
    {
        if (m_UserDetail == null)
        {
            return;
        }

        m_UserDetail.EquipItem(itemCode, quality, effectItem);
    }

    public void UnEquipItem(int itemCode)
    {
        if(m_UserDetail == null)
        {
            return;
        }

        m_UserDetail.UnEquipItem(itemCode);
    }

    /// <summary>
    /// Creates the hand avatar on first use; SetHandEquip and HandUnEquip do nothing until this
    /// method or CreateMyDetail has provided one.
    /// </summary>
    public void SetHandAvatar(Gender gender, int defalutCode)
    {
        if(m_HandAvatar == null)
        {
            m_HandAvatar = new MJHandAvatarInfo();
        }
        m_HandAvatar.SetGender(gender);
        m_HandAvatar.SetDefaultMainHand(defalutCode);
    }

    public void SetHandEquip(int itemCode, int qualiy)
    {
        if(m_HandAvatar == null)
        {
            return;
        }
        m_HandAvatar.EquipItem(itemCode, qualiy);
    }

    public void HandUnEquip(int itemCode)
    {
        if(m_HandAvatar == null)
        {
            return;
        }
        m_HandAvatar.UnEquipItem(itemCode);
    }

    public MJHandAvatarInfo GetHandAvatar()
    {
        return m_HandAvatar;
    }

    /// <summary>
    /// Has no null guard, so it must be called only after SetInfo or CreateMyDetail has set the
    /// user detail.
    /// </summary>
    public RoleInfo CreateRoleInfo()
    {
        RoleInfo roleInfo = new RoleInfo();
        roleInfo.InitMainRoleInfo(m_UserDetail.GetAvatarInfo());
        return roleInfo;
    }

    public void UpdateReadyState(byte state)
    {
        m_ReadyState = state;
    }

    /// <summary>
    /// Uses a strict comparison: with 1000 cash, a score of 1000 fails and 999 passes. The uint and
    /// the int are both converted to long before comparing, so any negative score passes.
    /// </summary>
    public bool CheckScore(int score)
    {
        return m_CasualCash > score;
    }

    /// <summary>
    /// Setting the master raises MAHJONG_REFRESH_DESK; CancelMaster clears the flag without raising
    /// any event.
    /// </summary>
    public void SetMaster()
    {
        m_MasterState = 1;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_REFRESH_DESK);
    }

    public void CancelMaster()
    {
        m_MasterState = 0;
    }

    public void DressUpEquipItem(int itemCode, int quality, int effectItemCode)
    {
        // Forwards the item code and quality to the dress-up data.
        m_DressUp.EquipItem(itemCode, quality);
    }

    public void DressUpUnEquipItem(int itemCode)
    {
        m_DressUp.UnEquipItem(itemCode);
    }

    public void ClearDressUp()
    {
        m_DressUp.Clear();
    }

    public List<int> GetDressUpKeys()
    {
        return m_DressUp.GetKeys();
    }

    public int GetItemCodeByType(MahJongProp mahJongProp)
    {
        return m_DressUp.GetItemCodeByType(mahJongProp);
    }

    /// <summary>
    /// Casts the raw bytes directly to the status enums, stores the coin as cash, then raises
    /// MAHJONGROOM_REFRESH_USER once for all three fields.
    /// </summary>
    public void SetPlayerAllStatus(byte status, byte subStatus, uint coin)
    {
        m_CasualCash = coin;
        m_PlayerStatus = (MJPlayerStatus)status;
        m_PlayerSubStatus = (MJPlayerSubStatus)subStatus;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
    }

    public void SetPlayerStatus(byte status)
    {
        m_PlayerStatus = (MJPlayerStatus)status;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
    }

    public void SetPlayerSubStatus(byte status)
    {
        m_PlayerSubStatus = (MJPlayerSubStatus)status;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
    }
}
