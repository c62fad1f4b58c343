/*
 * A singleton that passes initialization on to a platform implementation; its constructor always
 * picks the Android one.
 */
using UnityEngine;

/// <summary>
/// 信鸽屏蔽接口
/// </summary>
public class XGSdkUtil : Singleton<XGSdkUtil>
{

    private IPlatformXGSdk platformXGSdk;

    public XGSdkUtil()
    {
        platformXGSdk = new AndroidXGSdk();
    }

    public void initXGSdk(long access_id, string access_key, XGInitSuccess initSuccess, XGInitFailed initFailed)
    {
        platformXGSdk.initXGSdk(access_id, access_key, initSuccess, initFailed);
    }
}
