// Stand-in for the game's own additions to LitJson (JsonData.ToInt, ToLong, ...): they read the LitJson package's values.
using System;
using System.Globalization;

namespace LitJson
{
    public static class JsonDataExtensions
    {
        public static long ToLong(this JsonData data)
        {
            IJsonWrapper w = data;
            switch (data.GetJsonType())
            {
                case JsonType.Int: return w.GetInt();
                case JsonType.Long: return w.GetLong();
                case JsonType.Double: return (long)w.GetDouble();
                case JsonType.Boolean: return w.GetBoolean() ? 1 : 0;
                case JsonType.String:
                    long l;
                    if (long.TryParse(w.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
                    return (long)double.Parse(w.GetString(), CultureInfo.InvariantCulture);
            }
            throw new InvalidCastException("JsonData of type " + data.GetJsonType() + " is not a number");
        }

        public static double ToDouble(this JsonData data)
        {
            IJsonWrapper w = data;
            switch (data.GetJsonType())
            {
                case JsonType.Double: return w.GetDouble();
                case JsonType.String: return double.Parse(w.GetString(), CultureInfo.InvariantCulture);
            }
            return data.ToLong();
        }

        public static int ToInt(this JsonData data)
        {
            return (int)data.ToLong();
        }

        public static byte ToByte(this JsonData data)
        {
            return (byte)data.ToLong();
        }

        public static float ToFloat(this JsonData data)
        {
            return (float)data.ToDouble();
        }

        public static bool ToBoolean(this JsonData data)
        {
            IJsonWrapper w = data;
            switch (data.GetJsonType())
            {
                case JsonType.Boolean: return w.GetBoolean();
                case JsonType.String:
                    string s = w.GetString();
                    return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
            }
            return data.ToDouble() != 0;
        }
    }
}
