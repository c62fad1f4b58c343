// Stand-in for the ShareSDK plugin's MiniJSON: writes JSON through the LitJson package.
namespace cn.sharesdk.unity3d
{
    public class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return LitJson.JsonMapper.ToJson(json);
        }
    }
}
