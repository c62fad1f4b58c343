/*
 * Shows the player's role wearing one item in a preview. Awake raises the open event with this
 * view, which lets the control call CreateRole. OnDestroy deletes the role and raises the close
 * event.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ActivityRoleShowView : BaseView
{
    [SerializeField]
    private RoleShowRule m_RoleShowRule;
    [SerializeField]
    private RenderShow m_RenderShow;
    private RoleGroup m_RoleGroup;

    public ActivityRoleShowView() { }

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITYROLESHOW_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITYROLESHOW_VIEW_CLOSE);
    }

    public void CreateRole(RoleInfo roleInfo, int itemCode)
    {
        // With no role info, nothing is built.
        if (roleInfo != null)
        {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_RoleShowRule);
            // Equips the item on the main role slot, then resets local position and rotation
            // before linking the role to the render target.
            m_RoleGroup.Equip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, itemCode);
            m_RoleGroup.transform.localPosition = Vector3.zero;
            m_RoleGroup.transform.localEulerAngles = Vector3.zero;

            RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
        }
    }
}
