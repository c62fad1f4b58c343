/// <summary>
/// Whether the couple may hold their wedding for free, as the server sends it in the user's own
/// details (a byte). A free wedding once held turns FreeMarry into FreeMarried, any other state
/// but NotFree into MarriedFree.
/// </summary>
public enum UserCoupleFreeState
{
    NotFree = 0,
    FreeMarry = 1,
    FreeMarried = 2,
    MarriedFree = 3,
}
