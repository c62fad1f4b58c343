/*
 * Moves a remote visitor role toward positions received in sync messages. Each message sets a
 * target position and facing, snapping the role if it is more than 3 units off. On each physics
 * step the move vector toward the target goes into the role's Move, together with any pending
 * jump. Walking targets are extrapolated from the velocity between the last two messages. Once the
 * role has travelled the distance to the target, it snaps there and stops.
 */
using UnityEngine;

[RequireComponent(typeof(VisitorRoleActionBase))]
public class VisitorActionController : MonoBehaviour
{
    protected VisitorRoleActionBase m_Action;

    protected Vector3 m_TargetPos;

    private Vector3 m_TargetEuler;

    protected Vector3 m_Move;

    protected ROLE_ACTION_ENUM m_CurAction;

    protected float m_limitDis = 0.1f;
    /// <summary>
    /// Distance from the position at the last message to the target; OnFixedUpdate stops the role
    /// once this far has been covered.
    /// </summary>
    private float m_targetDistance = 0f;

    void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
        m_Action = GetComponent<VisitorRoleActionBase>();
        // Hooks the role's sync delegates, so position and jump messages reach this controller
        // through the role.
        m_Action.SyncPosAndRotation = OnSyncPosAndRotation;
        m_Action.SyncJump = SyncJump;
        m_TargetPos = transform.localPosition;
        m_TargetEuler = transform.localEulerAngles;
    }

    private Vector3 m_orignPos;

    private PlayerPosInfo _lastInfo;

    protected virtual void OnSyncPosAndRotation(PlayerPosInfo info)
    {
        if (!DataShortcut.M_InterActiveCommunityData.CanSyncPos(m_Action.M_Uid))
        {
            return;
        }
        m_orignPos = transform.localPosition;
        m_TargetEuler = info.M_Euler;
        SetOffset(info);
        m_CurAction = info.M_State;
        // JUMP leaves the target unchanged; the jump itself arrives through SyncJump.
        switch (m_CurAction)
        {
            case ROLE_ACTION_ENUM.IDLE:
                {
                    m_TargetPos = info.M_Pos;
                    break;
                }
            case ROLE_ACTION_ENUM.JUMP:
                {
                    break;
                }
            case ROLE_ACTION_ENUM.WALK:
                {
                    m_TargetPos = GetTargetPos(info);
                    break;
                }
        }

        Vector3 move = m_TargetPos - transform.localPosition;
        m_targetDistance = move.magnitude;
        // Moves longer than 1 are cut to unit length and shorter ones are kept, so 0.4 stays 0.4
        // before Move scales and clamps it.
        if (m_targetDistance > 1)
        {
            move.Normalize();
        }
        m_Move = move;
        _lastInfo = info;
    }

    /// <summary>
    /// Extrapolates along the last observed velocity. The first WALK message, with no history,
    /// targets the reported position.
    /// </summary>
    protected virtual Vector3 GetTargetPos(PlayerPosInfo info)
    {
        if (_lastInfo == null)
        {
            return info.M_Pos;
        }
        float interval = 0f;
        interval = (info.M_Timestamp - _lastInfo.M_Timestamp);
        if (interval == 0f)
        {
            return info.M_Pos;
        }
        // Velocity is the position change divided by the timestamp change. The target is the
        // reported position plus velocity × (server time − message time + M_InterActiveSyncPosTime
        // × 10). For example, 2 units over 1 time unit with a lead of 0.5 puts the target 1 unit
        // ahead.
        var diff = (info.M_Pos - _lastInfo.M_Pos) / interval;
        var intervalTime = (float)(DataShortcut.M_InterActiveCommunityData.M_ShortServerTime - info.M_Timestamp) + Singleton<CommunityGlobalManager>.instance.M_InterActiveSyncPosTime * 10;
        return diff * intervalTime + info.M_Pos;

    }
    protected void SetOffset(PlayerPosInfo info)
    {
        // Large drift is corrected at once instead of walked off; only yaw is taken from the
        // message.
        if ((info.M_Pos - transform.localPosition).magnitude > 3)
        {
            transform.localPosition = info.M_Pos;
            transform.localEulerAngles = new Vector3(0, info.M_Euler.y, 0);
        }
    }

    private bool jump;

    void SyncJump()
    {
        // The flag is consumed on the next physics step and cleared after that Move.
        jump = true;
    }
    void FixedUpdate()
    {
        if (!DataShortcut.M_InterActiveCommunityData.CanSyncPos(m_Action.M_Uid))
        {
            return;
        }
        // While the role is in a scripted animation or otherwise uncontrolled, neither the move
        // nor the pending jump is applied.
        if (m_Action.m_CanControl == false)
            return;
        OnFixedUpdate();
        m_Action.Move(m_Move, jump);
        jump = false;
    }

    protected virtual void OnFixedUpdate()
    {
        // No snap while jumping, so the arc plays out. Otherwise, once the distance travelled
        // since the message reaches m_targetDistance, the role stops at the target position and
        // facing.
        if (m_Action.m_RoleGroundState != RoleGroundState.Jump)
        {
            if ((transform.localPosition - m_orignPos).magnitude >= m_targetDistance)
            {
                m_Move = Vector3.zero;
                transform.localPosition = m_TargetPos;
                transform.localEulerAngles = m_TargetEuler;
            }
        }
    }


}
