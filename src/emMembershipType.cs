/// <summary>
/// Membership tier; 0 is no membership, as UserDetail.M_Membership holds it.
/// </summary>
public enum emMembershipType
{
    emMemberSilver = 1,
    emMemberGold = 2,
    emMemberPlatinum = 3,
    emMemberDiamond = 4,
}
