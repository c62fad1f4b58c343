// Stand-in for the Unity engine (UnityEngine.Application): paths under the working directory, scenes through EngineLoop.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string s_LoadedName = "";

		static string Folder(string name)
		{
			string path = Path.Combine(Directory.GetCurrentDirectory(), name);
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}
		public static string persistentDataPath { get { return Folder("PersistentData"); } }
		public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }
		public static string dataPath { get { return Folder("Data"); } }

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}
		/// <summary>
		/// This is always LAN here, whatever the network. Unity reports the device's real
		/// reachability.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static void Quit()
		{
			if (EngineLoop.Quitting) return;
			EngineLoop.Quitting = true;
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (!go.m_Destroyed) EngineLoop.Send(go, "OnApplicationQuit", null);
		}
		/// <summary>
		/// OpenURL does nothing here. Unity opens the address in the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { }
		/// <summary>
		/// No file is written here. Unity saves a PNG screenshot under that name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
		// No camera or microphone on this machine: a request finishes at once and is not granted.
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation(); }
		public static bool HasUserAuthorization(UserAuthorization mode) { return false; }

		public static string loadedLevelName { get { return s_LoadedName; } }
		public static void LoadLevel(string name) { EngineLoop.LoadScene(name, null); }
		public static void LoadLevel(int index) { EngineLoop.LoadScene(EngineLoop.SceneName(index), null); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); EngineLoop.LoadScene(name, op); return op; }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(EngineLoop.SceneName(index)); }

		internal static void SetLoaded(string name) { s_LoadedName = name; }
		internal static void ResetState() { s_LoadedName = ""; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum UserAuthorization { WebCam = 1, Microphone = 2 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
}
