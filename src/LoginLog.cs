/*
 * On Android, gathers the device name, system version, network state, DNS and IP through a Java
 * helper class and appends each one as a timestamped line to a log file under the base path.
 * AddDeviceInfo returns at once on any other platform. AppendLog sets the file path on first use,
 * creates the file if needed and catches every exception, so a logging failure never reaches the
 * caller.
 */
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using UnityEngine;

public class LoginLog : Singleton<LoginLog>
{
    /// <summary>
    /// When this is empty, the first AppendLog call sets it to the base path plus test.log.
    /// </summary>
    public string logFile;

    #region External Method
    /// <summary>
    /// The "__Internal" import resolves these functions from native code linked into the app binary
    /// rather than from a separate library.
    /// </summary>
    [DllImport("__Internal")] public static extern string GetDevicemodel();
    [DllImport("__Internal")] public static extern string GetDeviceVersion();
    [DllImport("__Internal")] public static extern string GetNetstate();
    [DllImport("__Internal")] public static extern string GetWWANState();
    [DllImport("__Internal")] public static extern string GetIOSDNS();
    [DllImport("__Internal")] public static extern string GetIOSIP();
    #endregion

    public bool log_flag = true;
    public LoginLog()
    {
    }
    #region 添加手机类型
    private void AddDeviceName()
    {
        string deviceName = string.Empty;
        deviceName = "DeviceName:" + new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("GetDeviceName");
        AppendLog(deviceName);
    }
    #endregion

    #region 添加手机系统版本
    private void AddSystemVersion()
    {
        string systemVersion = string.Empty;
        systemVersion = "DeviceVersion:" + new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("GetSystemVersion");
        AppendLog(systemVersion);
    }
    #endregion

    #region 添加网络连接状态
    private void AddNetState()
    {
        string netState = string.Empty;
        string states = string.Empty;
        string[] result = new string[2] { "0", string.Empty };
        // isConnected receives the current Unity activity and returns a string of the form
        // "code|detail".
        states = new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("isConnected", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
        // For example, "5|abc" splits into "5" and "abc" and is logged as "NET_WIFI(abc)". An
        // empty first field is treated as 0 and gives NET_NO.
        result = states.Split('|');
        Debug.Log(states);
        if (string.IsNullOrEmpty(result[0]))
        {
            result[0] = "0";
        }
        // Codes not listed, such as 6, fall through to "No phone!".
        switch (int.Parse(result[0]))
        {
            case 0:
                netState = "NET_NO";
                break;
            case 1:
                netState = "NET_UNKNOWN";
                break;
            case 2:
                netState = "NET_2G(" + result[1] + ")";
                break;
            case 3:
                netState = "NET_3G(" + result[1] + ")";
                break;
            case 4:
                netState = "NET_4G(" + result[1] + ")";
                break;
            case 5:
                netState = "NET_WIFI(" + result[1] + ")";
                break;
            case 11:
                netState = "NET_UNKNOWN(" + result[1] + ")";
                break;
            default:
                netState = "No phone!";
                break;
        }
        AppendLog(netState);
    }
    #endregion

    #region 获取DNS地址和主机IP
    private void GetDNSAddHostIP()
    {
        string DNSAdd = string.Empty;
        string hostIP = string.Empty;

        DNSAdd = "DNS:" + new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("GetAndroidDNS");
        hostIP = "IP:" + new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("GetAndroidIP");
        AppendLog(DNSAdd);
        AppendLog(hostIP);
    }
    #endregion

    #region 添加手机型号|版本|连接名单
    public void AddDeviceInfo()
    {
        // This guard keeps the AndroidJavaClass calls from running on platforms without a Java
        // runtime.
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // The log lines appear in this order: name, version, network state, DNS, IP.
        AddDeviceName();
        AddSystemVersion();
        AddNetState();
        GetDNSAddHostIP();
    }
    #endregion

    public void AppendLog(string message)
    {
        try
        {
            if (string.IsNullOrEmpty(logFile))
            {
                logFile = VersionConfig.GetBasePath() + "test.log";
            }
            Singleton<LogManager>.instance.DebugLog("logFile: " + logFile);
            if (!File.Exists(logFile))
            {
                // CreateText returns an open writer; disposing it at once releases the file before
                // AppendAllText opens it again.
                File.CreateText(logFile).Dispose();
            }
            // Each entry reads "[<local time>] message" followed by CRLF; the time uses the
            // current culture's default DateTime format.
            File.AppendAllText(logFile, "[" + System.DateTime.Now + "] " + message + "\r\n");
        }
        catch (System.Exception e)
        {
            // The exception goes to DebugLog, whose body is empty, so a failed write is silently
            // dropped.
            Singleton<LogManager>.instance.DebugLog(e);
        }
    }
}
