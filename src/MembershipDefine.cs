/// <summary>
/// Membership levels as UserDetail.M_Membership holds them; Normal is no membership.
/// </summary>
public enum MembershipDefine
{
    Normal = 0,
}
