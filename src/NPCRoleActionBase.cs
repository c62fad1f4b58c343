/*
 * Reuses RoleActionBase unchanged as a separate component type for NPCs.
 */
using UnityEngine;
public class NPCRoleActionBase : RoleActionBase
{
}
