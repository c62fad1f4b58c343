/*
 * Drives the head-icon upload popup. On view init it shows the current head picture and listens
 * for the platform's photo-taken callback. A taken photo is read from a fixed file path through
 * the view, and its bytes are kept for upload. Upload posts those bytes to the character server,
 * sends the returned key over the game socket, deletes the photo file and closes the view. Reset
 * drops the photo callback subscription.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class AddHeadIconControl : BaseViewControl<AddHeadIconView>
{
    AddHeadIconView m_View { get { return acn; } }
    byte[] m_CurTextureData;
    /// <summary>
    /// Blocks a second upload while one is in flight; it is cleared when the upload callback runs,
    /// whether it succeeded or not.
    /// </summary>
    bool m_bIsUploading;

    #region override

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ADDHEADICON_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ADDHEADICON_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ADDHEADICON_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.ADDHEADICON_VIEW_TAKEPHOTO_CLICK, OnTakePhotoClick);
        AddSingleViewEvent(GameEvent.ADDHEADICON_VIEW_UPLOADIMAGE_CLICK, OnUploadImageClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (m_View != null)
        {
            m_bIsUploading = false;
            m_View.InitPicTexture(DataShortcut.GetMyDetail().strHeadTime);

            // Subscribed on each view init, so Reset has to run before the next init or the
            // handler is added twice.
            PlatformListener.OnTakePhotoSuccessHandler += OnTakePhotoSuccessHandler;
        }
        else
        {
            LogManager.instance.DebugLogError("AddAlbum View Missing!");
        }
    }

    public override void Reset()
    {
        PlatformListener.OnTakePhotoSuccessHandler -= OnTakePhotoSuccessHandler;
    }

    void OnTakePhotoSuccessHandler(string json)
    {
        LoadPhoto();
    }

    void LoadPhoto()
    {
        m_View.LoadPhoto(VersionConfig.GetTagetPhotoFullName(), InitPhotoData);
    }

    void InitPhotoData(Texture2D texture, byte[] data)
    {
        // Kept until a successful upload clears it; upload clicks without a photo do nothing.
        m_CurTextureData = data;
        m_View.RefreshPic(texture);
    }

    protected override void OnUpdate()
    {
    }

    #endregion

    void CheckIphoneImage()
    {
        if (ImagePicker.IsSaveImageJPGFinish())
        {
            LoadPhoto();
            SetActive(false);
        }
    }

    void OnTakePhotoClick(params object[] objs)
    {
        Debug.Log("11111111111111111 11111");
        AndroidPhotoPickerUtil.StartPhoto("takeSave");
    }

    void OnUploadImageClick(params object[] objs)
    {
        if (m_CurTextureData != null && m_bIsUploading == false)
        {
            PopBytesToServer(m_CurTextureData);
        }
    }

    void PopBytesToServer(byte[] imageBytes)
    {
        m_bIsUploading = true;
        // The upload endpoint is the current server's character address plus "/upload/image".
        string uploadURL = ServerManager.instance.ReadServerInfoByID(Msg.serverID).charaddress;
        uploadURL += "/upload/image";
        m_View.StartCoroutine(BeginUpload(uploadURL, imageBytes));
    }

    IEnumerator BeginUpload(string url, byte[] imageBytes)
    {
        LogManager.instance.DebugLog("BeginUpload 1");
        // Completion is driven by this callback; the coroutine yields once and ends without
        // waiting for it.
        WebUploadToFileServer.UploadToGallery(url, imageBytes, delegate(bool isSuccess, string key)
        {
            if (isSuccess)
            {
                LogManager.instance.DebugLog("BeginUpload isSucess");
                ClientSocket.instance.SendMessage((int)SysMsg.CL_ACTIVITY, (int)MsgID_Activity.CC_PLAY_CUSTOM, new object[] { key });
                File.Delete(VersionConfig.GetTagetPhotoFullName());
                m_CurTextureData = null;
            }
            m_bIsUploading = false;
            m_View.ViewClose();
        });

        yield return 1;
    }
}
