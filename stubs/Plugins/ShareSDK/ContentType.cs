// Stand-in for the ShareSDK plugin (cn.sharesdk.unity3d.ContentType): the kinds of shared content.
namespace cn.sharesdk.unity3d
{
    public enum ContentType
    {
        Auto = 0,
        Image = 2,
        Webpage = 4
    }
}
