/*
 * Drives a role's physics movement on each call to Move. It probes the ground with raycasts,
 * scales and clamps the move vector, turns the role, sets rigidbody velocity, adds extra gravity,
 * handles jumps and updates animation and effects. The probe sets the ground state (Ground, Water,
 * Sky or Jump) that jumping, animation and the vertigo check read. A ground hit with vertical
 * velocity below a configured value starts vertigo, which CheckVertigoState ends after a
 * configured time. Standing idle long enough on the ground plays a suit part motion, and moving,
 * jumping or a rider stops it. PlayAnimation takes over the role for a scripted animation, and
 * ResetMotion hands control back.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleActionBase : RoleActionInterface
{
    [SerializeField] private float m_MoveSpeed = 1f; // Speed which character can run.
    public float M_MoveSpeed
    {
        get
        {
            return m_MoveSpeed;
        }
    }
    [SerializeField] private float m_JumpPower = 100; // Speed which character can jump.
    [Range(1f, 4f)][SerializeField] private float m_GravityMultiplier = 2f; // Multiplier of gravity affecting character.
    [SerializeField] private float m_GroundCheckDistance = 0.35f; // Distance to check ground.
    /// <summary>
    /// Collider-derived probe length, kept so a falling jump can restore the probe after it was
    /// shortened to 0.01.
    /// </summary>
    private float m_OrigGroundCheckDistance;
    public RoleGroundState m_RoleGroundState;
    /// <summary>
    /// Extra reach added to the ground probe. SetErrorRange sets it to the larger of the range
    /// passed last and every registered range.
    /// </summary>
    private float m_ErrorRange = 0.005f;
    /// <summary>
    /// Ranges registered per transform by SetErrorRange, added or removed by its flag.
    /// </summary>
    private Dictionary<Transform, float> m_ErrorRanges = new Dictionary<Transform, float>();
    [SerializeField] private float m_MinSpeed = 1f;
    /// <summary>
    /// SetMoveSpeed raises this to the move speed, so a unit-length input times the speed is not
    /// clamped.
    /// </summary>
    [SerializeField] private float m_MaxSpeed = 2f;
    [SerializeField] private InterActiveCommunityEffect m_ActiveCommunityEffect;

    private Vector3 m_GroundNormal;
    private float m_TurnAmount;
    private System.Action m_playEndCallback;


    private bool m_Destroying;

    public bool M_Destroying
    {
        get { return m_Destroying; }
    }

    protected override void Init()
    {
        base.Init();
        m_OrigGroundCheckDistance = m_GroundCheckDistance;
    }

    public override void SetCapsuleCollider(Vector3 center, float radius, float height, int direction)
    {
        base.SetCapsuleCollider(center, radius, height, direction);
        // The probe reaches from the collider centre to its bottom. Along Y (direction 1) that is
        // half the height, or the radius if larger; along X or Z it is the radius. For example,
        // height 2 and radius 0.3 give 1. Other direction values leave the distance unchanged.
        switch (direction)
        {
            case 0:
                m_GroundCheckDistance = radius;
                break;
            case 1:
                m_GroundCheckDistance = (height / 2) > radius ? (height / 2) : radius;
                break;
            case 2:
                m_GroundCheckDistance = radius;
                break;
        }
        m_OrigGroundCheckDistance = m_GroundCheckDistance;
    }

    public void ResetY()
    {
        RaycastHit hitInfo;
        // Casts from the collider centre straight down for up to 1000 units on the 3D layer. On a
        // miss, hitInfo keeps its default point, the world origin.
        Physics.Raycast(transform.position + m_Collider.center, Vector3.down, out hitInfo, 1000f, LayerMask.GetMask("3D"));
        Vector3 point = transform.parent.InverseTransformPoint(hitInfo.point);
        // Puts the centre m_GroundCheckDistance above the hit. For example, hit y 0, centre y 0.9
        // and distance 0.9 give local y 0.
        transform.localPosition = new Vector3(transform.localPosition.x, point.y - m_Collider.center.y + m_GroundCheckDistance, transform.localPosition.z);
    }

    public void SetMoveSpeed(float speed, float jumpPower)
    {
        m_MoveSpeed = speed;
        m_MaxSpeed = speed;
        m_JumpPower = jumpPower;
    }

    public void ForceStopRun(System.Action act)
    {
        m_CanControl = false;
        // Control stays off until ResetMotion or SetCanControlActive turns it back on.
        m_RoleActionAnim.CloseAnit(act);
    }

    public bool M_Vertigo
    {
        get
        {
            return m_Vertigo;
        }
    }

    private bool m_Vertigo;
    private float m_StartVertigoTime;

    public virtual void Move(Vector3 move, bool isJump)
    {
        // Ground state is updated before the control check, so landing and vertigo are detected
        // even when the role cannot move.
        CheckGroundStatus();

        // A standing or uncontrolled role only checks whether its vertigo period has ended.
        if (m_Rule == RULE.STAND || m_CanControl == false)
        {
            CheckVertigoState();
            return;
        }

        // NaN input is dropped before scaling so it never reaches the rigidbody velocity.
        if (float.IsNaN(move.x) || float.IsNaN(move.y) || float.IsNaN(move.z))
        {
            return;
        }

        move *= m_MoveSpeed;

        // The squared length is compared with the squared limits: with max 2 only a move longer
        // than 2 is rescaled to length 2, and anything under sqr 0.01 is treated as stopping.
        sqrMagnitude = move.sqrMagnitude;
        if (sqrMagnitude > m_MaxSpeed * m_MaxSpeed)
        {
            move = move.normalized * m_MaxSpeed;
        }
        else if (sqrMagnitude < 0.01f)
        {
            move = Vector3.zero;
        }
        else if (sqrMagnitude < m_MinSpeed * m_MinSpeed)
        {
            // Only lengths from 0.1 up to m_MinSpeed reach here. For example, length 0.5 with
            // minimum 1 is raised to length 1.
            move = move.normalized * m_MinSpeed;
        }

        //播放附件效果，玩家移动停止附件效果
        if (isPlayPartMotion)
        {
            // While a part motion plays, a rider stops it without restoring animation, and a move
            // or jump stops it and restores animation. An idle frame returns early, so the motion
            // keeps playing and nothing below runs.
            if (GetHasRider())
                ResetPartMotion(false);
            else if (move != Vector3.zero || isJump)
                ResetPartMotion(true);
            else
                return;
        }
        if (m_Rule == RULE.STAND || m_CanControl == false)
        {
            CheckVertigoState();
            return;
        }

        // Rotation and velocity both use the clamped move. Extra gravity is added only outside
        // FLY, where SetRule leaves rigidbody gravity on.
        UpdateRotation(move);
        UpdateVelocity(move);
        if (m_Rule != RULE.FLY)
        {
            HandleGravity();
        }
        // The jump runs after UpdateVelocity, so its upward speed is the last Y value written in
        // this call.
        HandJump(isJump);

        // Only horizontal motion counts as running; a purely vertical FLY move plays the idle
        // animation.
        bool isRun = move.x != 0 || move.z != 0;
        UpdateAnimator(isRun);

        UpdateEffect(isRun);

        //播放套装附件
        if (m_RoleGroundState == RoleGroundState.Ground && !isPlayPartMotion && apartMotions != null && !GetHasRider())
        {
            // Idle time builds only on the ground with no part motion playing and no rider. For
            // example, with M_SuitIdleTime 5, five seconds of still frames start the suit motion
            // and reset the timer.
            if (!isRun && !isJump)
                idleTime += Time.deltaTime;
            else
                idleTime = 0;
            if (idleTime > Singleton<CommunityGlobalManager>.instance.M_SuitIdleTime)
            {
                m_RoleActionAnim.ShowRoleAnim(true);
                m_RoleActionAnim.ShowRoleAnit(false);
                m_RoleGroup.GetMainRole1().ResetMotion();
                // Plays every entry of apartMotions (the count is cast to byte) and starts the
                // suit effect when done.
                m_RoleGroup.GetMainRole1().PlayFixedMotion("Motion/Item", apartMotions, (byte)(apartMotions.Length), () =>
                {
                    m_RoleGroup.GetMainRole1().PlaySuitEft();
                });

                idleTime = 0;
                isPlayPartMotion = true;
            }
        }
    }

    /// <summary>
    /// Does nothing unless a part motion is playing. With resetAnim false the shown animation
    /// objects are left as they are, as Move does when a rider is present.
    /// </summary>
    public void ResetPartMotion(bool resetAnim = true)
    {
        if (isPlayPartMotion)
        {
            isPlayPartMotion = false;
            idleTime = 0;
            m_RoleGroup.GetMainRole1().StopSuitEft();
            m_RoleGroup.GetMainRole1().SetFollowState(true);
            if (resetAnim)
            {
                m_RoleActionAnim.ShowRoleAnim(false);
                m_RoleActionAnim.ShowRoleAnit(true);
            }

        }
    }

    /// <summary>
    /// Reloads the part motion list from the main role and stops the current part motion if the
    /// main role is not playing it.
    /// </summary>
    public void UpdateApartMotion()
    {
        apartMotions = m_RoleGroup.GetMainRole1().GetPartMotion();
        if (!M_RoleGroup.GetMainRole1().IsPlayingPartsMotion(apartMotions))
        {
            ResetPartMotion(true);
        }
    }

    private void UpdateRotation(Vector3 vec)
    {
        // Near-zero horizontal input keeps the current facing.
        if (Mathf.Abs(vec.x) < 0.001f && Mathf.Abs(vec.z) < 0.001f)
        {
            return;
        }

        vec = transform.InverseTransformDirection(vec);
        vec = Vector3.ProjectOnPlane(vec, m_GroundNormal);
        var tmp = vec.z;
        // The move is taken into local space and flattened on the ground plane. Its forward part z
        // blends the turn rate from 180 (z 0 or less) to 360 (z 1), and Atan2 gives the heading
        // offset in radians. For example, a move straight right gives π/2 × 180 ≈ 283 degrees per
        // second, times deltaTime.
        var steer = Mathf.Lerp(180, 360, tmp);
        m_TurnAmount = Mathf.Atan2(vec.x, vec.z);
        transform.Rotate(0, m_TurnAmount * steer * Time.deltaTime, 0);
    }

    private void UpdateAnimator(bool isRun)
    {
        if (m_HasRider)
        {
            if (m_HostAnimations != null)
            {
                // Host animations: index 0 while running, index 1 while idle.
                string animName = m_HostAnimations[isRun ? 0 : 1];
                m_RoleActionAnim.PlayHostAnimation(animName);
            }
        }
        else
        {
            m_RoleActionAnim.PlayAnimator(isRun, m_RoleGroundState, m_Rigidbody.velocity, m_Rule == RULE.FLY);
        }
    }

    private void UpdateVelocity(Vector3 vec)
    {
        if (m_Rule == RULE.FLY)
        {
            float y = vec.y;
            // In FLY a grounded role cannot push down into the ground; vertical input is used as
            // given otherwise.
            if (m_RoleGroundState == RoleGroundState.Ground && y < 0)
            {
                y = 0;
            }

            m_Rigidbody.velocity = new Vector3(vec.x, y, vec.z);
        }
        else
        {
            // Outside FLY, vertical speed is left to physics, so gravity and jumps keep working.
            m_Rigidbody.velocity = new Vector3(vec.x, m_Rigidbody.velocity.y, vec.z);
        }
    }

    private void UpdateEffect(bool isRun)
    {
        if (m_ActiveCommunityEffect != null)
        {
            m_ActiveCommunityEffect.UpdateEffect(m_RoleGroundState, isRun);
        }
    }

    private void SetErrorRange(object obj)
    {
        // The payload is an object[] of transform, register flag and range.
        object[] args = (object[])obj;
        Transform t = (Transform)args[0];
        bool value = (bool)args[1];
        float range = (float)args[2];
        // For example, with 0.2 and 0.5 registered, removing the 0.5 transform with range 0.1
        // leaves 0.2. With none registered, the passed range is used.
        m_ErrorRange = range;
        if (value && !m_ErrorRanges.ContainsKey(t))
        {
            m_ErrorRanges.Add(t, range);
        }
        else if (!value && m_ErrorRanges.ContainsKey(t))
        {
            m_ErrorRanges.Remove(t);
        }
        if (m_ErrorRanges.Count != 0)
        {
            foreach (float r in m_ErrorRanges.Values)
            {
                m_ErrorRange = Mathf.Max(r, m_ErrorRange);
            }
        }
    }

    protected virtual void CheckGroundStatus()
    {
        RaycastHit hitInfo;
        // The first probe goes straight down 10 units only to learn the ground normal; a miss
        // keeps the previous normal.
        if (Physics.Raycast(transform.position + m_Collider.center, Vector3.down, out hitInfo, 10f, LayerMask.GetMask("Water", "3D", "Lights")))
        {
            m_GroundNormal = hitInfo.normal;
        }

        // While rising in a jump the probe stays at 0.01, so the ground just left is not detected;
        // once falling it is restored.
        if (m_RoleGroundState == RoleGroundState.Jump)
        {
            m_GroundCheckDistance = m_Rigidbody.velocity.y < 0 ? m_OrigGroundCheckDistance : 0.01f;
        }

        // The second probe goes against the ground normal, reaching the check distance plus the
        // error range.
        if (Physics.Raycast(transform.position + m_Collider.center, -m_GroundNormal, out hitInfo,
                          m_GroundCheckDistance + m_ErrorRange, LayerMask.GetMask("Water", "3D", "Lights")))
        {
            m_RoleGroundState = hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("Water") ? RoleGroundState.Water : RoleGroundState.Ground;

            if (m_RoleGroundState == RoleGroundState.Ground)
            {
                // Runs on every probe that hits ground, so while vertical velocity stays below
                // M_VertigoHeigh without a rider, the start time keeps renewing and the event is
                // raised again.
                if (m_Rigidbody.velocity.y < Singleton<CommunityGlobalManager>.instance.M_VertigoHeigh && !m_HasRider)
                {
                    m_StartVertigoTime = Time.time;
                    m_Vertigo = true;
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_PLAY_SPECIAL_ANIMATION, M_Uid, vertigo_anim, vertigo_effect, true, vertigo_sound);
                    m_Rigidbody.isKinematic = false;
                }
            }
        }
        else if (m_RoleGroundState != RoleGroundState.Jump)
        {
            // A miss outside a jump means the role is in the air. The normal resets to up so the
            // next probe goes straight down. A jumping role keeps its Jump state until a probe
            // hits.
            m_RoleGroundState = RoleGroundState.Sky;
            m_GroundNormal = Vector3.up;
        }
    }

    /// <summary>
    /// Returns the ground point straight below in parent space, or the current local position if
    /// nothing is within the probe's reach.
    /// </summary>
    public Vector3 GetCollisionPointWithGround()
    {
        RaycastHit hitInfo;
        if (Physics.Raycast(transform.position + m_Collider.center, Vector3.down, out hitInfo,
                          m_GroundCheckDistance + m_ErrorRange, LayerMask.GetMask("Water", "3D", "Lights")))
        {
            return transform.parent.InverseTransformPoint(hitInfo.point);
        }
        return transform.localPosition;
    }

    private void CheckVertigoState()
    {
        // Ends vertigo after M_VertigoTime seconds. With a rider only control is restored; without
        // one, ResetMotion also restores physics and animation.
        if (m_Vertigo && Time.time - m_StartVertigoTime > Singleton<CommunityGlobalManager>.instance.M_VertigoTime)
        {
            m_Vertigo = false;
            if (m_HasRider)
            {
                m_CanControl = true;
            }
            else
            {
                ResetMotion();
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_CLEAR_VERTIGO_MOTION, M_Uid);
        }
    }

    public void HandJump(bool jump)
    {
        // Repeats Move's guard because this method is public and can be called on its own.
        if (m_Rule == RULE.STAND || m_CanControl == false)
            return;
        if (jump && CanJump())
        {
            // Jumps only from a grounded or water state that the animator also reports. It sets Y
            // velocity to m_JumpPower and shortens the probe, so the next ground check does not
            // end the jump at once.
            if (m_RoleActionAnim.IsCurGroundState() || m_RoleActionAnim.IsCurWaterState())
            {
                m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, m_JumpPower, m_Rigidbody.velocity.z);
                m_RoleGroundState = RoleGroundState.Jump;
                m_GroundCheckDistance = 0.01f;
            }
        }
    }

    public bool CanJump()
    {
        // Jump and Sky are airborne states, so no jump starts from them.
        return m_RoleGroundState != RoleGroundState.Jump && m_RoleGroundState != RoleGroundState.Sky;
    }

    float sqrMagnitude;
    bool isPlayPartMotion = false;
    private float idleTime = 0.0f;
    private List<string> m_motionList;
    private string lastMotion = string.Empty;
    private void HandleGravity()
    {
        // Physics already applies gravity once, so only the (multiplier − 1) part is added. With
        // multiplier 2 and gravity −9.81, the added force is −9.81.
        Vector3 extraGravityForce = ((Physics.gravity * m_GravityMultiplier) - Physics.gravity);
        m_Rigidbody.AddForce(extraGravityForce);
    }

    public void PlayAnimation(string[] motionName, System.Action loadEndCallback, System.Action playEndCallback, bool isLoop, float curPlayTime = 0, float speed = 1)
    {
        // A playing part motion is stopped first. When CloseAnit calls back, the rigidbody turns
        // kinematic and control stays off until the end callback runs ResetMotion.
        ResetPartMotion();
        m_RoleActionAnim.CloseAnit(() =>
        {
            m_Rigidbody.isKinematic = true;
            m_RoleActionAnim.ShowRoleAnim(true);
            m_CanControl = false;
            // Kept in a field so OnDestroy can still call it if the role is destroyed
            // mid-animation. It is cleared after one call so it runs once.
            m_playEndCallback = playEndCallback;
            m_RoleActionAnim.PlayAnimation(motionName, loadEndCallback, () =>
            {
                ResetMotion();
                if (m_playEndCallback != null)
                {
                    m_playEndCallback();
                    m_playEndCallback = null;
                }
            }, isLoop, curPlayTime, speed);
        });
    }

    /// <summary>
    /// Undoes PlayAnimation and the vertigo end: physics on, base animation shown, control
    /// restored.
    /// </summary>
    public void ResetMotion()
    {
        m_Rigidbody.isKinematic = false;
        m_RoleActionAnim.ShowRoleAnim(false);
        m_RoleActionAnim.ShowRoleAnit(true);
        m_CanControl = true;

    }

    void OnDestroy()
    {
        // Sets M_Destroying and runs any pending animation end callback once.
        m_Destroying = true;
        if (m_playEndCallback != null)
        {
            m_playEndCallback();
            m_playEndCallback = null;
        }

    }

    public void PlaySound(int itemCode)
    {
        // Plays through the role's effect component, tagged with this role's uid.
        m_ActiveCommunityEffect.PlaySound(itemCode, M_Uid);
    }

    public void PlaySound(string soundName)
    {
        m_ActiveCommunityEffect.PlaySound(soundName, M_Uid);
    }
}
