/*
 * Popup view for the head picture. It reports its lifetime as open and close events so its
 * controller can attach to it, and it forwards clicks as events. Photos are read from local files
 * with WWW and handed back as a texture plus raw bytes. The picture is scaled so its shorter side
 * fills a fixed 230 frame, and an arrow shows which side overflows.
 */
using System;
using System.Collections;
using UnityEngine;

public class AddHeadIconView : BaseView
{
    /// <summary>
    /// Length, in local scale units, that the picture's shorter side is fitted to.
    /// </summary>
    const float KUANG = 230f;

    [SerializeField]
    UIPhoto m_PicTexture;
    [SerializeField]
    GameObject m_JianTou;
    [SerializeField]
    GameObject m_JianTou2;
    [SerializeField]
    PopupClose m_PopupClose;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ADDHEADICON_VIEW_OPEN, new object[] { this });
        m_JianTou.SetActive(false);
        m_JianTou2.SetActive(false);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ADDHEADICON_VIEW_CLOSE, new object[] { });
    }

    public void ViewClose()
    {
        m_PopupClose.Close();
    }

    public void InitPicTexture(string headTime)
    {
        // MotifyPic is passed as the callback, so the frame is fitted once the existing picture is
        // set.
        m_PicTexture.SetTextureName(headTime, MotifyPic);
    }

    void OnTakePhotoClick()
    {
        LogManager.instance.DebugLog("OnTakePhotoClick");

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ADDHEADICON_VIEW_TAKEPHOTO_CLICK, new object[] { });
    }

    void OnUploadImageClick()
    {
        LogManager.instance.DebugLog("OnUploadImageClick");

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ADDHEADICON_VIEW_UPLOADIMAGE_CLICK, new object[] { });
    }

    public void LoadPhoto(string path, Action<Texture2D, byte[]> onLoadEnd)
    {
        StartCoroutine(BeginLoadPhoto(path, onLoadEnd));
    }

    IEnumerator BeginLoadPhoto(string path, Action<Texture2D, byte[]> onLoadEnd)
    {
        // The path is turned into a file URL; on error the callback is skipped and only the error
        // is logged.
        using (WWW www = new WWW("file:///" + path))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                if (onLoadEnd != null)
                {
                    onLoadEnd(www.texture, www.bytes);
                }
            }
            else
            {
                LogManager.instance.DebugLogError(www.error);
            }
        }
    }

    public void RefreshPic(Texture2D texture)
    {
        m_PicTexture.mainTexture = texture;

        MotifyPic();
    }

    void MotifyPic()
    {
        // x follows the texture width and y the height. Example: 460 wide by 920 tall gives a
        // scale of 0.5 and a size of 230 by 460, with m_JianTou shown. 920 by 460 gives 460 by
        // 230, with m_JianTou2 shown. A square becomes 230 by 230 with no arrow.
        float imageHeight = m_PicTexture.mainTexture.width;
        float imageWidth = m_PicTexture.mainTexture.height;

        float x = imageHeight;
        float y = imageWidth;

        m_JianTou.SetActive(false);
        m_JianTou2.SetActive(false);
        if (imageHeight < imageWidth)
        {
            float fscal = KUANG / imageHeight;

            x = KUANG;
            y = imageWidth * fscal;
            m_JianTou.SetActive(true);
        }
        else if (imageHeight > imageWidth)
        {
            float fscal = KUANG / imageWidth;

            y = KUANG;
            x = imageHeight * fscal;
            m_JianTou2.SetActive(true);
        }
        else
        {
            float fscal = KUANG / imageWidth;

            y = KUANG;
            x = imageHeight * fscal;
        }

        m_PicTexture.transform.localScale = new Vector3(x, y, 1);
    }
}
