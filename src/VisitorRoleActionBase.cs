/*
 * Visitor role type with RoleActionBase's movement, required by VisitorActionController.
 */
using UnityEngine;

public class VisitorRoleActionBase : RoleActionBase
{
}
