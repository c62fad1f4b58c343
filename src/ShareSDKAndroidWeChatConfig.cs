/*
 * Keeps the WeChat app id and secret, set at runtime, in one static Config. The getters return
 * empty strings until ConfigShareSdk has run.
 */
using System;

public class ShareSDKAndroidWeChatConfig
{
    static Config m_Config = null;

    /**
         * 配置微信平台appid 和 appsecret。
         * @param appid 你的appid。
         * @param appsecret 你的appsecret。
    */
    public static void ConfigShareSdk(string appid, string appsecret)
    {
        // A later call replaces the whole stored pair.
        m_Config = new Config(appid, appsecret);
    }

    public static string GetAppId()
    {
        string appId = m_Config != null ? m_Config.appId : System.String.Empty;
        Singleton<LogManager>.instance.DebugLog("appid--------->" + appId);
        return appId;
    }

    public static string GetAppSecret()
    {
        string appSecret = m_Config != null ? m_Config.appSecret : System.String.Empty;
        // Logs only whether the secret is empty, never its value.
        Singleton<LogManager>.instance.DebugLog("appSecret--------->" + (string.IsNullOrEmpty(appSecret) ? "<empty>" : "***"));
        return appSecret;
    }

    public class Config
    {
        public string appId = string.Empty;
        public string appSecret = string.Empty;

        public Config(string p1, string p2)
        {
            appId = p1;
            appSecret = p2;
        }
    }
}
