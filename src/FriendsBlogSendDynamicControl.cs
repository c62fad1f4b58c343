/*
 * Drives the screen for composing a blog post. It registers game events that route to the handlers
 * below, and each handler edits the shared FriendsBlogSendDynamicData through DataShortcut and
 * then refreshes acn. Photos come in from the camera callback or the multiple image picker and are
 * stored as bytes in the data's photo slots. On send, a post with photos and no song first uploads
 * each photo in a coroutine; every other post is submitted at once. m_IsSaveToDraftBox records
 * whether the post has content, and when the view is disabled with it set, a dialog offers to move
 * that content into the draft box.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// FriendsBlog发送动态界面业务控制类
/// </summary>
public class FriendsBlogSendDynamicControl : FriendsBlogSendDynamicBaseControl<FriendsBlogSendDynamicView>
{
    /// <summary>
    /// Set by RefreshSendBtnState whenever there is text, a photo or a song, and forced true by
    /// OnRefreshView. Cleared after a successful send or after either answer in the save dialog;
    /// read only by OnViewDisable.
    /// </summary>
    private bool m_IsSaveToDraftBox = false;

    /// <summary>
    /// Link text built by OnAddWebLink; empty means no link. OnSendClick hands it to acn before the
    /// post is sent.
    /// </summary>
    private string url = string.Empty;

    /// <summary>
    /// Size limit given to the multiple image picker; it has the same value as
    /// FriendsBlogSendDynamicData.m_PhotoMaxSize.
    /// </summary>
    private int maxSize = 1024;

    /// <summary>
    /// Image count given to the picker, matching the data's nine-photo cap m_MaxSendDynamicPhotos.
    /// </summary>
    private int maxImages = 9;

    public FriendsBlogSendDynamicControl()
        : base()
    {

    }

    protected override void OnInit()
    {
        SetActive(true);
    }

    #region EventHandler
    protected override void AddEvent()
    {
        base.AddEvent();

        AddCreateViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_VIEW_CLOSE);
        // Each AddSingleViewEvent pairs one game event with one handler below. The enable and
        // disable pair also adds and removes the input-changed subscription.
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_VIEW_ENABLE, OnViewEnable);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_VIEW_DISABLE, OnViewDisable);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_ADD_PHOTO_CLICK, OnAddPhotoClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_DELETE_PHOTO_CLICK, OnDelPhotoClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGREMIND_REFRESH_WIDGET, OnRefreshRemindWidget);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGMUSICSHARE_ITEM_CLICK, OnMusicShareItemClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_MUSIC_CLOSE_CLICK, OnMusicCloseClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_PLAY_MUSIC_CLICK, OnPlayMusicClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_PAUSE_MUSIC_CLICK, OnPauseMusicClick);
        // Raised when a draft is loaded back into this screen; OnRefreshView rebuilds the view
        // from the data.
        AddSingleViewEvent(GameEvent.FRIENDSBLOGDRAFTBOX_REFRESH, OnRefreshView);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_ADD_WEB_LINK, OnAddWebLink);
    }

    // 打开界面时回调
    protected override void OnCreateView(params object[] objs)
    {
    }

    // 创建控件绑定数据时回调
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;

            acn.InitPhotosDataView(data.GetSendDynamicPhotosDataCollection());
            acn.InitRemindUserPhotosDataView1(data.GetRemindUserPhotosDataCollection());

            // The add-link button state depends on whether the user's own account is official.
            acn.ChangeAddLinkBtn(DataShortcut.M_FriendsBlogUserData.GetMyInfomation().IsOfficial);
            // Each OnInitView adds one subscription and Reset removes one, so every init needs a
            // matching Reset, or a single camera result would load the photo several times.
            PlatformListener.OnTakePhotoSuccessHandler += OnTakePhotoSuccessHandler;

            base.OnInitView();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogSendDynamic View Missing!");
        }
    }

    private void OnViewEnable(params object[] objs)
    {
        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;

        // Each open starts from an empty post: acn is cleared, and the data is reset to Public
        // visibility, one empty add slot, no song and no remind users.
        acn.ClearView();
        data.ClearSendDynamic();

        // OnInputChanged is subscribed only while the view is enabled; OnViewDisable removes it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.FRIENDSBLOGSENDDYNAMIC_INPUT_CHANGED, OnInputChanged);
    }

    private void OnViewDisable(params object[] objs)
    {
        // When the post still holds content, the user is asked whether to keep it. Both answers
        // clear the data and the flag.
        if (m_IsSaveToDraftBox)
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpFriendBlogNoticeDlg(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_SAVE_TO_DRAFT_BOX_CONTENT],
               string.Empty,
              OnSaveConfirmClick,
              OnCancelClick);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.FRIENDSBLOGSENDDYNAMIC_INPUT_CHANGED, OnInputChanged);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        PlatformListener.OnTakePhotoSuccessHandler -= OnTakePhotoSuccessHandler;
    }

    private void OnSaveConfirmClick()
    {
        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;
        // The text, song id and photo list go to the draft box before the clear below empties the
        // post.
        DataShortcut.M_FriendsBlogDraftBoxData.AddInfoToWrite(data.M_SendDynamicInputContent, data.M_SongId, data.GetPhotosList());
        data.ClearSendDynamic();
        m_IsSaveToDraftBox = false;

        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FRIENDSBLOG_SAVESUC"], -250f);
    }

    private void OnCancelClick()
    {
        DataShortcut.M_FriendsBlogSendDynamicData.ClearSendDynamic();
        m_IsSaveToDraftBox = false;
    }

    /// <summary>
    /// Loads the saved camera image once the picker reports that its JPG is written, then
    /// deactivates the control.
    /// </summary>
    private void CheckIphoneImage()
    {
        if (ImagePicker.IsSaveImageJPGFinish())
        {
            LoadPhoto();
            SetActive(false);
        }
    }
    #endregion

    #region SendBlog
    protected override void OnSendClick(params object[] objs)
    {
        // Ignores send events whose first argument is not acn.
        if (acn == objs[0])
        {
            acn.RefreshURLContent(url);

            FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;

            // A post with photos and no song goes through PopBytesToServer, which calls
            // AddDynamicRequest after the uploads. Every other post is submitted at once.
            if (data.HasSendDynamicPhotos() && !data.HasSong())
            {
                acn.StartCoroutine(PopBytesToServer());
            }
            else
            {
                AddDynamicRequest();
            }
        }
    }

    private void AddDynamicRequest()
    {
        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;
        // Stays empty unless a GPS entry other than index 0 is chosen; index 0 is the blank "no
        // location" entry.
        string gpsName = string.Empty;

        if (data.IsShowGPSCity())
        {
            GPSInfo gpsInfo = data.GetGPSInfo();
            gpsName = gpsInfo.M_City;
        }

        // The text is passed through ProcessInputText and then HtmlWord.ProcessText. Photo names,
        // remind-user ids and the song id come from the data; the fourth argument is always 0.
        FriendsBlogMsg.OnBlogSubmitReq(
            HtmlWord.ProcessText(ProcessInputText(data.M_SendDynamicInputContent), false),
            (byte)data.M_SendDynamicAuth,
            gpsName,
            0,
            data.GetSendDynamicPhotoNames(),
            data.GetPhotoUserIndexs(),
            data.M_SongId,
            delegate(bool success)
            {
                Singleton<LogManager>.instance.DebugLog("OnBlogSubmitReq success  " + success);
                if (success)
                {
                    // Cleared before closing, so that OnViewDisable, if it runs, does not offer to
                    // save a post that was already sent.
                    m_IsSaveToDraftBox = false;
                    PromptDlg.getInstance.initSimple(LanguageKey.FRIENDSBLOG_DYNAMIC_SEND_SUCCESS, -250f);
                    OnCloseClick();

                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_FINISHED);
                }

                // The uploading panel is hidden whether the submit succeeded or failed.
                acn.OnUploadingOpen(false);
            });
    }

    /// <summary>
    /// Visits one photo slot per frame and starts an upload for each slot that has bytes but no
    /// server name; uploads finish asynchronously, possibly after the loop ends. Progress is shown
    /// against totalCount + 1. Example: with 3 photos the panel first shows 1 of 4, and then each
    /// finished slot shows 1, 2 and 3 of 4. Whichever branch brings uploadCount to totalCount
    /// decides between submitting and closing the panel.
    /// </summary>
    private IEnumerator PopBytesToServer()
    {
        FriendsBlogSendDynamicData dynamicData = DataShortcut.M_FriendsBlogSendDynamicData;

        int totalCount = dynamicData.GetSendDynamicPhotosCount();
        int unUploadCount = dynamicData.GetPhotosUnUploadCount();

        acn.OnUploadingOpen(true);
        acn.RefreshUploading(1, totalCount + 1);

        int uploadCount = 0;
        int curIndex = 0;
        int sucessCount = 0;

        // totalCount is M_CurPhotoCount, which leaves out the trailing empty add slot, so only
        // real photos are visited.
        while (curIndex < totalCount)
        {
            FriendsBlogPhotoInfo info = dynamicData.GetSendDynamicPhotoInfo(curIndex);
            if (info != null && info.M_UnUpload)
            {
                // The callback runs later, by which time curIndex has moved on, so it reads this
                // per-iteration copy instead.
                int slot = curIndex;
                FriendsBlogMsg.OnUploadPhoto(info.M_Data, delegate(bool isSuccess, string key)
                {
                    Singleton<LogManager>.instance.DebugLog("isSuccess " + isSuccess + "  " + key);

                    if (isSuccess)
                    {
                        sucessCount++;
                        // The key is stored at the slot whose photo was sent in this request,
                        // whatever order the callbacks arrive in.
                        dynamicData.GetSendDynamicPhotoInfo(slot).SetInfo(key);
                    }

                    // uploadCount is shared by the callbacks and the no-upload branch, so the last
                    // slot to finish makes the submit decision.
                    acn.RefreshUploading(++uploadCount, totalCount + 1);
                    if (uploadCount == totalCount)
                    {
                        // sucessCount also counts slots that needed no upload, so it equals
                        // totalCount only when every upload succeeded.
                        if(sucessCount == totalCount)
                        {
                            AddDynamicRequest();
                        }                        
                        else
                        {
                            acn.OnUploadingOpen(false);
                        }
                    }
                });
            }
            else
            {
                // A slot with a server name, or with no bytes, counts as done here; if it is
                // counted last, this branch submits the post.
                sucessCount++;
                acn.RefreshUploading(++uploadCount, totalCount + 1);
                if (uploadCount == totalCount)
                {
                    if (sucessCount == totalCount)
                    {
                        AddDynamicRequest();
                    }
                    else
                    {
                        acn.OnUploadingOpen(false);
                    }
                }
            }

            curIndex++;

            // Yields one frame between slots.
            yield return 1;
        }
    }
    #endregion

    #region Photo
    private void OnAddPhotoClick(params object[] objs)
    {
        int index = (int)objs[0];
        AndroidPhotoPickerUtil.StartPhoto("takeGet");
    }

    /// <summary>
    /// Each texture the picker returns is JPG-encoded and stored in the next empty slot, and the
    /// photo layout is refreshed. The completion callback turns the send button on only when
    /// picking ended without a cancel.
    /// </summary>
    private void LoadMutipyPhoto()
    {
        AdvancedImagePicker.OpenMultipleImagePicker(
            maxImages,
            maxSize,
            delegate(Texture2D tex, int texid, bool okay, string strerr)
            {
                Debug.Log("Texture callback #" + texid + " ");

                if (tex != null && okay)
                {
                    DataShortcut.M_FriendsBlogSendDynamicData.SetPhotoBytesData(tex, tex.EncodeToJPG());
                    // Moves the selection onto the new trailing add slot that the store just
                    // created.
                    DataShortcut.M_FriendsBlogSendDynamicData.GetPhotoNextSelect();
                    RefreshPhotoPos();
                }
                else if (!okay)
                {
                    Debug.LogError("Error: loading texture : " + strerr);
                }
                else
                {
                    Debug.LogError("Error: Unknown error ; texture is null");
                }

                return true;
            },
            delegate(bool ok, bool cancelled, string strErrorMsg)
            {
                if (ok && !cancelled)
                {
                    acn.RefreshSendBtnState(true);
                }
                else if (cancelled)
                {
                    Debug.Log("User cancelled");
                }
                else if (!ok)
                {
                    Debug.LogError("Error: picking multiple images : " + strErrorMsg);
                }
                else
                {
                    Debug.LogError("Error: Unknown error when picking multiple textures");
                }
            });
    }

    /// <summary>
    /// objs[0] is the slot index. After removal, both the send-button state and the photo layout
    /// are recomputed from the new count.
    /// </summary>
    private void OnDelPhotoClick(params object[] objs)
    {
        int index = (int)objs[0];

        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;
        data.RemoveSendDynamicPhotosByIndex(index);

        RefreshSendBtnState();
        RefreshPhotoPos();
    }

    protected override void RefreshSendBtnState()
    {
        FriendsBlogSendDynamicData data = DataShortcut.M_FriendsBlogSendDynamicData;
        // The post has content when it has text, at least one real photo or a song. The same
        // result drives the send button and the draft-box prompt.
        bool result = !string.IsNullOrEmpty(data.M_SendDynamicInputContent)||
                       data.HasSendDynamicPhotos() ||
                       data.HasSong();

        m_IsSaveToDraftBox = result;
        acn.RefreshSendBtnState(result);
    }

    /// <summary>
    /// The json argument is not read; the photo is always loaded from the fixed path returned by
    /// VersionConfig.GetTagetPhotoFullName.
    /// </summary>
    private void OnTakePhotoSuccessHandler(string json)
    {
        LoadPhoto();
    }

    private void LoadPhoto()
    {
        acn.StartCoroutine(BeginLoadPhoto(VersionConfig.GetTagetPhotoFullName(), InitPhotoData));
    }

    IEnumerator BeginLoadPhoto(string path, Action<Texture2D, byte[]> onLoadEnd)
    {
        string url = "file:///" + path;

        using (WWW www = new WWW(url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                if (onLoadEnd != null)
                    onLoadEnd(www.texture, www.bytes);
            }
            else
            {
                Singleton<LogManager>.instance.DebugLogError(www.error);
            }
        }
    }

    private void InitPhotoData(Texture2D texture, byte[] data)
    {
        DataShortcut.M_FriendsBlogSendDynamicData.SetPhotoBytesData(texture, data);

        RefreshSendBtnState();
        RefreshPhotoPos();
        acn.RefreshSendBtnState(true);
    }
    #endregion

    #region MusicShare
    private void OnMusicShareItemClick(params object[] objs)
    {
        // objs[0] indexes the music list. The song id, the list entry and the model entry are all
        // looked up from that same index.
        int musicSelect = (int)objs[0];

        int songId = DataShortcut.M_MusicPlayData.GetListMusicSongIdByIndex(musicSelect);
        MusicDataInfo dataInfo = DataShortcut.M_MusicPlayData.GetListMusicSongInfo(musicSelect);
        MusicInfo musicInfo = Singleton<PlayerMusicInfoModel>.instance[songId];

        DataShortcut.M_FriendsBlogSendDynamicData.SetSongId(songId);
        // Choosing a song clears all photos, leaving only the empty add slot.
        DataShortcut.M_FriendsBlogSendDynamicData.ClearDynamicPhotosDataCollection();

        acn.SetMusicShare(musicInfo.shareExternalPic, dataInfo.M_SongInfo, dataInfo.M_Singer, dataInfo.M_Vote, dataInfo.M_Score);

        RefreshSendBtnState();
        acn.RefreshMusicBtnState(true);
    }

    private void OnRefreshRemindWidget(params object[] objs)
    {
        acn.RefreshRemindUserWidget(DataShortcut.M_FriendsBlogSendDynamicData.HasRemindUserPhotos());
    }

    private void OnMusicCloseClick(params object[] objs)
    {
        // A song id of 0 means no song (see HasSong). The layout is refreshed because the photos
        // were cleared when the song was chosen.
        DataShortcut.M_FriendsBlogSendDynamicData.SetSongId(0);


        RefreshSendBtnState();
        RefreshPhotoPos();
    }

    private void RefreshPhotoPos()
    {
        int photoCount = DataShortcut.M_FriendsBlogSendDynamicData.GetSendDynamicPhotosCount();

        acn.SetDataViewPos(photoCount);
    }

    private void OnRefreshView(params object[] objs)
    {
        // Set to true so that leaving a restored draft offers to save it again.
        m_IsSaveToDraftBox = true;

        FriendsBlogSendDynamicData dynamicData = DataShortcut.M_FriendsBlogSendDynamicData;
        MusicPlayData musicData = DataShortcut.M_MusicPlayData;

        int songId = dynamicData.M_SongId;

        // The music list is fetched when it is empty, before votes and scores are read for the
        // song card.
        if (musicData.GetListDataCollection().count == 0)
        {
            musicData.GetPlayerData();
        }

        acn.RefreshView(dynamicData.M_SendDynamicInputContent, dynamicData.HasSong());

        MusicInfo musicInfo = Singleton<PlayerMusicInfoModel>.instance[songId];
        // The song card is set only when the model returns info for the stored song id.
        if (musicInfo != null)
        {
            acn.SetMusicShare(musicInfo.shareExternalPic,
                musicInfo.songName,
                musicInfo.singer,
                musicData.GetMusicVote(songId),
                musicData.GetMusicScore(songId));
        }

        RefreshPhotoPos();
        RefreshSendBtnState();
        acn.RefreshMusicBtnState(true);
    }

    private void OnPlayMusicClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_LISTEN, DataShortcut.M_FriendsBlogSendDynamicData.M_SongId);
    }

    private void OnPauseMusicClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PAUSE_CLICK);
    }
    #endregion

    private void OnAddWebLink(params object[] objs)
    {
        // An empty or null argument removes the link. Otherwise the URL-encoded link is wrapped in
        // the tagged form that OnSendClick passes to acn.
        if (string.IsNullOrEmpty((string)objs[0]))
        {
            url = string.Empty;
        }
        else
        {
            url = "/#网页连接#" + CommonUtil.UrlEncode((string)objs[0]) + "#0000FF###0000FF";

        }
    }
}
