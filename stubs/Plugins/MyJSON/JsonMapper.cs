// Stand-in for the game's MyJSON library (LitJson under another name): hands on to the LitJson package's JsonMapper.
namespace MyJSON
{
    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return (JsonData)LitJson.JsonMapper.ToWrapper(() => new JsonData(), json);
        }

        public static T ToObject<T>(string json)
        {
            return LitJson.JsonMapper.ToObject<T>(json);
        }

        public static string ToJson(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }
    }
}
