/// <summary>
/// Session values the login, recharge and dance code share.
/// </summary>
public class ModelLocator
{
    private static ModelLocator instance;

    public static ModelLocator getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new ModelLocator();
            }
            return instance;
        }
    }

    /// <summary>
    /// "address:port" of the game server chosen at login (ServerManager puts it in Msg).
    /// </summary>
    public string strIpPort
    {
        get { return Msg.address + ":" + Msg.port; }
    }

    public string refreshToken = string.Empty;
    public string openappid = string.Empty;
    public bool byIsNewPlayerRoom;
    public bool cameraAllowMultiTouch = true;
    public int _nPreload;
    public string DebugString = string.Empty;
}
