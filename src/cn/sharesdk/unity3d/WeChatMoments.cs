/*
 * Platform settings for sharing to WeChat Moments; the app ID and secret are read from the Android
 * WeChat config when an instance is constructed.
 */
namespace cn.sharesdk.unity3d
{
    public class WeChatMoments : DevInfo
    {
        /* 平台类型 */
        public const int type = (int)PlatformType.WeChatMoments;

        /* 使用审核版本 */
        public bool BypassApproval = false;

        public string SortId = "6";

        public string AppId = ShareSDKAndroidWeChatConfig.GetAppId();
        public string AppSecret = ShareSDKAndroidWeChatConfig.GetAppSecret();
    }
}
