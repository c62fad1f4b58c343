/*
 * Holds the client-side state of one four-seat mahjong room: room settings taken from the lobby
 * channel, plus a seat array where each index is a slot and a null entry is an empty seat. Server
 * messages are applied through slot-indexed setters, or through uid-based overloads that first
 * resolve the slot with GetSlotByUID. Several setters raise GameEvent notifications so that views
 * refresh. The own seat and the master seat are kept as slot numbers, with 255 meaning none.
 * SelfEnterRoom and SetRoomChannelInfo fill the room in on entry, and Reset empties it again.
 */
using System;
using UnityEngine;

/// <summary>
/// 麻将房间数据.
/// </summary>
public class MahjongRoomData : BaseData 
{
    /// <summary>
    /// Seat count, so slots run 0 to 3; the seat array, most loops and the 'slot &gt;= MAX_USER'
    /// guards are built on it.
    /// </summary>
    public const int MAX_USER = 4;

    /// <summary>
    /// Room rule stored by SetRoomChannelInfo; GetRoomInfo turns it into the mode label.
    /// </summary>
    private MahjongRoomMode m_RoomMode;
    private int m_ServerId;
    private int m_RoomId;
    /// <summary>
    /// Set from the lobby channel info on entry, and can later be replaced by UpdateScore.
    /// </summary>
    private int m_Score;
    private string m_Password;
    private bool m_IsStartGame;
    private int m_channelId;
    /// <summary>
    /// Taken from the lobby channel info; Reset does not touch it.
    /// </summary>
    private int m_Ticket;
    /// <summary>
    /// Reset sets this back to true; otherwise it is only written through SetIsRecevicePlayerMsg.
    /// </summary>
    private bool m_RecivePlayerMsg;

    /// <summary>
    /// Seat table indexed by slot, where null means an empty seat. Most slot-taking methods index
    /// it directly and need a slot below MAX_USER; GetRoomUser and the uid-based overloads check
    /// the range first.
    /// </summary>
    private MahjongRoomUser[] m_SlotUser = new MahjongRoomUser[MAX_USER];
    /// <summary>
    /// 255 means not seated. It lies outside 0..3, so the 'm_MySlot &lt; MAX_USER' checks in
    /// M_MyReady and M_MyUid fail and return false and 0.
    /// </summary>
    private byte m_MySlot = 255;
    /// <summary>
    /// 255 means no master yet; it is set on entry, by SetRoomInfo and by UpdateMasterSlot.
    /// </summary>
    private byte m_MasterSlot = 255;
    /// <summary>
    /// 构造函数
    /// </summary>
    public MahjongRoomData()
    {
    }

    public void SetIsRecevicePlayerMsg(bool isRece)
    {
        this.m_RecivePlayerMsg = isRece;
    }

    public bool GetIsRecevicePlayerMsg()
    {
        return m_RecivePlayerMsg;
    }

    public int GetRoomScore()
    {
        return this.m_Score;
    }

    /// <summary>
    /// Returns the stored rule as the same short value that SetRoomChannelInfo received.
    /// </summary>
    public short GetRoomMode()
    {
        return (short)this.m_RoomMode;
    }


    public int M_ChannelId
    {
        get
        {
            return m_channelId;
        }
    }

    public string M_Password
    {
        get
        {
            return m_Password;
        }
    }

    /// <summary>
    /// 自己进入房间初始化
    /// </summary>
    /// <param name="slot"></param>
    public void SelfEnterRoom(byte slot, bool isMaster)
    {
        // The own slot is stored first, so IsSelf and the own-seat checks in SetCash and
        // SetPlayerStatus work from this point on.
        this.m_MySlot = slot;
        MahjongRoomUser roomUser = new MahjongRoomUser();
        roomUser.CreateMyDetail(slot);
        // The master flag and m_MasterSlot are set together, so CheckSelfIsMaster and IsMaster
        // agree from the start.
        if (isMaster)
        {
            m_MasterSlot = slot;
            roomUser.SetMaster();
        }

        // Fresh MJ_SICHUAN_XUEZHAN info is set before InitData, and the player index is set after
        // it, so the shared game data starts this room from our seat.
        DataShortcut.M_MahjongData.SetMjInfo(new MJ_SICHUAN_XUEZHAN());
        DataShortcut.M_MahjongData.InitData();
        DataShortcut.M_MahjongData.SetPlayerIndex(slot);
        // Replaces any entry already in this seat, for example one left there by an earlier
        // AddUser.
        this.m_SlotUser[slot] = roomUser;
    }

    public void SetRoomChannelInfo(short rule, int channelId, int serverId, int roomId, string password)
    {
        this.m_RoomMode = (MahjongRoomMode)rule;
        this.m_ServerId = serverId;
        // Score and ticket come from the lobby's channel table for channelId, not from the
        // arguments.
        MahjongChannelInfo channelInfo = DataShortcut.M_MahjongLobbyData.GetChannelInfo(channelId);
        this.m_Score = channelInfo.score;
        this.m_Ticket = channelInfo.ticket;
        this.m_RoomId = roomId;
        this.m_Password = password;
        this.m_channelId = channelId;

        // Records this room on the own player detail as ChaseRoomType.MJRoom; Reset later calls
        // ResetAllInfo on the same detail.
        DataShortcut.GetMyDetail().SetCurRoomInfo(m_RoomId, ChaseRoomType.MJRoom);
    }

    public void AddUser(byte slot, uint uid, int userIndex, string nickname, byte sex, string photo, int headFrame, int gsCode)
    {
        // Creates the seat on first use, so AddUser and InitDefalutAvatar may arrive in either
        // order and both fill the same object.
        if (m_SlotUser[slot] == null)
        {
            m_SlotUser[slot] = new MahjongRoomUser();
        }

        m_SlotUser[slot].SetInfo(slot, uid, gsCode, userIndex, sex, nickname, photo, headFrame);
    }

    public void SetRoomInfo(byte slot, byte ready, byte master)
    {
        Singleton<LogManager>.instance.DebugLog("slot " + slot + " master : " + master + " ready : " + ready);
        // Messages for an empty seat are dropped, so AddUser has to be applied first.
        if (m_SlotUser[slot] != null)
        {
            // A master byte of 1 moves m_MasterSlot to this seat; any other value leaves
            // m_MasterSlot as it is.
            if (master == 1)
            {
                m_MasterSlot = slot;
            }

            m_SlotUser[slot].SetInfo(slot, ready, master);
        }
    }

    public void SetCash(byte slot, uint cash)
    {
        if (m_SlotUser[slot] != null)
        {
            m_SlotUser[slot].SetCash(cash);
            // For our own seat the cash is also copied to the player detail as relaxation coin,
            // cast to int.
            if (slot == m_MySlot)
            {
                DataShortcut.GetMyDetail().SetRelaxationCoin((int)cash);
            }
        }
    }

    public void InitDefalutAvatar(byte slot, int hair, int face, int coat, int pants, int shoes)
    {
        if (m_SlotUser[slot] == null)
        {
            m_SlotUser[slot] = new MahjongRoomUser();
        }

        m_SlotUser[slot].InitDefaultAvatar(hair, face, coat, pants, shoes);
    }

    public void EquipItem(byte slot, int itemCode, int quality, int effectItem)
    {
        // Equipment for an empty seat is ignored; unlike InitDefalutAvatar, this method never
        // creates the seat.
        if (m_SlotUser[slot] == null)
        {
            return;
        }

        m_SlotUser[slot].EquipItem(itemCode, quality, effectItem);
    }

    public void EquipItem(uint uid, int itemCode, int quality, int effectItem)
    {
        // GetSlotByUID returns 255 for an unknown uid, and the range check turns that into a
        // silent return.
        byte slot = GetSlotByUID(uid);
        if (slot >= MAX_USER || m_SlotUser[slot] == null)
        {
            return;
        }

        m_SlotUser[slot].EquipItem(itemCode, quality, effectItem);
    }

    public void UnEquipItem(uint uid, int itemCode)
    {
        byte slot = GetSlotByUID(uid);
        if (slot >= MAX_USER || m_SlotUser[slot] == null)
        {
            return;
        }

        m_SlotUser[slot].UnEquipItem(itemCode);
    }

    public void UnEquipWing(byte slot)
    {
        if (m_SlotUser[slot] == null)
        {
            return;
        }

        m_SlotUser[slot].UnEquipWing();
    }

    public void InitHandAvatar(byte slot, int defalutAvatar)
    {
        if (m_SlotUser[slot] == null)
        {
            return;
        }

        // Gender is read from the seat's stored user detail rather than passed in.
        m_SlotUser[slot].SetHandAvatar(m_SlotUser[slot].M_UserDetail.M_Gender, defalutAvatar);
    }

    /// <summary>
    /// 装扮
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="itemCode"></param>
    /// <param name="quality"></param>
    /// <param name="effectItemCode"></param>
    public void DressUpEquipItem(byte slot, int itemCode, int quality, int effectItemCode)
    {
        if (m_SlotUser[slot] == null)
        {
            return;
        }

        // An unknown item code gives null and is ignored. Only the AVATAR and HAND big types are
        // handled; any other type does nothing.
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
        if (item != null)
        {
            if (item.bigType == (int)MahJongType.AVATAR)
            {
                m_SlotUser[slot].DressUpEquipItem(itemCode, quality, effectItemCode);
                // Only a background item on the master's seat raises MAHJONG_REFRESH_DESK; on
                // other seats, or for other item types, only the user changes.
                if (slot == m_MasterSlot && item.smallType == (int)DressUpType.BackGround)
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_REFRESH_DESK);
                }
            }
            else if (item.bigType == (int)MahJongType.HAND)
            {
                // Hand items go to the separate hand equipment, and the effect item code is not
                // passed on.
                m_SlotUser[slot].SetHandEquip(itemCode, quality);
            }
        }
    }

    public void DressUpEquipItem(uint uid, int itemCode, int quality, int effectItemCode)
    {
        byte slot = GetSlotByUID(uid);
        if (slot >= MAX_USER || m_SlotUser[slot] == null)
        {
            return;
        }

        // Delegates once the slot is resolved; the slot overload repeats the empty-seat check.
        DressUpEquipItem(slot, itemCode, quality, effectItemCode);
    }

    public void DressUpUnEquipItem(uint uid, int itemCode)
    {
        byte slot = GetSlotByUID(uid);
        if (slot >= MAX_USER || m_SlotUser[slot] == null)
        {
            return;
        }

        // Mirrors DressUpEquipItem: avatar items come off the dress-up set, with the same desk
        // refresh for a master background, and hand items come off the hand.
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
        if (item != null)
        {
            if (item.bigType == (int)MahJongType.AVATAR)
            {
                m_SlotUser[slot].DressUpUnEquipItem(itemCode);
                if (slot == m_MasterSlot && item.smallType == (int)DressUpType.BackGround)
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_REFRESH_DESK);
                }
            }
            else if(item.bigType == (int)MahJongType.HAND)
            {
                m_SlotUser[slot].HandUnEquip(itemCode);
            }
        }
    }

    #region 状态
    /// <summary>
    /// 移除一个玩家信息.
    /// </summary>
    /// <param name="slot"></param>
    public void RemoveUser(byte slot)
    {
        // Emptying a seat leaves m_MasterSlot and m_MySlot pointing at it until they are updated
        // elsewhere.
        if (m_SlotUser[slot] != null)
        {
            m_SlotUser[slot] = null;
        }
    }

    /// <summary>
    /// 更新准备状态.
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="ready"></param>
    public void UpdateReadyState(byte slot, byte ready)
    {
        if (m_SlotUser[slot] != null)
        {
            m_SlotUser[slot].UpdateReadyState(ready);
            // The ack carries the slot and the ready flag read back from the user after the
            // update; a general user refresh follows.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_BROAD_READY_ACK, slot, m_SlotUser[slot].M_IsReady);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
        }
    }

    public void SetIsStartGame(bool isStart)
    {
        m_IsStartGame = isStart;
    }

    /// <summary>
    /// 检查是否都准备了.
    /// </summary>
    /// <returns></returns>
    public bool CheckStartGame()
    {
        // Needs all four seats filled and ready. Any empty seat makes the result false, so a room
        // with three players never passes.
        for (int i = 0; i < m_SlotUser.Length; i++)
        {
            if (m_SlotUser[i] == null || !m_SlotUser[i].M_IsReady)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 检查分数是否都符合
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    public bool CheckScore(int score)
    {
        // Empty seats are skipped, so the result is true when every seated user passes, and also
        // when nobody is seated.
        for (byte i = 0; i < m_SlotUser.Length; i++)
        {
            bool result = false;
            if (m_SlotUser[i] != null)
            {
                result = m_SlotUser[i].CheckScore(score);
                if (!result)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool CheckScore(byte slot, int score)
    {
        // Unlike the room-wide check, an empty seat counts as a failure here.
        if (m_SlotUser[slot] != null)
        {
            return m_SlotUser[slot].CheckScore(score);
        }
        return false;
    }

    /// <summary>
    /// 更新分数,密码
    /// </summary>
    /// <param name="score"></param>
    /// <param name="password"></param>
    public void UpdateScore(int score, string password)
    {
        // Overwrites the channel score set on entry; GetRoomInfo then shows the new value.
        m_Score = score;
        m_Password = password;
    }

    /// <summary>
    /// 设置状态(开始,等待)
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="status"></param>
    public void SetPlayerStatus(byte slot, byte status)
    {
        if (m_SlotUser[slot] != null)
        {
            m_SlotUser[slot].SetPlayerStatus(status);
        }

        // The paying event is raised when our own slot enters MAHJONG_STATE_START, whether or not
        // the seat entry exists. The slot is compared with M_MySlot of the shared room data.
        if (slot == DataShortcut.M_MahjongRoomData.M_MySlot && status == (byte)MAHJONG_STATUS.MAHJONG_STATE_START)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_OPEN_PAYING, slot);
        }
    }

    /// <summary>
    /// 设置子状态.
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="status"></param>
    public void SetPlayerSubStatus(byte slot, byte status)
    {
        if (m_SlotUser[slot] != null)
        {
            m_SlotUser[slot].SetPlayerSubStatus(status);
        }
    }

    public void setAllPlayerSubStatus(byte status)
    {
        // The bound of 4 equals MAX_USER; empty seats are skipped before delegating.
        for (byte tmpChairId = 0; tmpChairId < 4; tmpChairId++)
        {
            if (m_SlotUser[tmpChairId] != null)
            {
                this.SetPlayerSubStatus(tmpChairId, status);
            }
        }
    }

    /// <summary>
    /// 设置所有状态.
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="status"></param>
    /// <param name="subStatus"></param>
    /// <param name="coin"></param>
    public void SetPlayerAllStatus(byte slot, byte status, byte subStatus, uint coin)
    {
        if (m_SlotUser[slot] != null)
        {
            m_SlotUser[slot].SetPlayerAllStatus(status, subStatus, coin);
        }
    }

    /// <summary>
    /// 更新房主
    /// </summary>
    /// <param name="oldSlot"></param>
    /// <param name="newSlot"></param>
    public void UpdateMasterSlot(byte oldSlot, byte newSlot)
    {
        // m_MasterSlot is set first, then the old seat loses the flag and the new seat gains it;
        // either seat may be empty. When oldSlot equals newSlot the flag ends up set, because
        // SetMaster runs last.
        m_MasterSlot = newSlot;
        if (m_SlotUser[oldSlot] != null)
        {
            m_SlotUser[oldSlot].CancelMaster();
        }

        if (m_SlotUser[newSlot] != null)
        {
            m_SlotUser[newSlot].SetMaster();
        }

        Singleton<LogManager>.instance.DebugLog("m_MasterSlot " + m_MasterSlot);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
    }

    public void UpdateMasterSlot(byte masterSlot)
    {
        // Unlike the two-slot overload, this clears no other seat's master flag.
        m_MasterSlot = masterSlot;
        if (m_SlotUser[masterSlot] != null)
        {
            m_SlotUser[masterSlot].SetMaster();
        }
        Singleton<LogManager>.instance.DebugLog("m_MasterSlot " + m_MasterSlot);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
    }

    /// <summary>
    /// 根据slot创建roleinfo.
    /// </summary>
    /// <param name="slot">Slot.</param>
    public RoleInfo CreateRoleInfoBySlot(byte slot)
    {
        // Returns null for an empty seat, so callers must check the result.
        RoleInfo roleInfo = null;
        if (m_SlotUser[slot] != null)
        {
            roleInfo = m_SlotUser[slot].CreateRoleInfo();
        }
        return roleInfo;
    }
    #endregion

    #region 获得
    /// <summary>
    /// 是否包含该slot的用户.
    /// </summary>
    /// <returns><c>true</c>, if user was containsed, <c>false</c> otherwise.</returns>
    /// <param name="slot">Slot.</param>
    public bool ContainsUser(byte slot)
    {
        return m_SlotUser[slot] != null;
    }

    /// <summary>
    /// 获取昵称.
    /// </summary>
    /// <returns>The nickname.</returns>
    /// <param name="slot">Slot.</param>
    public string GetNickname(byte slot)
    {
        // Returns an empty string when the seat or its detail is missing. GetPhoto, GetHeadFrame
        // and GetSex use the same guard, each with its own default.
        if (m_SlotUser[slot] != null && m_SlotUser[slot].M_UserDetail != null)
        {
            return m_SlotUser[slot].M_UserDetail.M_NickName;
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取头像.
    /// </summary>
    /// <returns>The photo.</returns>
    /// <param name="slot">Slot.</param>
    public string GetPhoto(byte slot)
    {
        if (m_SlotUser[slot] != null && m_SlotUser[slot].M_UserDetail != null)
        {
            return m_SlotUser[slot].M_UserDetail.strHeadTime;
        }
        return string.Empty;
    }

    public int GetHeadFrame(byte slot)
    {
        if (m_SlotUser[slot] != null && m_SlotUser[slot].M_UserDetail != null)
        {
            return m_SlotUser[slot].M_UserDetail.GetDressItemCodeByType(DressUpType.HeadFrame);
        }
        return 0;
    }

    /// <summary>
    /// 获取性别.
    /// </summary>
    /// <returns>The sex.</returns>
    /// <param name="slot">Slot.</param>
    public Gender GetSex(byte slot)
    {
        if (m_SlotUser[slot] != null && m_SlotUser[slot].M_UserDetail != null)
        {
            return m_SlotUser[slot].M_UserDetail.M_Gender;
        }
        return Gender._NONE;
    }

    public string GetServerName(byte slot)
    {
        if (m_SlotUser[slot] != null)
        {
            return m_SlotUser[slot].M_ServerName;
        }
        return string.Empty;
    }

    public string GetCasualMoney(byte slot)
    {
        if (m_SlotUser[slot] != null)
        {
            return m_SlotUser[slot].M_CasualCash;
        }
        return string.Empty;
    }

    /// <summary>
    /// 是否为房主.
    /// </summary>
    /// <returns><c>true</c>, if master was ised, <c>false</c> otherwise.</returns>
    /// <param name="slot">Slot.</param>
    public bool IsMaster(byte slot)
    {
        if (m_SlotUser[slot] != null)
        {
            return m_SlotUser[slot].M_IsMaster;
        }
        return false;
    }

    /// <summary>
    /// 是否已准备.
    /// </summary>
    /// <returns><c>true</c>, if ready was ised, <c>false</c> otherwise.</returns>
    /// <param name="slot">Slot.</param>
    public bool IsReady(byte slot)
    {
        if (m_SlotUser[slot] != null)
        {
            return m_SlotUser[slot].M_IsReady;
        }
        return false;
    }

    /// <summary>
    /// 是否为自己.
    /// </summary>
    /// <returns><c>true</c>, if self was ised, <c>false</c> otherwise.</returns>
    /// <param name="slot">Slot.</param>
    public bool IsSelf(byte slot)
    {
        return m_MySlot == slot;
    }

    /// <summary>
    /// 初始化player
    /// </summary>
    /// <param name="slot"></param>
    public void InitUser(Action<byte> slot)
    {
        // Calls the callback once for each occupied seat, in slot order 0 to 3, passing only the
        // slot.
        for (byte i = 0; i < MAX_USER; i++)
        {
            if (m_SlotUser[i] != null)
            {
                slot(i);
            }
        }
    }

    public void InitUser(byte slot, Action<MahjongRoomUser> user)
    {
        // The callback is skipped for an empty seat.
        if (m_SlotUser[slot] != null)
        {
            user(m_SlotUser[slot]);
        }
    }

    public MahjongRoomUser GetRoomUser(byte slot)
    {
        // Checks the slot range before reading, so slot 255 gives null.
        return m_SlotUser.Length > slot ? m_SlotUser[slot] : null;
    }

    public MahjongRoomUser GetMaster()
    {
        Singleton<LogManager>.instance.DebugLog("m_MasterSlot : " + m_MasterSlot);
        // Indexes with m_MasterSlot directly, so a master must have been set first; 255 is outside
        // the array.
        return m_SlotUser[m_MasterSlot];
    }
    #endregion

    #region 其他
    /// <summary>
    /// 是否开始游戏.
    /// </summary>
    /// <value><c>true</c> if m is start game; otherwise, <c>false</c>.</value>
    public bool M_IsStartGame
    {
        get
        {
            return m_IsStartGame;
        }
    }

    /// <summary>
    /// 获取房间信息
    /// </summary>
    /// <returns></returns>
    public string GetRoomInfo()
    {
        string roomMode = string.Empty;
        // Only the two modes shown get a label; any other mode leaves roomMode empty in the title.
        switch (m_RoomMode)
        {
            case MahjongRoomMode.BloodyBattle:
                roomMode = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_MODE_BLOODY_BATTLE];
                break;
            case MahjongRoomMode.BloodFlow:
                roomMode = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_MODE_BLOODY_FLOW];
                break;
        }
        // The title format receives the mode label, the score and the room id as arguments 0, 1
        // and 2.
        return string.Format(UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_TITLE_INFO], roomMode,
            m_Score, m_RoomId);
    }

    public void ClearDressUp(byte slot)
    {
        if (m_SlotUser[slot] != null)
        {
            m_SlotUser[slot].ClearDressUp();
        }
    }

    public int GetItemCodeByType(byte slot, MahJongProp mahJongProp)
    {
        if (m_SlotUser[slot] != null)
        {
            return m_SlotUser[slot].GetItemCodeByType(mahJongProp);
        }
        return 0;
    }

    public byte GetSlotByUID(uint uid)
    {
        // The first seat with a matching uid wins. 255 signals not found, and the uid-based
        // callers reject it through 'slot >= MAX_USER'.
        for (byte i = 0; i < m_SlotUser.Length; i++)
        {
            if (m_SlotUser[i] != null)
            {
                if (m_SlotUser[i].M_UID == uid)
                {
                    return i;
                }
            }
        }
        return 255;
    }

    public bool IsSelectSelf(uint uid)
    {
        return M_MyUid == uid;
    }

    public bool CheckSelfIsMaster()
    {
        // Both slots start at 255, so this returns true before any room is entered.
        return m_MySlot == m_MasterSlot;
    }

    public void ResetRoomState()
    {
        // Goes through UpdateReadyState, so each occupied seat raises its own ready ack and
        // refresh pair, up to four pairs.
        for (byte i = 0; i < MAX_USER; i++)
        {
            if (m_SlotUser[i] != null)
            {
                UpdateReadyState(i, (byte)ROOM_MJ_READY_STATE.NOT);
            }
        }
    }
    #endregion

    #region 属性
    public int M_ServerId
    {
        get
        {
            return m_ServerId;
        }
    }

    public int M_RoomId
    {
        get
        {
            return m_RoomId;
        }
    }

    public byte M_MasterSlot
    {
        get
        {
            return m_MasterSlot;
        }
    }

    public bool M_MyReady
    {
        get
        {
            // Needs the own seat entry to exist once m_MySlot is set; an unseated player (255)
            // reads as false.
            return m_MySlot < MAX_USER ? m_SlotUser[m_MySlot].M_IsReady : false;
        }
    }

    public uint M_MyUid
    {
        get
        {
            // Returns 0 when not seated.
            return m_MySlot < MAX_USER ? m_SlotUser[m_MySlot].M_UID : 0;
        }
    }

    public byte M_MySlot
    {
        get
        {
            return m_MySlot;
        }
    }

    public int M_Ticket
    {
        get
        {
            return m_Ticket;
        }
    }
    #endregion

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Clears the seats, turns message receiving back on and returns both slots to 255. Room
        // mode, channel id and ticket keep their last values.
        for (int i = 0; i < MAX_USER; i++)
        {
            m_SlotUser[i] = null;
        }

        SetIsRecevicePlayerMsg(true);
        this.m_ServerId = 0;
        this.m_RoomId = 0;
        m_Score = 0;
        m_Password = string.Empty;
        m_MySlot = 255;
        m_MasterSlot = 255;

        m_IsStartGame = false;
        // Also resets the own player detail, which SetRoomChannelInfo and SetCash write to.
        DataShortcut.GetMyDetail().ResetAllInfo();
    }
}
