// Stand-in for the Unity engine (AndroidJavaClass, AndroidJavaObject, AndroidJNIHelper): nothing Android runs; calls answer null or zero.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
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
