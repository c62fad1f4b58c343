// Stand-in for the ShareSDK plugin (cn.sharesdk.unity3d.ShareSDK): plain, answers as a device with no share app or account signed in.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler shareHandler;

        int reqID;

        /// <summary>Every share fails: no platform client is installed and no account is signed in.</summary>
        public int ShareContent(PlatformType platform, ShareContent content)
        {
            reqID++;
            Hashtable result = new Hashtable();
            result["error_msg"] = "no " + platform + " account on this device";
            if (shareHandler != null)
                shareHandler(reqID, ResponseState.Fail, platform, result);
            return reqID;
        }
    }
}
