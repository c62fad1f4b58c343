/*
 * Shows a debug panel over the current Android activity. Start fetches that activity; OnGUI shows
 * its GetLog text, the cached user name and a send button that calls showLoginView. Update polls
 * isLogined each frame and copies the GetLoginName value while it is true.
 */
using UnityEngine;

public class Scripts : MonoBehaviour
{

    AndroidJavaObject sdk;

    string username;

    // Use this for initialization
    void Start()
    {
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        sdk = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
    }

    void OnGUI()
    {
        GUILayout.Label("     " + sdk.Call<string>("GetLog") + "\n");
        GUILayout.Label("     " + username);
        // The button has a fixed 100 by 40 pixel rectangle at 240, 250.
        if (GUI.Button(new Rect(240, 250, 100, 40), "send"))
        {
            showLoginView();
        }
    }

    void showLoginView()
    {
        sdk.Call("showLoginView");
    }

    // Update is called once per frame
    void Update()
    {
        if (sdk.Call<bool>("isLogined"))
        {
            username = sdk.Call<string>("GetLoginName");
        }
    }
}
