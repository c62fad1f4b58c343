/// <summary>
/// The game server the player chose: ServerManager sets it from the server list, LoginControl
/// connects ClientSocket to its address and port.
/// </summary>
public static class Msg
{
    public static int serverID;
    public static string name;
    public static string address;
    public static int port;
}
