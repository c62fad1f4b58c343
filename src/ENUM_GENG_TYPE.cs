/// <summary>
/// Number of gen (four of a kind held) in a win, as the server sends it; read as a count.
/// </summary>
public enum ENUM_GENG_TYPE
{
}
