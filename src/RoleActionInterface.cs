/*
 * Base component for a community role. It holds the movement rule, rider state, collider and
 * rigidbody references, and the role's type and uid. Sync and click callbacks are relayed to
 * delegates that other components set. InitData must run before movement: it fetches the
 * components through Init and gives the animation component its gender and role group. Rider setup
 * picks the host animations a mounted role uses, and SetRule turns rigidbody gravity off only for
 * FLY.
 */
using UnityEngine;

/// <summary>
/// Unity adds these components when this one is added. The CapsuleCollider is fetched but not
/// required.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(RoleActionAnim))]
[RequireComponent(typeof(Animator))]
public class RoleActionInterface : MonoBehaviour
{
    public enum RoleType
    {
        Master,
        Visitor,
        Npc,
        Item,
        Toy
    }

    public enum RULE
    {
        STAND,
        WALK,
        FLY,
    }

    /// <summary>
    /// Values passed with the vertigo special-animation event raised by RoleActionBase.
    /// </summary>
    protected const string vertigo_anim = "008sq_man_vertigo,008sq_woman_vertigo";
    protected const string vertigo_effect = "008sqEft_Bip01 Head,008sqEft_Bip01 Head";
    protected const string vertigo_sound = "vertigo";

    public delegate void OnSyncPosAndRotation(PlayerPosInfo info);
    public delegate void OnRoleInfoClick(RoleType roleType, uint uid);
    public delegate void OnSyncJump();

    /// <summary>
    /// Set by a controller such as VisitorActionController. While null, the matching operate
    /// methods do nothing.
    /// </summary>
    public OnSyncPosAndRotation SyncPosAndRotation;
    public OnRoleInfoClick RoleInfoClick;
    public OnSyncJump SyncJump;

    protected RULE m_Rule = RULE.WALK;
    protected RoleActionAnim m_RoleActionAnim;

    private Transform _cacheTrans;
    /// <summary>
    /// Looks up the transform once, on first access, and caches it.
    /// </summary>
    public Transform _CacheTrans
    {
        get
        {
            if (_cacheTrans == null)
            {
                _cacheTrans = transform;
            }
            return _cacheTrans;
        }
    }

    protected Rigidbody m_Rigidbody;
    protected bool m_HasRider;
    //骑乘状态下人使用的动作
    protected string[] m_HostAnimations;
    protected CapsuleCollider m_Collider;
    /// <summary>
    /// Public flag that controllers read on each physics step before moving the role.
    /// </summary>
    public bool m_CanControl = true;

    private RoleType m_RoleType;
    private uint m_Uid;
    protected RoleGroup m_RoleGroup;

    public void SetCanControlActive(bool active)
    {
        m_CanControl = active;
    }

    public CapsuleCollider GetCapsuleCollider()
    {
        return m_Collider;
    }

    public uint M_Uid
    {
        get
        {
            return m_Uid;
        }
    }

    public RoleGroup M_RoleGroup
    {
        get
        {
            return m_RoleGroup;
        }
    }

    #region public function
    public void OnSyncPosAndRotationOperate(PlayerPosInfo info)
    {
        if (SyncPosAndRotation != null)
        {
            SyncPosAndRotation(info);
        }
    }

    public void SyncJumpOperate()
    {
        if (SyncJump != null)
        {
            SyncJump();
        }
    }

    public void SetHasRider(bool has, int itemCode)
    {
        if (has)
        {
            m_HostAnimations = null;
            // With itemCode −1, host animations stay null, so UpdateAnimator plays no host
            // animation.
            if (itemCode != -1)
            {
                var model = Singleton<CharactorHostActionModel>.instance[itemCode];
                if (model.Host_motion != "0")
                {
                    string[] host_motions = model.Host_motion.Split(';');
                    // Host_motion is split on ';'. Two or more entries are used as they are (index
                    // 0 running, index 1 idle), and a single entry is used for both. For example,
                    // "x;y" gives [x, y] and "x" gives [x, x].
                    m_HostAnimations = host_motions.Length > 1 ? host_motions : new string[] { host_motions[host_motions.Length - 1], host_motions[host_motions.Length - 1] };
                }
                else if (model.motionHost != "0")
                {
                    string[] motionHost = model.motionHost.Split(';');
                    // For motionHost, only the last entry is used, for both states.
                    m_HostAnimations = new string[] { motionHost[motionHost.Length - 1], motionHost[motionHost.Length - 1] };
                }
            }
        }

        // Host animations are rebuilt on every call with has true, but the shown animation objects
        // switch only when the rider state changes.
        if (m_HasRider == has)
        {
            return;
        }
        m_HasRider = has;
        m_RoleActionAnim.ShowHostAnim(has);

        m_RoleActionAnim.ShowRoleAnim(has);
        m_RoleActionAnim.ShowRoleAnit(!has);
    }

    public bool GetHasRider()
    {
        return m_HasRider;
    }

    public void SetRule(RULE rule)
    {
        if (m_Rule == rule)
            return;

        m_Rule = rule;
        // Fetched here if Init has not yet set it.
        if (m_Rigidbody == null)
            m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.useGravity = rule != RULE.FLY;
    }

    public bool CanFly()
    {
        return m_Rule == RULE.FLY;
    }

    public bool CanNotMove()
    {
        return m_Rule == RULE.STAND;
    }

    public virtual void SetCapsuleCollider(Vector3 center, float radius, float height, int direction)
    {
        if (m_Collider == null)
            m_Collider = GetComponent<CapsuleCollider>();
        m_Collider.center = center;
        m_Collider.radius = radius;
        m_Collider.height = height;
        m_Collider.direction = direction;
    }

    #endregion
    protected virtual void Init()
    {
        if (m_RoleActionAnim == null)
            m_RoleActionAnim = GetComponent<RoleActionAnim>();
        if (m_Rigidbody == null)
            m_Rigidbody = GetComponent<Rigidbody>();
        if (m_Collider == null)
            m_Collider = GetComponent<CapsuleCollider>();

        // Rotation is frozen so physics never tips the role; turning is done through
        // transform.Rotate.
        m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
    }

    public void InitData(RoleType roleType, uint uid, RoleGroup group)
    {
        Init();
        m_RoleGroup = group;
        m_RoleType = roleType;
        m_Uid = uid;
        m_RoleActionAnim.Init(group.GetMainGender(), group);
        m_CanControl = true;
        // Part motions are read once here; RoleActionBase.UpdateApartMotion reloads them.
        apartMotions = group.GetMainRole1().GetPartMotion();

    }

    void OnFingerClick(GameObject go)
    {
        if (RoleInfoClick != null)
        {
            RoleInfoClick(m_RoleType, m_Uid);
        }
    }

    public void SetAvatarVisible(bool isShow)
    {
        M_RoleGroup.SetAvatarVisible(isShow, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
    }

    protected string[] apartMotions;
}
