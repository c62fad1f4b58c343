// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Each set or delete call rewrites the whole file at once, unlike Unity, which writes to disk
	/// only on Save or on quit; values are read from the file only on first use.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// One entry a line: key, a tab, kind letter (i, f, s) and value, with \\, \t and \n escaped.
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return s_Values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, char kind, string value) { Values[key] = kind + value; Save(); }
		static string Get(string key, char kind)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.Length > 0 && v[0] == kind ? v.Substring(1) : null;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var pair in Values) sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		internal static void ResetState() { s_Values = null; }
	}
}
