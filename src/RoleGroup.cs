/*
 * Builds and drives a staged group of avatars: up to two main characters, a baby for each, an
 * optional host prop that the characters ride on, and an optional full-body replacement object.
 * Each controller is kept in m_PlayerControlGroup under its PLAYER_TYPE slot, and nearly every
 * method reads it through the null-returning M_ properties. Init must run first to build the child
 * nodes. Create then applies a RoleShowRule, spawns the players and calls RefreshAll. RefreshAll
 * re-evaluates the host, the rotation and the full-body state, and raises m_bIsForceUpdateMotion,
 * which Update consumes to pick a motion. Host and full-body prefabs load asynchronously through
 * AssetManager; OnLoadFinished routes each loaded asset by comparing its item code with
 * m_CurHostItemCode and m_ChangeAllItemcode, where -1 means none.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleGroup : MonoBehaviour
{
    /// <summary>
    /// Raised with the group itself when the first main avatar is clicked; OnMainRoleClick is the
    /// only caller, and it is wired to MAIN_ROLE_1 alone.
    /// </summary>
    public delegate void OnRoleGroupAvatarClick(RoleGroup roleGroup);
    /// <summary>
    /// Slot keys for m_PlayerControlGroup: the _1 entries belong to the first role and the _2
    /// entries to the second. HOST is filled only when a host prefab finishes loading.
    /// </summary>
    public enum PLAYER_TYPE
    {
        MAIN_ROLE_1 = 0,//主角色1
        BABY_1,//婴儿1
        MAIN_ROLE_2,//主角色2
        BABY_2,//婴儿2
        HOST,
        CHANGEALL
    }

    /// <summary>
    /// Holds at most one controller per slot, because AddPlayerControl overwrites an existing entry
    /// instead of adding a second one.
    /// </summary>
    Dictionary<PLAYER_TYPE, PlayerController> m_PlayerControlGroup = new Dictionary<PLAYER_TYPE, PlayerController>();

    Transform m_TranformCache;
    /// <summary>
    /// Built by Init: m_Roles sits under the group and holds m_Players, m_UI and m_Main, while
    /// m_Babys hangs directly off the group. Turning m_Players, as RotatePlayer does, therefore
    /// does not turn the babies.
    /// </summary>
    Transform m_Players;
    Transform m_Babys;
    Transform m_UI;
    Transform m_Main;
    Transform m_Roles;

    /// <summary>
    /// Added as a new component in SetRoleShowRule; creation, UI and rotation code dereference it,
    /// so a Create overload must have run first.
    /// </summary>
    RoleShowRule m_RoleShowRule;
    UIPlayerRotate m_CurPlayerRotate;

    OnRoleGroupAvatarClick onAvatarClick;
    /// <summary>
    /// Entrance motion progress: 0 means pending (the default and what PlayEntranceMotion sets), 1
    /// means playing (RefreshMotion) and 2 means finished or skipped (VIPAnimFinish,
    /// ResetVipState). Because the default is 0, an entrance can play on the first refresh without
    /// PlayEntranceMotion being called.
    /// </summary>
    private byte m_EntranceMotionState;
    Transform m_ChangeTran;
    Transform m_HostTran;
    /// <summary>
    /// Layer given to every controller at creation and on SetLayer; m_HideLayer is the layer handed
    /// to SetHideLayer before a controller is hidden.
    /// </summary>
    int m_Layer;
    int m_HideLayer;
    bool m_IsAvatarShow;
    bool m_IsHideBaby;

    /// <summary>
    /// Item code of the host prop currently loaded or loading, or -1 for none; OnLoadFinished
    /// compares incoming assets against it.
    /// </summary>
    int m_CurHostItemCode = -1;
    /// <summary>
    /// Item code of the full-body replacement, or -1 for none; it is checked before the host code,
    /// so it wins if both hold the same code.
    /// </summary>
    int m_ChangeAllItemcode = -1;
    int m_CurCucoloris = -1;

    /// <summary>
    /// Gates both Update's motion refresh and RefreshHostState; it is set by the five-argument
    /// Create and by StartPlayMotion.
    /// </summary>
    bool m_IsAutoPlayMotion;
    bool m_IsForceRefreshHost;

    /// <summary>
    /// Request flag: set by RefreshAll and PlayEntranceMotion, cleared by Update once it runs
    /// RefreshMotion.
    /// </summary>
    bool m_bIsForceUpdateMotion;

    /// <summary>
    /// One-shot motion id from PlayFixedMotionByID; RefreshMotion plays it once and then zeroes it.
    /// </summary>
    int m_MotionDirectID;
    /// <summary>
    /// When nonzero, the entrance motion comes from this item instead of the membership motion, and
    /// the entrance plays whatever the membership level.
    /// </summary>
    int m_EntranceMotionItemcode;

    bool m_bIsShowEffects;
    
    /// <summary>
    /// A non-null callback turns on the first main avatar's BoxCollider so clicks reach
    /// OnMainRoleClick, and null turns it off. CreatePlayers switches the collider off again, so
    /// this has to be called after Create.
    /// </summary>
    public void SetAvatarClickCallback(OnRoleGroupAvatarClick value)
    {
        onAvatarClick = value;
        SetBoxColliderState(onAvatarClick != null);
    }

    /// <summary>
    /// Acts only when the first main avatar exists, and expects its prefab to carry a BoxCollider.
    /// </summary>
    public void SetBoxColliderCenterPos(Vector3 center,Vector3 size)
    {
        if (M_Character1 != null)
        {
            M_Character1.GetComponent<BoxCollider>().center = center;
            M_Character1.GetComponent<BoxCollider>().size = size;
        }
    }
    public PlayerController GetMainRole1()
    {
        return M_Character1;
    }

    public PlayerController GetHostRole()
    {
		return M_HOST;
    }

    /// <summary>
    /// This and the next three getters read M_Character1 without a null check, so they require the
    /// first main avatar to exist.
    /// </summary>
    public Gender GetMainGender()
    {
        return M_Character1.GetCurAvatarInfo().M_Gender;
    }

    public string GetMainRoleNickName() 
	{
        return M_Character1.GetCurAvatarInfo().M_Name;
    }
    public int GetMainRoleUserIndex()
    {
        return M_Character1.GetCurAvatarInfo().M_UserIndex;
    }

    public int GetMainRoleGSCode()
    {
        return M_Character1.GetCurAvatarInfo().M_GSCode;
    }

    void Awake()
    {
        m_TranformCache = transform;
        SetBoxColliderState(false);
    }

    void SetBoxColliderState(bool value)
    {
        if (M_Character1 != null)
        {
            M_Character1.GetComponent<BoxCollider>().enabled = value;
        }
        
    }

    /// <summary>
    /// Empties the slot table, then destroys the host and full-body objects and unloads their
    /// assets by item code, returning both codes to -1.
    /// </summary>
    void OnDestroy()
    {
        m_PlayerControlGroup.Clear();
        ResetHost();
        ResetChangeAllObject();
    }

    /// <summary>
    /// Each child node is created only while its field is null, so calling Init again just
    /// re-parents the existing nodes and resets their local transforms. The UI node ends at local z
    /// -0.1 under m_Roles; the other nodes sit at the origin.
    /// </summary>
    public void Init()
    {
        if (m_Roles == null)
        {
            m_Roles = new GameObject("Roles").transform;
        }

        if (m_Players == null)
        {
            m_Players = new GameObject("Players").transform;
        }

        if (m_UI == null)
        {
            m_UI = new GameObject("UI").transform;
        }

        if (m_Main == null)
        {
            m_Main = new GameObject("main").transform;
        }

        if (m_Babys == null)
        {
            m_Babys = new GameObject("Babys").transform;
        }

        m_Roles.parent = transform;
        m_Roles.localPosition = Vector3.zero;
        m_Roles.localScale = Vector3.one;
        m_Roles.localEulerAngles = Vector3.zero;

        m_Players.parent = m_Roles;
        m_Players.localPosition = Vector3.zero;
        m_Players.localScale = Vector3.one;
        m_Players.localEulerAngles = Vector3.zero;

        m_Babys.parent = transform;
        m_Babys.localPosition = Vector3.zero;
        m_Babys.localScale = Vector3.one;
        m_Babys.localEulerAngles = Vector3.zero;

        m_UI.parent = m_Roles;
        m_UI.transform.localPosition = Vector3.zero;
        m_UI.localPosition = new Vector3(0, 0, -0.1f);
        m_UI.localEulerAngles = Vector3.zero;
        m_UI.localScale = Vector3.one;

        m_Main.parent = m_Roles;
        m_Main.localPosition = Vector3.zero;
        m_Main.localScale = Vector3.one;
        m_Main.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Settles clashes between the two main avatars. When the rule hides backs, part 21 is reset on
    /// both; otherwise, if both have a back, only a2 loses it. If both have an item, a2 loses part
    /// 19. Example: both avatars have backs and M_bIsHideBack is false, so only a2.RestPart(21)
    /// runs and a1 keeps its back.
    /// </summary>
    void UpdateByRoleShowRule(AvatarInfo a1, AvatarInfo a2)
    {
        if (m_RoleShowRule.M_bIsHideBack)
        {
            if (a1 != null)
            {
                a1.RestPart(21);
            }
            if (a2 != null)
            {
                a2.RestPart(21);
            }
        }
        else
        {
            if ((a1 != null && a1.HasBack()) && (a2 != null && a2.HasBack()))
            {
                a2.RestPart(21);
            }
        }

        if (a1 != null && a1.HasItem() && (a2 != null && a2.HasItem()))
        {
            a2.RestPart(19);
        }
    }

    /// <summary>
    /// Adds a fresh RoleShowRule component and initialises it from showRule, then lets
    /// RoleShowHelper adjust each given role. After that it settles clashes between the two main
    /// avatars, and finally turns both m_Players and m_Babys by 180 degrees when the rule asks.
    /// m_Players and m_Babys must already exist, so Init has to come first.
    /// </summary>
    void SetRoleShowRule(RoleShowRule showRule, RoleInfo c1, RoleInfo c2)
    {
        m_RoleShowRule = gameObject.AddComponent<RoleShowRule>();
        m_RoleShowRule.Init(showRule);
        if (c1 != null)
        {
            RoleShowHelper.ChangeByShowRule(m_RoleShowRule, c1);
        }
        if (c2 != null)
        {
            RoleShowHelper.ChangeByShowRule(m_RoleShowRule, c2);
        }

        UpdateByRoleShowRule(c1 != null ? c1.M_MainAvatar : null, c2 != null ? c2.M_MainAvatar : null);

        m_Players.transform.localEulerAngles = m_RoleShowRule.M_bShouldRotate ? new Vector3(0, 180, 0) : Vector3.zero;
        m_Babys.transform.localEulerAngles = m_RoleShowRule.M_bShouldRotate ? new Vector3(0, 180, 0) : Vector3.zero;
    }

    /// <summary>
    /// Single-role setup. Unlike the couple overload it does not call RefreshAll or set
    /// m_IsAutoPlayMotion, so no motion starts until StartPlayMotion or PlayCommonMotion is used.
    /// </summary>
    public void Create(RoleInfo c1, RoleShowRule showRule)
    {
        SetRoleShowRule(showRule, c1, null);
        CreatePlayers(c1, null);
    }

    /// <summary>
    /// Shows a baby alone in the BABY_1 slot. babyPrefabIndex picks the prefab variant through
    /// RoleFactory, and RefreshPos is not called, so the baby stays at the local origin of m_Babys.
    /// </summary>
    public void CreateBabySingle(AvatarInfo aInfo,int babyPrefabIndex, RoleShowRule showRule)
    {
        SetRoleShowRule(showRule, null, null);
        PlayerController pControl = CreatePlayerByType(PLAYER_TYPE.BABY_1, aInfo,babyPrefabIndex);
        if (M_Baby1 != null)
        {
            M_Baby1.SetAvatarVisible();
        }
    }

    void OnMainRoleClick(GameObject obj)
    {
        if (onAvatarClick != null)
        {
            onAvatarClick(this);
        }
    }

    /// <summary>
    /// Upsert into the slot table; a controller that gets replaced is left in the scene and is not
    /// destroyed here.
    /// </summary>
    void AddPlayerControl(PLAYER_TYPE pType, PlayerController pControl)
    {
        if (!m_PlayerControlGroup.ContainsKey(pType))
        {
            m_PlayerControlGroup.Add(pType, pControl);
        }
        else
        {
            m_PlayerControlGroup[pType] = pControl;
        }
    }

    /// <summary>
    /// This and the four properties that follow return the controller in their slot, or null while
    /// that slot is empty.
    /// </summary>
    PlayerController M_Character1
    {
        get
        {
            if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.MAIN_ROLE_1))
            {
                return m_PlayerControlGroup[PLAYER_TYPE.MAIN_ROLE_1];
            }

            return null;
        }
    }

    PlayerController M_Character2
    {
        get
        {
            if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.MAIN_ROLE_2))
            {
                return m_PlayerControlGroup[PLAYER_TYPE.MAIN_ROLE_2];
            }

            return null;
        }
    }

    PlayerController M_Baby1
    {
        get
        {
            if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.BABY_1))
            {
                return m_PlayerControlGroup[PLAYER_TYPE.BABY_1];
            }

            return null;
        }
    }

    PlayerController M_Baby2
    {
        get
        {
            if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.BABY_2))
            {
                return m_PlayerControlGroup[PLAYER_TYPE.BABY_2];
            }

            return null;
        }
    }

    PlayerController M_HOST
    {
        get
        {
            if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.HOST))
            {
                return m_PlayerControlGroup[PLAYER_TYPE.HOST];
            }

            return null;
        }
    }

    /// <summary>
    /// Creates each main avatar and baby only when both the rule and the role allow it. It then
    /// places them by layout and sets badges. The second role's badges show only when the first
    /// role has none; for example, c1 with badges sets isShowBadges to false and c2's badges are
    /// skipped, while a null c1 leaves it true.
    /// </summary>
    void CreatePlayers(RoleInfo c1, RoleInfo c2)
    {
        if (c1 != null)
        {
            if (m_RoleShowRule.M_bIsShowMain && c1.HasMainAvatar())
            {
                CreatePlayerByType(PLAYER_TYPE.MAIN_ROLE_1, c1.M_MainAvatar);
            }
            if (m_RoleShowRule.M_bIsShowBaby && c1.HasBaby())
            {
                CreatePlayerByType(PLAYER_TYPE.BABY_1, c1.M_BabyAvatar);
            }
        }
        if (c2 != null)
        {
            if (m_RoleShowRule.M_bIsShowMain && c2.HasMainAvatar())
            {
                CreatePlayerByType(PLAYER_TYPE.MAIN_ROLE_2, c2.M_MainAvatar);
            }
            if (m_RoleShowRule.M_bIsShowBaby && c2.HasBaby())
            {
                CreatePlayerByType(PLAYER_TYPE.BABY_2, c2.M_BabyAvatar);
            }
        }

        RefreshPos();

        bool isShowBadges = true;
        if (c1 != null)
        {
            SetRoleBadges(PLAYER_TYPE.MAIN_ROLE_1, c1.GetBadgeList());
            isShowBadges = !c1.HasBadge();
        }
        if (c2 != null && isShowBadges)
        {
            SetRoleBadges(PLAYER_TYPE.MAIN_ROLE_2, c2.GetBadgeList());
        }

        // Clicks stay off after creation; SetAvatarClickCallback or AllowScaleBaby turns them on
        // again.
        SetBoxColliderState(false);
    }

    /// <summary>
    /// The first main avatar's host takes precedence over the second's; -1 means neither avatar has
    /// a host.
    /// </summary>
    int GetHostItemcode()
    {
        if (M_Character1 != null && M_Character1.GetCurAvatarInfo() != null && M_Character1.GetCurAvatarInfo().HasHost())
        {
            return M_Character1.GetCurAvatarInfo().GetHostItemCode();
        }
        if (M_Character2 != null && M_Character2.GetCurAvatarInfo() != null && M_Character2.GetCurAvatarInfo().HasHost())
        {
            return M_Character2.GetCurAvatarInfo().GetHostItemCode();
        }

        return -1;
    }

    /// <summary>
    /// Needs both main avatars. MotionConfig picks the paired motion names from the two genders,
    /// and both play from the "Motion/" path.
    /// </summary>
    void PlayCoupleMotion()
    {
        Gender user1Gender = M_Character1.GetCurAvatarInfo().M_Gender;
        Gender user2Gender = M_Character2.GetCurAvatarInfo().M_Gender;

        string motionName1 = string.Empty;
        string motionName2 = string.Empty;

        MotionConfig.GetCoupleAnimNames(user1Gender, user2Gender, out motionName1, out motionName2);

        PlaySpecialCoupleMotionByName(motionName1, motionName2);
    }

    /// <summary>
    /// True only while the entrance is pending (state 0), the rule allows membership motions and
    /// the first avatar has info. It then also needs an entrance item code or a membership of at
    /// least 3. Example: membership 2 with no item code gives false, and membership 3 gives true.
    /// </summary>
    bool ShouldPlayEntranceMotion()
    {
		if (m_EntranceMotionState == (byte)0 && (m_RoleShowRule.M_bShowMembershipMotion) && M_Character1 != null && M_Character1.GetCurAvatarInfo() != null)
		{
			const int kMinMembershipToPlay = 3;
			if (m_EntranceMotionItemcode != 0 || M_Character1.GetCurAvatarInfo().Membership >= kMinMembershipToPlay)
			{
				return true;
			}
		}

		return false;
    }

    /// <summary>
    /// Returns 0 when there is no first main avatar or it has no info.
    /// </summary>
    public int GetMainRoleMemberShip()
    {
        if (M_Character1 != null && M_Character1.GetCurAvatarInfo() != null)
        {
            return M_Character1.GetCurAvatarInfo().Membership;
        }
        return 0;
    }

    /// <summary>
    /// Runs RefreshMotion once per request, but only with auto play on and not while an entrance is
    /// playing. During state 1 the flag stays set, so the refresh happens once the entrance ends.
    /// </summary>
    void Update()
    {
        if (m_bIsForceUpdateMotion)
        {
            if (m_IsAutoPlayMotion && (m_EntranceMotionState != 1))
            {
                m_bIsForceUpdateMotion = false;

                RefreshMotion();
            }
        }
    }

    /// <summary>
    /// Completion callback for the entrance motion. State 2 stops it from replaying, and RefreshAll
    /// then runs the host and full-body work that RefreshAll skipped while the entrance was
    /// pending.
    /// </summary>
    void VIPAnimFinish()
    {
        m_EntranceMotionState = 2;

        RefreshAll();
    }
    /// <summary>
    /// Priority order: a pending entrance first, then a one-shot direct id, then the default
    /// motions. The default motions play only when there is no host. With a host loaded none of the
    /// branches match, and the characters' motions come from RefreshPosOnHost.
    /// </summary>
    void RefreshMotion()
    {
        if (M_Character1 != null && ShouldPlayEntranceMotion())
        {
            m_EntranceMotionState = 1;
            if (m_EntranceMotionItemcode != 0)
            {
                // Item-driven entrance; without an item code the entrance uses the membership
                // motion chosen by gender.
                M_Character1.PlayDirectIDMotionByItemcode(m_EntranceMotionItemcode, null, VIPAnimFinish);
            }
            else
            {
                M_Character1.PlaySingleMotionByName("Motion/", MotionConfig.GetMembershipMotionNameByGender(M_Character1.GetCurAvatarInfo().M_Gender), null, VIPAnimFinish);
            }
            InitBabyMotion(m_EntranceMotionItemcode);
        }
        else if (M_Character1 != null && m_MotionDirectID != 0)
        {
            // Any other motion cancels a pending entrance item, so a later entrance falls back to
            // the membership motion unless PlayEntranceMotion sets a code again.
            m_EntranceMotionItemcode = 0;
            M_Character1.PlayDirectIDMotion(m_MotionDirectID);
            m_MotionDirectID = 0;
        }
        else if (m_CurHostItemCode == -1)
        {
            m_EntranceMotionItemcode = 0;
            if (M_Character1 != null && M_Character2 != null)
            {
                PlayCoupleMotion();
            }
            else if (M_Character1 != null)
            {
                M_Character1.PlayMotionByParts();
            }
            else if (M_Character2 != null)
            {
                M_Character2.PlayMotionByParts();
            }
            InitBabyMotion(0);
        }
    }

    /// <summary>
    /// Baby 1 can follow an entrance item: DirectModel maps the item to a baby direct id, whose
    /// param holds ';'-separated motion ids indexed by the baby's gender as an int. Example: with
    /// param "101;102", a gender whose int value is 1 plays motion 102. Otherwise, and always for
    /// baby 2, the baby plays its motion by parts.
    /// </summary>
    void InitBabyMotion(int entranceMotionItemcode)
    {
        if (M_Baby1 != null)
        {
            if (entranceMotionItemcode != 0)
            {
                int babyDirectId = Singleton<DirectModel>.instance.GetDirectIdByType(entranceMotionItemcode, DirectModel.DirectType.BabyMotion);
                if (babyDirectId != 0)
                {
                    string[] motionIds = Singleton<DirectModel>.instance[babyDirectId].param.Split(';');
                    int motionId = int.Parse(motionIds[(int)M_Baby1.GetCurAvatarInfo().M_Gender]);


                    M_Baby1.PlayDirectIDMotion(motionId);

                }
                else
                {
                    M_Baby1.PlayMotionByParts();
                }
            }
            else
            {
                M_Baby1.PlayMotionByParts();
            }
        }
        if (M_Baby2 != null)
        {
            M_Baby2.PlayMotionByParts();
        }
    }

    /// <summary>
    /// The show rule adjusts c2 before c2 may be dropped for rules that hide couples, so c2's
    /// RoleInfo is still changed by RoleShowHelper. The motion and host flags must be stored before
    /// RefreshAll reads them.
    /// </summary>
    public void Create(RoleInfo c1, RoleInfo c2, RoleShowRule showRule, bool isAutoMotion, bool isRefreshHost)
    {
        SetRoleShowRule(showRule, c1, c2);

        if (m_RoleShowRule != null && !m_RoleShowRule.M_bIsShowCouple)
        {
            c2 = null;
        }

        CreatePlayers(c1, c2);

        m_IsAutoPlayMotion = isAutoMotion;
        m_IsForceRefreshHost = isRefreshHost;

        RefreshAll();
    }

    /// <summary>
    /// Resets m_Players to the rule's rotation and zeroes both characters' local rotation, undoing
    /// any RotatePlayer or SetPlayerRotation. m_Babys is not touched.
    /// </summary>
    private void RefreshRotation()
    {
        m_Players.localEulerAngles = m_RoleShowRule.M_bShouldRotate ? new Vector3(0, 180, 0) : Vector3.zero;

        if (M_Character1 != null)
        {
            M_Character1.transform.localEulerAngles = Vector3.zero;
        }
        if (M_Character2 != null)
        {
            M_Character2.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Both main avatars share the rule's main UI display position; -1 is passed as the membership,
    /// while babies receive their paired main role's membership.
    /// </summary>
    void RefreshPlayersUI()
    {
        if (m_RoleShowRule == null)
        {
            return;
        }
        if (m_RoleShowRule.M_bIsShowPlayerName)
        {
            if (M_Character1 != null)
            {
                M_Character1.RefreshPlayerUIDisplay(m_UI, m_RoleShowRule.GetMainUIDisplayPos());

                M_Character1.InitPlayerName(-1,m_RoleShowRule.M_blsShowServerName);
            }
            if (M_Character2 != null)
            {
                M_Character2.RefreshPlayerUIDisplay(m_UI, m_RoleShowRule.GetMainUIDisplayPos());

                M_Character2.InitPlayerName(-1, m_RoleShowRule.M_blsShowServerName);
            }

        }
    }

    public void InitChatBubbleData(UserDetail userDetail)
    {
        if (M_Character1 != null)
        {
            M_Character1.InitChatBubbleData(userDetail);
        }
        if (M_Character2 != null)
        {
            M_Character2.InitChatBubbleData(userDetail);
        }
    }

    /// <summary>
    /// A baby's name is shown only when its paired main role exists, because its membership is read
    /// from that role.
    /// </summary>
    void RefreshBabysUI()
    {
        if (m_RoleShowRule.M_bIsShowBabyName)
        {
            if (M_Baby1 != null && M_Character1 != null)
            {
                M_Baby1.RefreshPlayerUIDisplay(m_UI, m_RoleShowRule.GetMainUIDisplayPos());

                int membership = M_Character1.GetCurAvatarInfo().Membership;
                M_Baby1.InitPlayerName(membership, false);
            }
            if (M_Baby2 != null && M_Character2 != null)
            {
                M_Baby2.RefreshPlayerUIDisplay(m_UI, m_RoleShowRule.GetMainUIDisplayPos());
                int membership = M_Character2.GetCurAvatarInfo().Membership;
                M_Baby2.InitPlayerName(membership, false);
            }
        }
    }
    /// <summary>
    /// Positions come from GlobalManager config strings parsed into Vector3 values. A lone first
    /// character uses "man" and "baby", a pair uses the left and right keys, a lone second
    /// character uses "man" and "baby", and a lone baby 1 uses "man". A lone baby 2 is not moved.
    /// </summary>
    void RefreshPos()
    {
        if (M_Character1 != null)
        {
            if (M_Character2 == null)
            {
                M_Character1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_man"].value);
                if (M_Baby1 != null)
                {
                    M_Baby1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_baby"].value);
                }
            }
            else
            {
                M_Character1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_leftman"].value);
                M_Character2.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_rightman"].value);
                if (M_Baby1 != null)
                {
                    M_Baby1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_leftbaby"].value);
                }
                if (M_Baby2 != null)
                {
                    M_Baby2.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_rightbaby"].value);
                }

            }
        }
        else if (M_Character2 != null)
        {
            M_Character2.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_man"].value);
            if (M_Baby2 != null)
            {
                M_Baby2.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_baby"].value);
            }
        }
        else if(M_Baby1 != null)
        {
            M_Baby1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_man"].value);
        }
    }

    /// <summary>
    /// Marks the entrance as done, so a change of host or full-body object does not trigger an
    /// entrance motion.
    /// </summary>
    void ResetVipState()
    {
        m_EntranceMotionState = (byte)2;
    }
    /// <summary>
    /// The folder is set on the shared AssetManager singleton just before loading, and the item
    /// code doubles as the asset name. onCreateEnd and itemcode travel as args[0] and args[1] to
    /// OnLoadFinished.
    /// </summary>
    void CreateRoleWithItemcode(int itemcode, System.Action onCreateEnd)
    {
        Singleton<AssetManager<GameObject>>.instance.folder = "AvatarPart/Prefabs";
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, itemcode.ToString(), OnLoadFinished, onCreateEnd,itemcode);
    }

    /// <summary>
    /// The code must be stored before loading so that OnLoadFinished routes the asset into the host
    /// branch; StopHostAnim then freezes the prop.
    /// </summary>
    public void CreateHostSingle(int itemcode)
    {
        m_CurHostItemCode = itemcode;
        CreateRoleWithItemcode(itemcode, StopHostAnim);
    }

    public void SetPlayerPos(Vector3 pos)
    {
        m_Players.localPosition = pos;
    }

    /// <summary>
    /// Expects the host prefab to carry an Animation component.
    /// </summary>
    void StopHostAnim()
    {
        if (m_HostTran != null)
        {
            m_HostTran.GetComponent<Animation>().enabled = false;
        }
    }

    /// <summary>
    /// The full-body code is checked first, then the host code. An asset matching neither is still
    /// instantiated, and the callback still runs. The callback is skipped only when the asset is
    /// null.
    /// </summary>
    void OnLoadFinished(GameObject asset, params object[] args)
    {
        System.Action func = (System.Action)args[0];

        int itemcode = (int)args[1];

        if (asset == null)
        {
            return;
        }

        GameObject newAsset = GameObject.Instantiate(asset) as GameObject;

        //设置了全身贴图
        if (itemcode == m_ChangeAllItemcode)
        {
            // Parented to the group transform instead of m_Players, so it does not follow player
            // rotation.
            m_ChangeTran = newAsset.transform;
            m_ChangeTran.parent = m_Roles.transform.parent;
            m_ChangeTran.localPosition = Vector3.zero;
            m_ChangeTran.localEulerAngles = Vector3.zero;

            PlayerController pControl = m_ChangeTran.gameObject.AddComponent<PlayerController>();
            if (m_ChangeAllItemcode != 0)
            {
                pControl.PlayDirectIDMotionByItemcode(m_ChangeAllItemcode);
            }
            pControl.SetAvatarVisible();
            pControl.SetLayer(m_Layer);
            pControl.ActiveMotionPlayFlag();
        }
        else if (itemcode == m_CurHostItemCode)
        {
            // The host is placed under m_Players and hidden when a full-body object is active. It
            // plays its looping motion when loop is greater than 0 and is simply shown otherwise,
            // and it takes its offset from the host action config.
            m_HostTran = newAsset.transform;
            m_HostTran.parent = m_Players.transform;
            m_HostTran.localEulerAngles = Vector3.zero;
            m_HostTran.localScale = Vector3.one;

            CharactorHostActionInfo fInfo = Singleton<CharactorHostActionModel>.instance[m_CurHostItemCode];
            PlayerController pControl = m_HostTran.gameObject.AddComponent<PlayerController>();
            pControl.SetHideLayer(m_HideLayer);
            pControl.SetLayer(m_Layer);
            pControl.SetHideState(HasChangeAllItemcode(),false);
            pControl.ActiveMotionPlayFlag();
            if (fInfo.loop > 0)
            {
                pControl.PlayFixedMotion("Motion/Item", fInfo.motionHost, fInfo.loop);
            }
            else
            {
                pControl.SetAvatarVisible();
            }

            AddPlayerControl(PLAYER_TYPE.HOST, pControl);

            m_HostTran.localPosition = CommonUtil.GetVector3ByString(fInfo.locationHost);
        }
        if (func != null)
        {
            func();
        }
    }

    /// <summary>
    /// Puts the characters onto named bones of the host prefab: pos02 and pos03 for a pair, pos01
    /// for a single character. Each bone is activated first, since GetChildObject also finds
    /// inactive ones. Motions for the characters and babies come from the host's action info. This
    /// needs m_HostTran to be set.
    /// </summary>
    void RefreshPosOnHost()
    {
        CharactorHostActionInfo fInfo = Singleton<CharactorHostActionModel>.instance[m_CurHostItemCode];
        if (fInfo == null)
        {
            return;
        }
        if (M_Character1 != null && M_Character2 != null)
        {
            
            Transform tran1 = GetChildObject(m_HostTran.gameObject, "pos02_Bone01");
            tran1.gameObject.SetActive(true);
            
            Transform tran2 = GetChildObject(m_HostTran.gameObject, "pos03_Bone01");
            tran2.gameObject.SetActive(true);
            
            M_Character1.transform.parent = tran1;
            M_Character1.transform.localPosition = Vector3.zero;
            M_Character1.transform.localEulerAngles = Vector3.zero;
            M_Character1.PlayMotionOnHost(fInfo.motion_1);
            if (M_Baby1 != null)
            {
                M_Baby1.PlayMotionOnHost(fInfo.babyMotion_1);
            }
            
            M_Character2.transform.parent = tran2;
            M_Character2.transform.localPosition = Vector3.zero;
            M_Character2.transform.localEulerAngles = Vector3.zero;
            M_Character2.PlayMotionOnHost(fInfo.motion_2);
            if (M_Baby2 != null)
            {
                M_Baby2.PlayMotionOnHost(fInfo.babyMotion_2);
            }
        }
        else if (M_Character1 != null)
        {
            Transform tran1 = GetChildObject(m_HostTran.gameObject, "pos01_Bone01");
            tran1.gameObject.SetActive(true);

            M_Character1.transform.parent = tran1;
            M_Character1.transform.localPosition = Vector3.zero;
            M_Character1.transform.localEulerAngles = Vector3.zero;
            M_Character1.PlayMotionOnHost(fInfo.motionSingle);
            if (M_Baby1 != null)
            {
                M_Baby1.PlayMotionOnHost(fInfo.babyMotion);
            }
        }
        else if (M_Character2 != null)
        {
            Transform tran1 = GetChildObject(m_HostTran.gameObject, "pos01_Bone01");
            tran1.gameObject.SetActive(true);

            M_Character2.transform.parent = tran1;
            M_Character2.transform.localPosition = Vector3.zero;
            M_Character2.transform.localEulerAngles = Vector3.zero;
            M_Character2.PlayMotionOnHost(fInfo.motionSingle);
            if (M_Baby2 != null)
            {
                M_Baby2.PlayMotionOnHost(fInfo.babyMotion_1);
            }
        }
    }

    /// <summary>
    /// Searches obj and all its descendants, inactive ones included, and returns the first
    /// Transform whose name matches exactly, or null when none does.
    /// </summary>
    public Transform GetChildObject(GameObject obj, string objName)
    {
        Transform[] trans = obj.GetComponentsInChildren<Transform>(true);

        foreach (Transform tran in trans)
        {
            if (tran.name == objName)
            {
                return tran;
            }
        }

        return null;
    }

    /// <summary>
    /// The prefab comes from RoleFactory by gender, baby flag and index. Babies are placed under
    /// m_Babys and everyone else under m_Players. The controller is initialised with the current
    /// m_Layer only when a show rule exists, so SetLayer should come before creation for new
    /// avatars to start on the right layer.
    /// </summary>
    PlayerController CreatePlayer(AvatarInfo aInfo, bool isBaby, int babyIndex = 0)
    {
        GameObject newPlayer = null;
        GameObject srcPrefab = SingletonBehaviour<RoleFactory>.instance.GetPlayerPrefab(aInfo.M_Gender,isBaby, babyIndex);
        newPlayer = GameObject.Instantiate(srcPrefab) as GameObject;
        PlayerController pControl = newPlayer.AddComponent<PlayerController>();
        newPlayer.transform.parent = isBaby ? m_Babys : m_Players;
        newPlayer.transform.localPosition = Vector3.zero;
        newPlayer.transform.localEulerAngles = Vector3.zero;

        if (m_RoleShowRule != null)
        {
            pControl.Init(aInfo, isBaby, m_Layer);
        }

        return pControl;
    }

    public void SetMainRoleBadges(List<int> badges)
    {
        SetRoleBadges(PLAYER_TYPE.MAIN_ROLE_1, badges);
    }

    /// <summary>
    /// Only the two main slots take badges, and only when the rule shows them; the UI display is
    /// refreshed before the badges are set.
    /// </summary>
    public void SetRoleBadges(PLAYER_TYPE playType, List<int> badges)
    {
        if (playType == PLAYER_TYPE.MAIN_ROLE_1)
        {
            if (M_Character1 != null && m_RoleShowRule != null && m_RoleShowRule.M_bIsShowBadge)
            {
                M_Character1.RefreshPlayerUIDisplay(m_UI, m_RoleShowRule.GetMainUIDisplayPos());
                M_Character1.InitBadge(badges);
            }
        }
        else if (playType == PLAYER_TYPE.MAIN_ROLE_2)
        {
            if (M_Character2 != null && m_RoleShowRule != null && m_RoleShowRule.M_bIsShowBadge)
            {
                M_Character2.RefreshPlayerUIDisplay(m_UI, m_RoleShowRule.GetMainUIDisplayPos());
                M_Character2.InitBadge(badges);
            }
        }

    }

    /// <summary>
    /// Matches the baby to a main role by comparing the baby's user name with that role's avatar
    /// name. If neither matches, no baby is added, but positions and state are still refreshed.
    /// </summary>
    public void AddBaby(BabyDetail babyDetail)
    {
        if (m_RoleShowRule.M_bIsShowBaby)
        {
            if (babyDetail.M_IsShow)
            {
                if (M_Character1 != null && babyDetail.M_UserName == M_Character1.GetCurAvatarInfo().M_Name)
                {
                    ChangeAvatarInfo(PLAYER_TYPE.BABY_1, babyDetail.GetAvatarInfo());
                }
                else if (M_Character2 != null && babyDetail.M_UserName == M_Character2.GetCurAvatarInfo().M_Name)
                {
                    ChangeAvatarInfo(PLAYER_TYPE.BABY_2, babyDetail.GetAvatarInfo());
                }
                RefreshPos();
                RefreshAll();
            }
        }

    }

    /// <summary>
    /// Creates or updates the second role's slots through ChangeAvatarInfo, which already runs
    /// RefreshAll for each change; the final RefreshAll runs even when c2 is null.
    /// </summary>
    public void AddRole2(RoleInfo c2)
    {
        if (c2 != null)
        {
            if (m_RoleShowRule.M_bIsShowMain && c2.HasMainAvatar())
            {
                ChangeAvatarInfo(PLAYER_TYPE.MAIN_ROLE_2, c2.M_MainAvatar);
            }
            if (m_RoleShowRule.M_bIsShowBaby && c2.HasBaby())
            {
                ChangeAvatarInfo(PLAYER_TYPE.BABY_2, c2.M_BabyAvatar);
            }
        }

        RefreshPos();

        RefreshAll();
    }

    /// <summary>
    /// Destroys the avatars of the second baby and the second main role and removes their slots;
    /// positions and state are refreshed only if something was removed.
    /// </summary>
    public void RemoveRole2()
    {
        bool isRefreshAll = false;
        if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.BABY_2))
        {
            m_PlayerControlGroup[PLAYER_TYPE.BABY_2].DestoyAvatar();
            m_PlayerControlGroup.Remove(PLAYER_TYPE.BABY_2);
            isRefreshAll = true;
        }
        if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.MAIN_ROLE_2))
        {
            m_PlayerControlGroup[PLAYER_TYPE.MAIN_ROLE_2].DestoyAvatar();
            m_PlayerControlGroup.Remove(PLAYER_TYPE.MAIN_ROLE_2);
            isRefreshAll = true;
        }

        if (isRefreshAll)
        {
            RefreshPos();
            RefreshAll();
        }
    }

    public void ResetMotionControl(PLAYER_TYPE playType)
    {
        PlayerController pControl = GetPlayerControllerByType(playType);
        if (pControl != null)
        {
            pControl.ResetMotion();
        }
    }

    public void ResetAllMotionControl()
    {
        foreach (KeyValuePair<PLAYER_TYPE, PlayerController> pair in m_PlayerControlGroup)
        {
            if (pair.Value != null)
            {
                pair.Value.ResetMotion(); 
            }
        }
    }

    /// <summary>
    /// Does nothing when the slot is empty or has no avatar info; otherwise it replaces the default
    /// parts and refreshes that avatar.
    /// </summary>
    public void ChangeDefaultAvatar(int[] parts, PLAYER_TYPE playType = PLAYER_TYPE.MAIN_ROLE_1)
    {
        PlayerController pControl = GetPlayerControllerByType(playType);
        AvatarInfo aInfo = pControl != null ? pControl.GetCurAvatarInfo() : null;
        if (pControl != null && aInfo!=null)
        {
            aInfo.SetDefaultParts(parts);
            aInfo.Refresh();
        }
    }

    /// <summary>
    /// Unlike Equip and UnEquip this does not call RefreshAll, so host and full-body state are not
    /// re-evaluated.
    /// </summary>
    public void UnequipAll(PLAYER_TYPE playType = PLAYER_TYPE.MAIN_ROLE_1)
    {
        PlayerController pControl = GetPlayerControllerByType(playType);
        if (pControl != null)
        {
            pControl.GetCurAvatarInfo().EquipDefaultAvatar();
        }
    }

    /// <summary>
    /// Item code 0 is ignored. RefreshAll follows because an item can add or remove a host or a
    /// full-body object.
    /// </summary>
    public void Equip(PLAYER_TYPE playType, int itemcode)
    {
        if (itemcode == 0)
        {
            return;
        }

        PlayerController pControl = GetPlayerControllerByType(playType);
        if (pControl != null)
        {
            pControl.Equip(itemcode);

            RefreshAll();
        }
    }

    /// <summary>
    /// Zero codes in the array are skipped, and RefreshAll runs once after the loop; itemcodes must
    /// not be null.
    /// </summary>
    public void Equip(PLAYER_TYPE playType, int[] itemcodes)
    {
        PlayerController pControl = GetPlayerControllerByType(playType);
        if (pControl != null)
        {
            for(int i = 0; i < itemcodes.Length; i++)
            {
                if (itemcodes[i] != 0)
                {
                    pControl.Equip(itemcodes[i]);
                }
            }
            RefreshAll();
        }
    }

    /// <summary>
    /// While an entrance is pending, only the rotation is refreshed and host and full-body handling
    /// wait for VIPAnimFinish. Otherwise the host refresh can re-parent the characters, and that
    /// happens before the rotation reset.
    /// </summary>
    void RefreshAll()
    {
        if (ShouldPlayEntranceMotion())
        {
            RefreshRotation();
        }
        else
        {
            RefreshHostState();
            RefreshRotation();
            RefreshChangeAllState();
        }

        // This leaves the flag true whatever RefreshHostState wrote to it, so Update runs
        // RefreshMotion on the next eligible frame.
        m_bIsForceUpdateMotion = true;
    }

    public void UnEquip(PLAYER_TYPE playType, int itemcode, Dictionary<int,ItemProperty> backItemcodes = null)
    {
        PlayerController pControl = GetPlayerControllerByType(playType);
        if (pControl != null)
        {
            pControl.UnEquip(itemcode, backItemcodes);
            RefreshAll();
        }
    }

	/// <summary>
	/// Returns null for an empty slot; every per-slot public method relies on this to become a
	/// no-op.
	/// </summary>
	PlayerController GetPlayerControllerByType(PLAYER_TYPE playType)
	{
		if (m_PlayerControlGroup.ContainsKey(playType))
		{
			return m_PlayerControlGroup[playType];
		}

		return null;
	}

    public bool IsEquip(PLAYER_TYPE playType, int itemcode)
    {
        PlayerController pControl = GetPlayerControllerByType(playType);
        if (pControl != null)
        {
            return pControl.IsEquip(itemcode);
        }

        return false;
    }

    /// <summary>
    /// Only MAIN_ROLE_1 gets the click handler. Babies are scaled to 1.2 on x and y and never
    /// receive the membership effect. Every creation rebuilds the UI for all main roles or all
    /// babies, and the active show rule must exist.
    /// </summary>
    PlayerController CreatePlayerByType(PLAYER_TYPE pType,AvatarInfo aInfo, int babyIndex = 0)
    {
        PlayerController pControl = null;
        switch (pType)
        {
            case PLAYER_TYPE.MAIN_ROLE_1:
                pControl = CreatePlayer(aInfo, false, 0);
                UIEventListener.Get(pControl.gameObject).onClick = OnMainRoleClick;

                AddPlayerControl(PLAYER_TYPE.MAIN_ROLE_1, pControl);
                break;
            case PLAYER_TYPE.MAIN_ROLE_2:
                pControl = CreatePlayer(aInfo, false, 0);
                AddPlayerControl(PLAYER_TYPE.MAIN_ROLE_2, pControl);
                break;
            case PLAYER_TYPE.BABY_1:
                pControl = CreatePlayer(aInfo, true, babyIndex);
                pControl.transform.localScale = new UnityEngine.Vector3(1.2f, 1.2f, 1.0f);
                AddPlayerControl(PLAYER_TYPE.BABY_1, pControl);
                break;
            case PLAYER_TYPE.BABY_2:
                pControl = CreatePlayer(aInfo, true, babyIndex);
                pControl.transform.localScale = new UnityEngine.Vector3(1.2f, 1.2f, 1.0f);
                AddPlayerControl(PLAYER_TYPE.BABY_2, pControl);
                break;
        }

        if (pType == PLAYER_TYPE.MAIN_ROLE_1 || pType == PLAYER_TYPE.MAIN_ROLE_2)
        {
            pControl.RefreshAvatar(m_RoleShowRule.M_bIsShowDefaultMemberShipEffect, m_Main, m_RoleShowRule.M_bShouldRotate, m_RoleShowRule.m_BackScaleFactor, m_Players,m_RoleShowRule.M_bFollowFootAura);
            RefreshPlayersUI();
        }
        else
        {
            pControl.transform.localEulerAngles = Vector3.zero;
            pControl.RefreshAvatar(false, m_Main, m_RoleShowRule.M_bShouldRotate, m_RoleShowRule.m_BackScaleFactor, m_Players, m_RoleShowRule.M_bFollowFootAura);
            RefreshBabysUI();
        }

        return pControl;
    }

    /// <summary>
    /// A null aInfo is ignored, and a missing slot is created with aInfo first. a1 and a2 start as
    /// the current main avatars, and the changed main slot is swapped for the incoming info. The
    /// show rule and clash rules are then applied before the controller takes the new info, so the
    /// incoming avatar is already adjusted.
    /// </summary>
    public void ChangeAvatarInfo(PLAYER_TYPE playType, AvatarInfo aInfo)
    {
        if (aInfo == null)
        {
            return;
        }

        PlayerController pControl = GetPlayerControllerByType(playType);
        if (pControl == null)
        {
            pControl = CreatePlayerByType(playType, aInfo, 0);
        }

        AvatarInfo a1 = GetPlayerControllerByType(PLAYER_TYPE.MAIN_ROLE_1) != null ? GetPlayerControllerByType(PLAYER_TYPE.MAIN_ROLE_1).GetCurAvatarInfo() : null;
        AvatarInfo a2 = GetPlayerControllerByType(PLAYER_TYPE.MAIN_ROLE_2) != null ? GetPlayerControllerByType(PLAYER_TYPE.MAIN_ROLE_2).GetCurAvatarInfo() : null;
        
        if (playType == PLAYER_TYPE.MAIN_ROLE_1)
        {
            a1 = aInfo;
        }
        else if(playType == PLAYER_TYPE.MAIN_ROLE_2)
        {
            a2 = aInfo;
        }

        RoleShowHelper.ChangeByShowRule(m_RoleShowRule, a1);
        RoleShowHelper.ChangeByShowRule(m_RoleShowRule, a2);

        UpdateByRoleShowRule(a1, a2);

        pControl.ChangeCurAvatarInfo(aInfo);

        RefreshAll();
    }

    /// <summary>
    /// Runs only with force refresh or auto play. If the wanted host differs from the current one,
    /// the characters are moved back under m_Players before the old host is destroyed, since they
    /// may sit on its bones. The old asset is then unloaded, the entrance is skipped and the new
    /// host loads with RefreshPosOnHost as its callback. Example: with 500 loaded and -1 wanted,
    /// the characters return to their layout positions, m_CurHostItemCode becomes -1 and default
    /// motions resume.
    /// </summary>
    void RefreshHostState()
    {
        bool shouldRefreshHost = m_IsForceRefreshHost || m_IsAutoPlayMotion;

        if (!shouldRefreshHost)
        {
            return;
        }

        int itemcode = GetHostItemcode();

        if (m_CurHostItemCode != itemcode)
        {
            if (m_HostTran != null)
            {
                if (M_Character1 != null)
                {
                    M_Character1.transform.parent = m_Players.transform;
                    M_Character1.transform.localPosition = Vector3.zero;
                    M_Character1.transform.localEulerAngles = Vector3.zero;
                }
                
                if (M_Character2 != null)
                {
                    M_Character2.transform.parent = m_Players.transform;
                    M_Character2.transform.localPosition = Vector3.zero;
                    M_Character2.transform.localEulerAngles = Vector3.zero;
                }

                RefreshPos();
            }
            
            ResetHost();

            ResetVipState();

            m_CurHostItemCode = itemcode;
            
            if (itemcode != -1)
            {
                m_bIsForceUpdateMotion = false;
                CreateRoleWithItemcode(m_CurHostItemCode, RefreshPosOnHost);
            }
            else
            {
                m_bIsForceUpdateMotion = true;
            }
        }
        else
        {
            // The host is unchanged, so the characters are placed back on its bones, because
            // RefreshRotation and other calls may have moved them.
            if (m_HostTran != null)
            {        
                RefreshPosOnHost();             
            }
        }
    }

    /// <summary>
    /// Destroys the spawned full-body object and unloads its asset by item code, then marks it as
    /// none with -1.
    /// </summary>
    void ResetChangeAllObject()
    {
        if (m_ChangeTran != null)
        {
            GameObject.DestroyImmediate(m_ChangeTran.gameObject);
        }

        if (m_ChangeAllItemcode != -1)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(m_ChangeAllItemcode.ToString(), OnLoadFinished);
            m_ChangeAllItemcode = -1;
        }
    }

    /// <summary>
    /// Same teardown for the host: destroy the instance, unload by item code, reset the code to -1.
    /// </summary>
    void ResetHost()
    {
        if (m_HostTran != null)
        {
            GameObject.DestroyImmediate(m_HostTran.gameObject);
        }
        if (m_CurHostItemCode != -1)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(m_CurHostItemCode.ToString(), OnLoadFinished);
            m_CurHostItemCode = -1;
        }
    }

    /// <summary>
    /// Only the first main avatar decides the full-body item. Nothing happens without that avatar,
    /// while m_IsAvatarShow is set, or when there is no room. A changed code tears down the old
    /// object and starts an async load. The hide state below is applied at once, before that load
    /// finishes.
    /// </summary>
    void RefreshChangeAllState()
    {
        PlayerController pControl = M_Character1;
        if (pControl == null || m_IsAvatarShow || !DataShortcut.M_RoomData.M_HasRoom)
        {
            return;
        }

        AvatarInfo aInfo = pControl.GetCurAvatarInfo();

        if (aInfo == null)
        {
            return;
        }

        int itemcode = aInfo.HasChangeAll() ? aInfo.GetChangeAllItemCode() : -1;

        if (itemcode != m_ChangeAllItemcode)
        {
            ResetChangeAllObject();
            m_ChangeAllItemcode = itemcode;
            if (itemcode != -1)
            {
                ResetVipState();
                CreateRoleWithItemcode(m_ChangeAllItemcode, null);
            }
        }
        bool isHide = HasChangeAllItemcode();
        //使用全身贴图时，设置姿势吸附点开启的物件隐藏
        if (M_Character1 != null)
        {
            M_Character1.SetHideLayer(m_HideLayer);
            M_Character1.SetHideState(isHide);
        }
        if (M_Character2 != null)
        {
            M_Character2.SetHideLayer(m_HideLayer);
            M_Character2.SetHideState(isHide);
        }
        if (M_HOST!= null)
        {
            M_HOST.SetHideLayer(m_HideLayer);
            M_HOST.SetHideState(isHide);
        }
    }

    bool HasChangeAllItemcode()
    {
        return m_ChangeAllItemcode != -1;
    }

    public Transform GetPlayersNode()
    {
        return m_Players.transform;
    }

    public void ShowUINode(bool value)
    {
        m_UI.gameObject.SetActive(value);
    }

    public void SetFootFollow()
    {
        if (M_Character1 != null)
        {
            M_Character1.SetFootFollow();
        }
    }

    public DanceMotionControl AddDanceMotionControl()
    {
        if (M_Character1 != null)
        {
            return M_Character1.AddDanceMotionControl();
        }

        return null;
    }

    /// <summary>
    /// Loops the list on the first main avatar, which must exist; loop is passed as 1 here and as
    /// 254 in PlayMotionList, the same mapping PlayFixedMotion uses.
    /// </summary>
    public void PlayMotionListLoop(string[] motionList, System.Action func, string path)
    {
        M_Character1.PlayFixedMotion(path, motionList, (byte)1, null, func);
    }

	public void PlayMotionList(string[] motionList, System.Action func, string path)
	{
		M_Character1.PlayFixedMotion(path, motionList, (byte)254, null, func);
	}

    /// <summary>
    /// The motion itself plays in Update, and only while auto play is on.
    /// </summary>
    public void PlayCommonMotion()
    {
        m_bIsForceUpdateMotion = true;
        
        RefreshAll();
    }

    public void PlaySpecialPartsMotion()
    {
        if (M_Character1 != null)
        {
            M_Character1.PlayMotionByParts();
        }
    }

    /// <summary>
    /// The loop flag is sent as byte 1 when true and 254 when false; nothing happens without a
    /// first main avatar.
    /// </summary>
    public void PlayFixedMotion(string path, string motion, bool loop = false, System.Action func = null, System.Action func2 = null, float animNormalizedTime = 0f, float animFrameZoom = 1f)
    {
        if (M_Character1 != null)
        {
            M_Character1.PlayFixedMotion(path, motion, loop ? (byte)1 : (byte)254, func, func2, animNormalizedTime, animFrameZoom);
        }
    }

    public void PlaySpecialMotionByName(string motionName, string path)
    {
        if (M_Character1 != null)
        {
            M_Character1.PlayMotionByName(path, motionName, null, null);
        }
    }

    /// <summary>
    /// Each main avatar plays its own name from "Motion/", and a missing avatar is skipped.
    /// </summary>
    public void PlaySpecialCoupleMotionByName(string motionName1, string motionName2)
    {
        if (M_Character1 != null)
        {
            M_Character1.PlayMotionByName("Motion/", motionName1, null, null);
        }
        if (M_Character2 != null)
        {
            M_Character2.PlayMotionByName("Motion/", motionName2, null, null);
        }
    }

    /// <summary>
    /// Turns only m_Players around its y axis, so babies and the full-body object stay put; the
    /// next RefreshRotation overwrites the result.
    /// </summary>
    public void RotatePlayer(float delta)
    {
        m_Players.Rotate(0, delta, 0);
    }

    public void SetPlayerRotation(Vector3 value)
    {
        m_Players.transform.localEulerAngles = value;
    }

    /// <summary>
    /// This and CommunityAddRingPic require the first main avatar to exist.
    /// </summary>
    public void AddRingPic(Transform ring)
    {
        M_Character1.AddRingPic(ring);
    }

    public void CommunityAddRingPic(Transform ring)
    {
        M_Character1.CommunityAddRingPic(ring);
    }

    public void AddExTrans(Transform tran)
    {
        if (M_Character1 != null)
        {
            M_Character1.AddExTrans(tran);
        }
    }

    /// <summary>
    /// Reuses an existing UIPlayerRotate or adds one, then points it at the whole group transform.
    /// </summary>
    public void AllowScale()
    {
        if (m_CurPlayerRotate == null)
        {
            m_CurPlayerRotate = GetComponent<UIPlayerRotate>();
        }
        if (m_CurPlayerRotate == null)
        {
            m_CurPlayerRotate = gameObject.AddComponent<UIPlayerRotate>();
        }

        m_CurPlayerRotate.target = transform;
    }
    /// <summary>
    /// Points the shared rotator at baby 1 instead of the group and enables the first main avatar's
    /// BoxCollider. It does nothing without a baby.
    /// </summary>
    public void AllowScaleBaby()
    {
        if (M_Baby1 != null)
        {
            if (m_CurPlayerRotate == null)
            {
                m_CurPlayerRotate = GetComponent<UIPlayerRotate>();
            }
            if (m_CurPlayerRotate == null)
            {
                m_CurPlayerRotate = gameObject.AddComponent<UIPlayerRotate>();
            }

            m_CurPlayerRotate.target = M_Baby1.transform;

            SetBoxColliderState(true);
        }
    }

    /// <summary>
    /// m_UI may have been moved out of this hierarchy by Update2DUIPos, so it is destroyed on its
    /// own. If it was still a child, Unity's null check sees it as already destroyed and skips it.
    /// </summary>
    public void DestroyAll()
    {
        GameObject.DestroyImmediate(this.gameObject);
        if (m_UI != null)
        {
            GameObject.DestroyImmediate(m_UI.gameObject);
        }
    }

    public void ChangeLayer(int layer)
    {
        // Sets the layer on every object in the hierarchy, then SetLayer stores it and pushes it
        // to the controllers, keeping hidden babies on their hide layer.
        CommonUtil.ChangeLayer(this.transform, layer);
        SetLayer(layer);
    }

    public void ChangeLayer(string layer)
    {
        // LayerMask.NameToLayer returns -1 for an unknown name, and that -1 is then passed on as
        // the layer.
        int intLayer = LayerMask.NameToLayer(layer);
        ChangeLayer(intLayer);
    }

    public void SetAvatarShowState(bool value)
    {
        // While true, RefreshChangeAllState does nothing, so no full-body object is created or
        // removed.
        m_IsAvatarShow = value;
    }

    /// <summary>
    /// The marker is raised by the host's uiHeight only when the first avatar has a host with
    /// config. Example: a uiHeight of 250 moves pos up by 0.25 units.
    /// </summary>
    public void SetUIMarkerInfo(int layer, Vector3 pos)
    {
        PlayerController pControl = GetPlayerControllerByType(PLAYER_TYPE.MAIN_ROLE_1);
        if (pControl != null)
        {
            AvatarInfo aInfo = pControl.GetCurAvatarInfo();
            if (aInfo != null && aInfo.HasHost())
            {
                //主角色头顶显示UI点需要根据动作表现高度进行偏移 目前策划提供的高度是毫米单位 
                const float kMillimetersPerUnit = 1000f;
                int hostItemcode = aInfo.GetHostItemCode();
                CharactorHostActionInfo fInfo = Singleton<CharactorHostActionModel>.instance[hostItemcode];
                if (fInfo != null)
                {
                    pos += new Vector3(0, fInfo.uiHeight * 1f / kMillimetersPerUnit, 0);
                }
            }

            pControl.SetUIMarkerInfo(layer,  pos);
        }
    }


    /// <summary>
    /// 房间stage界面强制人物UI 2D化
    /// </summary>
    public void Update2DUIPos_Room(Transform value ,bool isRolePosFollow = false,bool isBabyPosFollow = false)
    {
        // Moves m_UI next to value, raised by the rule's M_2DUIPos and pulled 1 unit along
        // negative z, then switches the UI of main role 1 and baby 1 to 2D on value's layer. The
        // second role is left as it is.
        if (m_UI != null && m_RoleShowRule != null)
        {
            m_UI.parent = value.parent;
            m_UI.localScale = Vector3.one;
            m_UI.localPosition = value.localPosition + new Vector3(0, m_RoleShowRule.M_2DUIPos, -1);

            PlayerController pControl = GetPlayerControllerByType(PLAYER_TYPE.MAIN_ROLE_1);
            if (pControl != null)
            {
                pControl.ChangeUITo2D(value.gameObject.layer, isRolePosFollow);
            }
            pControl = GetPlayerControllerByType(PLAYER_TYPE.BABY_1);
            if (pControl != null)
            {
                pControl.ChangeUITo2D(value.gameObject.layer, isBabyPosFollow);
            }
        }
    }

    /// <summary>
    /// Switches only baby 1's UI, without moving m_UI.
    /// </summary>
    public void ChangeBabyUITo2D(Transform value, bool isBabyPosFollow)
    {
        PlayerController pControl = GetPlayerControllerByType(PLAYER_TYPE.BABY_1);
        if (pControl != null)
        {
            pControl.ChangeUITo2D(value.gameObject.layer, isBabyPosFollow);
        }
    }
    /// <summary>
    /// Hides by scaling to zero, which keeps m_UI active, unlike ShowUINode.
    /// </summary>
    public void HideUI()
    {
        m_UI.localScale = Vector3.zero;
    }

    public void ShowUI()
    {
        m_UI.localScale = Vector3.one;
    }

    /// <summary>
    /// After positioning relative to value, m_UI may be re-parented to uiNode. Assigning
    /// Transform.parent keeps the world position, so the computed spot is kept. Only m_UI itself
    /// gets value's layer, and every RoleUI below it is switched to 2D.
    /// </summary>
    public void Update2DUIPos(Transform value, Transform uiNode, bool isFollow)
    {
        if (m_UI != null && m_RoleShowRule != null)
        {
            m_UI.parent = value.parent;
            m_UI.localScale = Vector3.one;
            m_UI.localPosition = value.localPosition + new Vector3(0, m_RoleShowRule.M_2DUIPos, -1);

            if (uiNode != null)
            {
                m_UI.parent = uiNode;
            }
            m_UI.gameObject.layer = value.gameObject.layer;
           

            RoleUI[] rUis = m_UI.GetComponentsInChildren<RoleUI>();
            for (int i = 0; i < rUis.Length; i++)
            {
                rUis[i].ChangeTo2D(value.gameObject.layer, isFollow);
            }
        }
    }

    /// <summary>
    /// Arms an entrance without refreshing at once; Update plays it on the next frame with auto
    /// play on. A code of 0 falls back to the membership rule in ShouldPlayEntranceMotion.
    /// </summary>
    public void PlayEntranceMotion(int itemcode)
    {
        m_EntranceMotionItemcode = itemcode;
        m_bIsForceUpdateMotion = true;
        m_EntranceMotionState = 0;
    }

    /// <summary>
    /// The id plays on the next RefreshMotion unless an entrance takes priority, and then it is
    /// cleared.
    /// </summary>
    public void PlayFixedMotionByID(int directId)
    {
        m_MotionDirectID = directId;
        RefreshAll();
    }

    /// <summary>
    /// Enables auto play and requests a motion refresh. Host state is next re-evaluated on
    /// RefreshAll, since m_IsAutoPlayMotion also enables RefreshHostState.
    /// </summary>
    public void StartPlayMotion()
    {
        m_IsAutoPlayMotion = true;
        m_bIsForceUpdateMotion = true;
    }

    /// <summary>
    /// The stored flag makes SetLayer skip babies while they are hidden, so their hide layer is not
    /// overwritten.
    /// </summary>
    public void HideBaby(bool value)
    {
        m_IsHideBaby = value;
        if (M_Baby1 != null)
        {
            M_Baby1.SetHideLayer(m_HideLayer);
            M_Baby1.SetHideState(value,true);
        }
        if (M_Baby2 != null)
        {
            M_Baby2.SetHideLayer(m_HideLayer);
            M_Baby2.SetHideState(value, true);
        }
    }

    public void SetHideLayer(string hideLayer)
    {
        m_HideLayer = LayerMask.NameToLayer(hideLayer);
    }

    /// <summary>
    /// m_Main is changed recursively. Every slot controller takes the layer, including the host,
    /// except babies while m_IsHideBaby is set.
    /// </summary>
    public void SetLayer(int value)
    {
        m_Layer = value;

        CommonUtil.ChangeLayer(m_Main, m_Layer);

        foreach (KeyValuePair<PLAYER_TYPE, PlayerController> pair in m_PlayerControlGroup)
        {
            if (pair.Value != null)
            {
                if (pair.Key == PLAYER_TYPE.BABY_1 || pair.Key == PLAYER_TYPE.BABY_2)
                {
                    if (!m_IsHideBaby)
                    {
                        pair.Value.SetLayer(value);
                    }
                }
                else
                {
                    pair.Value.SetLayer(value);
                }
            }
        }
    }

    /// <summary>
    /// Applies to every slot, including the host when it is loaded.
    /// </summary>
    public void SetEffectsState(bool value)
    {
        m_bIsShowEffects = value;

        foreach (KeyValuePair<PLAYER_TYPE, PlayerController> pair in m_PlayerControlGroup)
        {
            if (pair.Value != null)
            {
                pair.Value.SetEffectsState(value);
            }
        }
    }
    /// <summary>
    /// This and the per-slot helpers below default to the first main avatar and do nothing when the
    /// slot is empty.
    /// </summary>
    public void PlayEffect(string path, string effectName, float dur, float eventTime,PLAYER_TYPE playerType = PLAYER_TYPE.MAIN_ROLE_1)
    {
        PlayerController pControl = GetPlayerControllerByType(playerType);
        if (pControl != null)
        {
            pControl.PlayEffect(path, effectName, dur, eventTime);
        }
    }

    public void ClearEffects(PLAYER_TYPE playerType = PLAYER_TYPE.MAIN_ROLE_1)
    {
        PlayerController pControl = GetPlayerControllerByType(playerType);
        if (pControl != null)
        {
            pControl.ClearEffects();
        }
    }

    public void SetAvatarInvisible(PLAYER_TYPE playerType = PLAYER_TYPE.MAIN_ROLE_1)
    {
        PlayerController pControl = GetPlayerControllerByType(playerType);
        if (pControl != null)
        {
            pControl.SetAvatarInvisible();
        }
    }

    /// <summary>
    /// true shows the avatar and false hides it, using the same calls as SetAvatarInvisible.
    /// </summary>
    public void SetAvatarVisible(bool isShow, PLAYER_TYPE playerType = PLAYER_TYPE.MAIN_ROLE_1)
    {
        PlayerController pControl = GetPlayerControllerByType(playerType);
        if (pControl != null)
        {
            if (isShow)
            {
                pControl.SetAvatarVisible();
            }
            else
            {
                pControl.SetAvatarInvisible();
            }
        }
    }

    /// <summary>
    /// Position goes on m_Roles but rotation on the group transform itself, so the rotation also
    /// turns the babies and the full-body object.
    /// </summary>
    public void SetRolesPos(Vector3 pos, Vector3 rotation)
    {
        m_Roles.localPosition = pos;
        transform.localEulerAngles = rotation;
    }

    public void ChangeAvatarColor(Color color, PLAYER_TYPE playerType = PLAYER_TYPE.MAIN_ROLE_1)
    {
        PlayerController pControl = GetPlayerControllerByType(playerType);
        if (pControl != null)
        {
            pControl.SetAvatarColor(color);
        }
    }

    /// <summary>
    /// White is the neutral color that resets the avatar's tint.
    /// </summary>
    public void ResetAvatarColor(PLAYER_TYPE playerType = PLAYER_TYPE.MAIN_ROLE_1)
    {
        PlayerController pControl = GetPlayerControllerByType(playerType);
        if (pControl != null)
        {
            pControl.SetAvatarColor(Color.white);
        }
    }
}
