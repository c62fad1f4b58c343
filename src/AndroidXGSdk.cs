/*
 * Starts the SDK on Android by calling static methods on a Java class. The caller's callbacks are
 * kept in static fields, so a later call replaces the earlier ones. A success message that arrives
 * through PlatformListener is logged and then passed to the caller's success callback.
 */
using UnityEngine;

class AndroidXGSdk : IPlatformXGSdk
{
    
    private AndroidJavaClass XGSdk;
    private static XGInitSuccess m_OnXGInitSucces;
    private static XGInitFailed m_OnXGInitFailed;
    private const string XGSdkJavaClassPackageName = "com.unity3d.util.XGSdkUtils";

    /// <summary>
    /// Creates the AndroidJavaClass on first access and reuses it after that.
    /// </summary>
    private AndroidJavaClass m_XGSdk
    {
        get
        {
            if (XGSdk == null)
            {
                XGSdk = new AndroidJavaClass(XGSdkJavaClassPackageName);
            }
            return XGSdk;
        }
    }

    public void initXGSdk(long access_id, string access_key, XGInitSuccess initSuccess, XGInitFailed initFailed)
    {
        m_OnXGInitSucces = initSuccess;
        m_OnXGInitFailed = initFailed;
        // The success listener is registered before the Java call that starts initialization.
        PlatformListener.AddOnXGSuccess(OnXGInitSuccess);
        m_XGSdk.CallStatic("initSDK", access_id, access_key);
    }


    private void OnXGInitSuccess(string msg)
    {
        Singleton<LogManager>.instance.DebugLog("OnXGInitSuccess");
        m_OnXGInitSucces.Invoke(msg);
    }

    private void OnXGInitFailed(string error)
    {
        Singleton<LogManager>.instance.DebugLog("OnXGInitFailed:" + error);
    }

}
