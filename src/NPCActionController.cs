/*
 * Moves an NPC through numbered positions taken from CommunityNPCModel. Each position is wrapped
 * in a PlayerPosInfo and fed through the inherited visitor sync logic, as if it came from the
 * network. While the NPC is not idle, it advances to the next index each time its movement stops.
 */
using UnityEngine;
using Pathfinding;

public class NPCActionController : VisitorActionController
{
    protected override void OnStart()
    {
        base.OnStart();
        m_NPCID = m_Action.M_Uid;
        // Starts one past the stored index; for example, a stored M_MoveIndex of 3 makes index 4
        // the first target.
        m_index = DataShortcut.M_InterActiveCommunityData.GetNPCInfo(m_NPCID).M_MoveIndex + 1;
        m_CurAction = DataShortcut.M_InterActiveCommunityData.GetNPCInfo(m_NPCID).M_State;
        time = Time.time;
        m_limitDis = 0.001f;
        SetTargetPosIndex(m_index);
    }
    uint m_NPCID;
    float time;
    PlayerPosInfo m_info = new PlayerPosInfo();
    int m_index = -1;
    /// <summary>
    /// A change from idle to walking resets the current motion first. An idle state clears
    /// movement, pins the target to the current position and loops the NPC's motions.
    /// </summary>
    protected override void OnSyncPosAndRotation(PlayerPosInfo info)
    {
        m_index = info.M_NPCPosIndex;
        if (m_CurAction == ROLE_ACTION_ENUM.IDLE && info.M_State == ROLE_ACTION_ENUM.WALK)
        {
            m_Action.ResetMotion();
        }
        base.OnSyncPosAndRotation(info);
        if(info.M_State == ROLE_ACTION_ENUM.IDLE)
        {
            m_Move = Vector3.zero;
            m_TargetPos = this.transform.localPosition;
            m_Action.PlayAnimation(Singleton<CommunityNPCModel>.instance.GetMotions(m_NPCID), null, null, true, 0f, 1f);
        }
    }
    protected override Vector3 GetTargetPos(PlayerPosInfo info)
    {
        return info.M_Pos;
    }
    void SetTargetPosIndex(int index)
    {
        m_index = index;
        Vector3 pos = Singleton<CommunityNPCModel>.instance.GetPosByID(m_NPCID, m_index, 0);
        Vector3 angel = Singleton<CommunityNPCModel>.instance.GetDirection(m_NPCID, m_index);
        m_info.SetInfo(m_NPCID, 0, (byte)m_CurAction, pos, angel, m_index);
        OnSyncPosAndRotation(m_info);
    }

    /// <summary>
    /// When a walking NPC has stopped, the next index is queued and the base step runs again in the
    /// same fixed step, so it keeps moving without a pause.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        if(m_CurAction != ROLE_ACTION_ENUM.IDLE && m_Move == Vector3.zero)
        {
            SetTargetPosIndex(m_index + 1);
            base.OnFixedUpdate();
        }
    }


}
