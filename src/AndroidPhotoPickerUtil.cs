/*
 * Starts a native Android photo activity through Unity's Java bridge with the current activity,
 * type, target path and size, then flags the client socket to keep running in the background.
 */
using UnityEngine;

public class AndroidPhotoPickerUtil
{
    public static void StartPhoto(string type){
        // Defaults the output size to 256 by 256.
        StartPhoto(type,256,256);
    }

    public static void StartPhoto(string type,int width,int height){
        AndroidJavaObject jo  = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.takephoto.TakePhotoActivity");
        jc.CallStatic("TakePhoto", jo,type, VersionConfig.GetTagetPhotoFullName(), width, height);

        Singleton<ClientSocket>.instance.background = true;
        Singleton<LogManager>.instance.DebugLog("Socket Run in Background");
    }
}
