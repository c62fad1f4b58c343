// Stand-in for the native gallery plugin's NativeIOSDelegate: a named object that the native side answers to with a JSON message.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeIOSDelegate : MonoBehaviour
{
    private Action<Dictionary<string, object>> callback;

    public static NativeIOSDelegate CreateNativeIOSDelegate(Action<Dictionary<string, object>> callback)
    {
        GameObject go = new GameObject("NativeIOSDelegate_" + Guid.NewGuid().ToString("N"));
        NativeIOSDelegate d = go.AddComponent<NativeIOSDelegate>();
        d.callback = callback;
        return d;
    }

    /// <summary>The native side's answer (a JSON object): handed to the callback once, then the object goes.</summary>
    public void CallDelegate(string json)
    {
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
        Dictionary<string, object> args = new Dictionary<string, object>();
        foreach (string key in data.Keys)
        {
            LitJson.JsonData value = data[key];
            args[key] = value == null ? null : value.IsString ? (object)(string)value : value.IsBoolean ? (object)(bool)value : value.ToJson();
        }
        callback(args);
        Destroy(gameObject);
    }
}
