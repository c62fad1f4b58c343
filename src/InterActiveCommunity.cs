/*
 * Holds the client-side state of one interactive community scene: who is in the room and whether
 * each player is flying, per-player position, outfit and current interaction, NPC poses,
 * interaction toys, drop boxes, seat slots and a local estimate of server time. Network handlers
 * push data in through the Set/Add/Remove methods of InterActiveCommunityData, which creates
 * PlayerCharacterInfo and NPCCharacterInfo entries on demand and forwards outfit changes to each
 * player's UserDetail. Motion changes go into the player's PlayerActionsInfo and, when the local
 * player is involved, raise game events so buttons and position-send limiting refresh. BoxList
 * tracks drop boxes and their spawned objects, and InterActiveCommunityMapCell maps integer world
 * coordinates to grid cell indices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 整个互动聚集地的数据
/// </summary>
public class InterActiveCommunityData : BaseData {
	/// <summary>
	/// Set only through SetChaseRoomSeceneId, which also pushes the value into the local player's
	/// room info; Reset sets it back to 0.
	/// </summary>
	private int m_SceneId;    // 区Id
	/// <summary>
	/// Server-side uid of the local player, set by SetUid; the M_Uid checks in the motion methods
	/// compare against it to decide whether UI events fire.
	/// </summary>
	private uint m_Uid;  //我的uid
	private int m_ServerId = -1;
	/// <summary>
	/// Server time in milliseconds at the moment of the last SetServerTime call; M_ServerTime adds
	/// local elapsed time to it.
	/// </summary>
	private long m_ServerTime;
	private uint m_displayId;
	private Vector3 m_startPos;
	/// <summary>
	/// Players present in the room, keyed by uid, with the value holding that player's fly status;
	/// SetEnterInfo replaces this dictionary with the caller's instance.
	/// </summary>
	private Dictionary<uint, bool> m_playerIdDic = new Dictionary<uint, bool>();

	private Dictionary<uint, PlayerCharacterInfo> m_CharacterDic = new Dictionary<uint,PlayerCharacterInfo>();
	private Dictionary<uint, NPCCharacterInfo> m_NPCDic = new Dictionary<uint, NPCCharacterInfo>();
	/// <summary>
	/// Item properties keyed by uid; AddUnEquipHost keeps the first entry for a uid and ignores
	/// later ones until RemoveUnEquipHost.
	/// </summary>
	private Dictionary<uint, ItemProperty> m_unEquipHost = new Dictionary<uint, ItemProperty>();
	private Dictionary<uint, InterActionToyInfo> m_interactionToys = new Dictionary<uint, InterActionToyInfo>();
	/// <summary>
	/// Maps a seat slot number to the uid occupying it; AddSlot overwrites and GetUidBySlot returns
	/// 0 for an empty slot.
	/// </summary>
	private Dictionary<byte, uint> m_SlotUidDic = new Dictionary<byte, uint>();
	/// <summary>
	/// Uids recorded as visible to the local player; only key presence is read by InMyView, so the
	/// stored bool does not change its answer.
	/// </summary>
	private Dictionary<uint, bool> m_InMyView = new Dictionary<uint, bool>();
    private BoxList m_boxList = new BoxList();
   
	private RoleActionBase m_myRoleActionBase;
    private bool m_isActiveChange = false;
	/// 进入时间
	private float m_lastRealTimeSinceStartup = 0;
    private bool m_IsFirstEnter = false;

    public Dictionary<byte, uint> M_SlotUidDic
    {
        get
        {
            return m_SlotUidDic;
        }
    }

    public Dictionary<uint, bool> M_InMyView
    {
        get { return m_InMyView; }
    }

    /// <summary>
    /// 服务器返回过来的 是否是第一进入
    /// </summary>
    public bool IsFirstEnter
    {
        get { return m_IsFirstEnter; }
        set { m_IsFirstEnter = value; }
    }
    
    /// <summary>
    /// 移除1个slot
    /// </summary>
    public void RemoveSlot(byte slot)
    {
        // A missing slot is ignored, so removing an unoccupied slot is harmless.
        if (m_SlotUidDic.ContainsKey(slot))
        {
            m_SlotUidDic.Remove(slot);
        }
    }

    /// <summary>
    /// 添加1个slot
    /// </summary>
    public void AddSlot(byte slot,uint id)
    {
        if (!m_SlotUidDic.ContainsKey(slot))
        {
            m_SlotUidDic.Add(slot,id);
        }
        else
        { 
            m_SlotUidDic[slot] = id;
        }
    }
    /// <summary>
    /// 获取1个slot对应的uid
    /// </summary>
    public uint GetUidBySlot(byte slot)
    {
        if (m_SlotUidDic.ContainsKey(slot))
        {
            return m_SlotUidDic[slot];
        }

        return 0;
    }

    /// <summary>
    /// 自己正常状态下是否可以操作
    /// </summary>
    public bool M_IsCanOperate
    {
        get
        {
            var motion = GetMyMotion();
            var action = motion.M_ActionType;
            // Same rule as CanSyncPos: free to act when idle, or when riding together as the
            // originating player; the passenger of a shared ride cannot.
            return action == InteractAction.None || (action == InteractAction.TogetherRide && motion.M_IsOrigin);
        }
    }

    #region PlayerPosInfo Operate

    public void AddInterActiveToy(InterActionToyInfo info)
    {
        // A toy with an already known uid is ignored, so the first registered info object stays in
        // place.
        if (!m_interactionToys.ContainsKey(info.M_Uid))
        {
            m_interactionToys.Add(info.M_Uid, info);
        }
    }
    public void DestroyInterActiveToy(uint toyId)
    {
        if (m_interactionToys.ContainsKey(toyId))
        {
            m_interactionToys.Remove(toyId);
        }
    }
    public bool ContainsToy(uint id)
    {
        return m_interactionToys.ContainsKey(id);
    }
	#endregion

    public Dictionary<uint, InterActionToyInfo> M_interactionToys
    {
        get { return m_interactionToys; }
    }

    public BoxList getBoxList()
    {
        return m_boxList;
    }
    /// <summary>
    /// 自己是否离开聚集地
    /// </summary>
    public void setActiveChange(bool bActive)
    {
        // While true, Reset keeps the player id list so the room membership survives the clear.
        m_isActiveChange = bActive;
    }
    public bool getActiveChange()
    {
        return m_isActiveChange;
    }
	#region 设置和得到Master

	public Dictionary<uint, PlayerCharacterInfo> M_CharacterDic
	{
		get { return m_CharacterDic; }
	}

	#endregion

    /// <summary>
    /// 获取服务器时间
    /// </summary>
	public long M_ServerTime
	{
		get
		{
            // Zero means SetServerTime has not been called; the error is logged but the
            // local-elapsed value is still returned.
            if (m_ServerTime == 0)
            {
                Singleton<LogManager>.instance.DebugLogError("Please Sync ServerTime");
            }
		    // Extrapolates by local clock. Example: SetServerTime(5000) at realtime 10.0 s, read
		    // at 12.5 s gives 5000 + (int)(2.5 * 1000) = 7500.
		    return m_ServerTime + (int)((Time.realtimeSinceStartup - m_lastRealTimeSinceStartup) * 1000);
		}
	}

    /// <summary>
    /// 事件戳中的短时间戳
    /// </summary>
    public ushort M_ShortServerTime
    {
        get
        {
            string serverTime = M_ServerTime.ToString();
            // Timestamps under 11 digits have no digits at the chosen position, so 0 is returned
            // instead.
            if (serverTime.Length < 11)
            {
                return 0;
            }
            // Takes the four decimal digits starting at index 7. Example: 98765432109 becomes
            // "98765432109", Substring(7, 4) is "2109", giving 2109; four digits never exceed
            // ushort's range.
            return ushort.Parse(serverTime.Substring(7, 4));
        }
    }

    /// <summary>
    /// 获取NPC信息
    /// </summary>
    public NPCCharacterInfo GetNPCInfo(uint NPCID)
    {
        // Lookup creates an empty NPCCharacterInfo for unknown ids, so this never returns null and
        // reading an id also registers it.
        if (!m_NPCDic.ContainsKey(NPCID))
        {
            m_NPCDic.Add(NPCID, new NPCCharacterInfo());
        }
        return m_NPCDic[NPCID];
    }
    /// <summary>
    /// 移除NPC信息
    /// </summary>
    public void RemoveNPC(uint NPCID)
    {
        if (m_NPCDic.ContainsKey(NPCID))
        {
            m_NPCDic.Remove(NPCID);
        }
    }

    /// <summary>
    /// 服务器延迟
    /// </summary>
    public int M_PingTime { get; set; }

    /// <summary>
    /// 地图是否加载完成
    /// (是否准备好和服务器交互)
    /// </summary>
    public bool M_LoadFinish { get; set; }

    /// <summary>
    /// 服务器id
    /// </summary>
	public int M_ServerId
	{
		get { return m_ServerId; }
	}

    /// <summary>
    /// 区Id
    /// </summary>
    public int M_SceneId
    {
        get { return m_SceneId; }
    }

    /// <summary>
    /// 玩家ID
    /// </summary>
    public uint M_Uid
    {
        get { return m_Uid; }
    }
	
	/// <summary>
	/// 初始位置
	/// </summary>
	public Vector3 M_StartPos
	{
		get { return m_startPos; }
	}

    /// <summary>
    /// NPC信息
    /// </summary>
    public Dictionary<uint,NPCCharacterInfo> M_NPCDic
    {
        get{ return m_NPCDic; }
    }

    public RoleActionBase M_MyRoleActionBase
    {
        get { return m_myRoleActionBase; }
        // Every assignment fires the master-change event, including assigning the same object
        // again or null.
        set
        {
            m_myRoleActionBase = value;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_MASTERCHANGE);
        }
    }

	/// <summary>
	/// 设置服务器时间
	/// </summary>
	/// <param name="serverTime">单位：毫秒；当前服务器时间</param>
    public void SetServerTime(long serverTime)
    {
        this.m_ServerTime = serverTime;
		// Capturing the local clock together with the server value is what lets M_ServerTime
		// extrapolate; both must be set in one call.
		this.m_lastRealTimeSinceStartup = Time.realtimeSinceStartup;
    }

	/// <summary>
	/// 设置进入信息
	/// </summary>
	/// <param name="uid">玩家在服务器中的id</param>
	/// <param name="displayId">玩家ID</param>
    public void SetUid(uint uid,uint displayId)
    {
        this.m_Uid = uid;
		this.m_displayId = displayId;
    }

	/// <summary>
	/// Call SetUid before this if later motion events need to recognise the local player; this
	/// method only stores server, scene, start position and room list.
	/// </summary>
	public void SetEnterInfo(int serverid, int sceneid, Vector3 startPos, Dictionary<uint,bool> playerIdList)
	{
		this.m_ServerId = serverid;

		SetChaseRoomSeceneId(sceneid);

		this.m_startPos = startPos;

		// The caller's dictionary is kept by reference, so later AddPlayerId and RemovePlayerId
		// calls modify that same instance.
		this.m_playerIdDic = playerIdList;
	}
    /// <summary>
    /// 设置当前房间ID
    /// </summary>
    public void SetChaseRoomSeceneId(int sceneid)
    {
        this.m_SceneId = sceneid;
        DataShortcut.GetMyDetail().SetCurRoomInfo(m_SceneId, ChaseRoomType.InterActiveCommunity);
    }

	/// <summary>
	/// 获取房间玩家id
	/// </summary>
    public List<uint> GetPlayerIdList()
    {
		// Returns a new list copied from the keys, so callers may modify it without touching the
		// room membership.
		return new List<uint>(this.m_playerIdDic.Keys);
	}
	
    /// <summary>
    /// 获取玩家飞行状态
    /// </summary>
	public bool GetPlayerFlyStatus(uint uid)
    {
		if (ContainPlayer(uid))
		{
			// The stored bool is the fly flag given to AddPlayerId or SetEnterInfo; unknown
			// players report false.
			return 	m_playerIdDic[uid];
		}
		return false;
	}
	
    /// <summary>
    /// 判断玩家是否存在
    /// </summary>
	public bool ContainPlayer(uint uid)
	{
		return m_playerIdDic.ContainsKey(uid);
	}
	

	/// <summary>
	/// 通过list移除指定的玩家id
	/// </summary>
	public void RemovePlayerLdList(List<uint> ids)
	{
		// An empty list does nothing; ids not in the room are skipped by RemovePlayerId.
		if (ids.Count > 0)
		{
			foreach(uint X in ids)
			{
				RemovePlayerId(X);
			}
		}
	}

	/// <summary>
	/// 移除1个玩家
	/// </summary>
	public void RemovePlayerId(uint id)
	{
		if (m_playerIdDic.ContainsKey(id))
		{ 
			m_playerIdDic.Remove(id);
		}
	}
	/// <summary>
	/// 添加1个玩家
	/// </summary>
    public void AddPlayerId(uint id , bool fly)
    {
		// Adding an existing id updates its fly flag rather than failing.
		if (!m_playerIdDic.ContainsKey(id))
		{
			m_playerIdDic.Add(id, fly);
		}
		else
        {
			m_playerIdDic[id] = fly;
		}
	}
	
	/// <summary>
	/// 给玩家添加详细信息，这个也会创建1个玩家
	/// </summary>
	/// <param name="uid">玩家在这次服务器scene中的uid</param>
    public void AddUserDetail(uint uid,UserDetail user)
    {
		// GetPlayerCharacterInfo creates the entry if needed, which is how this also creates the
		// player.
		PlayerCharacterInfo uinfo = GetPlayerCharacterInfo(uid);

        uinfo.SetUserDetail(user);
    }
    /// <summary>
    /// 移除玩家信息
    /// </summary>
    /// <param name="uid">玩家在这次服务器scene中的uid</param>
    public void RemoveUserDetail(uint uid)
    {
        if (m_CharacterDic.ContainsKey(uid))
        {
            m_CharacterDic.Remove(uid);
        }
    }

	/// <summary>
	/// 获取指定的PlayerCharacterInfo
	/// </summary>
	/// <param name="uid">玩家在服务器中的id</param>
	public PlayerCharacterInfo GetPlayerCharacterInfo(uint uid)
	{
		// Creates on lookup: any read through this method, including from GetRoleInfo, IsNear or
		// GetPlayerMotion, adds an empty entry for an unknown uid.
		if(!m_CharacterDic.ContainsKey(uid))
		{
			m_CharacterDic.Add(uid, new PlayerCharacterInfo());
		}
		return m_CharacterDic[uid];
	}

	public RoleInfo GetRoleInfo(uint uid)
	{
		UserDetail detail = GetPlayerCharacterInfo(uid).GetUserDetail();
		// Players created only by position or motion updates have no UserDetail yet, so callers
		// must handle null here.
		if (detail != null)
		{
			RoleInfo role = new RoleInfo();
			role.InitMainRoleInfo(detail.GetAvatarInfo());
			return role;
		}
		return null;
	}

	/// <summary>
	/// 玩家是否在聚集地主角对象的附近
	/// </summary>
	public bool IsNear(uint uid)
	{
		// Compares squared distance against 2, so players count as near when closer than about
		// 1.41 units to the local player's target position.
		return (GetPlayerCharacterInfo(uid).M_TargetPos - GetPlayerCharacterInfo(m_Uid).M_TargetPos).sqrMagnitude < 2f;
	}

    /// <summary>
    /// 设置单个CharacterInfo信息（普通跑跳）
    /// </summary>
    /// <param name="uid">玩家在这次服务器scene中的uid</param>
	public void SetPlayerCharacterInfo(uint uid, short state, float x, float y, float z, int rx, int ry, int rz)
	{
        PlayerCharacterInfo uinfo = GetPlayerCharacterInfo(uid);
        // The state arrives as a short and is cast straight to ROLE_ACTION_ENUM; rotation
        // components arrive as ints and are stored in the Vector3 as given.
        uinfo.SetInfos(uid, (ROLE_ACTION_ENUM)state, x, y, z, rx, ry, rz);
	}
    public void SetNewPlayerState(uint uid, byte state)
    {
        // Unlike position updates, state flags are dropped for unknown uids rather than creating a
        // new entry.
        if (!m_CharacterDic.ContainsKey(uid))
        {
            return;
        }
        m_CharacterDic[uid].SetNewPlayerState(state);
    }

    public void SetFirstEnterCommunityState(uint uid, byte state)
    {
        if (!m_CharacterDic.ContainsKey(uid))
        {
            return;
        }
        m_CharacterDic[uid].SetFirstEnterCommunityState(state);
    }

    /// <summary>
    /// 设置NPC角色信息
    /// </summary>
    public void SetNPCCharacterInfo(uint uid, byte state, int moveindex, uint passtime)
    {
        // GetNPCInfo creates the entry if needed; SetInfo also rebuilds the NPC's RoleInfo on
        // every call.
        NPCCharacterInfo NPCinfo = GetNPCInfo(uid);
        NPCinfo.SetInfo(uid, (ROLE_ACTION_ENUM)state, moveindex, passtime);
    }

    /// <summary>
    /// 设置单个CharacterInfo信息（普通跑跳）
    /// </summary>
    public void SetPlayerCharacterInfo(PlayerPosInfo posInfo)
    {
        PlayerCharacterInfo uinfo = GetPlayerCharacterInfo(posInfo.M_Uid);
        uinfo.SetInfos(posInfo.M_Uid, posInfo.M_State, posInfo.M_Pos, posInfo.M_Euler);
    }

    public void ResetMyView()
    {
        // Only the view map is cleared; Reset does not call this, so view records survive a scene
        // reset unless this is called separately.
        m_InMyView.Clear();
    }

    public void UpdateMyView(uint uid, bool inMyView)
    {
        if (!m_InMyView.ContainsKey(uid))
        {
            m_InMyView.Add(uid, inMyView);
        }
        else
        {
            m_InMyView[uid] = inMyView;
        }
    }

    public bool InMyView(uint uid)
    {
        // True for any uid recorded since the last ResetMyView, even if UpdateMyView stored false
        // for it.
        return m_InMyView.ContainsKey(uid);
    }

    /// <summary>
    /// 清除地图的所有信息
    /// </summary>
    public void Reset()
    {
        // Room membership is kept when the active-change flag is set; every other scene collection
        // listed below is cleared regardless.
        if (m_isActiveChange == false)
        {
            m_playerIdDic.Clear();
        }
        m_SlotUidDic.Clear();
        m_boxList.Clear();
        m_CharacterDic.Clear();
        m_NPCDic.Clear();
        m_interactionToys.Clear();
        // Goes through the setter so the local player's room info is updated to scene 0 as well.
        SetChaseRoomSeceneId(0);
        // Also wipes the local player's detail info, then marks the map as not loaded so no server
        // interaction is expected until loading finishes again.
        DataShortcut.GetMyDetail().ResetAllInfo();
        M_LoadFinish = false;
    }


    public void EquipItem(uint uid, int itemCode, int quality,int effectItem)
    {
        // Outfit changes for players not yet in the character map are dropped; PlayerCharacterInfo
        // further ignores them while it has no UserDetail.
        if (!m_CharacterDic.ContainsKey(uid))
        {
            return;
        }
        m_CharacterDic[uid].EquipItem(itemCode, quality, effectItem);
    }
    public void UnEquipItem(uint uid, int itemCode)
    {
        if (!m_CharacterDic.ContainsKey(uid))
        {
            return;
        }

        m_CharacterDic[uid].UnEquipItem(itemCode);
    }
    
    public void AddDressItemCode(uint uid, int itemCode)
    {
        if (!m_CharacterDic.ContainsKey(uid))
        {
            return;
        }
        m_CharacterDic[uid].AddDressItemCode(itemCode);
    }
    public void RemoveDressItemCode(uint uid, int itemCode,int smallType)
    {
        if (!m_CharacterDic.ContainsKey(uid))
        {
            return;
        }
        m_CharacterDic[uid].RemoveDressItemCode(itemCode,smallType);
    }
    #region PlayerMotion

    public PlayerActionsInfo GetPlayerMotion(uint uid)
    {
        // Uses the creating lookup, so motion can be set for a player before their detail or
        // position arrives.
        PlayerCharacterInfo info = GetPlayerCharacterInfo(uid);
        return info.GetActionInfo();
    }

    public void SetPlayerMotionFacilities(uint uid, int id, byte slot)
    {
        GetPlayerMotion(uid).SetFacilities(id, slot);
        // Each motion setter writes the new state first and refreshes afterwards, so the events
        // observe the updated action.
        RefreshMyButtonState(uid);
    }

    public void SetPlayerMotionToy(uint uid, uint toyid, ToyOperateEnum toyOperateType, byte slot = 0)
    {
        GetPlayerMotion(uid).SetInteractionToy(toyid, toyOperateType, slot);
        RefreshMyButtonState(uid);
    }

    public void SetPlayerMotionMotionState(uint uid, InteractAction actionType, bool isOrin, uint secondPlayerId, uint limitTimeTick, uint actionItemCode)
    {
        GetPlayerMotion(uid).SetMotion(actionType, isOrin, secondPlayerId, limitTimeTick, actionItemCode);
        // Refresh is skipped only when the local player is the partner of a single action; every
        // other action refreshes for both the actor and the partner.
        if (secondPlayerId != M_Uid || actionType != InteractAction.SingleAction)
        {
            RefreshMyButtonState(uid, secondPlayerId);
        }
    }

    public void SetPlayerMotionTogether(uint uid, bool isOrin, uint secondPlayerId)
    {
        GetPlayerMotion(uid).SetTogether(isOrin, secondPlayerId);
        RefreshMyButtonState(uid);
    }

    public void SetPlayerMotionPickUp(uint uid)
    {
        GetPlayerMotion(uid).SetPickUp();
        RefreshMyButtonState(uid);
    }
    public void ClearPlayerMotion(uint uid)
    {
        GetPlayerMotion(uid).Clear();
        RefreshMyButtonState(uid);
    }

    public InteractAction GetMyActionType()
    {
        return GetPlayerMotion(M_Uid).M_ActionType;
    }

    public PlayerActionsInfo GetMyMotion()
    {
        return GetPlayerMotion(M_Uid);
    }

    private void RefreshMyButtonState(uint uid, uint secondUid = 0)
    {
        // Events fire only when the local player is the actor or partner; changes to other
        // players' motion raise nothing.
        if (uid == M_Uid || secondUid == M_Uid)
        {
            // 更新自己的button的状态
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.SWITCH_BUTTON_STATE);
            // 更新发包限流的状态
            // 在协助交互的时候需要特殊处理
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                GameEvent.INTERACTIVECREATEFACTORY_MASTER_SENDMSG_LIMIT, CanSyncPos(M_Uid));
        }
    }

    /// <summary>
    /// 玩家能否执行同步位置操作
    /// </summary>
    public bool CanSyncPos(uint uid)
    {
        PlayerActionsInfo motion = GetPlayerMotion(uid);
        // Passengers of a shared ride and players in any other action do not send their own
        // position.
        return motion.M_ActionType == InteractAction.None || (motion.M_ActionType == InteractAction.TogetherRide && motion.M_IsOrigin);
    }

    public void AddUnEquipHost(uint uid,ItemProperty property)
    {
        if (!m_unEquipHost.ContainsKey(uid))
        { 
            m_unEquipHost.Add(uid,property);
        }
    }
    public ItemProperty GetUnEquipHost(uint uid)
    {
        if (m_unEquipHost.ContainsKey(uid))
        {
            return m_unEquipHost[uid];
        }
        return null; 
    }
    public void RemoveUnEquipHost(uint uid)
    {
        if (m_unEquipHost.ContainsKey(uid))
        {
            m_unEquipHost.Remove(uid);
        }
    }

    public void SetColouration(uint uid, byte colourationType)
    {
        if (!m_CharacterDic.ContainsKey(uid))
        {
            return;
        }
        // Stored on the character only; unknown uids are ignored and the value is not passed to
        // the UserDetail.
        m_CharacterDic[uid].M_colorType = colourationType;
    }
    #endregion
}
//像宝箱
public class SceneBoxInfo
{
    /// <summary>
    /// Key used by BoxList; boxes sharing a logic id are not stored twice.
    /// </summary>
    public uint m_logicId = 0;
    /// <summary>
    /// Row key into InteractionDropBoxRulesModel, used to look up the model name and pickup
    /// distance.
    /// </summary>
    public uint m_boxId = 0;
    public GameObject m_obj = null;
    /// <summary>
    /// Loading handle released through ObjectCreateSystem.UnLoad when the box is removed.
    /// </summary>
    public ObjectCreateControl m_esControl = null;
    public bool m_loadFinish = false;
    public bool m_isNeedDel = false;
    public Vector3 m_myPos = Vector3.zero;
    public String getBoxModelName()
    {
        if (Singleton<InteractionDropBoxRulesModel>.instance.ContainsKey(m_boxId))
        {
            InteractionDropBoxRule rule = Singleton<InteractionDropBoxRulesModel>.instance[m_boxId];
            return rule.m_model;
        }
        // An unknown box id yields an empty model name, which callers must treat as nothing to
        // load.
        return String.Empty;
    }
    public float getBoxDistance()
    {
        if (Singleton<InteractionDropBoxRulesModel>.instance.ContainsKey(m_boxId))
        {
            InteractionDropBoxRule rule = Singleton<InteractionDropBoxRulesModel>.instance[m_boxId];
            // Distance is stored as text in the rule and parsed here; an unparsable value makes
            // float.Parse throw.
            return float.Parse(rule.m_distance);
        }
        // Falls back to a distance of 1 when the box id has no rule.
        return 1;
    }
    public Vector3 M_Pos { get { return m_myPos; } }
}
/// <summary>
/// Keeps two maps that removeBox keeps in step: logic id to box info, and spawned GameObject back
/// to logic id for lookups from scene objects.
/// </summary>
public class BoxList
{
    Dictionary<uint, SceneBoxInfo> m_allBox = new Dictionary<uint, SceneBoxInfo>();
    Dictionary<GameObject, uint> m_createBoxShow = new Dictionary<GameObject, uint>();
    
    public Dictionary<uint, SceneBoxInfo> getDisplayBox()
    {
        return m_allBox;
    }

    public void Clear()
    {
        // Empties only the logic-id map; the GameObject map and any loaded controls are left as
        // they are.
        m_allBox.Clear();
    }

    public SceneBoxInfo getBoxInfo(uint logicId)
    {
        if(m_allBox.ContainsKey(logicId))
            return m_allBox[logicId];
        return null;
    }
    public uint getBoxIdCreateObj(GameObject gameObj)
    {
        if (m_createBoxShow.ContainsKey(gameObj) == true)
            return m_createBoxShow[gameObj];
        // Returns 0 when the object is not a registered box.
        return 0;
    }
    public void removeBox(uint logicId)
    {
        // Removal clears both maps, detaches the GameObject reference and unloads the loading
        // handle; an unknown logic id does nothing.
        SceneBoxInfo boxInfo = getBoxInfo(logicId);
        if (boxInfo != null)
        {
            m_allBox.Remove(logicId);
            if (boxInfo.m_obj != null)
            {
                m_createBoxShow.Remove(boxInfo.m_obj);
                boxInfo.m_obj = null;
            }
            if (boxInfo.m_esControl != null)
            {
                Singleton<LogManager>.instance.DebugLog("removeBox logicId=" + logicId);
                Singleton<ObjectCreateSystem>.instance.UnLoad(boxInfo.m_esControl);
                boxInfo.m_esControl = null;
            }
        }
    }
    public void addGameObj(SceneBoxInfo boxInfo, GameObject gameObj)
    {
        // The first binding of a GameObject wins; a second call with the same object does not
        // rebind it to another box.
        if (m_createBoxShow.ContainsKey(gameObj) == false)
        {
            boxInfo.m_obj = gameObj;
            m_createBoxShow[gameObj] = boxInfo.m_logicId;
        }
    }
    public void addBox(uint logicId, uint boxId, int posX, int posY, int posZ)
    {
        SceneBoxInfo boxInfo = new SceneBoxInfo();
        boxInfo.m_logicId = logicId;
        boxInfo.m_boxId = boxId;
        // Server coordinates arrive as ints and are converted to client units through
        // InterActiveCommunityMsg.GetClientPos per axis.
        boxInfo.m_myPos = new Vector3(InterActiveCommunityMsg.GetClientPos(posX),
            InterActiveCommunityMsg.GetClientPos(posY),
            InterActiveCommunityMsg.GetClientPos(posZ));
        // A duplicate logic id keeps the existing box and discards the newly built one, including
        // its new position.
        if (m_allBox.ContainsKey(logicId) == false)
        {
            m_allBox.Add(logicId, boxInfo);
        }
    }
}
/// <summary>
/// 玩家角色信息
/// </summary>
public class PlayerCharacterInfo
{
    private uint m_uid;
    private ROLE_ACTION_ENUM m_state;
    private Vector3 m_targetPos = Vector3.zero;
    private Vector3 m_rotation = Vector3.zero;
    //玩家详细信息(默认4个Key：颜色/发型/位置/装饰)
    private UserDetail detail;
    /// <summary>
    /// Created with the character and never replaced, so references returned by GetActionInfo stay
    /// valid for the character's lifetime.
    /// </summary>
    private PlayerActionsInfo actionInfo = new PlayerActionsInfo();
    // 染色 0："默认色", 1:"红色", 2:"蓝色", 3:"绿色", 4:"橙色"
    private byte m_colorType;
    /// <summary>
    /// 是否是需要引导的玩家 
    /// </summary>
    private bool m_isNewPlayer = false;
    /// <summary>
    /// 是否是第一次进入聚集地 
    /// </summary>
    private bool m_isFirstEnterCommunity = false;

    public void SetInfos(uint uid, ROLE_ACTION_ENUM state, float x, float y, float z, int rx, int ry, int rz)
    {
        m_uid = uid;
        m_state = state;
        m_targetPos = new Vector3(x, y, z);
        m_rotation = new Vector3(rx, ry, rz);
    }

    public void SetInfos(uint uid, ROLE_ACTION_ENUM state, Vector3 pos, Vector3 rot)
    {
        m_uid = uid;
        m_state = state;
        m_targetPos = pos;
        m_rotation = rot;
    }

    public void SetNewPlayerState(byte state)
    {
        // Only the value 1 sets the flag; any other byte clears it.
        m_isNewPlayer = (state == 1);
    }
    public void SetFirstEnterCommunityState(byte state)
    {
        m_isFirstEnterCommunity = (state == 1);
    }

    public ROLE_ACTION_ENUM M_State
    {
        get { return m_state; }
    }

    public Vector3 M_TargetPos
    {
        get { return m_targetPos; }
    }

    public Vector3 M_Rotation
    {
        get { return m_rotation; }
    }
    public byte M_colorType
    {
        get { return m_colorType; }
        set { m_colorType = value; }
    }

    public bool M_isFirstEnterCommunity
    {
        get { return m_isFirstEnterCommunity; }
    }
    public bool M_isNewPlayer
    {
        get { return m_isNewPlayer; }
    }

    #region 装备相关

    public void EquipItem(int itemCode, int quality, int effectItem)
    {
        if (detail == null)
        {
            return;
        }
        detail.EquipItem(itemCode, quality,effectItem);
    }

    public void UnEquipItem(int itemCode)
    {
        if (detail == null)
        {
            return;
        }
        detail.UnEquipItem(itemCode);
    }
    public void AddDressItemCode(int itemCode)
    {
        if (detail == null)
        {
            return;
        }
        detail.AddDressItemCode(itemCode);
    }
    public void RemoveDressItemCode(int itemCode, int smallType)
    {
        if (detail == null)
        {
            return;
        }
        detail.RemoveDressItemCode(itemCode,smallType);
    }

    #endregion
    public void SetUserDetail(UserDetail detail)
    {
        // The detail's avatar gets "." plus the name of its server, looked up from its GS code,
        // appended before it is stored.
        detail.GetAvatarInfo().AddExtraName("." + Singleton<ServerManager>.instance.GetServerNameByGSCode(detail.M_GSCode));
        this.detail = detail;
    }

    /// <summary>
    /// True until a UserDetail arrives, which distinguishes position-only entries from fully
    /// described players.
    /// </summary>
    public bool IsEmpty()
    {
        return detail == null;
    }

    public bool HasPlayMotion()
    {
        // Returns true when the current action is None, that is, when no interaction is in
        // progress.
        return actionInfo.M_ActionType == InteractAction.None;
    }

    public PlayerActionsInfo GetActionInfo()
    {
        return actionInfo;
    }

    public UserDetail GetUserDetail()
    {
        return detail;
    }
}


//聚集地里面有些npc也是类似玩家,放到npc.xml中
public class NPCCharacterInfo
{
    private uint m_NPCid;
    private ROLE_ACTION_ENUM m_state;
    private int m_moveIndex;
    //NPC详细信息
    private RoleInfo m_NPCRoleInfo;
    private uint m_passTime;

    public uint M_NPCid
    {
        get { return m_NPCid; }
    }
    public RoleInfo GetRoleInfo()
    {
        return m_NPCRoleInfo;
    }
    public ROLE_ACTION_ENUM M_State
    {
        get { return m_state; }
    }

    public int M_MoveIndex
    {
        get { return m_moveIndex; }
        set { m_moveIndex = value; }
    }
    public uint M_PassTime
    {
        get { return m_passTime; }
    }

    public void SetInfo(uint NPCID, ROLE_ACTION_ENUM state, int moveindex, uint passtime)
    {
        m_NPCid = NPCID;
        m_state = state;
        m_moveIndex = moveindex;
        m_passTime = passtime;
        RoleInfo role = new RoleInfo();
        // Parts and gender both come from CommunityNPCModel keyed by the NPC id; the id must exist
        // there or the indexer lookup fails.
        string[] parts = Singleton<CommunityNPCModel>.instance.GetPlayerParts(NPCID);
        role.InitMainRoleInfo(
            (Gender)Singleton<CommunityNPCModel>.instance[NPCID].gender,
            string.Empty);
        for (int i = 0; i < parts.Length; i++)
        {
            // Each part string must be an integer; a part of 0 means an empty slot and is not
            // equipped.
            if (int.Parse(parts[i]) != 0)
            {
                role.EquipMainRolePart(int.Parse(parts[i]), 0, 0);
            }
        }
        m_NPCRoleInfo = role;
    }
}



/// <summary>
/// 单次服务器scene同步位置返回
/// </summary>
public class PlayerPosInfo
{
    private uint m_uid;
    private uint m_timestamp;
    private ROLE_ACTION_ENUM m_state;
    private Vector3 m_pos;
    private Vector3 m_euler;
    /// <summary>
    /// 如果是NPC信息，根据NPC表里面的信息来计算位置
    /// </summary>
    private int m_NPCPosIndex;

    /// <summary>
    /// The state arrives as a byte and is cast to ROLE_ACTION_ENUM; NPCPosIndex defaults to 0 for
    /// players.
    /// </summary>
    public void SetInfo(uint uid, uint timestamp, byte state, Vector3 pos, Vector3 euler, int NPCPosIndex = 0)
    {
        m_uid = uid;
        m_timestamp = timestamp;
        m_state = (ROLE_ACTION_ENUM)state;
        m_pos = pos;
        m_euler = euler;
        m_NPCPosIndex = NPCPosIndex;
    }

	/// <summary>
	/// 玩家ID
	/// </summary>
	public uint M_Uid
	{
		get { return m_uid; }
	}

	/// <summary>
	/// 客户端时间戳
	/// </summary>
	public uint M_Timestamp
	{
		get { return m_timestamp; }
	}

	/// <summary>
	/// 位置
	/// </summary>
	public Vector3 M_Pos
	{
		get { return m_pos; }
	}

	public Vector3 M_Euler
	{
		get { return m_euler; }
	}

    public ROLE_ACTION_ENUM M_State
    {
        get { return m_state; }
    }

    public int M_NPCPosIndex
    {
        get { return m_NPCPosIndex; }
    }
}

/// <summary>
/// Holds one interaction at a time: every setter first calls Reset, so starting a new action
/// discards the previous action's partner, timer and slot data.
/// </summary>
public class PlayerActionsInfo
{
    private InteractAction m_ActionType;
    private bool m_IsOrigin;
    private uint m_SecondPlayerId;
    private uint m_LimitTimeTick;
    private uint m_ActionItemCode;
    private int m_facilitiesId;
    private byte m_Slot;
    private uint m_toyID;
    private ToyOperateEnum m_toyOperateType;

    public void SetPickUp()
    {
        Reset();
        // Picking up carries no partner or item data, only the action type.
        m_ActionType = InteractAction.PickUp;
    }

    public void SetMotion(InteractAction actionType, bool isOrigin, uint secondPlayerId, uint limitTimeTick, uint actionItemCode)
    {
        Reset();
        // isOrigin marks which side started a two-player action; CanSyncPos and M_IsCanOperate
        // rely on it for TogetherRide.
        m_IsOrigin = isOrigin;
        m_ActionType = actionType;
        m_SecondPlayerId = secondPlayerId;
        m_LimitTimeTick = limitTimeTick;
        m_ActionItemCode = actionItemCode;
    }

    public void SetTogether(bool isOrigin, uint otherPlayerId)
    {
        Reset();
        m_ActionType = InteractAction.TogetherRide;
        m_IsOrigin = isOrigin;
        m_SecondPlayerId = otherPlayerId;
    }
    public void SetFacilities(int id, byte slot)
    {
        Reset();
        m_ActionType = InteractAction.Facilities;
        m_facilitiesId = id;
        m_Slot = slot;
    }

    public void SetInteractionToy(uint id,ToyOperateEnum toyOperateType , byte slot = 0)
    {
        Reset();
        m_ActionType = InteractAction.InteractionToy;
        m_toyID = id;
        m_Slot = slot;
        m_toyOperateType = toyOperateType;
    }

    private void Reset()
    {
        m_ActionType = InteractAction.None;
        m_IsOrigin = false;
        m_SecondPlayerId = 0;
        m_LimitTimeTick = 0;
        m_ActionItemCode = 0;
        // -1 marks no facility, distinguishing it from a real facility id of 0.
        m_facilitiesId = -1;
        m_Slot = 0;
    }

    public void Clear()
    {
        Reset();
    }

    public uint M_SecondPlayerId {
        get { return m_SecondPlayerId; } 
    }

    public uint M_LimitTimeTick {
        get { return m_LimitTimeTick; } 
    }

    public uint M_ActionItemCode {
        get { return m_ActionItemCode; } 
    }

    public InteractAction M_ActionType { get { return m_ActionType; } }

    public bool M_IsOrigin { get { return m_IsOrigin; } }

    public int M_Facilities { get { return m_facilitiesId; } }


    public uint M_ToyID { get { return m_toyID; } }
    public ToyOperateEnum M_toyOperateType { get { return m_toyOperateType; } }
    

    public byte M_Slot { get { return m_Slot; } }

    

}

public class InterActionToyInfo
{
    private uint m_toyID;
    private int m_itemCode;
    private float m_createTime;
    public ObjectCreateControl createcontrol = null;

    private Vector3 m_position = Vector3.zero;
    /// <summary>
    /// The list is returned by reference from GetNowPlayers, so callers add and remove occupants
    /// directly on it.
    /// </summary>
    private List<uint> m_players = new List<uint>();

    public uint M_Uid
    {
        get { return m_toyID; }
    }
    public int M_ItemCode
    {
        get { return m_itemCode; }
    }
	public float M_CreateTime
	{
		get { return m_createTime; }
	}

    public Vector3 M_Position { get { return m_position; } }

    /// <summary>
    /// The uid given here is the key AddInterActiveToy uses in the data's toy dictionary.
    /// </summary>
    public void SetInfo(uint toyid, int itemCode, float createTime, Vector3 pos)
    {
        m_toyID = toyid;
        m_itemCode = itemCode;
        m_createTime = createTime;
        m_position = pos;
    }
    public List<uint> GetNowPlayers
    {
        get { return m_players; }
    }
}

/// <summary>
/// 地图配置文件,交互聚集地地图大小
/// </summary>
public class InterActiveCommunityMapCell
{
    //最大，最小。区域大小   
    static private int m_MaxLen = 35000000;
    static private int m_MinLen = -35000000;
    static private int m_AreaIdxLen = 32;
    static private List<int> m_areaX = new List<int>();
    static private List<int> m_areaZ = new List<int>();

    /// <summary>
    /// Splits the range into areaLen equal cells and records each cell's lower edge per axis.
    /// Example: Init(100, -100, 4) gives cellSize 50 and edges [-100, -50, 0, 50]; integer division
    /// drops any remainder.
    /// </summary>
    static public void Init(int maxLen, int minLen, int areaLen)
    {
        m_MaxLen = maxLen;
        m_MinLen = minLen;
        m_AreaIdxLen = areaLen;
        m_areaX.Clear();
        m_areaZ.Clear();
        int cellSize = (maxLen - minLen) / areaLen;
        // Both axes use the same edges, so the grid is square.
        for (byte i = 0; i < m_AreaIdxLen; ++i)
        {
            m_areaX.Add(m_MinLen + i * cellSize);
        }
        for (byte i = 0; i < m_AreaIdxLen; ++i)
        {
            m_areaZ.Add(m_MinLen + i * cellSize);
        }
    }

    static public void Clear()
    {
        // Leaves m_AreaIdxLen unchanged; Init must run again before lookups since the search
        // indexes these lists.
        m_areaX.Clear();
        m_areaZ.Clear();
    }

    static public byte getAreaCellX(int pos)
    {
        return getAreaCellIndex(pos, m_areaX);
    }

    static public byte getAreaCellZ(int pos)
    {
        return getAreaCellIndex(pos, m_areaZ);
    }

    /// <summary>
    /// Returns the index of the first edge at or above x, capped at m_AreaIdxLen - 1. With edges
    /// [-100, -50, 0, 50]: x = -100 gives 0, x = -20 stops at edge 0 and gives 2, x = 80 passes
    /// every checked edge and gives 3.
    /// </summary>
    static private byte getAreaCellIndex(int x, List<int> area)
    {
        byte i = 0;
        // The loop bound stops one short of the last edge, so a position beyond all edges returns
        // the last index instead of reading past the list.
        for (int j = m_AreaIdxLen - 1; i < j; ++i)
        {
            if (area[i] >= x)
            {
                break;
            }
        }
        return i;
    }
}
