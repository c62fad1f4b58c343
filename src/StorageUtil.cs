/*
 * Asks an Android Java helper's GetFreeDiskSpace for free storage and reports whether it is at
 * least the requested size, logging both numbers; a request of zero returns false without any
 * query.
 */
using UnityEngine;

public class StorageUtil
{
    public StorageUtil()
    { }

    private static long GetAvailableStorage()
    {
        // The using block disposes the Java class handle after the call.
        using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.util.StorageUtil"))
        {
            return jo.CallStatic<long>("GetFreeDiskSpace");
        }
    }

    public static bool HasEnoughStorage(long value)
    {
        if (value == 0)
            return false;

        long curStorage = StorageUtil.GetAvailableStorage();

        Singleton<LogManager>.instance.DebugLog("curStorage:" + curStorage);
        Singleton<LogManager>.instance.DebugLog("filesize:" + value);
        Singleton<LogManager>.instance.DebugLog("1  curStorage >= value:" + (curStorage >= value));
        Singleton<LogManager>.instance.DebugLog("2  curStorage >= value:" + (curStorage >= (value)));


        return curStorage >= value;
    }
}
