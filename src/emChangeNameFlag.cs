/// <summary>
/// Flag of a rename-card request: 0 only asks the server to check the name (1 commits it).
/// </summary>
public enum emChangeNameFlag
{
    emQuery = 0,
}
