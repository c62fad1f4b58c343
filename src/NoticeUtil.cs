/*
 * Forwards notification requests to a static Java class through Unity's Android bridge. Every
 * public method goes through SendMSG, which logs the method name and then calls that static method
 * on one cached AndroidJavaClass with the packed arguments.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class NoticeUtil
{

    private const string NoticeClassName = "com.unity3d.util.UnityNotificationManager";
    private static AndroidJavaClass m_NoticeUtil;


    /// <summary>
    /// Created on first use and reused for every later call.
    /// </summary>
    private static AndroidJavaClass M_NoticeUtil
    {
        get
        {
            if (m_NoticeUtil == null)
            {
                m_NoticeUtil = new AndroidJavaClass(NoticeClassName);
            }
            return m_NoticeUtil;
        }
    }


    public static void SendNotification(int id, string delayMs, string title, string message, string ticker = "", int sound = 1, int vibrate = 1, int lights = 1, string largeIconResource = "", string smallIconResource = "", int bgColor = 1, int executeMode = 2, string unityClass = "")
    {
        // The thirteen values are packed into SendMSG's params array in this order, which must
        // match the parameters of the Java method.
        SendMSG("SetNotification", id, delayMs, title, message, ticker, sound, vibrate, lights, largeIconResource, smallIconResource, bgColor, executeMode, unityClass);
    }
    public static void SendRepeatingNotification(int id, string delayMs, string title, string message, string ticker = "", int sound = 1, int vibrate = 1, int lights = 1, string largeIconResource = "", string smallIconResource = "", int bgColor = 1, int executeMode = 2, string unityClass = "")
    {
        SendMSG("SetRepeatingNotification", id, delayMs, title, message, ticker, sound, vibrate, lights, largeIconResource, smallIconResource, bgColor, executeMode, unityClass);
    }

    public static void CancelNotification()
    {

        // Sent with an empty argument array.
        SendMSG("CancelAll");

    }
    public static void SendMSG(string funcName, params object[] obj)
    {


        LogManager.instance.DebugLog("local notice" +funcName);
        M_NoticeUtil.CallStatic(funcName, obj);

    }
}
