/*
 * Installs the Android platform at startup and starts its SDK. For two named platforms it keeps
 * the patch download controller disabled until SDK initialisation succeeds, and on success it sets
 * the shared platform state to Inited.
 */
using System;
using UnityEngine;

public class PlatformInit : MonoBehaviour
{
    private void Awake()
    {
        // This runs in Awake so the platform is set before Start uses it.
        Singleton<Platform>.instance.platform = Singleton<AndroidPlatform>.instance;
        SetStateUpdate(false);
    }

    private void Start()
    {
        Singleton<Platform>.instance.platform.initSDK();
    }

    private void OnInitSuccess(string json)
    {
        Singleton<Platform>.instance.state = Platform.State.Inited;
        SetStateUpdate(true);
    }

    private void SetStateUpdate(bool inited)
    {
        if (Singleton<Platform>.instance.platform.platformName == "JodoPlay" || Singleton<Platform>.instance.platform.platformName == "JDShine")
        {
            UnityEngine.Object obj = UnityEngine.Object.FindObjectOfType(typeof(PatchDownloadCtrl));
            if (obj != null)
            {
                (obj as PatchDownloadCtrl).enabled = inited;
            }
        }
    }
}
