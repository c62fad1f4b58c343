/*
 * Holds the client-side state of the room the local player is in. That state covers the seat
 * array, the master and own seat indexes, dance mode, map and song choice, teams, together-ride
 * pairing, outfit-change items and song star data. Callers first call SetRoomBaseInfo, which fixes
 * the room type and dancer seat count, then InitMyRoomCreateLimit or SetRoomLimit to allocate the
 * seats, then AddRoomUserData per user, which also finds the local seat by GS code and nickname.
 * Seats at or above the dancer count are spectator seats mirrored into the WacthDataCollection
 * singleton. Most changes are announced through GameEvent triggers.
 */
using System.Collections.Generic;
using System;
using LitJson;

public class RoomData : BaseData
{
    public enum EWorldRoomType
    {
        EWorldRoomType_Self = 0,	                      //自己房间
        EWorldRoomType_World = 1,		                  //世界房间
    };
    /// <summary>
    /// 房间总数量
    /// </summary>
    public const int CONST_ROOM_TOTALNUM = 9;
    /// <summary>
    /// 新人舞厅总人数上线
    /// </summary>
    private const int CONST_WEDDING_SLOT_COUNT = 4;
    /// <summary>
    /// 房间舞者数量上线
    /// </summary>
    public const int CONST_ROOM_SLOT_COUNT = 4;
    /// <summary>
    /// 所有场景数（从0开始）
    /// </summary>
    public const int SCENE_MAX_INDEX = 11;
    /// <summary>
    /// 搭车邀请者Slot 并没有邀请者时的值
    /// </summary>
    public const byte RIDE_INVITE_INIT_SLOT = 240;
    /// <summary>
    /// 模式数量
    /// </summary>
    public const int MODE_COUNT = 6;

    /// <summary>
    /// -1 means no room number has been set; IsRoomNumState reports a room only for values of 0 or
    /// more.
    /// </summary>
    private int m_RoomNum = -1;
    /// <summary>
    /// Seat array indexed by slot number; it stays null until SetRoomLimit runs, and Reset sets it
    /// back to null, so every method that indexes it needs an allocated array first.
    /// </summary>
    private RoomSlotDetail[] m_RoomSlotDetail;
    private ROOM_TYPE m_RoomType = ROOM_TYPE.UNKNOW;
    private RoomData.EWorldRoomType m_worldRoomType = RoomData.EWorldRoomType.EWorldRoomType_Self;// 房间属性
    private int m_serverId = 0;// 所在服务器编号，默认为0
    /// <summary>
    /// -1 means no master; isMaster, isConsort and SelfIsRoomMaster all compare against this value
    /// directly.
    /// </summary>
    private int m_RoomMasterSlot = -1;
    private string m_RoomName;
    private DANCE_MODE m_DanceMode;
    private int m_currentUserCount = 0;
    private bool isWeddingFinished = false;

    private int m_nMapID = -1;
    private bool m_bMapIsRand = false;
    private int m_nSongTitle = -1;
    private byte m_nSongRandType = 0;
    private int m_nSongStarLevel = -1;
    /// <summary>
    /// Number of dancer seats; slots at or above it are spectator seats. It is -1 until SetRoomType
    /// runs, so before that every slot, even -1, compares as a spectator.
    /// </summary>
    private int m_RoomSlotNum = -1;
    /// <summary>
    /// Own seat index, set only when AddRoomUserData matches the local player and moved by
    /// ChangeSlot; -1 means not seated.
    /// </summary>
    private int m_iMySlot = -1;
    private int m_SlotSelected = -1;
    private bool m_IsStartGame = false;

    private IFakeRoleDataSource m_FakeRoleData;
    private bool m_Ban = false;
    private int m_RoomLimit;//当前房间容量
    /// <summary>
    /// Incremented by AddRoomUserData and decremented by RemoveRole only when the seat held a user;
    /// GetValidSlotCount returns it as is.
    /// </summary>
    private int m_UserCount;//当前人数
    /// <summary>
    /// Looked up with Array.IndexOf in IsMegaServerMode, so adding a mode here is enough to make
    /// that check return true for it.
    /// </summary>
    private DANCE_MODE[] MEGA_MODE_GROUP = { DANCE_MODE.DANCEMODE_BATTLE };
    private bool m_bLevelUp = false;
    private bool m_bCharm = false;

    private Dictionary<int, SongStarInfo> m_songStarInfos = new Dictionary<int, SongStarInfo>();	// C	1 点击歌曲星级详细(客户端不需要内存数据)
    private int m_songStarTotalNum = 0;	// C	1	歌曲星级总数
    private List<KeyValuePair<int, byte>> m_songRewardInfos = new List<KeyValuePair<int, byte>>();	// SC	1 歌曲星级奖励信息通知（全量数据）所有奖励（最大8）(奖励ID 领取状态)
    /// <summary>
    /// Each read allocates a fresh list copied from the dictionary keys, so changes to the returned
    /// list do not reach m_songStarInfos.
    /// </summary>
    public List<int> m_songIDs { get { return new List<int>(m_songStarInfos.Keys); } }

    private string m_BSCode;
    private int m_GSCode;
    /// <summary>
    /// Stays null until SetAllModeIsOpen first runs, so callers of GetAllModeIsOpen must handle a
    /// null array.
    /// </summary>
    private bool[] m_OpenMode = null;
    private int m_OpenModeCount = 0;

    #region 交换角色数据
    // 换装的类型
    public enum ChangeModelType
    {
        ChangeAll = 0,      // 全部部件进行更换
        ChangePart = 1,     // 更换部件中一部分 
        NoChange = 2,       // 没有更换部件
    }
    private byte m_RideInviterSlot = RIDE_INVITE_INIT_SLOT;// 服务器发来的搭车邀请方Slot
    #endregion

    public bool M_IsStartGame { get { return m_IsStartGame; } }
    public int M_RoomSlotNum { get { return m_RoomSlotNum; } }
    /// <summary>
    /// Becomes true only after AddRoomUserData recognises the local player's seat.
    /// </summary>
    public bool M_HasRoom { get { return m_iMySlot >= 0; } }
    public ROOM_TYPE M_RoomType { get { return m_RoomType; } }
    public DANCE_MODE M_DanceMode { get { return m_DanceMode; } }
    public int M_RoomLimit { get { return m_RoomLimit; } }
    /// <summary>
    /// Reads the array length, so it throws NullReferenceException while the seat array is
    /// unallocated.
    /// </summary>
    public int M_SlotCount { get { return m_RoomSlotDetail.Length; } }
    /// <summary>
    /// Resolves the title through MusicInfoManager on every read rather than caching it.
    /// </summary>
    public string M_SongName { get { return Singleton<MusicInfoManager>.instance.GetSongTitleByID(m_nSongTitle); } }
    public int M_SongTitle { get { return m_nSongTitle; } }
    public byte M_SongRandType { get { return m_nSongRandType; } }
    public int M_RoomMapID { get { return m_nMapID; } }
    public bool MapIsRand { get { return m_bMapIsRand; } }
    public IFakeRoleDataSource M_FakeRoleData
    {
        get { return m_FakeRoleData; }
        set { m_FakeRoleData = value; }
    }

    public int M_SlotSelected { get { return m_SlotSelected; } }
    public int OpenModeCount { get { return m_OpenModeCount; } set { m_OpenModeCount = value; } }

    #region interface
    /// <summary>
    /// Returns the room fields to their defaults and drops the seat array, so seat queries must
    /// wait for a new SetRoomLimit. It also clears the watch collection, room shop data and the
    /// player's current-room info. Open-mode flags, room capacity, selected slot, ride inviter
    /// slot, song star data and mega codes are left as they were; ResetOpenMode,
    /// ResetRideInviterSlot and OnSongInfoInit clear some of them separately.
    /// </summary>
    public void Reset()
    {
        m_IsStartGame = false;
        m_RoomNum = -1;
        m_RoomSlotDetail = null;
        m_RoomName = null;
        m_RoomType = ROOM_TYPE.UNKNOW;
        m_DanceMode = DANCE_MODE.DANCEMODE_FREE;

        m_currentUserCount = 0;
        m_RoomMasterSlot = -1;
        isWeddingFinished = false;
        m_nMapID = -1;
        m_bMapIsRand = false;
        m_nSongTitle = -1;
        m_nSongRandType = 0;
        m_nSongStarLevel = -1;
        m_RoomSlotNum = -1;
        m_iMySlot = -1;
        m_Ban = false;
        m_UserCount = 0;
        Singleton<WacthDataCollection>.instance.Clear();
        // 清除商城数据
        DataShortcut.M_RoomShopData.Reset();
        // 清除房间的信息
        DataShortcut.GetMyDetail().ClearCurRoomInfo();

        m_worldRoomType = RoomData.EWorldRoomType.EWorldRoomType_Self;
    }

    public void ResetOpenMode()
    {
        m_OpenMode = null;
        m_OpenModeCount = 0;
    }

    /// <summary>
    /// 标记这个房间可以开始下一场新的游戏
    /// </summary>
    public void StartGame()
    {
        m_IsStartGame = true;
    }

    public void ResetToGeneralType()
    {
        m_RoomType = ROOM_TYPE.GENERAL;
    }

    public void SetMasterSlot(byte masterSlot)
    {
        // The master index is recorded even when that seat is empty. The IsMaster state is only
        // tagged on an occupied seat, and no earlier master's state is touched here.
        m_RoomMasterSlot = masterSlot;
        if (IsSlotUser(masterSlot))
        {
            m_RoomSlotDetail[masterSlot].m_RoomUserDetail.SetUserState(RoomUserState.IsMaster);
        }
    }

    public void SetRoomBaseInfo(byte roomType, int roomNum, string roomName, byte mode, ChaseRoomType chaseRoomType = ChaseRoomType.BaseRoom)
    {
        // Runs first so the dancer seat count is fixed before the room number and name are stored.
        SetRoomType(roomType);
        m_RoomNum = roomNum;
        m_RoomName = roomName;
        m_DanceMode = (DANCE_MODE)mode;
        // Pushes the room number and chase type into the player's own detail. The world-room flag
        // below is derived from the same chase type.
        DataShortcut.GetMyDetail().SetCurRoomInfo(roomNum, chaseRoomType);

        // 设置跨服房间属性
        if (chaseRoomType == ChaseRoomType.WorldRoom)
        {
            SetWorldRoomType(RoomData.EWorldRoomType.EWorldRoomType_World);
        }
        else
        {
            SetWorldRoomType(RoomData.EWorldRoomType.EWorldRoomType_Self);
        }
    }

    void SetRoomType(byte roomType)
    {
        // Both seat constants are 4, so either branch currently sets 4 dancer seats.
        m_RoomType = (ROOM_TYPE)(roomType);
        if (m_RoomType != ROOM_TYPE.WEDDING)
        {
            m_RoomSlotNum = CONST_ROOM_SLOT_COUNT;
        }
        else
        {
            m_RoomSlotNum = CONST_WEDDING_SLOT_COUNT;
        }
    }

    public void SetRoomMode(byte mode)
    {
        // Changing the mode also rewrites every dancer seat's team through SetDefalutTeamData:
        // battle mode splits seats by parity, and any other mode sets team -1.
        m_DanceMode = (DANCE_MODE)(mode);
        // 设置房间模式时 需要初始化team的数据
        SetDefalutTeamData(m_DanceMode == DANCE_MODE.DANCEMODE_BATTLE);
    }

    public void SetRoomName(string roomName)
    {
        m_RoomName = roomName;
    }

    #region  房间舞者数据 每个 slot都有 (*)
    public void InitMyRoomCreateLimit()
    {
        // A non-wedding room allocates 9 seats and records 9 as its capacity. A wedding room
        // allocates the configured marry limit and leaves m_RoomLimit unchanged.
        if (m_RoomType != ROOM_TYPE.WEDDING)
        {
            SetRoomLimit(CONST_ROOM_TOTALNUM);
            SetCurrentRoomLimit(CONST_ROOM_TOTALNUM);
        }
        // 结婚舞厅人数没改变
        // 结婚舞厅初始化人数为配置的人数
        else
        {
            SetRoomLimit(Singleton<GlobalManager>.instance.Marry_limit_number);
        }
    }

    public void SetRoomLimit(int lenght)
    {
        // Replaces the whole array, discarding any seated users; m_UserCount and m_iMySlot are not
        // adjusted here.
        m_RoomSlotDetail = new RoomSlotDetail[lenght];
        for (int i = 0; i < lenght; ++i)
        {
            m_RoomSlotDetail[i] = new RoomSlotDetail();
        }
    }
    #endregion

    public void SetMapInfo(int sceneId, byte isRand)
    {
        // Only a value of 1 marks the map as random; 0 and every other byte read as false.
        m_nMapID = sceneId;
        // 服务器发来的是 0 和 1 
        m_bMapIsRand = (isRand == 1) ? true : false;
    }

    public void SetSongId(int title)
    {
        m_nSongTitle = title;
    }

    public void SetSongInfo(int title, byte isRand, byte level)
    {
        // Title, random flag and star level arrive together; GetSongStarLevel returns the level
        // stored here, -1 when unset.
        m_nSongTitle = title;
        m_nSongRandType = isRand;
        m_nSongStarLevel = level;
    }
    /// <summary>
    /// 得到所选择歌曲的星级
    /// </summary>
    public int GetSongStarLevel()
    {
        return m_nSongStarLevel;
    }

    public void SetUserReadyState(byte slot, byte isReady)
    {
        // 0 maps to IsCancel and any other byte to IsReady; empty seats are ignored.
        if (IsSlotUser(slot))
        {
            m_RoomSlotDetail[slot].m_RoomUserDetail.SetUserState((isReady == 0) ? RoomUserState.IsCancel : RoomUserState.IsReady);
        }
    }

    /// <summary>
    /// 重置所有玩家舞前是否准备状态（除了房主）
    /// </summary>
    public void resetAllUserReady(RoomUserState isReady)
    {
        // Walks every seat, spectators included, and skips empty seats and the master, so the
        // master keeps IsMaster.
        foreach (RoomSlotDetail itemSlotDetail in m_RoomSlotDetail)
        {
            if (itemSlotDetail.m_RoomUserDetail != null)
            {
                if (!itemSlotDetail.m_RoomUserDetail.isMasterState())
                {
                    itemSlotDetail.m_RoomUserDetail.SetUserState(isReady);
                }
            }
        }
    }

    public void SetBan()
    {
        m_Ban = true;
    }

    public void SetSlotSelected(int slot)
    {
        m_SlotSelected = slot;
    }

    public void SetAllModeIsOpen(int modeIndex)
    {
        if (m_OpenMode == null)
        {
            // Allocates six flags, matching MODE_COUNT. An index outside 0 to 5 throws
            // IndexOutOfRangeException, and flags are only ever set to true here; ResetOpenMode
            // clears them all.
            m_OpenMode = new bool[6];
        }
        m_OpenMode[modeIndex] = true;
    }

    public bool CheckSelfisConsort()
    {
        return isConsort(m_iMySlot);
    }

    public bool isConsort(int slot)
    {
        // Seats 0 and 1 count unless they hold the master. With master 0, slot 1 is true and slot
        // 0 false; negative slots also pass the less-than-2 test when they differ from the master.
        if (slot != m_RoomMasterSlot && slot < 2)
            return true;
        return false;
    }

    public bool isAccompany(int slot)
    {
        // True for exactly slots 2 and 3.
        if (slot > 1 && slot < 4)
            return true;
        return false;

    }

    public bool isHasSlot()
    {
        // False only when seats 2 and 3 are both occupied by slot state; an error state on either
        // seat also yields true.
        if (GetRoomSlotState(2) == SLOT_STATE.SLOT_USER
            && GetRoomSlotState(3) == SLOT_STATE.SLOT_USER)
            return false;
        return true;
    }

    public void ReSetWeddingFinish()
    {
        isWeddingFinished = false;
    }

    public void SetWeddingFinish()
    {
        isWeddingFinished = true;
    }

    public bool GetWeddingFininsh()
    {
        return isWeddingFinished;
    }

    public bool CanStartWedding()
    {
        bool isCanWedding = false;
        // A wedding can start only when seats 0 and 1 both hold a user detail.
        if (IsSlotUser(0) && IsSlotUser(1))
        {
            isCanWedding = true;
        }
        else
        {
            isCanWedding = false;
        }
        return isCanWedding;
    }

    bool IsSlotUser(int slot)
    {
        // Negative slots are logged and rejected. An index at or beyond the array length is not
        // checked and throws.
        if (slot < 0)
        {
            UnityEngine.Debug.Log("#########slot=" + slot);
            return false;
        }

        // Occupancy is judged by a non-null user detail, not by m_SlotState, so it can differ from
        // SlotIsTaken; SetRevertData may place a placeholder detail in an empty seat.
        if (m_RoomSlotDetail[slot] != null
            && m_RoomSlotDetail[slot].m_RoomUserDetail != null)
        {
            return true;
        }
        return false;
    }

    public int GetRoomNum()
    {
        return m_RoomNum;
    }

    public bool IsRoomNumState()
    {
        return m_RoomNum >= 0 ? true : false;
    }

    public string GetRoomName()
    {
        return m_RoomName;
    }

    public bool isMaster(int slot)
    {
        if (slot == m_RoomMasterSlot)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the seat is occupied.
    /// </summary>
    public bool SlotIsTaken(int slot)
    {
        // Uses the seat's state flag, unlike PlayerIsInRoom, which checks for a user detail.
        return GetRoomSlotState(slot) == SLOT_STATE.SLOT_USER;
    }

    public bool PlayerIsInRoom(int slot)
    {
        return IsSlotUser(slot);
    }

    public RoomUserState M_SelfUserState()
    {
        // An unseated player, m_iMySlot -1, gets IsCancel through GetRoomUserState's fallback.
        return GetRoomUserState(m_iMySlot);
    }

    public UserDetail GetUserDetail(byte slot)
    {
        if (IsSlotUser(slot))
        {
            return m_RoomSlotDetail[slot].m_RoomUserDetail.m_UserDatails;
        }
        return null;
    }
    /// <summary>
    /// 获取slot中玩家状态
    /// </summary>
    public RoomUserState GetRoomUserState(int slot)
    {
        // Empty or negative slots report IsCancel rather than a distinct empty state.
        if (IsSlotUser(slot))
        {
            return m_RoomSlotDetail[slot].m_RoomUserDetail.M_RoomUserState;
        }
        return RoomUserState.IsCancel;
    }
    /// <summary>
    /// 自己是否是房主
    /// </summary>
    public bool SelfIsRoomMaster()
    {
        // After Reset both indexes are -1, so this returns true until a master or own seat is
        // assigned.
        return m_iMySlot == m_RoomMasterSlot;
    }
    /// <summary>
    /// 自己是否为准备状态
    /// </summary>
    public bool SelfIsReady()
    {
        if (IsSlotUser(m_iMySlot))
        {
            return m_RoomSlotDetail[m_iMySlot].m_RoomUserDetail.M_RoomUserState == RoomUserState.IsReady;
        }
        return false;
    }
    /// <summary>
    /// 自己是否为观战
    /// </summary>
    public bool SelfIsLootOn()
    {
        // A seat index equal to the dancer count, e.g. 4 when the count is 4, is the first
        // spectator seat.
        return m_iMySlot >= this.m_RoomSlotNum;
    }

    public bool SlotIsLootOn(int slot)
    {
        return slot >= m_RoomSlotNum;
    }

    public bool IsSelfSlot(int slot)
    {
        return m_iMySlot == slot;
    }

    public int GetMySlot()
    {
        return m_iMySlot;
    }

    public SLOT_STATE GetRoomSlotState(int slot)
    {
        // A null entry yields SLOT_ERROR; the index itself is not range-checked.
        if (m_RoomSlotDetail[slot] != null)
            return m_RoomSlotDetail[slot].m_SlotState;
        return SLOT_STATE.SLOT_ERROR;
    }

    public bool IsHaveUserBySlot(int slot)
    {
        if (m_RoomSlotDetail[slot] != null)
            return m_RoomSlotDetail[slot].m_SlotState == SLOT_STATE.SLOT_USER;
        else
            return false;
    }

    public int GetMasterSlot()
    {
        return m_RoomMasterSlot;
    }

    public int GetSlotByNickName(string nickName, int gsCode)
    {
        // Returns the first seat whose nickname and GS code both match, or -1. Callers pass that
        // -1 to IsSlotUser, which logs and rejects it.
        for (int i = 0; i < m_RoomSlotDetail.Length; i++)
        {
            if (m_RoomSlotDetail[i].m_SlotState == SLOT_STATE.SLOT_USER && m_RoomSlotDetail[i].m_RoomUserDetail.m_UserDatails.M_NickName == nickName
                && m_RoomSlotDetail[i].m_RoomUserDetail.m_UserDatails.M_GSCode == gsCode)
            {
                return i;
            }
        }
        return -1;
    }

    public int GetValidSlotCount()
    {
        return m_UserCount;
    }

    public bool IsWacthSlotUserEmpty(int slot)
    {
        // Reads the watch collection's entry for this slot; an empty or null content string counts
        // as empty.
        return string.IsNullOrEmpty(Singleton<WacthDataCollection>.instance[slot].m_SlotContent);
    }

    public UserDetail GetUserDetailBySlot(int slot)
    {
        return IsSlotUser(slot) ? m_RoomSlotDetail[slot].m_RoomUserDetail.m_UserDatails : null;
    }

    public List<int> GetVaildSlots()
    {
        // Seats are collected in ascending order by slot state, not by user detail.
        List<int> slots = new List<int>();
        for (int i = 0; i < m_RoomSlotDetail.Length; i++)
        {
            if (m_RoomSlotDetail[i].m_SlotState == SLOT_STATE.SLOT_USER)
            {
                slots.Add(i);
            }
        }
        return slots;
    }

    public string GetNickName(int slot)
    {
        return IsSlotUser(slot) ? m_RoomSlotDetail[slot].m_RoomUserDetail.m_UserDatails.M_NickName : string.Empty;
    }

    public int GetUserIndex(int slot)
    {
        // Returns 0 for an empty seat, so 0 cannot be told apart from a real index of 0.
        return IsSlotUser(slot) ? m_RoomSlotDetail[slot].m_RoomUserDetail.m_UserDatails.userIndex : 0;
    }

    public bool GetBan()
    {
        return m_Ban;
    }

    public bool[] GetAllModeIsOpen()
    {
        return m_OpenMode;
    }
    #endregion

    #region 跳Mega接口
    public RoleInfo CreateRoleInfoBySlot(byte slot)
    {
        // Null when the seat is empty. Otherwise the role is built from the seat's detail, and any
        // pending outfit-change items are applied to its main avatar.
        RoleInfo roleInfo = null;
        if (IsSlotUser(slot))
        {
            roleInfo = m_RoomSlotDetail[slot].m_RoomUserDetail.CreateRoleInfo();
            // 拿到Userdetail中的更换数据
            RoomUserDetail roomDetail = m_RoomSlotDetail[slot].m_RoomUserDetail;
            if (roomDetail.M_ChangeModelType != ChangeModelType.NoChange)
            {
                roomDetail.SetChangePartItem(roleInfo.EquipMainRolePart);
            }

            // 发给服务器的是邀请者的信息 所以这里直接固定装备
            if (DataShortcut.M_RoomData.IsInvitedRide(slot))
            {
                // 骑乘效果道具 
                string[] effectStr = Singleton<GlobalManager>.instance.M_TogetherRideItemCode.Split(';');
                // 根据性别 性别 1男 0 女
                int itemCode = roleInfo.M_MainAvatar.M_Gender == Gender.Male ? int.Parse(effectStr[0]) : int.Parse(effectStr[1]);
                ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
                // An item code unknown to ItemInformationManager leaves the role without the
                // effect item.
                if (itemInfo != null)
                {
                    roleInfo.EquipMainRolePart(itemCode, itemInfo.quality, 0);
                }
            }
        }
        return roleInfo;
    }

    public RoleInfo CreateRoleInfo2BySlot(byte slot)
    {
        RoleInfo roleInfo = null;
        // Only an inviter seat yields a role, and that role is built from the partner's seat found
        // through the shared ride slot, with membership and VIP level zeroed.
        if (IsSlotUser(slot) && m_RoomSlotDetail[slot].m_RoomUserDetail.M_IsInviterSlot)
        {
            byte otherSlot = GetTogetherRideOtherSlot(slot);
            RoomUserDetail roomDetail = m_RoomSlotDetail[otherSlot].m_RoomUserDetail;
            roleInfo = roomDetail.CreateRoleInfo();
            roleInfo.M_MainAvatar.Membership = 0;
            roleInfo.M_MainAvatar.VIPLevel = 0;
        }
        return roleInfo;
    }
    // 得到搭车的另一方
    byte GetTogetherRideOtherSlot(byte slot)
    {
        // Both partners store the inviter's index as their ride slot, as SetTogeherRide shows. For
        // inviter 2 and accepter 5, both hold 2, so a lookup from 5 scans the other occupied seats
        // and returns 2. It returns 240 when no pairing is set or no match is found.
        byte otherInviterSlot = RoomData.RIDE_INVITE_INIT_SLOT;
        RoomUserDetail roomDetail = m_RoomSlotDetail[slot].m_RoomUserDetail;
        // 拿到联合骑乘另一方Slot
        byte inviterSlot = roomDetail.M_RideSlot;
        if (inviterSlot != RIDE_INVITE_INIT_SLOT)
        {
            for (byte i = 0; i < m_RoomSlotDetail.Length; i++)
            {
                if (i != slot && IsSlotUser(i))
                {
                    RoomUserDetail otherRoomDetail = m_RoomSlotDetail[i].m_RoomUserDetail;
                    if (otherRoomDetail.IsSameRideSlot(inviterSlot))
                    {
                        otherInviterSlot = i;
                        break;
                    }
                }
            }
        }
        return otherInviterSlot;
    }
    public bool HasChangeMode(int slot)
    {
        // Unlike most getters this does not check occupancy, so an empty seat throws
        // NullReferenceException.
        RoomUserDetail roomDetail = m_RoomSlotDetail[slot].m_RoomUserDetail;
        return roomDetail.M_ChangeModelType != ChangeModelType.NoChange || roomDetail.M_IsInvitedSlot;
    }

    public int GetDirectId(int slot)
    {
        RoomUserDetail roomDetail = m_RoomSlotDetail[slot].m_RoomUserDetail;
        return roomDetail.GetDirectId();
    }

    public void ChangeBabyDetail(string userName, int itemcode, bool isEquip, int quality, int effectItemCode, int gsCode)
    {
        // The seat is found by nickname and GS code; an unknown user gives -1 and the update is
        // skipped.
        int slot = GetSlotByNickName(userName, gsCode);
        if (IsSlotUser(slot))
        {
            m_RoomSlotDetail[slot].m_RoomUserDetail.UpdateBabyEquipInfo(itemcode, isEquip, quality, effectItemCode);
        }
    }

    public void AddBabyDetail(BabyDetail babyDetail, int gsCode)
    {
        if (babyDetail != null)
        {
            int slot = GetSlotByNickName(babyDetail.M_UserName, gsCode);
            if (IsSlotUser(slot))
            {
                m_RoomSlotDetail[slot].m_RoomUserDetail.UpdateBabyInfo(babyDetail);
            }
        }
    }
    #endregion

    #region 离开接口(*)
    public void RemoveRole(byte slot)
    {
        // The ride pairing is reset before the detail is cleared because the partner lookup reads
        // this seat's ride slot.
        if (IsSlotUser(slot))
        {
            //重置邀请组队数据
            ResetRideInvite(slot);
            m_RoomSlotDetail[slot].m_SlotState = SLOT_STATE.SLOT_OPEN;
            m_RoomSlotDetail[slot].m_RoomUserDetail = null;
            m_UserCount--;
        }
        // Runs even when the seat was already empty, so the seat is still reset to open and the
        // leave event still fires.
        RemoveSlot(slot);
    }
    #endregion

    #region 角色勋章(*)
    public void AddBadgeDetail(int slot, BadgeDetail badgeDetail)
    {
        if (IsSlotUser(slot))
        {
            // The badge event below fires even when the seat is empty, and it dereferences
            // badgeDetail, so a null argument throws.
            m_RoomSlotDetail[slot].m_RoomUserDetail.UpdateBadgeDetail(badgeDetail);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_MSG_SLOT_BADGE_INFO, new object[] { slot, badgeDetail.GetBadgesEquiped() });
    }
    #endregion

    #region 角色查看信息(*)
    public void DefaultWacthList()
    {
        // Registers spectator seats 4 through 8, five entries, as open.
        for (int i = CONST_ROOM_SLOT_COUNT; i < CONST_ROOM_TOTALNUM; i++)
        {
            Singleton<WacthDataCollection>.instance.AddWacth(i, SLOT_STATE.SLOT_OPEN);
        }
    }

    public void AddWacthInfo(int slot, SLOT_STATE slotState)
    {
        // Dancer seats are never added to the watch collection.
        if (slot >= CONST_ROOM_SLOT_COUNT)
        {
            Singleton<WacthDataCollection>.instance.AddWacth(slot, slotState);
        }
    }
    public void RemoveWacthInfo(int slot)
    {
        // The refresh event fires only when an entry actually existed and was removed.
        if (slot >= CONST_ROOM_SLOT_COUNT)
            if (Singleton<WacthDataCollection>.instance.ContainsKey(slot))
            {
                Singleton<WacthDataCollection>.instance.RemoveWacth(slot);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_REFRESH_WACTH_DATA);
            }
    }

    /// <summary>
    /// 使用该接口表示要刷新这个3号位，把UserDetail解析成3号位的数据
    /// </summary>
    public void ChangeUserDetailToWatchPlayerData()
    {
        //清空观战区域
        Singleton<WacthDataCollection>.instance.Clear();
        // Rebuilds the watch list from every occupied seat. Entries are sorted by spent blessing,
        // highest first, and ranked from 1. The master and a couple seat get rank 0, and these
        // plus seats 2 and 3 are pinned to the front in that order. Example: seat 1 has 50, seat 6
        // has 30, seat 2 has 10 and master seat 0 has 5. Seat 6 is ranked 2, and the final order
        // is seat 0, seat 1, seat 2, seat 6.
        List<WacthPlayerInfo> watchInfos = new List<WacthPlayerInfo>();
        // One pinned position each for master, couple, seat 2 and seat 3; null means nobody fills
        // it.
        WacthPlayerInfo[] weddingSpecials = new WacthPlayerInfo[CONST_ROOM_SLOT_COUNT];
        for (int i = 0; i < weddingSpecials.Length; i++)
        {
            weddingSpecials[i] = null;
        }

        for (int i = 0; i < m_RoomSlotDetail.Length; i++)
        {
            if (m_RoomSlotDetail[i].m_SlotState == SLOT_STATE.SLOT_USER)
            {
                UserDetail userDetail = m_RoomSlotDetail[i].m_RoomUserDetail.m_UserDatails;
                WacthPlayerInfo watchInfo = new WacthPlayerInfo();
                watchInfo.m_Slot = i;
                watchInfo.m_Sex = (byte)userDetail.M_Gender;
                watchInfo.m_SlotContent = userDetail.M_NickName;
                watchInfo.m_Blessing = m_RoomSlotDetail[i].m_RoomUserDetail.GetUserSpendBlessing();
                watchInfos.Add(watchInfo);
            }
        }
        watchInfos.Sort((WacthPlayerInfo item1, WacthPlayerInfo item2) =>
        {
            if (item1.m_Blessing > item2.m_Blessing)
                return -1;
            else if (item1.m_Blessing < item2.m_Blessing)
                return 1;
            else
                return 0;
        });

        for (int i = 0; i < watchInfos.Count; i++)
        {
            WacthPlayerInfo watchInfo = watchInfos[i];
            Singleton<LogManager>.instance.DebugLogError(watchInfo.m_Blessing);
            watchInfo.m_Ranking = i + 1;
            // The master test runs first, so when the master sits in seat 0 or 1 it takes the
            // master position, not the couple one. Two non-master couple seats would share
            // position 1, and the later one in blessing order keeps it.
            if (isMaster(watchInfo.m_Slot))
            {
                watchInfo.m_Ranking = 0;
                weddingSpecials[0] = watchInfo;
            }
            else if (IsCouple((byte)watchInfo.m_Slot))
            {
                watchInfo.m_Ranking = 0;
                weddingSpecials[1] = watchInfo;
            }
            else if (watchInfo.m_Slot == 2)
            {
                weddingSpecials[2] = watchInfo;
            }
            else if (watchInfo.m_Slot == 3)
            {
                weddingSpecials[3] = watchInfo;
            }
        }

        for (int i = 0; i < weddingSpecials.Length; i++)
        {
            if (weddingSpecials[i] != null)
                watchInfos.Remove(weddingSpecials[i]);
        }

        // Inserting from the last position backwards at index 0 leaves the pinned entries in
        // position order at the front.
        for (int j = weddingSpecials.Length - 1; j >= 0; j--)
        {
            if (weddingSpecials[j] != null)
                watchInfos.Insert(0, weddingSpecials[j]);
        }

        for (int i = 0; i < watchInfos.Count; i++)
        {
            WacthPlayerInfo watchInfo = watchInfos[i];
            Singleton<WacthDataCollection>.instance.AddInformation(watchInfo.m_Slot, watchInfo);
        }
        // Changes are committed only after every entry has been added.
        Singleton<WacthDataCollection>.instance.AcceptChanges();
    }
    #endregion

    #region 房间舞者数据(*)
    public void AddRoomUserData(byte slot, UserDetail userDetail, byte ready, int blessing = 0)
    {
        // The state is chosen in this order: master first, then spectator for seats at or above
        // the dancer count, then ready when the flag is 1, otherwise IsCancel.
        RoomUserDetail roomUserDetail = new RoomUserDetail();
        roomUserDetail.m_Slot = slot;
        roomUserDetail.m_UserDatails = userDetail;

        RoomUserState tempState = RoomUserState.IsCancel;
        if (slot == m_RoomMasterSlot)
        {
            tempState = RoomUserState.IsMaster;
        }
        else if (slot >= m_RoomSlotNum)
        {
            tempState = RoomUserState.IsLookOn;
        }
        else if (ready == 1)
        {
            tempState = RoomUserState.IsReady;
        }
        roomUserDetail.SetUserState(tempState);

        // A missing seat entry is created on demand, but the array itself must already exist.
        if (m_RoomSlotDetail[slot] == null)
            m_RoomSlotDetail[slot] = new RoomSlotDetail();
        m_RoomSlotDetail[slot].m_SlotState = SLOT_STATE.SLOT_USER;
        m_RoomSlotDetail[slot].m_RoomUserDetail = roomUserDetail;
        // The count rises on every call, including when the seat was already occupied.
        m_UserCount++;
        // The GS code comes from GetMyDetail and the nickname from GetMyDatail. Both must match
        // for this seat to become the player's own seat.
        if (userDetail.M_GSCode == DataShortcut.GetMyDetail().M_GSCode
            && userDetail.M_NickName == DataShortcut.GetMyDatail().M_NickName)
        {
            m_iMySlot = slot;
        }
        AddWacthInfo(slot, SLOT_STATE.SLOT_USER);
        roomUserDetail.SetUserSpendBlessing(blessing);
    }

    /// <summary>
    /// Compares the seat's ride data with the player's own ride slot, so the player must be seated;
    /// an unseated m_iMySlot of -1 throws.
    /// </summary>
    public bool IsTogetherRide(byte slot)
    {
        // 下面代码十分怪异 原因是 搭车双方Slot有各自存着对方的Slot 
        return m_RoomSlotDetail[slot].m_RoomUserDetail.IsSameRideSlot(m_RoomSlotDetail[m_iMySlot].m_RoomUserDetail.M_RideSlot);
    }

    public bool IsInvitedRide(byte slot)
    {
        return m_RoomSlotDetail[slot].m_RoomUserDetail.M_IsInvitedSlot;
    }

    public byte RideInviterSlot(byte slot)
    {
        return m_RoomSlotDetail[slot].m_RoomUserDetail.M_RideSlot;
    }

    public void ResetRideInvite(byte slot)
    {
        // 更换Slot的时候如果对方是搭车方  先要取消骑乘状态
        byte otherSlot = GetTogetherRideOtherSlot(slot);
        // Nothing is cleared unless a partner seat was found; a half-set pairing stays as it is.
        if (otherSlot != RoomData.RIDE_INVITE_INIT_SLOT)
        {
            m_RoomSlotDetail[slot].m_RoomUserDetail.ResetRideInvite();
            m_RoomSlotDetail[otherSlot].m_RoomUserDetail.ResetRideInvite();
        }
    }

    /// <summary>
    /// 重置骑乘
    /// 搭车双方都会进行邀请按钮状态切换，这样可以保证两边的状态是一致的
    /// 但是由于服务器会把离开的那1方的请求直接转发给另1方
    /// 所以在收到服务器的数据时必须进行搭车取消处理
    /// </summary>
    public void ResetRideInvite(byte inviterSlot, byte accepterSlot)
    {
        // Both seats must hold a user, otherwise neither side is reset.
        if (IsSlotUser(inviterSlot) && IsSlotUser(accepterSlot))
        {
            m_RoomSlotDetail[inviterSlot].m_RoomUserDetail.ResetRideInvite();
            m_RoomSlotDetail[accepterSlot].m_RoomUserDetail.ResetRideInvite();
        }
    }
    #endregion

    #region 更改Slot(*)
    /// <summary>
    /// 才转换名字
    /// </summary>
    public void ChangeMaster(byte oldSlot, byte newSlot)
    {
        // Both seats must be occupied. The old master drops to IsCancel before SetMasterSlot tags
        // the new one.
        RoomUserDetail roomUserOldDetail = m_RoomSlotDetail[oldSlot].m_RoomUserDetail;
        RoomUserDetail roomUserNewDetail = m_RoomSlotDetail[newSlot].m_RoomUserDetail;
        if (roomUserOldDetail != null && roomUserNewDetail != null)
        {
            roomUserOldDetail.SetUserState(RoomUserState.IsCancel);
            SetMasterSlot(newSlot);
        }
    }
    /// <summary>
    /// 转换位置
    /// </summary>
    public void ChangeSlot(byte oldSlot, byte newSlot)
    {
        // Swaps the two seats' occupants, either of which may be null. It then moves the own-seat
        // and master indexes along with them and fixes the spectator state. Finally it fires
        // state, bubble and change events for the listeners.
        RoomUserDetail roomUserOldDetail = m_RoomSlotDetail[oldSlot].m_RoomUserDetail;
        RoomUserDetail roomUserNewDetail = m_RoomSlotDetail[newSlot].m_RoomUserDetail;

        // 如果自己在换位置 而且自己有搭车，那么先要发送搭车取消
        if (m_iMySlot == oldSlot || m_iMySlot == newSlot)
        {
            // The own-seat index is still the pre-swap value here. The cancel event fires before
            // the ride data is reset below, while the partner can still be found.
            byte otherSlot = GetTogetherRideOtherSlot((byte)m_iMySlot);
            if (otherSlot != RoomData.RIDE_INVITE_INIT_SLOT)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_TOGETHER_RIDE_OTHER_CANCEL);
            }
        }

        if (roomUserOldDetail != null)
        {
            // The ride reset happens before m_Slot changes, while the detail still sits in its old
            // seat.
            ResetRideInvite(oldSlot);
            roomUserOldDetail.m_Slot = newSlot;
        }
        if (roomUserNewDetail != null)
        {
            ResetRideInvite(newSlot);
            roomUserNewDetail.m_Slot = oldSlot;
        }

        m_RoomSlotDetail[newSlot].m_RoomUserDetail = roomUserOldDetail;
        m_RoomSlotDetail[oldSlot].m_RoomUserDetail = roomUserNewDetail;
        // Each seat's state is derived from whether it received a user: null gives open, otherwise
        // user.
        m_RoomSlotDetail[oldSlot].m_SlotState = roomUserNewDetail == null ? SLOT_STATE.SLOT_OPEN : SLOT_STATE.SLOT_USER;
        m_RoomSlotDetail[newSlot].m_SlotState = roomUserOldDetail == null ? SLOT_STATE.SLOT_OPEN : SLOT_STATE.SLOT_USER;

        if (m_iMySlot == oldSlot)
        {
            m_iMySlot = newSlot;
        }
        else if (m_iMySlot == newSlot)
        {
            m_iMySlot = oldSlot;
        }

        // m_RoomMasterSlot still holds the pre-swap index, so the master index moves to wherever
        // its occupant went.
        if (isMaster(oldSlot))
        {
            SetMasterSlot(newSlot);
        }
        else if (isMaster(newSlot))
        {
            SetMasterSlot(oldSlot);
        }

        if (roomUserOldDetail != null)
        {
            // m_Slot now holds the new seat. Moving into the spectator area sets IsLookOn, adds a
            // watch entry and drops outfit-change data.
            if (roomUserOldDetail.m_Slot >= this.m_RoomSlotNum)
            {
                if (roomUserOldDetail.M_RoomUserState != RoomUserState.IsLookOn)
                {
                    roomUserOldDetail.SetUserState(RoomUserState.IsLookOn);
                    this.AddWacthInfo(roomUserOldDetail.m_Slot, SLOT_STATE.SLOT_USER);
                    roomUserOldDetail.ClearChangeModelData();
                }
            }
            else
            {
                // Moving into the dancer area removes the watch entry keyed by the seat this user
                // left, and a spectator becomes IsCancel.
                this.RemoveWacthInfo(oldSlot);
                if (roomUserOldDetail.M_RoomUserState == RoomUserState.IsLookOn)
                {
                    roomUserOldDetail.SetUserState(RoomUserState.IsCancel);
                }
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_STATE, new object[] { (byte)roomUserOldDetail.m_Slot, roomUserOldDetail.M_RoomUserState });
        }

        if (roomUserNewDetail != null)
        {
            if (roomUserNewDetail.m_Slot >= this.m_RoomSlotNum)
            {
                if (roomUserNewDetail.M_RoomUserState != RoomUserState.IsLookOn)
                {
                    roomUserNewDetail.SetUserState(RoomUserState.IsLookOn);
                    this.AddWacthInfo(roomUserNewDetail.m_Slot, SLOT_STATE.SLOT_USER);
                    roomUserNewDetail.ClearChangeModelData();
                }
            }
            else
            {
                this.RemoveWacthInfo(newSlot);
                if (roomUserNewDetail.M_RoomUserState == RoomUserState.IsLookOn)
                {
                    roomUserNewDetail.SetUserState(RoomUserState.IsCancel);
                }
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_STATE, new object[] { (byte)roomUserNewDetail.m_Slot, roomUserNewDetail.M_RoomUserState });
        }

        // 气泡数据重新更新
        if (roomUserOldDetail != null)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_CHATBUBBLE_ACK, new object[] { roomUserOldDetail.m_Slot });
            // The user's own revert value is written back through UpdateRevert at its new seat
            // index.
            UpdateRevert(roomUserOldDetail.m_Slot, roomUserOldDetail.m_RevertData.slotRevert);
        }
        if (roomUserNewDetail != null)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_CHATBUBBLE_ACK, new object[] { roomUserNewDetail.m_Slot });
            UpdateRevert(roomUserNewDetail.m_Slot, roomUserNewDetail.m_RevertData.slotRevert);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_CHANGE, new object[] { oldSlot, newSlot });
    }
    /// <summary>
    /// 从观战区域移除slot信息
    /// </summary>
    public void RemoveSlot(int slot)
    {
        if (Singleton<WacthDataCollection>.instance.ContainsKey(slot))
        {
            // Wedding rooms remove the watch entry without the refresh event that RemoveWacthInfo
            // fires for other room types.
            if (DataShortcut.M_RoomData.M_RoomType == ROOM_TYPE.WEDDING)
            {
                Singleton<WacthDataCollection>.instance.Remove(slot);
            }
            else
            {
                RemoveWacthInfo(slot);
            }
        }
        // The seat is cleared even when it held no watch entry; an index outside the array throws
        // here.
        RoomSlotDetail roomSlot = m_RoomSlotDetail[slot];
        roomSlot.m_SlotState = SLOT_STATE.SLOT_OPEN;
        roomSlot.m_RoomUserDetail = null;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_LEAVE, new object[] { (byte)slot });
    }

    public void UpdateSlotState(byte slot, SLOT_STATE slotState)
    {
        m_RoomSlotDetail[slot].m_SlotState = slotState;
        // AddWacthInfo ignores dancer seats, so only spectator seats update the watch collection.
        AddWacthInfo(slot, slotState);
        // Both tests are identical, so the event fires only for dancer seats below 4.
        if (slot < CONST_ROOM_SLOT_COUNT || slot < CONST_ROOM_SLOT_COUNT)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SLOT_STATE_CHANGE, new object[] { slot, m_RoomSlotDetail[slot].m_SlotState });
        }
    }
    #endregion

    #region 其他
    public void ForeachRoomDataDetail(Action<int, RoomUserDetail> action)
    {
        for (int i = 0; i < m_RoomSlotDetail.Length; i++)
        {
            // Selection uses slot state, so a seat holding only a placeholder detail from
            // SetRevertData is skipped.
            if (m_RoomSlotDetail[i].m_SlotState == SLOT_STATE.SLOT_USER)
            {
                action(i, m_RoomSlotDetail[i].m_RoomUserDetail);
            }
        }
    }
    public void SetRideSlot(byte slot, byte rideSlot)
    {
        m_RoomSlotDetail[slot].m_RoomUserDetail.SetRideSlot(rideSlot);
    }
    public void SetTogeherRide(byte inviteSlot, byte acceptSlot)
    {
        // Both seats store the inviter's index, which is what lets GetTogetherRideOtherSlot and
        // IsTogetherRide match the pair.
        SetRideSlot(inviteSlot, inviteSlot);
        SetRideSlot(acceptSlot, inviteSlot);

        // Pending outfit changes are dropped on both sides before the info events go out.
        ClearChangeModelData(inviteSlot);
        ClearChangeModelData(acceptSlot);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, new object[] { inviteSlot, m_RoomSlotDetail[inviteSlot].m_RoomUserDetail.m_UserDatails });
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, new object[] { acceptSlot, m_RoomSlotDetail[acceptSlot].m_RoomUserDetail.m_UserDatails });
    }

    public bool SelfIsRideState()
    {
        if (IsSlotUser(m_iMySlot))
        {
            return m_RoomSlotDetail[m_iMySlot].m_RoomUserDetail.M_IsRideState;
        }
        return false;
    }

    public bool IsRideState(byte slot)
    {
        if (IsSlotUser(slot))
        {
            return m_RoomSlotDetail[slot].m_RoomUserDetail.M_IsRideState;
        }
        return false;
    }
    #endregion

    #region 房间聊天气泡(*)
    public void SetRevertData(byte slot, int revertDif)
    {
        if (IsSlotUser(slot))
        {
            m_RoomSlotDetail[slot].m_RoomUserDetail.m_RevertData.slotRevert = revertDif;
        }
        else
        {
            // For an empty seat a placeholder detail carrying only the revert value is stored.
            // From then on IsSlotUser reports that seat as occupied, while its slot state and user
            // details are unchanged.
            RevertData data = new RevertData();
            data.slotRevert = revertDif;

            RoomUserDetail userDetail = new RoomUserDetail();
            userDetail.m_RevertData = data;
            m_RoomSlotDetail[slot].m_RoomUserDetail = userDetail;
        }
    }

    public int GetRevertDiff(int slot)
    {
        // -1 is returned for empty seats.
        int revertDiff = -1;
        if (IsSlotUser(slot))
        {
            revertDiff = m_RoomSlotDetail[slot].m_RoomUserDetail.m_RevertData.slotRevert;
        }
        return revertDiff;
    }

    private void UpdateRevert(int slot, int revert)
    {
        if (IsSlotUser(slot))
        {
            m_RoomSlotDetail[slot].m_RoomUserDetail.m_RevertData.slotRevert = revert;
        }
    }

    #endregion

    public bool IsMegaServerMode(DANCE_MODE danceMode)
    {
        // True only for modes listed in MEGA_MODE_GROUP, currently battle.
        return (Array.IndexOf(MEGA_MODE_GROUP, danceMode)) == -1 ? false : true;
    }

    public void SetMegaServerData(string BSCode, int GSCode)
    {
        m_BSCode = BSCode;
        m_GSCode = GSCode;
    }

    public void SetWorldRoomType(RoomData.EWorldRoomType eType)
    {
        m_worldRoomType = eType;
    }

    public RoomData.EWorldRoomType getWorldRoomType()
    {
        return m_worldRoomType;
    }

    /// <summary>
    /// 是否是世界房间
    /// </summary>
    /// <returns></returns>
    public bool isWorldRoom()
    {
        return m_worldRoomType == EWorldRoomType.EWorldRoomType_World;
    }

    public string GetBSCode()
    {
        return m_BSCode;
    }

    public int GetGSCode()
    {
        return m_GSCode;
    }

    public int GetMegaUserIndex()
    {
        // Adds the stored GS code to the player's own user index, e.g. 1000 plus 7 gives 1007.
        return m_GSCode + DataShortcut.GetMyDatail().userIndex;
    }
    #region 歌曲星级
    public void OnSongInfoInit()
    {
        // Must run before the data is loaded again, because AddSongStarInfo uses Dictionary.Add,
        // which throws ArgumentException on a duplicate song ID.
        m_songStarTotalNum = 0;
        m_songStarInfos.Clear();
        m_songRewardInfos.Clear();
    }

    public int GetSongStarTotalNum()
    {
        return m_songStarTotalNum;
    }

    public void SetSongStarTotalNum(int songStarTotalNum)
    {
        m_songStarTotalNum = songStarTotalNum;
    }

    public void AddSongStarInfo(int songID, byte starNum, int playCount)
    {
        SongStarInfo songStarInfo = new SongStarInfo();
        songStarInfo.m_songID = songID;
        songStarInfo.m_starNum = starNum;
        songStarInfo.m_playCount = playCount;
        songStarInfo.m_Weight = Singleton<MusicInfoManager>.instance.GetWeight(songID);
        songStarInfo.M_Singer = Singleton<MusicInfoManager>.instance.GetSinger(songID);

        // A count of 0 uses tip 2. Counts 1 to 6 append 7 minus the count, so 3 gives 4. Counts 7
        // to 23 append 24 minus the count, so 10 gives 14. Any count of 24 or more uses tip 4. A
        // negative count falls into the first appended branch, so -1 gives 8.
        if (playCount == 0)
        {
            songStarInfo.m_playCountText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_GX_SONG_STAR_INFO_ACK_TIP2];
        }
        else if (playCount < 7)
        {
            songStarInfo.m_playCountText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_GX_SONG_STAR_INFO_ACK_TIP3] + (7 - playCount);
        }
        else if (playCount < 24)
        {
            songStarInfo.m_playCountText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_GX_SONG_STAR_INFO_ACK_TIP3] + (24 - playCount);
        }
        else
        {
            songStarInfo.m_playCountText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_GX_SONG_STAR_INFO_ACK_TIP4];
        }

        m_songStarInfos.Add(songID, songStarInfo);
    }

    public SongStarInfo GetSongStarInfo(int songID)
    {
        return m_songStarInfos.ContainsKey(songID) ? m_songStarInfos[songID] : null;
    }

    public void AddSongRewardInfo(int reward, byte received)
    {
        m_songRewardInfos.Add(new KeyValuePair<int, byte>(reward, received));
    }

    public KeyValuePair<int, byte> GetSongRewardInfo(int index)
    {
        // An index past the end yields the pair -1 and 255; a negative index throws
        // ArgumentOutOfRangeException.
        return index < m_songRewardInfos.Count ? m_songRewardInfos[index] : new KeyValuePair<int, byte>(-1, 255);
    }

    // 对歌曲根据权重进行排序
    public void SortSongStarInfo()
    {
        // The entries are copied out, sorted by descending weight and inserted again into the
        // cleared dictionary. List.Sort gives no fixed order for equal weights.
        List<KeyValuePair<int, SongStarInfo>> list = new List<KeyValuePair<int, SongStarInfo>>(m_songStarInfos);
        list.Sort((KeyValuePair<int, SongStarInfo> s1, KeyValuePair<int, SongStarInfo> s2) =>
        {
            return s2.Value.m_Weight.CompareTo(s1.Value.m_Weight);
        });

        m_songStarInfos.Clear();
        foreach (var item in list)
        {
            m_songStarInfos.Add(item.Key, item.Value);
        }
    }
    #endregion

    #region 团队分组
    public void SetDefalutTeamData(bool isTeam)
    {
        for (int i = 0; i < CONST_ROOM_SLOT_COUNT; i++)
        {
            // Team mode assigns team 0 to even seats and 1 to odd seats, giving 0, 1, 0, 1 for
            // seats 0 to 3. Otherwise every team is -1, and empty seats are skipped.
            int team = isTeam ? (i % 2) : -1;
            // 奇偶slot区分开
            if (IsSlotUser(i))
            {
                m_RoomSlotDetail[i].m_RoomUserDetail.m_Team = team;
            }
        }
    }
    public void SetTeamData(byte slot, int team)
    {
        if (IsSlotUser(slot))
        {
            m_RoomSlotDetail[slot].m_RoomUserDetail.m_Team = team;
        }
    }
    // 遍历组件外面可以传入参数让外面自行控制怎么组件 
    public void TeamAction(Action<int, int> func)
    {
        // Calls func once for each of the four dancer seats, passing team -1 for an empty seat, so
        // the caller sees all four positions.
        for (int i = 0; i < CONST_ROOM_SLOT_COUNT; i++)
        {
            bool isSlotUser = false;
            int team = -1;
            if (m_RoomSlotDetail[i] != null && m_RoomSlotDetail[i].m_RoomUserDetail != null)
            {
                isSlotUser = m_RoomSlotDetail[i].m_RoomUserDetail != null;
                team = isSlotUser ? m_RoomSlotDetail[i].m_RoomUserDetail.m_Team : -1;
            }
            func(i, team);
        }
    }

    public int GetMyTeam()
    {
        if (IsSlotUser(m_iMySlot))
        {
            return m_RoomSlotDetail[m_iMySlot].m_RoomUserDetail.m_Team;
        }
        return -1;
    }

    public bool SelfHasTeam()
    {
        if (IsSlotUser(m_iMySlot))
        {
            // A seated player with team -1, the non-battle default, counts as having no team.
            return m_RoomSlotDetail[m_iMySlot].m_RoomUserDetail.m_Team != -1;
        }
        return false;
    }

    public int GetTeam(int slot)
    {
        if (IsSlotUser(slot))
        {
            return m_RoomSlotDetail[slot].m_RoomUserDetail.m_Team;
        }
        return -1;
    }
    #endregion
    /// <summary>
    /// 设置服务器id
    /// </summary>
    public void setServerId(int serverId)
    {
        m_serverId = serverId;
    }

    /// <summary>
    /// 获取房间所在的服务器ID
    /// </summary>
    public int GetServerId()
    {
        return this.m_serverId;
    }

    #region 角色换装相关接口

    public ChangeModelType GetChangeModelType(int slot)
    {
        // The seat is not checked for a user, so an empty seat throws NullReferenceException.
        return m_RoomSlotDetail[slot].m_RoomUserDetail.M_ChangeModelType;
    }

    // 设置服务器发来的装备
    public void SetChangeModelType(byte slot, byte type)
    {
        // The byte is cast straight to the enum, so values other than 0, 1 and 2 pass through
        // unchecked.
        this.SetChangeModelType(slot, (ChangeModelType)(int)type);
    }

    // 设置服务器发来的装备
    public void SetChangeModelType(byte slot, ChangeModelType type)
    {
        m_RoomSlotDetail[slot].m_RoomUserDetail.SetChangeModelType(type);
    }

    public void AddChangeModelItem(byte slot, int itemCode, int quality)
    {
        m_RoomSlotDetail[slot].m_RoomUserDetail.AddChangePartItem(itemCode, quality);
    }

    // 清除发给服务器的部件
    public void ClearChangeModelData(int slot)
    {
        m_RoomSlotDetail[slot].m_RoomUserDetail.ClearChangeModelData();
    }

    public void ClearAllChangemodelData()
    {
        // Empty seats are skipped, but the array itself must be allocated.
        foreach (RoomSlotDetail itemSlotDetail in m_RoomSlotDetail)
        {
            if (itemSlotDetail.m_RoomUserDetail != null)
            {
                itemSlotDetail.m_RoomUserDetail.ClearChangeModelData();
            }
        }
    }

    #endregion

    #region 角色祝福功能
    public void AddUserBlessing(string nickaname, int blessing, int gsCode)
    {
        // The user is found by nickname and GS code, and the blessing is added to that user's
        // spent total. That total drives the watch-list ordering.
        int currentSlot = GetSlotByNickName(nickaname, gsCode);
        if (IsSlotUser(currentSlot))
        {
            m_RoomSlotDetail[currentSlot].m_RoomUserDetail.AddUserSpendBlessing(blessing);
        }
    }
    #endregion

    /// <summary>
    /// 是否为新郎或者新娘
    /// </summary>
    public bool IsCouple(byte slot)
    {
        // Seats 0 and 1 are the couple seats. The watch ranking checks this only after the master
        // test.
        if (slot < 2)
            return true;
        else
            return false;
    }
    /// <summary>
    /// 当前自己房间容量
    /// </summary>
    public void SetCurrentRoomLimit(int limit)
    {
        m_RoomLimit = limit;
    }
    /// <summary>
    /// 记录服务器发来的邀请组队者Slot
    /// </summary>
    public void SetRideInviterSlot(byte slot)
    {
        // 240 is the no-inviter value that HasRideInviter and ResetRideInviterSlot use.
        m_RideInviterSlot = slot;
    }

    public void ResetRideInviterSlot()
    {
        m_RideInviterSlot = RIDE_INVITE_INIT_SLOT;
    }

    public byte M_RideInviterSlot { get { return m_RideInviterSlot; } }

    public bool HasRideInviter()
    {
        return m_RideInviterSlot != RIDE_INVITE_INIT_SLOT;
    }
}
