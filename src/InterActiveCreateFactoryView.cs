/*
 * Spawns, tracks, refreshes and removes the player avatars, NPCs, toys, boxes and point objects of
 * an interactive community scene. Players are kept in a uid-keyed dictionary and NPCs in an
 * NPC-ID-keyed one. Sync, refresh, click, camera and audio calls look their target up there and do
 * nothing for ids that are absent. Creating a role instantiates a prefab under m_bornPos, attaches
 * a RoleGroup model built by RoleFactory and registers it; UpdateInfo then sets the move rule,
 * capsule collider and speed from wing and mount data. Particle state and box-collider shutdown
 * wait one frame in coroutines, and boxes and other loaded assets arrive through load-finished
 * callbacks that read positional args arrays.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using LitJson;

/// <summary>
/// 互动社区生成控制器
/// </summary>
public class InterActiveCreateFactoryView : BaseView
{
    /// <summary>
    /// Display rule handed to RoleFactory.CreateInterActiveRole for every player and NPC model
    /// built here.
    /// </summary>
    [SerializeField]
    private RoleShowRule m_rule;

    /// <summary>
    /// Camera controller that SetCameraTarget retargets to a player's root transform.
    /// </summary>
    [SerializeField]
    private CameraSetting m_cameraSetting;

    /// <summary>
    /// Common parent for spawned players, NPCs, boxes and release triggers, so their positions are
    /// local to it.
    /// </summary>
    [SerializeField]
    public Transform m_bornPos;

    /// <summary>
    /// Instantiated once per CreateRole call with isMaster true; its RoleActionBase is also stored
    /// as the local player's in DataShortcut.
    /// </summary>
    [SerializeField]
    private GameObject m_MasterRolePrefab;
    /// <summary>
    /// Instantiated for every player created with isMaster false.
    /// </summary>
    [SerializeField]
    private GameObject m_OtherRolePrefab;
    /// <summary>
    /// Instantiated per NPC; it must carry RoleActionBase, NPCUIController and a child named "UI",
    /// because CreateNPC looks all three up.
    /// </summary>
    [SerializeField]
    private GameObject m_NPCPrefab;
    /// <summary>
    /// Template ring sprite: CreateRole sets its spriteName and then clones it, so each clone keeps
    /// the level it had when copied.
    /// </summary>
    [SerializeField]
    private UISprite m_RingPic;
    [SerializeField]
    public Transform m_SeaLevel;

    /// <summary>
    /// 箱子位置
    /// </summary>
    public float xPos;
    public float zPos;

    /// <summary>
    /// NPC可视范围的半径
    /// </summary>
    public float VisualRange = 32.0f;
    public float CheckInterval = 2.0f;
    /// <summary>
    /// 对话呼出的距离
    /// </summary>
    public float DialogDistance = 1.0f;

    /// <summary>
    /// NPC动画的角度
    /// </summary>
    public float animAngel = 180f;
    public float rotateSpeed = 30f;
    public float moveSpeed = 24f;


    // 玩家预设的Script index
    private Dictionary<uint, RoleActionBase> m_PlayerBases = new Dictionary<uint, RoleActionBase>();
    // NPCScript
    private Dictionary<uint, RoleActionBase> m_NPCBases = new Dictionary<uint, RoleActionBase>();

    // 道具
    private Dictionary<uint, InterActiveToys> m_Toys = new Dictionary<uint, InterActiveToys>();

    private void Awake()
    {
        // Announces the view with itself as payload so listeners can get this instance; OnDestroy
        // sends the matching close event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_VIEW_CLOSE);
        // Turns GameMainControl's listener state back on, undoing SetAudioListener's switch to a
        // player's own listener.
        GameMainControl.instance.SetAudioListenerState(true);
    }

    public List<uint> GetPlayerBases()
    {
        // Returns a copy of the keys, so a caller can delete roles while walking the list without
        // breaking the dictionary enumeration.
        return new List<uint>(this.m_PlayerBases.Keys);
    }

    public RoleActionBase GetPlayerBase(uint uid)
    {
        // Null means the uid has no role, either never created or already deleted.
        if (this.m_PlayerBases.ContainsKey(uid))
        {
            return this.m_PlayerBases[uid];
        }
        return null;
    }

    public void SetParent(RoleActionBase role, Transform target, Vector3 pos)
    {
        // Reparents the role and resets scale to 1 and rotation to zero, so only pos decides where
        // it sits under the target.
        GameObject gameObject = role.gameObject;
        gameObject.transform.SetParent(target);
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localEulerAngles = Vector3.zero;
        gameObject.transform.localPosition = pos;
    }

    /// <summary>
    ///  创建角色
    /// </summary>
    /// <param name="userDetail"></param>
    /// <param name="uid"></param>
    /// <param name="info"></param>
    /// <param name="startPos"></param>
    /// <param name="startEuler"></param>
    /// <param name="showParticle"></param>
    /// <param name="colorType"></param>
    /// <param name="isMaster"></param>
    public void CreateRole(UserDetail userDetail, uint uid, RoleInfo info,
                Vector3 startPos, Vector3 startEuler, bool showParticle,
                byte colorType = 0, bool isMaster = false)
    {
        // A uid that already has a role is ignored, so a duplicate create does not replace or
        // refresh it; RefreshPlayer is the path for changes.
        if (false == this.m_PlayerBases.ContainsKey(uid))
        {
            RoleActionBase Script = CreatePlayerBase(isMaster, startPos, startEuler);
            // Kept inactive while the model is attached and layered, then switched on once it is
            // assembled.
            Script.gameObject.SetActive(false);
            if (false == isMaster)
            {
                // Only visitors get a readable name of the form "Visit:<uid> <avatar name>"; the
                // master keeps the prefab's clone name.
                Script.gameObject.name = "Visit:" + uid + " " + info.M_MainAvatar.M_Name;
            }
            RoleGroup playerGroup = SingletonBehaviour<RoleFactory>.instance.CreateInterActiveRole(info, null, this.m_rule);
            playerGroup.SetAvatarVisible(true, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
            // 设置为模型的父节点
            playerGroup.transform.SetParent(Script.transform);
            playerGroup.transform.localPosition = Vector3.zero;
            // Model is scaled to 1.2 relative to the root, so a 1 m avatar shows about 1.2 m tall.
            playerGroup.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            // The master goes on the "Player" layer and every other player on "NPC", the same
            // layer as NPCs and boxes.
            playerGroup.ChangeLayer(LayerMask.NameToLayer(isMaster ? "Player" : "NPC"));
            Script.gameObject.SetActive(true);
            // Registered before InitData and UpdateInfo, so lookups by uid already find the role
            // during the rest of setup.
            this.m_PlayerBases.Add(uid, Script);
            Script.InitData(isMaster ? RoleActionInterface.RoleType.Master : RoleActionInterface.RoleType.Visitor, uid, playerGroup);
            Script.RoleInfoClick = RoleInfoClick;
            // Sets the move rule, capsule collider, speed and rider offsets from the avatar's wing
            // and mount.
            UpdateInfo(Script, info.M_MainAvatar);
            // Without user details the role stays registered but gets no chat bubble, ring, color,
            // particle state or log line.
            if (null == userDetail)
            {
                return;
            }
            playerGroup.InitChatBubbleData(userDetail);
            // A ring shows only when the couple state is 2 and the ring level lies between 0 and
            // RingModel's maximum, inclusive.
            bool ringExist = ((userDetail.GetCoupleState() == 2) && (userDetail.ringLevel >= 0) && (userDetail.ringLevel <= Singleton<RingModel>.instance.GetMaxLevel()));
            if (ringExist && userDetail != null)
            {
                // Level is padded to two digits, so ring level 3 picks the sprite "03" and level
                // 12 picks "12".
                this.m_RingPic.spriteName = userDetail.GetCoupleRingLevel().ToString().PadLeft(2, '0');
                GameObject ringObj = GameObject.Instantiate((this.m_RingPic.gameObject)) as GameObject;
                playerGroup.CommunityAddRingPic(ringObj.transform);
            }

            // colorType is mapped to a tint by CommunityGlobalManager; the default 0 is passed
            // through like any other value.
            Color value = Singleton<CommunityGlobalManager>.instance.M_ToyColourationType(colorType);
            playerGroup.ChangeAvatarColor(value, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);

            // Effects are switched a frame later, after the new model has had a frame to set up.
            StartCoroutine(this.SetParticleShow(uid, showParticle));

            Singleton<LogManager>.instance.DebugLog("[00ff00]Create Role:" + info.M_MainAvatar.M_Name + " uid:" + uid + " vec:" + Script._CacheTrans.localPosition + " rot:" + Script._CacheTrans.localEulerAngles);
        }
    }

    /// <param name="NPCID"></param>
    /// <param name="info"></param>
    /// <param name="startIndex"></param>
    /// <param name="passTime"></param>
    /// <param name="state"></param>
    /// <param name="showParticle"></param>
    public void CreateNPC(uint NPCID, RoleInfo info, int startIndex,uint passTime, ROLE_ACTION_ENUM state, bool showParticle)
    {
        // As with players, an NPC ID that already has a role is ignored.
        if (false == this.m_NPCBases.ContainsKey(NPCID))
        {
            // Spawn position and facing come from CommunityNPCModel using the path start index and
            // the passed time, so an NPC that joins late shows up further along its route.
            Vector3 pos = Singleton<CommunityNPCModel>.instance.GetPosByID(NPCID, startIndex,passTime);
			Vector3 rot = Singleton<CommunityNPCModel>.instance.GetDirection(NPCID,startIndex);
            RoleActionBase Script = CreateNPCBase(pos, rot);

            Script.gameObject.SetActive(false);
            RoleGroup playerGroup = SingletonBehaviour<RoleFactory>.instance.CreateInterActiveRole(info, null, this.m_rule);
            playerGroup.SetAvatarVisible(true, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
            // 设置为模型的父节点
            playerGroup.transform.SetParent(Script.transform);
            // Unlike player models, the NPC model gets a zero local rotation and no extra scale.
            playerGroup.transform.localEulerAngles = Vector3.zero;
            playerGroup.transform.localPosition = Vector3.zero;

            // Hands the prefab's "UI" child to the model; FindChild returns null if the prefab
            // lacks it.
            playerGroup.AddExTrans(Script.transform.FindChild("UI"));

            Script.gameObject.SetActive(true);
            this.m_NPCBases.Add(NPCID, Script);
            // 初始化NPC信息，防止NPC第一次出现的时候对其进行操作时发生空指针异常
            Script.gameObject.GetComponent<NPCUIController>().Init(NPCID);

			PlayerPosInfo poseInfo = new PlayerPosInfo();
			// Packs the spawn pose with the state parameter and the model's NPC speed; the second
			// value, 0, is passed unchanged.
			poseInfo.SetInfo(NPCID,0,(byte)state,pos,rot,Singleton<CommunityNPCModel>.instance[NPCID].speed);
            Script.InitData(RoleActionInterface.RoleType.Npc, NPCID, playerGroup);
            Script.RoleInfoClick = RoleInfoClick;
            // Set to WALK here, but UpdateInfo below sets the rule again from the NPC's wing or
            // mount.
            Script.SetRule(RoleActionInterface.RULE.WALK);
            UpdateInfo(Script, info.M_MainAvatar);
            // After UpdateInfo, which sets the player speed, so the NPC keeps its own.
            Script.SetMoveSpeed(Singleton<CommunityNPCModel>.instance[NPCID].speed,Singleton<CommunityGlobalManager>.instance.M_PlayerJumpHigh);
			// Applies the initial pose after InitData and the speed are set.
			Script.OnSyncPosAndRotationOperate(poseInfo);

            // The layer follows the state stored in community data, not the state argument: SLEEP
            // puts root and model on "Lights", anything else on "NPC".
            ROLE_ACTION_ENUM NPCstate = DataShortcut.M_InterActiveCommunityData.GetNPCInfo(NPCID).M_State;
            CommonUtil.ChangeLayer(Script.transform, LayerMask.NameToLayer(NPCstate == ROLE_ACTION_ENUM.SLEEP ? "Lights" : "NPC"));
            playerGroup.ChangeLayer(LayerMask.NameToLayer(NPCstate == ROLE_ACTION_ENUM.SLEEP ? "Lights" : "NPC"));

            // Same one-frame wait as players, through the NPC dictionary.
            StartCoroutine(this.SetNPCParticleShow(NPCID, showParticle));
        }
    }

    /// <summary>
    /// 创建道具
    /// </summary>
    public void CreateToy(bool isTest)
    {
    }

    /// <summary>
    /// 玩家点击触发的事件。目前应该还是点击名称
    /// </summary>
    /// <param name="roleType"></param>
    /// <param name="uid"></param>
    public void RoleInfoClick(RoleActionInterface.RoleType roleType, uint uid)
    {
        // Master and Visitor both resolve through the player dictionary; uids with no role and the
        // Item type raise no event.
        switch (roleType)
        {
            case RoleActionInterface.RoleType.Master:
            case RoleActionInterface.RoleType.Visitor:
                if (m_PlayerBases.ContainsKey(uid))
                {
                    RoleActionBase RoleActionBase = m_PlayerBases[uid];
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_AVATAR_MENU_CLICK, RoleActionBase);                  
                }
                break;

            case RoleActionInterface.RoleType.Npc:

                if (m_NPCBases.ContainsKey(uid))
                {
                    RoleActionBase RoleActionBase = m_NPCBases[uid];
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYNPC_ONCOMMUNITYNPC_CLICK, RoleActionBase);
                }
                break;

            case RoleActionInterface.RoleType.Item:
                break;
        }
    }

    /// <summary>
    /// 判断玩家是否有飞的能力
    /// </summary>
    /// <param name="canFly"></param>
    public void UpdateFlyRole(uint uid, bool canFly)
    {
        // canFly true always sets FLY; canFly false switches to WALK only if the role can fly now;
        // otherwise the rule stays as UpdateInfo left it.
        if(m_PlayerBases.ContainsKey(uid)){
            if (this.m_PlayerBases[uid].CanFly() == true && canFly == false)
            {
                this.m_PlayerBases[uid].SetRule(RoleActionInterface.RULE.WALK);
            }
            else if (canFly == true)
            {
                this.m_PlayerBases[uid].SetRule(RoleActionInterface.RULE.FLY);
            }
        }
    }

    /// <summary>
    /// Starting from walking, gender-based collider center, radius 0.1, height 0.65, vertical axis,
    /// zero offsets and the global player speed and jump, a wing and then a mount may override
    /// parts of this before it is all applied to the role.
    /// </summary>
    private void UpdateInfo(RoleActionBase pbase, AvatarInfo info)
    {
        RoleGroup pgroup = pbase.M_RoleGroup;
        Vector3 capCenter = (info.M_Gender == Gender.Male) ? Singleton<CommunityGlobalManager>.instance.M_MaleColliderCenter : Singleton<CommunityGlobalManager>.instance.M_FemaleColliderCenter;
        float capRaidos = 0.1f;
        float capHeight = 0.65f;
        Vector3 roleTrans = Vector3.zero;
        Vector3 roleRotate = Vector3.zero;
        float moveSpeed = Singleton<CommunityGlobalManager>.instance.M_PlayerMoveSpeed;
        float jumpHeight = Singleton<CommunityGlobalManager>.instance.M_PlayerJumpHigh;
		COLLIDER_DIRECTION direction = COLLIDER_DIRECTION.Y;

        // Reset first, so a refresh after removing a wing or mount does not keep the old FLY or
        // mount rule.
        pbase.SetRule(RoleActionInterface.RULE.WALK);
        // 如果有翅膀
        if (info.HasWing())
        {
            int wingcode = info.GetWingItemCode();
            ItemInformationManager.ItemInformation iteminfo = Singleton<ItemInformationManager>.instance[wingcode];
            // The condition holds whenever directIds is anything but "0", so such a wing gives
            // FLY.
            if (iteminfo.directIds != "0" || string.IsNullOrEmpty(iteminfo.directIds))
            {
                pbase.SetRule(RoleActionInterface.RULE.FLY);
            }
        }

        // 如果有坐骑
        if (info.HasHost())
        {
            CharactorHostActionInfo hostinfo = Singleton<CharactorHostActionModel>.instance[info.GetHostItemCode()];
            // A mount sets the rule from its Walk value, which replaces any FLY set by the wing.
            pbase.SetRule((RoleActionInterface.RULE)hostinfo.Walk);
            // "0" means no offset; any other value must be "x,y,z" in invariant culture, for
            // example "0,0.35,0.1".
            if (hostinfo.Offset_position != "0")
            {
                string[] pos = hostinfo.Offset_position.Split(',');
                roleTrans = new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture), float.Parse(pos[1], CultureInfo.InvariantCulture), float.Parse(pos[2], CultureInfo.InvariantCulture));
            }
            if (hostinfo.Offset_rotation != "0")
            {
                string[] avaRots = hostinfo.Offset_rotation.Split(',');
                roleRotate = new Vector3(float.Parse(avaRots[0], CultureInfo.InvariantCulture), float.Parse(avaRots[1], CultureInfo.InvariantCulture), float.Parse(avaRots[2], CultureInfo.InvariantCulture));
            }
            // 如果有碰撞体
            if (hostinfo.Collider_Info != "0")
            {
                // Format is "cx,cy,cz;radius;height[;axis]"; "0,0.5,0;0.2;1.1;z" gives center
                // (0,0.5,0), radius 0.2, height 1.1 and axis Z after ToUpper. An axis name that is
                // not X, Y or Z makes Enum.Parse throw.
                string[] strs = hostinfo.Collider_Info.Split(';');
                string[] centers = strs[0].Split(',');
                capCenter = new Vector3(float.Parse(centers[0], CultureInfo.InvariantCulture), float.Parse(centers[1], CultureInfo.InvariantCulture), float.Parse(centers[2], CultureInfo.InvariantCulture));
                capRaidos = float.Parse(strs[1], CultureInfo.InvariantCulture);
                capHeight = float.Parse(strs[2], CultureInfo.InvariantCulture);
				if (strs.Length > 3) {
					direction = (COLLIDER_DIRECTION)System.Enum.Parse (typeof(COLLIDER_DIRECTION), strs [3].ToUpper ());
				}
            }
            // A mount's own speed replaces the global player speed; jump height stays global.
            moveSpeed = float.Parse (hostinfo.speed, CultureInfo.InvariantCulture);
        }

        // The rider flag is set on every call, so a refresh without a mount clears it.
        pbase.SetHasRider(info.HasHost(), info.GetHostItemCode());
        pgroup.SetRolesPos(roleTrans, roleRotate);
        // 设置碰撞体的大小
		pbase.SetCapsuleCollider (capCenter, capRaidos, capHeight, (int)direction);
        pbase.SetMoveSpeed(moveSpeed, jumpHeight);

        // 关掉盒子自定义的碰撞体
        CloseBoxCollider(pbase._CacheTrans);
    }

    public void CloseBoxCollider(Transform root)
    {
        StartCoroutine(closeBoxCollider(root));
    }

    /// <summary>
    /// Disables every BoxCollider under root, inactive children included, so only the capsule set
    /// above collides.
    /// </summary>
    IEnumerator closeBoxCollider(Transform root)
    {
        // Yielding a plain value makes Unity resume this coroutine on the next frame.
        yield return 1;
        // Unity's == reports a destroyed object as null, so a role deleted within that frame is
        // skipped.
        if (root == null) yield break;
        BoxCollider[] boxs = root.GetComponentsInChildren<BoxCollider>(true);
        foreach (BoxCollider box in boxs) {
            box.enabled = false;
        }
    }
    public void RefreshPlayer(uint uid, AvatarInfo avatarInfo, bool showParticle, bool canFly, byte colorType)
    {
        // Unknown uid, a role being destroyed, or one without a model all leave the call as a
        // no-op.
        if (false == this.m_PlayerBases.ContainsKey(uid))
        {
            return;
        }
        if (this.m_PlayerBases[uid].M_Destroying)
        {
            return;
        }
        if (this.m_PlayerBases[uid].M_RoleGroup == null)
        {
            return;
        }
        // Swaps the avatar before UpdateInfo, so wing, mount and gender are read from the new
        // look.
        this.m_PlayerBases[uid].M_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, avatarInfo);
        this.m_PlayerBases[uid].UpdateApartMotion();

        UpdateInfo(this.m_PlayerBases[uid], avatarInfo);
        // update fly 
        UpdateFlyRole(uid, canFly);
        // update color
        Color value = Singleton<CommunityGlobalManager>.instance.M_ToyColourationType(colorType);
        this.m_PlayerBases[uid].M_RoleGroup.ChangeAvatarColor(value, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        // update particle

        StartCoroutine(this.SetParticleShow(uid, showParticle));
    }

    /// <summary>
    /// Refreshes the second model slot of a player with its own avatar, tint and particle state;
    /// unlike RefreshPlayer it leaves rule, collider and speed unchanged.
    /// </summary>
    public void RefreshSecondPlayer(uint uid, AvatarInfo avatarInfo, bool showParticle, byte colorType = 0)
    {
        if (false == this.m_PlayerBases.ContainsKey(uid))
        {
            return;
        }
        if (this.m_PlayerBases[uid].M_Destroying)
        {
            return;
        }
        // This method does not check M_RoleGroup for null, so it assumes the model exists once the
        // role is present.
        this.m_PlayerBases[uid].M_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_2, avatarInfo);
        // update color
        Color value = Singleton<CommunityGlobalManager>.instance.M_ToyColourationType(colorType);
        this.m_PlayerBases[uid].M_RoleGroup.ChangeAvatarColor(value, RoleGroup.PLAYER_TYPE.MAIN_ROLE_2);

        StartCoroutine(this.SetParticleShow(uid, showParticle));
    }

    /// <summary>
    /// 创建玩家父类
    /// </summary>
    /// <param name="isMaster"></param>
    /// <returns></returns>
    private RoleActionBase CreatePlayerBase(bool isMaster, Vector3 startPos, Vector3 startEuler)
    {
        // A new instance is made on each call; the dictionary checks are done by CreateRole.
        GameObject roleObject = GetRolePrefab(isMaster);
        roleObject.transform.SetParent(m_bornPos);
        roleObject.transform.localPosition = startPos;
        // Only the yaw is kept: startEuler (10, 90, 5) gives a local rotation of (0, 90, 0), so
        // players always stand upright.
        roleObject.transform.localEulerAngles = new Vector3(0, startEuler.y, 0);
        if (isMaster)
        {
            // Exposes the local player's role to other systems through the shared community data.
            DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase = roleObject.GetComponent<RoleActionBase>();
        }
        return roleObject.GetComponent<RoleActionBase>();
    }

    /// <summary>
    /// 创造NPC父类
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="startRot"></param>
    /// <returns></returns>
    private RoleActionBase CreateNPCBase(Vector3 startPos, Vector3 startRot)
    {
        GameObject roleObject = GetNPCPrefab();
        roleObject.transform.SetParent(m_bornPos);
        roleObject.transform.localPosition = startPos;
        // NPCs keep the full rotation given, unlike players, who keep only the yaw.
        roleObject.transform.localEulerAngles = startRot;
        return roleObject.GetComponent<RoleActionBase>();
    }

    private IEnumerator SetParticleShow(uint uid, bool showEffect)
    {
        // One-frame wait, then a fresh lookup, because the role may have been deleted in the
        // meantime.
        yield return 1;

        if (this.m_PlayerBases.ContainsKey(uid))
        {
            this.m_PlayerBases[uid].M_RoleGroup.SetEffectsState(showEffect);
        }
    }

    private IEnumerator SetNPCParticleShow(uint uid, bool showEffect)
    {
        yield return 1;

        if (this.m_NPCBases.ContainsKey(uid))
        {
            this.m_NPCBases[uid].M_RoleGroup.SetEffectsState(showEffect);
        }
    }

    /// <summary>
    /// Applies at once, with no frame wait, to every registered player and NPC.
    /// </summary>
    public void SetAllParticleShow(bool showEffect)
    {
        foreach (KeyValuePair<uint, RoleActionBase> item in m_PlayerBases)
        {
            item.Value.M_RoleGroup.SetEffectsState(showEffect);
        }
        foreach (KeyValuePair<uint, RoleActionBase> item in m_NPCBases)
        {
            item.Value.M_RoleGroup.SetEffectsState(showEffect);
        }
    }

    public RoleActionBase GetNpcRole(uint uid)
    {
        if (m_NPCBases.ContainsKey(uid))
        {
            return m_NPCBases[uid];
        }
        return null;
    }

    /// <summary>
    /// delete other player's role
    /// </summary>
    /// <param name="uids"></param>
    /// <returns></returns>
    public List<uint> DeleteOneOthersBut(List<uint> uids)
    {
        // Walks the players and destroys the first one whose uid is not in uids and whose value is
        // not null, then stops, so each call removes at most one role. The returned list holds
        // that uid or is empty.
        List<uint> result = new List<uint>();
        foreach (KeyValuePair<uint, RoleActionBase> item in m_PlayerBases)
        {
            if (item.Value != null && !uids.Contains(item.Key))
            {
                SingletonBehaviour<RoleFactory>.instance.DeleteRole(item.Value.M_RoleGroup);
                UnityEngine.Object.DestroyImmediate(item.Value.gameObject);
                result.Add(item.Key);
                break;
            }
        }

        // Entries are removed after the loop, because changing a Dictionary while enumerating it
        // makes foreach throw.
        for (int i = 0; i < result.Count; ++i)
        {
            m_PlayerBases.Remove(result[i]);
        }

        return result;
    }

    /// <summary>
    /// delete other player's role
    /// </summary>
    /// <param name="uids"></param>
    /// <returns></returns>
    public List<uint> DeleteOthersBut(List<uint> uids)
    {
        // Same as DeleteOneOthersBut but keeps going, destroying every player not listed in uids;
        // an empty list removes all.
        List<uint> result = new List<uint>();
        foreach (KeyValuePair<uint, RoleActionBase> item in m_PlayerBases)
        {
            if (item.Value != null && !uids.Contains(item.Key))
            {
                // The model is released through RoleFactory before its GameObject is destroyed.
                SingletonBehaviour<RoleFactory>.instance.DeleteRole(item.Value.M_RoleGroup);
                UnityEngine.Object.DestroyImmediate(item.Value.gameObject);
                result.Add(item.Key);
            }
        }

        for (int i = 0; i < result.Count; ++i)
        {
            m_PlayerBases.Remove(result[i]);
        }

        return result;
    }

    public void DeleteAllRole()
    {
        // An empty keep-list deletes every player.
        DeleteOthersBut(new List<uint>());

        DeleteAllNPC();
        // Unloads what ObjectCreateSystem loaded, such as the boxes started by createBoxPrefab.
        Singleton<ObjectCreateSystem>.instance.UnLoadAll();
        
        // Only forgets the toys; their GameObjects are not destroyed here.
        m_Toys.Clear();
    }

    public void DeleteRole(uint id)
    {
        // Unlike the list-based deletes, this also writes a debug log line.
        if (m_PlayerBases.ContainsKey(id))
        {
            Singleton<LogManager>.instance.DebugLog("Delete:" + id);
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_PlayerBases[id].M_RoleGroup);
            UnityEngine.Object.DestroyImmediate(m_PlayerBases[id].gameObject);
            m_PlayerBases.Remove(id);
        }
    }

    public void DeleteAllNPC()
    {
        // Iterating Keys is fine because DeleteNPC destroys objects but never changes the
        // dictionary; the entries go in one Clear afterwards.
        foreach (uint NPClist in m_NPCBases.Keys)
        {
            DeleteNPC(NPClist);
        }
        m_NPCBases.Clear();
    }

    /// <summary>
    /// Destroys the NPC's model and object but leaves its entry in m_NPCBases, so callers must
    /// remove it, as DeleteAllNPC and DeleteNonExistentNPC do.
    /// </summary>
    public void DeleteNPC(uint id)
    {
        if (m_NPCBases.ContainsKey(id))
        {
            if(m_NPCBases[id] != null){
                SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_NPCBases[id].M_RoleGroup);
                UnityEngine.Object.DestroyImmediate(m_NPCBases[id].gameObject);
            }
        }
    }

    public void DeleteNonExistentNPC(List<uint> NPCIDS)
    {
        // Keys are copied into a list first because entries are removed inside the loop.
        foreach (uint NPClist in new List<uint>(m_NPCBases.Keys))
        {
            if (NPCIDS.Contains(NPClist) == false)
            {
                DeleteNPC(NPClist);
                m_NPCBases.Remove(NPClist);
            }
        }
    }

    /// <summary>
    /// 判断个人是否存在离屏时间过大而被删除的角色
    /// </summary>
    /// <param name="uid"></param>
    public bool CheckExistRolePrefab(uint uid)
    {
        // True while the uid has a player entry; the sync and motion methods below use it as their
        // guard.
        return m_PlayerBases.ContainsKey(uid);
    }

    /// <summary>
    /// 操步的跳动一次
    /// </summary>
    /// <param name="uid"></param>
    public void OnSyncUserJump(uint uid)
    {
        // A jump for a uid with no role is dropped.
        if (CheckExistRolePrefab(uid))
        {
            m_PlayerBases[uid].SyncJumpOperate();
        }
    }

    /// <summary>
    /// 在指定位置
    /// </summary>
    /// <param name="info"></param>
    public void OnSyncUserPosAndRotationOperate(PlayerPosInfo info)
    {
        if (CheckExistRolePrefab(info.M_Uid))
        {
            m_PlayerBases[info.M_Uid].OnSyncPosAndRotationOperate(info);
        }
    }

    /// <summary>
    /// Same as the player version but looks the id up among NPCs.
    /// </summary>
    public void OnNPCPosAndRotationOperate(PlayerPosInfo info)
    {
        if (m_NPCBases.ContainsKey(info.M_Uid))
        {
            m_NPCBases[info.M_Uid].OnSyncPosAndRotationOperate(info);

        }
    }

    /// <summary>
    /// 曲线的动画
    /// </summary>
    /// <param name="id"></param>
    /// <param name="motionName"></param>
    /// <param name="loadEndCallback"></param>
    /// <param name="playEndCallback"></param>
    /// <param name="isLoop"></param>
    public void OnSyncUserMotion(uint id, string[] motionName, Action loadEndCallback, Action playEndCallback, bool isLoop, int itemCode = 0, string soundName = "", float curPlayTime = 0, float speed = 1)
    {
        // Plays the motion first, then at most one sound: a nonzero itemCode wins over soundName,
        // and an empty soundName plays nothing.
        if (CheckExistRolePrefab(id))
        {
            m_PlayerBases[id].PlayAnimation(motionName, loadEndCallback, playEndCallback, isLoop,curPlayTime,speed);
            if (itemCode != 0)
            {
                m_PlayerBases[id].PlaySound(itemCode);
            }
            else if (!string.IsNullOrEmpty(soundName))
            {
                m_PlayerBases[id].PlaySound(soundName);
            }
        }
    }

    /// <param name="id"></param>
    public void OnResetMotion(uint id)
    {
        if (CheckExistRolePrefab(id))
        {
            m_PlayerBases[id].ResetMotion();
        }
    }

    /// <summary>
    /// 取得预设的GameObject
    /// </summary>
    /// <param name="isMaster"></param>
    /// <returns></returns>
    private GameObject GetRolePrefab(bool isMaster)
    {
        // A new instance every call, parented later by CreatePlayerBase.
        return GameObject.Instantiate(isMaster ? m_MasterRolePrefab : m_OtherRolePrefab) as GameObject;
    }

    /// <summary>
    /// 获取预制的NPC
    /// </summary>
    /// <returns></returns>
    private GameObject GetNPCPrefab()
    {
        return GameObject.Instantiate(m_NPCPrefab) as GameObject;
    }

    /// <summary>
    /// 设置摄像头锁定他人
    /// </summary>
    /// <param name="uid"></param>
    public void SetCameraTarget(uint uid)
    {
        // Unknown uids leave the camera on its current target.
        if (m_PlayerBases.ContainsKey(uid))
        {
            m_cameraSetting.SetTarget(m_PlayerBases[uid].transform);
        }
    }


    /// <summary>
    /// add the function that may add 2 auto listener in the scene
    /// </summary>
    /// <param name="uid"></param>
    public void SetAudioListener(uint uid)
    {
        // Removes every AudioListener on the players, then adds one to the chosen player, so at
        // most one player carries a listener; an unknown uid changes nothing.
        if (m_PlayerBases.ContainsKey(uid))
        {
            foreach(RoleActionBase roleActionBase in m_PlayerBases.Values){
                if(roleActionBase.GetComponent<AudioListener>() != null){
                    UnityEngine.Object.DestroyImmediate(roleActionBase.GetComponent<AudioListener>());
                }
            }
            m_PlayerBases[uid].gameObject.AddComponent<AudioListener>();

            // OnDestroy sets this state back to true.
            GameMainControl.instance.SetAudioListenerState(false);
        }
    }
    #region 可视范围

    /// <summary>
    /// 获取自己的位置
    /// </summary>
    /// <returns></returns>
    private Vector3 GetMyRolePos()
    {
        // Indexes the dictionary directly, so the local player's role must exist or a
        // KeyNotFoundException is thrown.
        RoleActionBase player = m_PlayerBases[DataShortcut.M_InterActiveCommunityData.M_Uid];
        return player.gameObject.transform.position;
    }

    /// <summary>
    /// 检测可视范围
    /// </summary>
    public void CheckDistance()
    {
        // NPCs at VisualRange or farther are deactivated and closer ones activated; with range 32,
        // an NPC 40 units away hides and one 20 away shows.
        foreach (RoleActionBase roleActionBase in m_NPCBases.Values)
        {
            // The value is a distance, not a dot product, measured in world space.
            float dot = Vector3.Distance(roleActionBase.gameObject.transform.position, GetMyRolePos());
            roleActionBase.gameObject.SetActive(dot < VisualRange);
        }
    }
    

    #endregion

    /// <summary>
    /// 箱子或盒子loadfinish
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="args"></param>
    void OnLoadBoxPrefabFinish(GameObject asset, object[] args)
    {
        // args[0] is the logic id passed to ObjectCreateSystem by createBoxPrefab and is used as
        // the key into the box list.
        uint boxInfoId = (uint)args[0];
        BoxList boxList = DataShortcut.M_InterActiveCommunityData.getBoxList();
        SceneBoxInfo boxInfo = boxList.getBoxInfo(boxInfoId);

        boxInfo.m_loadFinish = true;
        // Named "<logicId>_<boxId>".
        asset.name = boxInfo.m_logicId.ToString() + "_" + boxInfo.m_boxId.ToString();

        var parent = asset;
        // Passing false keeps the local transform, and the next line then places the box at its
        // stored position under m_bornPos.
        parent.transform.SetParent(m_bornPos, false);
        parent.gameObject.SetActive(true);
        parent.transform.localPosition = boxInfo.M_Pos;

        var btnContorller = parent.GetComponent<UIButtonMessage>();
        // Sends the button's message to this view's GameObject.
        btnContorller.target = gameObject;

        CommonUtil.ChangeLayer(parent.transform, LayerMask.NameToLayer("NPC"));

        // Registers the object with the box list so onBoxOneClick can map it back to a box id.
        boxList.addGameObj(boxInfo, parent);

        // A box marked for deletion while loading is still set up and registered, then reported so
        // listeners can remove it.
        if (boxInfo.m_isNeedDel == true)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_BOX_DISAPPEAR, boxInfoId);
        }
    }

    /// <summary>
    /// box
    /// </summary>
    public bool createBoxPrefab(SceneBoxInfo boxInfo)
    {
        // An empty model name means no model: nothing loads and the method returns false.
        string boxModelName = boxInfo.getBoxModelName(); //boxId=0 没有模型
        if (boxModelName.Length > 0)
        {
            string path = "Data/InterActiveCommunity/sceneprefab";
            // Loading runs through ObjectCreateSystem, which calls OnLoadBoxPrefabFinish with the
            // box's logic id as the first argument.
            boxInfo.m_esControl = Singleton<ObjectCreateSystem>.instance.Play(boxModelName, path, 0, OnLoadBoxPrefabFinish, boxInfo.m_logicId, boxInfo.M_Pos);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void onBoxOneClick(GameObject go)
    {
        // An id of 0 means the clicked object is not a registered box, and no event is raised.
        uint boxInfoId = DataShortcut.M_InterActiveCommunityData.getBoxList().getBoxIdCreateObj(go);
        if (boxInfoId > 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_BOX_CLICK, boxInfoId);
        }
    }

    /// <summary>
    /// shop
    /// </summary>
    public void CreateReleaseTrigger(GameObject asset, params object[] args)
    {
        // args[0] must be the shop product id as an int and args[1] the owner uid as a uint;
        // unboxing to any other type throws.
        var parent = GameObject.Instantiate(asset) as GameObject;
        RoleActionBase masterObject = GetPlayerBase((uint)args[1]);
        parent.transform.SetParent(m_bornPos);
        // Release distance comes from the toy model of the shop item's code, parsed from its text
        // value.
        float releaseDistance = float.Parse(Singleton<InteractionToysModel>.instance[Singleton<ShopInformationManager>.instance[(int)args[0]].itemCode].m_releaseDistance);
        // Placed on the ground under the owner and pushed forward by the release distance; with
        // distance 2 it lands 2 units ahead of where the owner faces.
        parent.transform.localPosition = masterObject.GetCollisionPointWithGround() + masterObject.transform.forward * releaseDistance;
        // Sent as a two-element array because SendMessage takes one argument; receivers without
        // SetProductID are skipped silently.
        object[] param = { args[0], args[1] };
        //参数传入
        parent.SendMessage("SetProductID", param, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// toys
    /// </summary>
    public void CreateInterActionToy(GameObject asset, params object[] args)
    {
        // args must be, in order, an int item code, a uint toy id, a Vector3 position and a float
        // speed; other types make the unboxing throw.
        int itemCode = (int)args[0];
        uint uid = (uint)args[1];
        Vector3 pos = (Vector3)args[2];
        float moveSpeed = (float)args[3];

        // A toy id already registered is ignored: the asset is not initialised and the appear
        // event is not raised.
        if (!m_Toys.ContainsKey(uid))
        {
            asset.name += " ID :" + uid;
            // Position is set as a local position on whatever parent the asset already has.
            asset.transform.localPosition = pos;
            asset.transform.localScale = Vector3.one;

            CommonUtil.ChangeLayer(asset.transform, LayerMask.NameToLayer("Lights"));
            InterActiveToys toys = asset.GetComponent<InterActiveToys>();
            toys.Init(itemCode, uid, moveSpeed);
            m_Toys.Add(uid, toys);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_TOY_APPEAR_FINISH, uid);
        }
    }

    /// <summary>
    /// Null means no toy with that id is registered.
    /// </summary>
    public InterActiveToys GetInteractionToy(uint toyId)
    {
        return m_Toys.ContainsKey(toyId) ? m_Toys[toyId] : null;
    }

    /// <summary>
    /// Only forgets the toy; its GameObject is not destroyed here.
    /// </summary>
    public void RemoveToy(uint toyId)
    {
        if (m_Toys.ContainsKey(toyId))
        {
            m_Toys.Remove(toyId);
        }
    }


    /// <summary>
    /// qiyipoint
    /// </summary>
    public void onLoadQiyiPointFinish(GameObject asset, object[] args)
    {
        // args[0] must be the adventure id as a uint; its position and trigger radius come from
        // InteractionAdventureModel.
        uint adventureId = (uint)args[0];
        InteractionAdventure adventureInfo = Singleton<InteractionAdventureModel>.instance[adventureId];

        asset.name = "qiyipoint_" + adventureId.ToString();

        asset.gameObject.SetActive(true);
        asset.transform.localPosition = adventureInfo.getPos();

        var collider = asset.GetComponent<SphereCollider>();
        // Trigger size follows the adventure data, so a radius of 3 makes the point react within 3
        // units of its center.
        collider.radius = adventureInfo.getRadius();

        var script = asset.GetComponent<InterActiveQiyiPoint>();
        script.m_adventuerId = adventureId;
    }

    /// <summary>
    /// Axis for the capsule collider parsed from Collider_Info and passed on as an int; 0, 1 and 2
    /// follow the X, Y, Z order Unity's CapsuleCollider.direction uses.
    /// </summary>
    private enum COLLIDER_DIRECTION
    {
        X = 0,
        Y = 1,
        Z = 2,
    }
}
