/*
 * Clicking takes a screenshot, and Update polls every frame until the file at picPath exists, then
 * opens the share popup once.
 */
using System.IO;
using UnityEngine;

public class ButtonOpenShare : MonoBehaviour {
    [SerializeField]
    Popup m_PopupPanelShare;
    string picName = "Screenshot.png";
    string picPath;
    bool isScreenshot = false;

    void Awake() {
        picPath = VersionConfig.GetScreenShotPath() + picName;
    }

    void OnClick() {
        if (File.Exists(picPath)) {
            // Removing the previous image first stops Update from opening the popup on a stale
            // file.
            File.Delete(picPath);
        }
        Application.CaptureScreenshot(picName);
        isScreenshot = true;
    }

    void Update() {
        if (isScreenshot && File.Exists(picPath)) {
            m_PopupPanelShare.Open();
            isScreenshot = false;
        }
    }

}
