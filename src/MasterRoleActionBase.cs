/*
 * Extends the base ground check to raise INTERACTIVECOMMUNITY_UPDATE_ROLE_GROUND_STATE once per
 * change of the state that base.CheckGroundStatus produced.
 */
using UnityEngine;
public class MasterRoleActionBase : RoleActionBase
{
    RoleGroundState  m_LastRoleGroundState;
    protected override void CheckGroundStatus()
    {
        base.CheckGroundStatus();
        if (m_LastRoleGroundState != m_RoleGroundState)
        {
            m_LastRoleGroundState = m_RoleGroundState;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_UPDATE_ROLE_GROUND_STATE, m_RoleGroundState);
        }
    }
}
