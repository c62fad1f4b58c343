using System;
using UnityEngine;

/// <summary>
/// Root behaviour of the update scene (State.StateUpdate): it starts the PatchDownloadCtrl flow
/// (version check, package, config tables, resources), reports its steps and errors, and goes on
/// to the login scene when the flow ends. Errors get their text through RequestErrorCode.
/// </summary>
public class StateUpdate : MonoBehaviour
{
    public static StateUpdate instance;

    void Awake()
    {
        instance = this;
        // The scene holds the patch flow; without one here the update would never start.
        if (FindObjectOfType(typeof(PatchDownloadCtrl)) == null)
        {
            gameObject.AddComponent<PatchDownloadCtrl>();
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Shows the error of a step; retry tells whether the step may be tried again.
    /// </summary>
    public void UpdateErrorMsg(Flow flow, ErrorCode code, string ex, bool retry = true)
    {
        RequestErrorCode request = gameObject.GetComponent<RequestErrorCode>();
        if (request == null)
        {
            request = gameObject.AddComponent<RequestErrorCode>();
        }
        request.UpdateCurFailureStep(flow, code, ex, delegate (string title, string error)
        {
            Singleton<LogManager>.instance.DebugLogError("Update failed: " + title + " " + error + (retry ? string.Empty : " (no retry)"));
        });
    }

    public void UpdateErrorMsg_Code(ErrorCode code)
    {
        UpdateErrorMsg(CurFlow, code, string.Empty);
    }

    public void CheckException(long responseCode, string error)
    {
        UpdateErrorMsg(CurFlow, ErrorCode.NetworkError, ":" + responseCode + " " + error);
    }

    public void CheckException(string error)
    {
        UpdateErrorMsg(CurFlow, ErrorCode.NetworkError, ":" + error);
    }

    private Flow CurFlow
    {
        get { return PatchDownloadCtrl.instance != null ? PatchDownloadCtrl.instance.M_CurFlow : Flow.Invaild; }
    }

    public void JumpToPackageUrl(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Asks before a download of this size when the network is not Wi-Fi; on Wi-Fi it goes on.
    /// </summary>
    public void OpenWifiDlg(long size, Action confirm)
    {
        Singleton<LogManager>.instance.DebugLog("Resources to download: " + size + " bytes");
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            confirm();
        }
    }

    public void FinishConfigDataVersion(bool isDownload, Action loadConfigData)
    {
        Step(isDownload ? "config tables downloaded" : "config tables up to date");
        loadConfigData();
    }

    public void BeginDownloadPackage() { Step("downloading package"); }
    public void FinishDownloadPackage() { Step("package downloaded"); }
    public void BeginDownloadConfigData() { Step("downloading config tables"); }
    public void BeginDownloadRes() { Step("downloading resources"); }
    public void FinishDownloadRes() { Step("resources downloaded"); }
    public void BeginDownloadOBB() { Step("downloading OBB"); }
    public void FinishDownloadOBB() { Step("OBB downloaded"); }

    private void Step(string step)
    {
        Singleton<LogManager>.instance.DebugLog("Update: " + step);
    }

    /// <summary>
    /// The update is done: on to the login scene.
    /// </summary>
    public void GotoNextState()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLogin);
    }
}
