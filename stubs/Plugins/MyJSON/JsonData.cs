// Stand-in for the game's MyJSON library (LitJson under another name): a JsonData of the LitJson package whose children are MyJSON.JsonData too.
using System.Collections.Generic;
using LitJson;
using SimpleJSON;

namespace MyJSON
{
    public class JsonData : LitJson.JsonData
    {
        public JsonData() { }
        public JsonData(bool value) : base(value) { }
        public JsonData(double value) : base(value) { }
        public JsonData(int value) : base(value) { }
        public JsonData(long value) : base(value) { }
        public JsonData(string value) : base(value) { }

        public static implicit operator JsonData(bool value) { return new JsonData(value); }
        public static implicit operator JsonData(double value) { return new JsonData(value); }
        public static implicit operator JsonData(int value) { return new JsonData(value); }
        public static implicit operator JsonData(long value) { return new JsonData(value); }
        public static implicit operator JsonData(string value) { return new JsonData(value); }

        public new JsonData this[string key]
        {
            get { return Own(base[key]); }
            set { base[key] = value; }
        }

        public new JsonData this[int index]
        {
            get { return Own(base[index]); }
            set { base[index] = value; }
        }

        public new int Add(object value)
        {
            return base.Add(value as LitJson.JsonData ?? Wrap(value));
        }

        public void RemoveAt(int index)
        {
            ((System.Collections.IList)this).RemoveAt(index);
        }

        /// <summary>Whether an item of this array (or a value of this object) equals the given value.</summary>
        public bool Contains(object value)
        {
            if (!IsArray && !IsObject) return false;
            for (int i = 0; i < Count; i++)
            {
                if (SameValue(base[i], value))
                    return true;
            }
            return false;
        }

        static bool SameValue(LitJson.JsonData item, object value)
        {
            if (item == null || value == null) return item == null && value == null;
            if (value is string) return item.IsString && (string)item == (string)value;
            if (value is bool) return item.IsBoolean && (bool)item == (bool)value;
            if (item.IsInt || item.IsLong || item.IsDouble)
                return JsonDataExtensions.ToDouble(item) == System.Convert.ToDouble(value);
            return false;
        }

        public int ToInt() { return JsonDataExtensions.ToInt(this); }
        public long ToLong() { return JsonDataExtensions.ToLong(this); }
        public byte ToByte() { return JsonDataExtensions.ToByte(this); }
        public float ToFloat() { return JsonDataExtensions.ToFloat(this); }
        public double ToDouble() { return JsonDataExtensions.ToDouble(this); }
        public bool ToBoolean() { return JsonDataExtensions.ToBoolean(this); }

        /// <summary>Members of an object (or items of an array, keyed by index) as SimpleJSON nodes.</summary>
        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            if (IsObject)
            {
                foreach (string key in Keys)
                    yield return new KeyValuePair<string, JSONNode>(key, new JSONNode(base[key]));
            }
            else if (IsArray)
            {
                for (int i = 0; i < Count; i++)
                    yield return new KeyValuePair<string, JSONNode>(i.ToString(), new JSONNode(base[i]));
            }
        }

        static JsonData Wrap(object value)
        {
            if (value == null) return null;
            if (value is bool) return new JsonData((bool)value);
            if (value is int) return new JsonData((int)value);
            if (value is long) return new JsonData((long)value);
            if (value is double || value is float) return new JsonData(System.Convert.ToDouble(value));
            if (value is string) return new JsonData((string)value);
            // other numbers (byte, short, uint, ...) as LitJson would store them
            return new JsonData(System.Convert.ToInt64(value));
        }

        // A child that came in as a plain LitJson.JsonData is read through a MyJSON copy of it.
        static JsonData Own(LitJson.JsonData data)
        {
            // A child stored as a plain LitJson.JsonData comes back in this stub as a new MyJSON
            // copy made by writing it to JSON and reading it again, so changes made through it do
            // not reach this parent, unlike LitJson, which MyJSON renames and whose indexer hands
            // back the stored child itself.
            if (data == null || data is JsonData) return (JsonData)data;
            return JsonMapper.ToObject(data.ToJson());
        }
    }
}
