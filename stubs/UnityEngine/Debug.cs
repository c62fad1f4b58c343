// Stand-in for the Unity engine (UnityEngine.Debug): writes to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(null, message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		/// <summary>
		/// Draws nothing here; in Unity the ray appears as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (kind == null) Console.Out.WriteLine(text);
			else Console.Error.WriteLine(kind + ": " + text);
		}
	}
}
