/*
 * Drives a live webcam preview on an NGUI texture. Start caches the device list, stores this
 * instance for GetInstance, picks a device name and starts getCameraDevice. That coroutine waits
 * for webcam permission and, only if it is granted, creates a 400x300, 12 fps WebCamTexture, shows
 * it on box and plays it. chanceCamera stops the feed, toggles between the first two devices,
 * turns box 180 degrees around Y and starts the coroutine again. GetInstance returns null until
 * Start has run.
 */
using UnityEngine;
using System.Collections;

public class CamController : MonoBehaviour
{

    public string deviceName;
    public GameObject box;
    WebCamTexture tex;
    public UILabel label;
    [SerializeField]
    private PopupClose m_PopupClose;
    static CamController m_CamController;

    PictureModel m_PictureModel;

    WebCamDevice[] devices;
    public static CamController GetInstance()
    {
        return m_CamController;
    }

    void Start()
    {
        devices = WebCamTexture.devices;
        m_CamController = this;
        m_PictureModel = PictureModel.singlen();

        // Starts on the device at index 1 when present, otherwise on the only camera.
        if (devices.Length > 0)
        {
            deviceName = devices[devices.Length > 1 ? 1 : 0].name;
        }
        StartCoroutine(getCameraDevice());
    }

    /// <summary>
    /// Each call creates a new WebCamTexture and assigns it to tex; a denied permission leaves tex
    /// unchanged.
    /// </summary>
    IEnumerator getCameraDevice()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);

        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            tex = new WebCamTexture(deviceName, 400, 300, 12);
            
            box.GetComponent<UITexture>().mainTexture = tex;
            tex.Play();
        }
  
    }

    public  void myDestroy()
	{
        if (tex != null)
        {
            tex.Stop();
        }

    }   

    /// <summary>
    /// Pauses the feed, copies its current pixels into a new Texture2D, stops the feed and shows a
    /// prompt; nothing happens when no feed was ever created.
    /// </summary>
    private void cutPicture()
    {
        if (tex != null)
        {
            tex.Pause();         
            Texture2D snap = new Texture2D(tex.width, tex.height);
            snap.SetPixels(tex.GetPixels());
            snap.Apply();
            tex.Stop();
          
        
            PromptDlg.getInstance.initSimple("您的头像已更新！", -250);
            
        }
    }

    /// <summary>
    /// Switches to device 1 only when the current name is device 0's and a second device exists;
    /// every other case goes back to device 0.
    /// </summary>
    private void chanceCamera()
    {
        tex.Stop();
        if (devices.Length > 1 && deviceName == devices[0].name)
        {
            deviceName = devices[1].name;
        }
        else
        {
            deviceName = devices[0].name;
        }
		// The 180 degree turn is applied on every switch, so two switches bring box back to its
		// first orientation.
		box.transform.Rotate(new Vector3(0, 180, 0));
        StartCoroutine(getCameraDevice());
    }

    public void OnPopupClose()
    {
        m_PopupClose.Close();
    }
}
