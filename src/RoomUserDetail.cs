/*
 * Tracks one room member's user data, slot, team, room state, baby, badge, blessing total, ride
 * pairing and a temporary model change. Changes to room state and baby data, and ride resets, are
 * broadcast through the game event singleton with the member's slot. Change-part item codes and
 * their qualities sit in two parallel lists: AddChangePartItem fills them, and
 * ClearChangeModelData unequips and empties them. Ride pairing is one byte, where 240 means none,
 * the member's own slot means inviter, and any other value means invited.
 */
using System;
using System.Collections.Generic;

public class RoomUserDetail
{
    public UserDetail m_UserDatails = new UserDetail();
    public RevertData m_RevertData = new RevertData();
    /// <summary>
    /// -1 means no slot yet; casts to byte turn it into 255 in the events below.
    /// </summary>
    public int m_Slot = -1;
    public int m_Team = -1;

    #region 变换形象需求
    private RoomUserState m_CurUserState;
    private BabyDetail m_BabyDetail;
    private BadgeDetail m_BadgeDetail;

    private int m_blessing;

    /// <summary>
    /// 240 means not riding, and every ride check compares against it.
    /// </summary>
    private byte m_RideSlot = 240;
    private RoomData.ChangeModelType m_ChangeModelType = RoomData.ChangeModelType.NoChange;
    private List<int> m_ChangePartItemCodes = new List<int>();
    /// <summary>
    /// Parallel to m_ChangePartItemCodes: index i in both lists describes the same item.
    /// </summary>
    private List<int> m_changePartQuality = new List<int>();

    public RoomData.ChangeModelType M_ChangeModelType
    {
        get { return m_ChangeModelType; }
    }

    public void SetChangeModelType(RoomData.ChangeModelType type)
    {
        m_ChangeModelType = type;

    }

    /// <summary>
    /// Passes each stored part to the callback as (itemCode, quality, 0) in insertion order. It
    /// relies on both lists having equal length, or the indexer throws.
    /// </summary>
    public void SetChangePartItem(Action<int, int, int> method)
    {
        for (int i = 0; i < m_ChangePartItemCodes.Count; ++i)
        {
            method(m_ChangePartItemCodes[i], m_changePartQuality[i], 0);
        }
    }

    /// <summary>
    /// 获取坐下动作channelId
    /// </summary>

    public int GetDirectId()
    {
        if (M_ChangeModelType == RoomData.ChangeModelType.ChangePart)
        {
            // Scans from the newest part backwards, so the last added item with a nonzero
            // default-motion id wins. It returns 0 when no item has one or the model type is not
            // ChangePart.
            for (int i = m_ChangePartItemCodes.Count - 1; i >= 0; --i)
            {
                int itemCode = m_ChangePartItemCodes[i];
                int directId = Singleton<DirectModel>.instance.GetDirectIdByType(itemCode, DirectModel.DirectType.DefaultMotion);
                if (directId != 0)
                {
                    return directId;
                }
            }
        }
        return 0;
    }

    public void AddChangePartItem(int itemCode, int quality)
    {
        m_ChangePartItemCodes.Add(itemCode);
        m_changePartQuality.Add(quality);
    }

    public void ClearChangeModelData()
    {
        // Unequips from the user details before the lists are cleared below, so the order of these
        // steps matters.
        foreach(int itemCode in m_ChangePartItemCodes)
        {
            m_UserDatails.UnEquipItem(itemCode);
        }
        m_ChangeModelType = RoomData.ChangeModelType.NoChange;
        m_ChangePartItemCodes.Clear();
        m_changePartQuality.Clear();
    }
    #endregion

    public RoomUserState M_RoomUserState
    {
        get { return m_CurUserState; }
    }

    public bool isMasterState()
    {
        return m_CurUserState == RoomUserState.IsMaster;
    }

    public void SetUserState(RoomUserState value)
    {
        m_CurUserState = value;

        // Listeners get the slot as a byte plus the new state; the event fires even when the state
        // is unchanged.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_STATE, (byte)m_Slot, m_CurUserState);
    }

    public RoleInfo CreateRoleInfo()
    {
        RoleInfo roleInfo = new RoleInfo();
        roleInfo.InitMainRoleInfo(m_UserDatails.GetAvatarInfo());

        string _nickName = m_UserDatails.M_NickName;

        if (m_BabyDetail != null && m_BabyDetail.M_IsShow)
            roleInfo.InitBabyInfo(m_BabyDetail.GetAvatarInfo());

        if (m_BadgeDetail != null)
            roleInfo.InitBadgeInfo(m_BadgeDetail);

        return roleInfo;
    }

    public void UpdateBadgeDetail(BadgeDetail badgeDetail)
    {
        m_BadgeDetail = badgeDetail;
    }

    public void UpdateBabyEquipInfo(int itemcode, bool isEquip, int quality, int effectItemCode)
    {
        // An itemcode of 0 skips both add and remove, but the event still fires. m_BabyDetail must
        // already be set through UpdateBabyInfo, or these calls throw.
        if (isEquip && itemcode != 0)
        {
            m_BabyDetail.AddItem(itemcode, quality, effectItemCode);
        }
        if (!isEquip && itemcode != 0)
        {
            m_BabyDetail.RemoveItem(itemcode);
        }

        TriggerBabyAvatarChange();
    }

    public void UpdateBabyInfo(BabyDetail babyDetail)
    {
        m_BabyDetail = babyDetail;

        TriggerBabyAvatarChange();
    }

    public BadgeDetail GetBadgeDetail()
    {
        return m_BadgeDetail;
    }

    public BabyDetail GetBabyDetail()
    {
        return m_BabyDetail;
    }

    public void TriggerBabyAvatarChange()
    {
        // Only slots below 4 raise the baby event; an unassigned slot of -1 also passes.
        if (m_Slot < 4)
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_UPDATE_ROOM_BABY_INFO, m_Slot, m_BabyDetail);
    }

    public void SetUserSpendBlessing(int blessing)
    {
        m_blessing = blessing;
    }

    public void AddUserSpendBlessing(int blessing)
    {
        m_blessing += blessing;
    }

    public int GetUserSpendBlessing()
    {
        return m_blessing;
    }

    public void SetRideSlot(byte slot)
    {
        m_RideSlot = slot;
    }

    public void ResetRideInvite()
    {
        // Fires the update only when a ride was set, so a repeated reset stays silent.
        if (m_RideSlot != 240)
        {
            m_RideSlot = 240;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, (byte)m_Slot, m_UserDatails);
        }
    }

    public bool M_IsInvitedSlot
    {
        // For example, at slot 2, a ride slot of 5 means invited, while a ride slot of 2 makes
        // M_IsInviterSlot true instead.
        get { return m_RideSlot != 240 && m_RideSlot != m_Slot; }
    }

    public bool IsSameRideSlot(byte rideSlot)
    {
        // The 240 guard stops a caller passing 240 from matching the "no ride" value.
        return m_RideSlot != 240 && m_RideSlot == rideSlot;
    }

    public byte M_RideSlot
    {
        get { return m_RideSlot; }
    }

    public bool M_IsRideState
    {
        get { return (m_RideSlot != 240); }
    }

    public bool M_IsInviterSlot
    {
        get { return (m_RideSlot != 240 && m_RideSlot == m_Slot); }
    }
}
