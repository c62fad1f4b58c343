// Stand-in for the Unity engine (AndroidJavaClass, AndroidJavaObject, AndroidJNIHelper): nothing Android runs; calls answer null or zero, but for a few answers of the game's Java plugin about this machine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        // What the game's own Java plugin (com.unity3d.util) answers about this machine, where null would stop the game.
        static readonly Dictionary<string, Func<object>> s_Plugin = new Dictionary<string, Func<object>>
        {
            { "com.unity3d.util.StorageUtil.GetFreeDiskSpace", () => new DriveInfo(Directory.GetCurrentDirectory()).AvailableFreeSpace },
            { "com.unity3d.util.BaseUtil.GetBigDataIndexAndroid", () => new byte[4] },   // an empty index: no assets are packed in the app
            { "com.unity3d.util.BaseUtil.isConnected", () => "5|" },                      // "code|detail", 5 = Wi-Fi, as internetReachability says
        };
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Func<object> answer;
            return s_Plugin.TryGetValue(m_ClassName + "." + methodName, out answer) ? (T)answer() : default(T);
        }
        public T Get<T>(string fieldName) { return default(T); }
        // A Java object field (UnityPlayer.currentActivity) answers a blank object whose calls answer null or zero.
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
        public void SetStatic<T>(string fieldName, T val) { }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array) { return default(ArrayType); }
    }
}
