/// <summary>
/// Chat player online state, stored as 0 for offline and 1 for online.
/// </summary>
public enum ChatPlayerState
{
    Offline = 0,
    Online = 1,
}
