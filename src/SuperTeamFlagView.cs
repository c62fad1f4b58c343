/*
 * The team flag screen view. Awake subscribes to data-view selection and raises the open event
 * with itself so the controller can bind to it; OnDestroy unsubscribes and raises the close event.
 * Item selection, upload and photo-pick clicks are relayed as events. The view shows previews by
 * texture or by name and loads photos from a local file path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperTeamFlagView : BaseView
{
    [SerializeField]
    private UIExtendDataView m_DataView;
    [SerializeField]
    private UIPhoto m_PreviewPhoto;
    [SerializeField]
    private PopupClose m_PopupClose;

    void Awake()
    {
        m_DataView.ItemSelected += ItemSelected;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMFLAG_VIEW_OPEN, this);
    }
    void OnDestroy()
    {
        m_DataView.ItemSelected -= ItemSelected;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMFLAG_VIEW_CLOSE);
    }
    public void RefreshDataView(SuperTeamFlagCollection flagCollection)
    {
        m_DataView.DataCollection = flagCollection;
    }
    private void ItemSelected(int cellIndex, int dataIndex, string message)
    {
        // Sends the data index rather than the cell index, because the controller uses it as the
        // preset array index.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMFLAG_ITEM_SELECT, dataIndex);
    }
    public void ShowPreview(Texture texture)
    {
        m_PreviewPhoto.SetMainTexture(texture);
    }
    public void ShowPreview(string value)
    {
        m_PreviewPhoto.textureName = value;
    }
    private void OnUploadClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMFLAG_UPLOAD_GUIDON_CLICK);
    }
    public void CloseView()
    {
        m_PopupClose.Close();
    }

    private void OnSelectPhotosClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMFLAG_SELECT_PHOTOS_CLICK);
    }
    public void LoadPhoto(string path, System.Action<Texture2D, byte[]> onLoadEnd)
    {
        StartCoroutine(BeginLoadPhoto(path, onLoadEnd));
    }
    private IEnumerator BeginLoadPhoto(string path, System.Action<Texture2D, byte[]> onLoadEnd)
    {
        using (WWW www = new WWW("file:///" + path))
        {
            yield return www;
            // The callback runs only on success; a failure is just logged, so the controller keeps
            // its previous photo data.
            if (string.IsNullOrEmpty(www.error))
            {
                if (null != onLoadEnd)
                {
                    // Both the texture and the raw bytes are handed over: the texture for the
                    // preview and the bytes for a later upload.
                    onLoadEnd(www.texture, www.bytes);
                }
            }
            else
            {
                Singleton<LogManager>.instance.DebugLogError(www.error);
            }
        }
    }
}
