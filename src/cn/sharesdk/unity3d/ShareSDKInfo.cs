/*
 * Per-platform sharing settings grouped in DevInfoSet. Each entry has an enable flag, an editor
 * sort order, its credentials and a type constant taken from PlatformType.
 */
namespace cn.sharesdk.unity3d
{
    public class DevInfoSet
    {
        /// <summary>
        /// Every field starts as a new instance, so a fresh DevInfoSet is fully populated. Building
        /// it also constructs WeChat, which reads the static WeChat config at that moment.
        /// </summary>
        public SinaWeiboDevInfo sinaweibo = new SinaWeiboDevInfo();
        public QQ qq = new QQ();
        public QZone qzone = new QZone();
        public WeChat wechat = new WeChat();
        public WeChatMoments wechatMoments = new WeChatMoments();
    }

    /// <summary>
    /// Enable starts as true for every platform subclass unless it is changed.
    /// </summary>
    public class DevInfo
    {
        /** 是否开启 */
        public bool Enable = true;
    }

    public class SinaWeiboDevInfo : DevInfo
    {
        /** 编辑器上显示时的排序号 */
        public string SortId = "4";
        /** 新浪微博的 App Key */
        public string AppKey = "YOUR_SINAWEIBO_APP_KEY";
        /** 新浪微博的 App Secret */
        public string AppSecret = "YOUR_SINAWEIBO_APP_SECRET";
        /** 新浪微博的回调地址 */
        public string RedirectUrl = "http://share.example/";
        /** 是否使用客户端分享 */
        public bool ShareByAppClient = true;
        /** 新浪微博对应Type值 */
        public const int type = (int)PlatformType.SinaWeibo;
    }


    /// <summary>
    /// QQ and QZone carry the same set of fields and differ only in their SortId and type constant.
    /// </summary>
    public class QQ : DevInfo
    {
        /** 编辑器上显示时的排序号 */
        public string SortId = "2";
        /** 应用 ID*/
        public string AppId = "YOUR_QQ_APP_ID";
        /** 应用 AppKey */
        public string AppKey = "YOUR_QQ_APP_KEY";
        /** 是否使用客户端分享 */
        public bool ShareByAppClient = true;
        /** qqType值 */
        public const int type = (int)PlatformType.QQ;
    }

    public class QZone : DevInfo
    {
        /** 编辑器上显示时的排序号 */
        public string SortId = "1";
        /** 应用 ID*/
        public string AppId = "YOUR_QQ_APP_ID";
        /** 应用 AppKey */
        public string AppKey = "YOUR_QQ_APP_KEY";
        /** 是否使用客户端分享 */
        public bool ShareByAppClient = true;
        /** qzoneType值 */
        public const int type = (int)PlatformType.QZone;
    }

    /// <summary>
    /// AppId and AppSecret are field initializers, so they capture ShareSDKAndroidWeChatConfig's
    /// values when a WeChat is constructed. If ConfigShareSdk has not run yet, both are empty
    /// strings, and calling it later does not update an existing instance. BypassApproval starts as
    /// false.
    /// </summary>
    public class WeChat : DevInfo
    {
        /** 编辑器上显示时的排序号 */
        public string SortId = "5";
        /** 应用 ID*/
        public string AppId = ShareSDKAndroidWeChatConfig.GetAppId();
        /** 应用 AppSecret */
        public string AppSecret = ShareSDKAndroidWeChatConfig.GetAppSecret();
        /** 微信type值 */
        public const int type = (int)PlatformType.WeChat;
        /** 忽略微信审核 */
        public bool BypassApproval;
    }
}
