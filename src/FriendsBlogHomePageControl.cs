/*
 * Runs the blog home page for whichever member is selected, either the player or someone else.
 * OnCreateView records the member in the home page data and announces a self or other switch.
 * OnInitView then asks the server to enter that home page, and on success fetches basic info and
 * fills the widgets in UserCallBack. The other handlers turn game events into view updates or into
 * further events. They read the selected member from the shared home page data or from memberId.
 * Reset undoes what OnInitView set up: the photo callback, gift remind state and the cached page
 * data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 交友首页
/// </summary>
public class FriendsBlogHomePageControl : BaseViewControl<FriendsBlogHomePageView>
{
    /// <summary>
    /// Holds the member shown on this page. OnCreateView sets it, and OnInitView sets it again from
    /// the data, because a self selection stores the player's own id only through
    /// GetSelectMemberId.
    /// </summary>
    private long memberId;
    public FriendsBlogHomePageControl()
        : base()
    {
    }

    protected override void OnInit()
    {
        SetActive(true);
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_CARD_CLICK, OnCardClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_HISTROY_ITEM_CLICK, OnHistroyItemClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGPERSONCARD_REFRESH_HOMEPAGE, RefreshHomePage);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_ATTENTION_CLICK, OnAttentionClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_RESET_VIEW, ResetView);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_REPORT_CLICK, OnOpenReportClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_ACK_SUCCESS, RefreshForbiddenView);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_UPLOAD_COVER_CLICK, OnUploadCoverClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_FEED_CLICK, OnOpenGiftSendPanel);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_GIFTINFO_CHANGE, OnChangeGiftInfo);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSOCIAL_REFRESH_RELATION, RefreshAttentionState);

        AddSingleViewEvent(GameEvent.FRIENDSGIFTRANK_GIFT_GETREMINDCOUNTACK, GiftRemindAck);
        AddSingleViewEvent(GameEvent.FRIENDSMARK_ONEMARKUSESHOW, OnMarkUseShow);
        AddSingleViewEvent(GameEvent.FRIENDMARKDETAIL_OPENMY, OnOpenMyMark);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_FANSREDPOINT, RefreshFansRedPoint);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // objs[0] must be a boxed long, because unboxing to long throws for an int.
        memberId = (long)objs[0];
        DataShortcut.M_FriendsBlogHomePageData.SetSelectMemberId(memberId);
        // Read back from the data rather than compared here, because SetSelectMemberId is what
        // decides whether the id is the player's own.
        bool b = DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId();
        if (!b)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_SWITH_OTHER_USER_CLICK);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_SWITH_SELF_USER_CLICK);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_VIEW_CREATE);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            FriendsBlogHomePageData data = DataShortcut.M_FriendsBlogHomePageData;
            memberId = data.GetSelectMemberId();
            // The following widget setup waits on two nested replies: entering the home page, then
            // basic info. If entering fails, nothing further runs and the widgets keep their
            // previous content.
            FriendsBlogMsg.OnEnterHomeReq(memberId, (success) =>
                {
                    if (success)
                    {
                        acn.OnViewResetClick();
                        Singleton<LogManager>.instance.DebugLog("OnEnterHomeReq success memberId " + memberId);
                        RefreshFansRedPoint();
                        FriendsBlogMsg.OnBasicInfoReq(memberId, (s) =>
                            {
                                UserCallBack();
                            });
                    }
                });
            // Runs at once, before the server replies, so the visit history shows what is stored
            // locally. The current member is added later, in UserCallBack.
            acn.InitHistroyVisitDataView(data.GetHistoryVisitDataCollection());
            // This subscription is removed in Reset. Without that removal, each further init would
            // add one more handler, and one photo would then trigger several uploads.
            PlatformListener.OnTakePhotoSuccessHandler += OnTakePhotoSuccessHandler;
            if (DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId())
            {
                FriendsBlogMsg.GetMsgCount(2);
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogHomePage View Missing!");
        }

    }

    protected override void OnUpdate()
    {
    }

    private void RefreshFansRedPoint(params object[] objs)
    {
        // The fans dot shows only on the player's own page and only while the data reports a fans
        // red point. For example, viewing another member with HasFansRed true still hides it.
        acn.SetFans(memberId == DataShortcut.M_FriendsBlogData.GetMyMemberID() &&
            DataShortcut.M_FriendsBlogHomePageData.HasFansRed());
    }

    private void OnMarkUseShow(params object[] objs)
    {
        // Mark data is refreshed only while the player's own page is open, and it is always taken
        // from the player's own record.
        if(memberId != DataShortcut.M_FriendsBlogData.GetMyMemberID())
        {
            return;
        }
        BlogUser selfUser = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
        acn.SetMarkUseData(DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId(), selfUser.M_Mark1, selfUser.M_Mark2);
    }

    private void OnOpenMyMark(params object[] objs)
    {
        acn.OnMarkOpen();
    }

    /// <summary>
    /// Clears the page when it closes. It restores the player's own float dress-up preview, turns
    /// off the gift remind flag, and drops the gift rank and page data cached for the member just
    /// viewed.
    /// </summary>
    public override void Reset()
    {
        PlatformListener.OnTakePhotoSuccessHandler -= OnTakePhotoSuccessHandler;
        acn.OnViewResetClick();
        BlogUser userdata = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
        if (userdata != null)
        {
            // UserCallBack previews the viewed member's float dress-up, so the player's own one is
            // sent again here.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_FLOAT, userdata.FloatDressup);
        }
        DataShortcut.M_FriendsGiftRankData.SetIsRemind(false, 0);
        DataShortcut.M_FriendsGiftRankData.ClearData(memberId);
        // Clears only the currently selected member's entry, which is why this runs last, after
        // the selection was last used.
        DataShortcut.M_FriendsBlogHomePageData.ClearHomePageInfo();
    }

    private void OnCardClick(params object[] objs)
    {
        acn.ShowCardView(true);
    }

    private void UserCallBack()
    {
        BlogUser blogUser = DataShortcut.M_FriendsBlogUserData.GetInformation(memberId);
        // Adds the visited member to the front of the visit history. The history's Insert ignores
        // the player's own id.
        DataShortcut.M_FriendsBlogHomePageData.SetHistoryVisit(memberId, blogUser.M_TotalName);
        FriendsBlogHomePageUserDetail homePageInfo = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage();
        // Assumes both the user info and the home page detail are cached for memberId.
        // GetSelectMemberHomePage returns null when the entry is missing.
        acn.InitWidget(homePageInfo.M_CoverImg, blogUser.HeadImg, blogUser.M_Uid, homePageInfo.M_NickName, homePageInfo.M_SubName,
            (Gender)homePageInfo.M_Gender, homePageInfo.M_PersonInfo, homePageInfo.M_AttentionNum,
            homePageInfo.M_FansNum, homePageInfo.M_VisitNum, DataShortcut.M_FriendsBlogSocialData.HasInMyAttention(memberId),
            DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId(),
            homePageInfo.M_TotalWeight, homePageInfo.M_TopFeedingImg);
        acn.SetHeadFrame(blogUser.HeadDressup);
        acn.SetMarkUseData(DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId(), blogUser.M_Mark1, blogUser.M_Mark2);
        RefreshForbiddenView();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_FLOAT, blogUser.FloatDressup);
        // Lets the hidden scene be shown now, in case it had not loaded before the friends page
        // opened.
        if (!HideSceneLoad.ShowScene)
        {// 隐藏场景未加载好的情况，同时在交友界面打开情况下显示场景
            HideSceneLoad.ShowScene = true;
        }
    }

    private void OnChangeGiftInfo(params object[] objs)
    {
        int count = (int)objs[0];
        // The cast to int comes before the enum cast, because a boxed value unboxes only to its
        // exact type.
        GiftRankListType type = (GiftRankListType)(int)objs[1];
        string[] imgs = (string[])objs[2];
        acn.SetGiftInfo(count, imgs, type);
    }

    private void OnHistroyItemClick(params object[] objs)
    {
        int index = (int)objs[0];
        long memeberid = DataShortcut.M_FriendsBlogHomePageData.GetHistroyMemberId(index);
        // Reuses OnCreateView, which stores the history member as the new selection and fires the
        // self or other switch event for it.
        OnCreateView(memeberid);
        acn.OnHistroyVisitViewClose();
    }

    private void RefreshHomePage(params object[] objs)
    {
        string realName = (string)objs[0];
        string personInfo = (string)objs[1];
        Gender type = (Gender)(int)objs[2];
        acn.RefreshWidget(realName, personInfo, type);
    }

    private void OnAttentionClick(params object[] objs)
    {
        // This local hides the memberId field and always uses the data's current selection.
        long memberId = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_OPER_CLICK, memberId);
    }

    private void ResetView(params object[] objs)
    {
        acn.OnViewResetClick();
    }

    private void RefreshForbiddenView(params object[] objs)
    {
        // The button text shows whether the selected member is already on the player's forbidden
        // list. True picks the forbidden text, false the un-forbidden text.
        bool isForbidden = DataShortcut.M_FriendsBlogSettingData.HasInMyForbidden(DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId());
        LanguageKey key;
        if (isForbidden)
        {
            key = LanguageKey.FRIENDSBLOG_FORBIDDEN_TEXT;
        }
        else
        {
            key = LanguageKey.FRIENDSBLOG_UN_FORBIDDEN_TEXT;
        }
        string buttonText = UserMgr.getInstance.languageReader[key];
        acn.RefreshForbidden(buttonText);
    }

    private void OnOpenReportClick(params object[] objs)
    {
        FriendsBlogHomePageUserDetail user = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage();
        long targetId = user.M_MemberId;
        string nickname = user.M_NickName;
        string headImage = user.M_HeadPhoto;
        string coverImage = user.M_CoverImg;
        string personInfo = user.M_PersonInfo;
        // Only the member's identity, images and profile text are filled in. The other report
        // arguments are zeros, empty strings and an empty list.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_FRIENDSBLOG_CLICK, ReportType.FriendsBlog, nickname, targetId,
            headImage, coverImage, personInfo, 0, string.Empty, 0, string.Empty, 0, 0, string.Empty, new List<string>());
    }

    private void OnTakePhotoSuccessHandler(string json)
    {
        // The json argument is ignored. The photo is always read from the fixed path returned by
        // VersionConfig.
        LoadPhoto();
    }

    private void LoadPhoto()
    {
        // Runs as a coroutine on the view, so loading takes place across frames on the view's
        // GameObject.
        acn.StartCoroutine(BeginLoadPhoto(VersionConfig.GetTagetPhotoFullName(), InitPhotoData));
    }

    IEnumerator BeginLoadPhoto(string path, System.Action<Texture2D, byte[]> onLoadEnd)
    {
        using (WWW www = new WWW("file:///" + path))
        {
            yield return www;
            // The callback runs only when there is no error string. On failure the error is logged
            // and nothing is uploaded.
            if (string.IsNullOrEmpty(www.error))
            {
                if (onLoadEnd != null)
                {
                    onLoadEnd(www.texture, www.bytes);
                }
            }
            else
            {
                Singleton<LogManager>.instance.DebugLogError(www.error);
            }
        }
    }

    private void InitPhotoData(Texture2D texture, byte[] data)
    {
        // Only the bytes are uploaded. Setting the cover waits for the upload's key, and the view
        // and success prompt change only if both requests succeed. Failures show nothing.
        FriendsBlogMsg.OnUploadPhoto(data, (isSuccess, key) =>
            {
                if (isSuccess)
                {
                    FriendsBlogMsg.OnSetCoverReq(key, (sucess) =>
                        {
                            if (sucess)
                            {
                                acn.RefreshCover(key);
                                PromptDlg.getInstance.initSimple(LanguageKey.FRIENDSBLOG_UPLOAD_SUCCESS, -250f);
                            }
                        });
                }
            });
    }

    private void CheckIphoneImage()
    {
        // When the image picker reports that the JPG save has finished, the photo is loaded the
        // same way as after a photo callback, and then SetActive(false) is called.
        if (ImagePicker.IsSaveImageJPGFinish())
        {
            LoadPhoto();
            SetActive(false);
        }
    }

    private void OnUploadCoverClick(params object[] objs)
    {
        // The picked photo is not read here. It is loaded by OnTakePhotoSuccessHandler, which the
        // photo success handler of PlatformListener calls.
        AndroidPhotoPickerUtil.StartPhoto("takeSave", 960, 720);
    }

    private void OnOpenGiftSendPanel(params object[] objs)
    {
        // The leading 0 and the selected member's id are passed on as the event's arguments.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_OPEN_GIFTSEND_PANEL, 0, DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId());
    }

    private void RefreshAttentionState(params object[] objs)
    {
        acn.RefreshAttentionState(DataShortcut.M_FriendsBlogSocialData.HasInMyAttention(
            DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId()));
    }

    private void GiftRemindAck(params object[] objs)
    {
        int remindCount = (int)objs[0];
        // The gift dot is only turned on here, on the player's own page with a remind count of at
        // least 1. No branch here turns it off.
        if (DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId() && remindCount > 0)
        {
            acn.SetGiftDotActive(true);
        }
    }
}
