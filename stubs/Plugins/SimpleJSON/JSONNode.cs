// Stand-in for SimpleJSON's JSONNode, as MyJSON.JsonData hands its members out: a view of a LitJson value.
using LitJson;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly LitJson.JsonData data;

        public JSONNode(LitJson.JsonData data)
        {
            this.data = data;
        }

        /// <summary>The value as text ("" for null).</summary>
        public string Value
        {
            get { return data == null ? string.Empty : data.IsString ? (string)data : data.ToString(); }
        }

        public int AsInt
        {
            get { return data == null ? 0 : data.ToInt(); }
        }

        public override string ToString()
        {
            return data == null ? "null" : data.ToJson();
        }
    }
}
