/*
 * Controls the team flag screen. It registers view lifecycle and action events, fills the view
 * with the flag collection and previews the current flag. A flag value is empty (meaning preset
 * 0), a "FlagN" preset name, or an uploaded image name. Users either pick a preset or load a photo
 * from the device. On upload click, a loaded photo is sent to the file server and the returned key
 * is submitted as the guidon; otherwise a changed preset name is submitted directly. The
 * photo-taken handler is subscribed when the view initialises and removed in Reset.
 */
using System.Collections;
using UnityEngine;
using System;

public class SuperTeamFlagControl : BaseViewControl<SuperTeamFlagView>
{
    /// <summary>
    /// The photo size requested from the picker.
    /// </summary>
    private const int PHOTO_W = 960;
    private const int PHOTO_H = 720;

    /// <summary>
    /// Bytes of the last loaded photo; while set, an upload click sends the photo instead of a
    /// preset.
    /// </summary>
    private byte[] m_CurTextureData;
    /// <summary>
    /// True from the start of an upload until its callback, so a second click cannot start another
    /// upload.
    /// </summary>
    private bool m_bIsUploading;
    /// <summary>
    /// -1 means no preset has been chosen since the view opened.
    /// </summary>
    private int m_CurSelItem = -1;

	protected override void OnInit() 
    {

    }
    protected override void AddEvent()
	{
        AddCreateViewEvent(GameEvent.SUPERTEAMFLAG_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMFLAG_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMFLAG_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SUPERTEAMFLAG_ITEM_SELECT, OnItemSelect);
        AddSingleViewEvent(GameEvent.SUPERTEAMFLAG_UPLOAD_GUIDON_CLICK, OnUploadClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMFLAG_UPLOAD_GUIDON_ACK, OnUploadAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMFLAG_SELECT_PHOTOS_CLICK, OnSelectPhotosClick);
    }
    protected override void OnCreateView(params object[] objs) 
    {

    }
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            m_bIsUploading = false;
            m_CurSelItem = -1;
            acn.RefreshDataView(DataShortcut.M_SuperGroupData.GetFlagCollection());
            // Subscribed here and removed in Reset; every init needs a matching Reset to avoid
            // double handling.
            PlatformListener.OnTakePhotoSuccessHandler += OnTakePhotoSuccessHandler;
            UpdateView(DataShortcut.M_SuperGroupData.GetSelectTeamFlag());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperTeamFlag View Missing!");
        }
    }
    public void UpdateView(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            // An empty value falls back to preset 0: it is previewed, selected and stored as the
            // collection's index.
            value = SingletonBehaviour<AssetCache>.instance.m_DefineSuperTeamFlags[0].name;
            acn.ShowPreview(SingletonBehaviour<AssetCache>.instance.m_DefineSuperTeamFlags[0]);
            OnItemSelect(0);
            DataShortcut.M_SuperGroupData.GetFlagCollection().selectIndex = 0;
        }
        else if (value.StartsWith("Flag"))
        {
            // Only the last character is read as the index: "Flag3" gives 3, and "Flag12" would
            // give 2.
            int index = int.Parse(value.Substring(value.Length - 1));
            OnItemSelect(index);
            DataShortcut.M_SuperGroupData.GetFlagCollection().selectIndex = index;
        }
        else
        {
            // Any other value is treated as the texture name of an uploaded image.
            acn.ShowPreview(value);
        }
    }
    protected override void OnUpdate() 
    {

    }
	public override void Reset()
    {
        PlatformListener.OnTakePhotoSuccessHandler -= OnTakePhotoSuccessHandler;
    }

    private void OnItemSelect(params object[] objs)
    {
        // objs[0] is the boxed data index from the view, used directly as the preset array index.
        m_CurSelItem = (int)objs[0];
        Texture texture = SingletonBehaviour<AssetCache>.instance.m_DefineSuperTeamFlags[m_CurSelItem];
        acn.ShowPreview(texture);
    }

    private void OnUploadClick(params object[] objs)
    {
        if (null != m_CurTextureData)
        {
            if (!m_bIsUploading)
            {
                PopBytesToServer(m_CurTextureData);
            }
        }
        else if (m_CurSelItem != -1 && ("Flag" + m_CurSelItem) != DataShortcut.M_SuperGroupData.GetSelectTeamFlag())
        {
            SuperGroupMessage.OnSGUploadGuidonReq("Flag" + m_CurSelItem);
        }

        // The view closes on every click, whether or not anything was sent.
        acn.CloseView();
    }

    private void OnUploadAck(params object[] objs)
    {
        // 0 means success and needs no action; any other code shows the server's error text.
        int ret = (int)objs[0];
        if (ret == 0)
        {

        }
        else
        {
            MSGErrorCodeDialog(ret);
        }
    }

    private void MSGErrorCodeDialog(int ret)
    {
        if (ret != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(ret), -250);
        }
    }

    private void OnSelectPhotosClick(params object[] objs)
    {
        Debug.Log("22222222222222222222222222222222");
        // Opens the platform photo picker with the "takeSave" tag and the fixed size; the result
        // arrives through OnTakePhotoSuccessHandler.
        AndroidPhotoPickerUtil.StartPhoto("takeSave", PHOTO_W, PHOTO_H);
    }
    private void CheckIphoneImage()
    {
        // Loads the photo once the image picker reports the JPG as saved.
        if (ImagePicker.IsSaveImageJPGFinish())
        {
            LoadPhoto();
            SetActive(false);
        }
    }

    private void OnTakePhotoSuccessHandler(string json)
    {
        LoadPhoto();
    }

    private void LoadPhoto()
    {
        // Loads from the shared target photo path; InitPhotoData receives the result.
        acn.LoadPhoto(VersionConfig.GetTagetPhotoFullName(), InitPhotoData);
    }

    private void InitPhotoData(Texture2D texture, byte[] data)
    {
        // The bytes are kept for the next upload click while the texture is previewed.
        m_CurTextureData = data;
        acn.ShowPreview(texture);
    }

    private void PopBytesToServer(byte[] imageBytes)
    {
        string imageurl = VersionConfig.GetTagetPhotoFullName();

        acn.StartCoroutine(BeginUpload(imageBytes));
    }

    private IEnumerator BeginUpload(byte[] imageBytes)
    {
        m_bIsUploading = true;
        // The upload URL is the current server's char address followed by the thumbnail upload
        // path.
        string url = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress + VersionConfig.UploadThumbimage;
        WebUploadToFileServer.UploadToGallery(url, imageBytes,
            delegate(bool isSuccess, string key)
            {
                // In both outcomes the callback clears the uploading flag.
                if (isSuccess)
                {
                    UploadSucess(key);
                }
                else
                {
                    UploadFailure(key);
                }
                m_bIsUploading = false;
            });
        // The photo is dropped as soon as the upload starts, so a later click without a new photo
        // falls back to the preset logic.
        m_CurTextureData = null;
        yield return 1;
    }

    private void UploadSucess(string filename)
    {
        // The file server's returned key becomes the flag value sent to the server.
        SuperGroupMessage.OnSGUploadGuidonReq(filename);
    }

    private void UploadFailure(string filename)
    {
        Singleton<LogManager>.instance.DebugLog("UploadFailure:" + filename);
    }

}
