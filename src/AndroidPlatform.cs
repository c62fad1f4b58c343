/*
 * Implements IPlatform by forwarding calls to the current Unity activity through JNI. InvokeMethod
 * and InvokeMethodManual first ask the Java side, through isExistedMethod, whether it implements
 * the named method. Calls it lacks are skipped, or return a default value. The username and
 * nickname properties fall back through several getters when one returns empty. The need and has
 * flags are only that existence check. The activity and the connectivity service are looked up
 * lazily and then cached for the singleton's lifetime.
 */
using UnityEngine;

public class AndroidPlatform : Singleton<AndroidPlatform>, IPlatform
{
    private AndroidJavaObject _androidSDK;
    /// <summary>
    /// Read from UnityPlayer.currentActivity on first access; every later call reuses that same
    /// reference.
    /// </summary>
    public AndroidJavaObject androidSDK
    {
        get
        {
            if (_androidSDK == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _androidSDK = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _androidSDK;
        }
    }

    private AndroidJavaObject _connectivityManager;
    /// <summary>
    /// Returns null when no activity could be obtained. Otherwise it asks the activity for the
    /// "connectivity" system service once and caches it.
    /// </summary>
    private AndroidJavaObject connectivityManager
    {
        get
        {
            if (androidSDK == null) return null;

            if (_connectivityManager == null)
            {
                _connectivityManager = androidSDK.Call<AndroidJavaObject>("getSystemService", "connectivity");
            }
            return _connectivityManager;
        }
    }

    #region property
    public string platformName
    {
        get
        {
            // The generic type is inferred as string from the default argument, so a missing
            // getter yields an empty string.
            return InvokeMethodManual("getPlatformName", string.Empty);
        }
    }

    public string appId
    {
        get
        {
            return InvokeMethodManual<string>("getAppId", string.Empty);
        }
    }

    public string XinGeAPPID
    {
        get
        {
            return "YOUR_XINGE_APP_ID";
        }
    }

    public string XinGeSecret
    {
        get
        {
            return "YOUR_XINGE_SECRET";
        }
    }

    public string weChatId
    {
        get
        {
            return InvokeMethodManual<string>("getWeChatId", string.Empty);
        }
    }

    public string userId
    {
        get
        {
            return InvokeMethodManual<string>("getUserId", string.Empty);
        }
    }

    public string username
    {
        get
        {
            // Falls back to the user id when the user-name getter is missing or returns null or
            // empty. For example, an empty name with an id of "42" gives "42".
            string name = InvokeMethodManual<string>("getUserName", string.Empty);
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            else
            {
                return InvokeMethodManual<string>("getUserId", string.Empty);
            }
        }
    }

    public string nickname
    {
        get
        {
            // Tries the nickname, then the user name, then the user id, and returns the first
            // value that is not empty; only the last step can still return empty.
            string name = InvokeMethodManual<string>("getNickName", string.Empty);
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            else
            {
                name = InvokeMethodManual<string>("getUserName", string.Empty);
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
                else
                {
                    return InvokeMethodManual<string>("getUserId", string.Empty);
                }
            }
        }
    }

    public string token
    {
        get
        {
            return InvokeMethodManual<string>("getToken", string.Empty);
        }
    }

    public bool isLogined
    {
        get
        {
            // Defaults to true when the Java side lacks isLogined, so such channels count as
            // logged in.
            return InvokeMethodManual("isLogined", true);
        }
    }

    public bool needMultiLogin
    {
        get
        {
            // These flags report only whether the Java side implements the named method, not any
            // runtime state. Each read costs one JNI call.
            return isExistedMethod("multiLogin");
        }
    }

    public bool needSwitchAccount
    {
        get
        {
            return isExistedMethod("switchAccount");
        }
    }

    public bool needLogoff
    {
        get
        {
            return isExistedMethod("logoff");
        }
    }

    public bool hasPlatform
    {
        get
        {
            return isExistedMethod("showPlatform");
        }
    }

    public bool hasQuit
    {
        get
        {
            return isExistedMethod("Quit");
        }
    }

    //返回true则不显示平台自带对话框
    public bool isShowExitDialog()
    {
        // Uses default(T), so a missing isShowExitDialog yields false.
        bool isShow = InvokeMethod<bool>("isShowExitDialog");
        return isShow;
    }

    public bool hasLogin
    {
        get
        {
            return isExistedMethod("login");
        }
    }

    public bool isNeedInitAgain
    {
        get
        {
            // Defaults to false when the method is not implemented.
            return InvokeMethodManual("isNeedInitAgain", false);
        }
    }
    #endregion

    #region commLogin
    public void initSDK()
    {
        InvokeMethod("initSDK");
    }

    public void login()
    {
        InvokeMethod("login");
    }

    public void multiLogin(int type)
    {
        InvokeMethod("multiLogin", type);
    }

    public void autoShowLoginView()
    {
        InvokeMethod("autoShowLoginView");
    }

    public void switchAccount()
    {
        InvokeMethod("switchAccount");
    }

    public void logout()
    {
        InvokeMethod("logout");
    }

    public void logoff()
    {
        InvokeMethod("logoff");
    }

    public void showFloatBar()
    {
        InvokeMethod("showFloatBar");
    }

    public void hideFloatBar()
    {
        InvokeMethod("hideFloatBar");
    }

    public void recharge(string json)
    {
        // The listener is told that a recharge has started before the JNI call. This happens even
        // when the Java side has no recharge method.
        SingletonBehaviour<PlatformListener>.instance.RechargeStart();
        InvokeMethod("recharge", json);
    }

    public void antiAddiction(string json)
    {
        InvokeMethod("antiAddiction", json);
    }

    public void submitExtendData(string json)
    {
        InvokeMethod("submitExtendData", json);
    }

    /// <summary>
    /// 设置SDK回调（如果UnityMsgSwitch.cs有多次回调请勿在这里调用）
    /// </summary>
    /// <param name="json">"{\"c_A_1\":1}"</param>
    public void SetSDKEventCallBackAndUploadData(string json)
    {
        InvokeMethod("SetSDKEventCallBackAndUploadData",json);
    }

    public void SetUserPortraitSDKEventCallBack(string json)
    {
        InvokeMethod("SetUserPortraitSDKEventCallBack", json);
    }

    /// <summary>
    /// 设置SDK回调
    /// </summary>
    public void SetSDKEventCallBack()
    {
        InvokeMethod("SetSDKEventCallBack");
    }

    /// <summary>
    /// 打开战术论坛
    /// </summary>
    public void OpenTacticForum()
    {
        InvokeMethod("OpenTacticForum");
    }

    /// <summary>
    /// 打开推广论坛
    /// </summary>
    public void OpenSpreadForum()
    {
        InvokeMethod("OpenSpreadForum");
    }

    /// <summary>
    /// 打开叫牌论坛
    /// </summary>
    public void OpenClubForum()
    {
        InvokeMethod("OpenClubForum");
    }

    /// <summary>
    /// 打开祈愿论坛
    /// </summary>
    public void OpenPrayForum()
    {
        InvokeMethod("OpenPrayForum");
    }

    public void Quit()
    {
        InvokeMethod("Quit");
    }

    public void showPlatform()
    {
        InvokeMethod("showPlatform");
    }
    #endregion
    #region InvokeMethod
    /// <summary>
    /// Does nothing when the method is not implemented, and callers get no sign that the action was
    /// skipped. Each call makes two JNI round trips: the existence check and the call itself.
    /// </summary>
    public void InvokeMethod(string methodName, params object[] args)
    {
        if (isExistedMethod(methodName))
        {
            androidSDK.Call(methodName, args);
        }
    }

    public T InvokeMethod<T>(string methodName, params object[] args)
    {
        // Delegates with default(T) as the fallback, which is false, 0 or null depending on T.
        return InvokeMethodManual<T>(methodName, default(T), args);
    }

    /// <summary>
    /// The fallback is returned only when the method is missing. A present method's result, even
    /// null or empty, is passed through as is.
    /// </summary>
    public T InvokeMethodManual<T>(string methodName, T defaultValue, params object[] args)
    {
        if (isExistedMethod(methodName))
        {
            return androidSDK.Call<T>(methodName, args);
        }
        else
        {
            return defaultValue;
        }
    }

    public bool isExistedMethod(string methodName)
    {
        // This call runs without any existence check, so the Java side must implement
        // isExistedMethod for every other call here to work.
        return androidSDK.Call<bool>("isExistedMethod", methodName);
    }
    #endregion

}
