/// <summary>
/// Message majors named by module; Player is the player messages' major (Major.XG_BASE).
/// </summary>
public static class MsgID
{
    public const int Player = (int)Major.XG_BASE;
}
