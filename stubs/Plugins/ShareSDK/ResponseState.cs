// Stand-in for the ShareSDK plugin (cn.sharesdk.unity3d.ResponseState): how a share request ended.
namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
        Success = 1,
        Fail = 2,
        Cancel = 3
    }
}
