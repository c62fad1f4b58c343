// Stand-in for the ShareSDK plugin (cn.sharesdk.unity3d.PlatformType): the share platforms the game names.
namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1,
        QZone = 6,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24
    }
}
