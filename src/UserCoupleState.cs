/// <summary>
/// The couple state a user detail holds (GetCoupleState): 2 is married, which a couple becomes
/// when their wedding ends.
/// </summary>
public enum UserCoupleState
{
    Consorted = 2,
}
