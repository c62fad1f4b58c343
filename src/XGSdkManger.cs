/// <summary>
/// Runs the SDK handshake with the server. XGAwake sends a registration request with device type 1.
/// OnXGRegistAck reads two strings, parses the first as a long and passes both to XGSdkUtil. A
/// successful init with a non-empty token sends that token back with the same device type.
/// </summary>
public class XGSdkManger
{

    public static XGSdkManger instance = null;

    /// <summary>
    /// Set only in XGAwake, so the token message carries 0 if XGAwake never ran.
    /// </summary>
    private byte platformType; //1 androidxg，2iosxg

    public static XGSdkManger getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new XGSdkManger();
            }
            return instance;
        }
    }

    public void XGAwake()
    {
        platformType = 1;

        this.XGRegistReq(platformType);
    }

    public void XGRegistReq(byte deviceType)
    {
        Singleton<ClientSocket>.instance.SendMessage(600, 49, deviceType);
    }

    public void OnXGRegistAck(Message msg) {
        msg.Clear();
		string app_id = string.Empty;
        string app_key = string.Empty;
		msg.Pop<string>(ref app_id).Pop<string>(ref app_key);

        long access_id = 0;
        // A non-numeric app_id leaves access_id at 0, because the TryParse result is not checked.
        long.TryParse(app_id, out access_id);

        Singleton<XGSdkUtil>.instance.initXGSdk(access_id, app_key, OnXGInitSuccess, OnXGInitFail);

    }

    private void OnXGInitSuccess(string msg)
    {
        Singleton<LogManager>.instance.DebugLog("OnXGInitSuccess");
        string token = msg;

        // An empty token ends the handler without sending anything.
        if (token == string.Empty)
            return;

        Singleton<ClientSocket>.instance.SendMessage(600, 51, platformType, token);
    }

    private void OnXGInitFail(string msg)
    {
        Singleton<LogManager>.instance.DebugLog("OnXGInitFail");
    }
}
