/*
 * Drives the comment list view for one dynamic, with tabs for comments, forwards, likes and gifts.
 * Selecting a dynamic resets the cached data, fetches the dynamic, and then loads the Comment tab.
 * Each tab load sends a server list request paged by the last cached comment id, fetches user
 * details for the received entries, and rebuilds the shown collection through SetInitValue before
 * refreshing the view. The handlers share m_dynamicId, m_meberid and _curType, with -1 meaning no
 * dynamic is selected. The remaining handlers answer view buttons by sending requests or raising
 * game events.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class FriendsBlogCommentListControl : PagingViewControl<FriendsBlogCommentListView, FriendsBlogCommentListData>
{
    /// <summary>
    /// Server list request for the current tab; ReqCommentType reassigns it before each call.
    /// </summary>
    Action<int, int, int, Action<bool, bool>> reqAction = FriendsBlogMsg.OnBlogCommentListReq;
    /// <summary>
    /// -1 means no dynamic is selected; OnDynamicClick, OnRefreshInitData and OnCommentTypeClick
    /// branch on it.
    /// </summary>
    int m_dynamicId = -1;
    long m_meberid = -1;
    protected override void AddEvent()
    {
        base.AddEvent();
        this.AddCreateViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_VIEW_CREATE);
        this.AddOpenViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_VIEW_OPEN);
        this.AddCloseViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_TYPE_CLICK, OnCommentTypeClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_DYNAMIC_CLICK, OnDynamicClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REPLYCOMMENT_CLICK, OnReplyCommentClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_LIKE_CLICK, OnLikeClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGSOCIAL_REFRESH_RELATION, RefreshCells);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHCELLS, RefreshCells);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_HOMEPAGE_CLICK, OnHomePageClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_BTN_CLICK, OnButtonClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHINITDATA, OnRefreshInitData);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_MUSICCLICK, OnMusicClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_MUSICPAUSE, OnMusicPauseClick);
         AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_MUSICTOUPIAO, OnMusicTouPiao);

        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_PHOTO_SELECT, OnPhotoSelect);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_DEL_CLICK, OnDelClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_ATTENTION_CLICK, OnAttentionClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REPORT_CLICK, OnReportClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHAFTERSEND, RefreshAfterSend);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_RESETDATA, ResetData);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_OTHER_VIEW_CLOSE, OnHomePageOtherViewClose);
    }
    protected override void OnCreateView(params object[] objs)
    {

    }
    protected override void OnInitView(params object[] objs)
    {
        if (this.acn != null)
        {
            AttachData(DataShortcut.M_FriendsBlogCommentListData);
            acn.Init(_data.GetDataCollection());
            // The view starts on the Comment tab, the same type that Reset restores to _curType.
            acn.SetObj(CommentType.Comment);
            acn.OnResourceHandler((index) =>
            {
                return _data.GetResouceByCellIndex(index);
            });

            // Reopens the dynamic whose ids the view returns from GetDy and GetMem, but only when
            // AutoShow is on and both ids are set.
            if (acn.AutoShow && acn.GetDy() != -1 && acn.GetMem() != -1)
            {
                OnDynamicClick(acn.GetDy(), acn.GetMem());
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogComment View Missing!");
        }
    }
    public override void AddAllTask()
    {
        AddTask(CommentType.Comment);
        AddTask(CommentType.Gift);
        AddTask(CommentType.Agree);
        AddTask(CommentType.Forward);
    }
    void AddTask(CommentType type)
    {
        // Each type gets two paging tasks, both sized by the cached entry count of that type. The
        // server task requests a page; the client task fetches user details for a slice.
        AddSTask(type, (page) =>
        {
            ReqCommentType(type, page);
        }, () =>
        {
            return _data.GetDataInformationCount(type);
        });
        AddCTask(type, OnUserGet, () =>
        {
            return _data.GetDataInformationCount(type);
        });
    }
    void OnMusicTouPiao(params object[] objs)
    {
        FriendsBlog blog = DataShortcut.M_FriendsBlogListData.GetFriendsBlog(m_dynamicId);

        // Uses the song id of the selected dynamic as stored, without looking up a source dynamic.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAYVOTE_VIEW_CREATE, blog.m_BlogDetail.M_SongId);
    }
    void OnMusicClick(params object[] objs)
    {
        FriendsBlog blog = DataShortcut.M_FriendsBlogListData.GetFriendsBlog(m_dynamicId);
        // A forwarded dynamic is replaced by its source dynamic, so the source's song plays.
        if (!blog.M_IsSrcId)
        {
            blog = DataShortcut.M_FriendsBlogListData.GetFriendBlogById(blog.M_SrcId);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_LISTEN, blog.m_BlogDetail.M_SongId);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAYLOAD, blog.M_Id);
    }

    void OnMusicPauseClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PAUSE_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAYOVER);
    }
    void OnDelClick(params object[] obj)
    {
        int index = (int)obj[0];
        CommentInfo info = DataShortcut.M_FriendsBlogCommentListData.GetDataByIndex(index);
        FriendsBlogMsg.DeleteComment(info.M_CommentId, () =>
        {
            // In the delete callback, the cache for the current type and the shown rows are
            // cleared, and the tab is reloaded from the first page.
            _data.ClearDataInformation(_data.GetCommentType());
            _data.ClearData();
            OnCommentTypeClick(_data.GetCommentType());
        });

    }
    void OnAttentionClick(params object[] obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSOCIAL_OPER_CLICK, DataShortcut.M_FriendsBlogListData.GetFriendBlogById(m_dynamicId).M_MemberId);
    }
    void OnReportClick(params object[] obj)
    {
        int index = (int)obj[0];
        CommentInfo info = DataShortcut.M_FriendsBlogCommentListData.GetDataByIndex(index);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_FRIENDSBLOG_CLICK, ReportType.FriendsBlog, info.M_NickName, info.M_MemberId, info.M_HeadPhoto, string.Empty, string.Empty, 0, string.Empty, info.M_CommentId, info.M_Content, 0, 0, string.Empty, new List<string>());
    }
    void RefreshAfterSend(params object[] objs)
    {
        int dyId = (int)objs[0];
        CommentType type = (CommentType)objs[1];
        FriendsBlog blog = DataShortcut.M_FriendsBlogListData.GetFriendBlogById(dyId);
        // The like state is updated whenever the blog is known. The list reloads only when the
        // send was for the dynamic on show.
        if (blog != null)
        {
            acn.UpdateZan(blog.M_IsPraise);
        }

        if (dyId == m_dynamicId)
        {
            OnCommentTypeClick(type);
        }

    }
    void OnButtonClick(params object[] objs)
    {
        CommentType type = (CommentType)objs[0];
        if (type == CommentType.Comment)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENT_VIEW_OPEN_CLICK, m_dynamicId);
        }
        else if (type == CommentType.Agree)
        {
            // On success, RefreshAfterSend updates the like button and reloads the Agree tab, and
            // then the blog list cells are told to refresh.
            FriendsBlogMsg.OnDynamicLikeReq(m_dynamicId, (success) =>
            {
                if (success)
                {
                    RefreshAfterSend(m_dynamicId, CommentType.Agree);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_REFRESHCELLS);
                }
            });
        }
        else if (type == CommentType.Forward)
        {
            FriendsBlog blog = DataShortcut.M_FriendsBlogListData.GetFriendBlogById(m_dynamicId);
            // Forwards target the source dynamic: a forwarded dynamic passes its M_SrcId instead
            // of its own id.
            int id = blog.M_IsSrcId ? m_dynamicId : blog.M_SrcId;
            // When M_IsAuth is set, no forward view opens and a prompt is shown instead.
            if (!blog.M_IsAuth)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGTRANS_VIEW_OPEN_CLICK, id, blog.M_IsSrcId, blog.M_NickName, blog.M_BlogContent);
            }
            else
            {
                PromptDlg.getInstance.initSimple(LanguageKey.FRIENDSBLOG_SELF_AUTH, -250);
            }
        }
        else if (type == CommentType.Gift)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_OPEN_GIFTSEND_PANEL, m_dynamicId, m_meberid);
        }
    }
    void OnDynamicClick(params object[] objs)
    {
        int dyId = (int)objs[0];
        // The view opens even when the same dynamic is chosen again. In that case the loaded data
        // is kept and nothing is requested.
        acn.Open();
        if (dyId == m_dynamicId)
        {
            return;
        }
        m_dynamicId = dyId;

        // objs[1] must be a boxed long, since unboxing a boxed int to long throws
        // InvalidCastException.
        m_meberid = (long)objs[1];

        List<long> ids = new List<long>();
        ids.Add(m_dynamicId);
        List<long> memberids = new List<long>();
        memberids.Add(m_meberid);

        acn.ShowLoading(true);
        if (_data == null)
        {
            AttachData(DataShortcut.M_FriendsBlogCommentListData);
        }
        // Drops every cached per-id store and the shown rows before paging tasks are registered
        // for the new id, so no entries from the previous dynamic remain.
        _data.ResetDataInformation();
        _data.ClearData();
        AddTasksEventById(m_dynamicId);
        acn.ResetView();
        // The dynamic must already be in the blog list data, since its M_IsPraise is read directly
        // to set the like button.
        acn.UpdateZan(DataShortcut.M_FriendsBlogListData.GetFriendBlogById(dyId).M_IsPraise);

        Action<List<long>, List<long>> act = (x, y) =>
        {
            // The Comment tab is loaded only after the dynamic has been fetched.
            OnCommentTypeClick(CommentType.Comment);

        };
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_GETDYNAMIC, ids, memberids, act, true);

    }

    void OnRefreshInitData(params object[] objs)
    {
        int dId = (int)objs[0];
        long memberid = (long)objs[1];
        // Only seeds the list when nothing is selected, so an already open dynamic is not
        // replaced.
        if (m_dynamicId == -1)
        {
            OnDynamicClick(dId, memberid);
        }

    }

    /// <summary>
    /// Last tab whose switch was pushed to the view; OnCommentTypeClick compares against it.
    /// </summary>
    CommentType _curType;
    void OnCommentTypeClick(params object[] objs)
    {
        CommentType type = (CommentType)objs[0];
        Singleton<LogManager>.instance.DebugLog(type);
        acn.SetObj(type);
        // Reloading a tab discards its cached entries and trims the shown rows to the header, so
        // the request below pages from an empty cache.
        _data.ClearDataInformation(type);
        _data.RemoveRange();
        // AcceptChanges runs here only when the tab changes, so the view drops the old tab's rows
        // before new data arrives.
        if (_curType != type)
        {
            _curType = type;
            _data.GetDataCollection().AcceptChanges();
        }
        ReqCommentType(type, m_InitPage, true);

        if (m_dynamicId != -1)
        {
            // Also refetches the dynamic's details, then refreshes this view and the blog list
            // cells.
            FriendsBlogMsg.OnBlogDynamicDetailReq(m_dynamicId, (success) =>
            {
                _data.GetDataCollection().AcceptChanges();
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_REFRESHCELLS);
            });
        }

    }
    void ReqCommentType(CommentType type, int page, bool isReqFirst = false)
    {
        _data.SetCommentType(type);
        if (type == CommentType.Comment)
        {
            reqAction = FriendsBlogMsg.OnBlogCommentListReq;

        }
        else if (type == CommentType.Forward)
        {
            reqAction = FriendsBlogMsg.OnBlogTranslateListReq;
        }
        else if (type == CommentType.Agree)
        {
            reqAction = FriendsBlogMsg.OnLikeListReq;
        }
        else
        {
            // Any type other than Comment, Forward and Agree uses the gift list request.
            reqAction = FriendsBlogMsg.OndyGiftListReq;
        }
        if (type == CommentType.Gift)
        {

            // Gift tabs also request the gift box, which is sent before the gift list request.
            FriendsBlogMsg.OnGiftBoxReq(m_dynamicId);
        }
        // GetPosStart passes the last cached comment id as the paging cursor.
        reqAction(m_dynamicId, page, _data.GetPosStart(), (s, count) =>
         {
             if (isReqFirst)
             {
                 // A first request resets client paging for the type and fetches user details for
                 // the first m_CPer entries from index 0. Later pages are handed to
                 // CheckAfterSever with the server's result.
                 ResetCPage(type);
                 OnUserGet(page, 0, m_CPer);
             }
             else
             {
                 CheckAfterSever(type, s, count);
             }

         });
    }

    void OnReplyCommentClick(params object[] objs)
    {
        int index = (int)objs[0];
        CommentInfo info = DataShortcut.M_FriendsBlogCommentListData.GetDataByIndex(index);
        // Tells the reply view whether the comment belongs to the signed-in member.
        bool isme = info.M_MemberId == DataShortcut.M_FriendsBlogData.GetMyMemberID();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGREPLYCOMMENT_VIEW_OPEN_CLICK, info.M_DynamicId, info.M_CommentId, info.M_TotalName, isme);
    }

    void OnLikeClick(params object[] objs)
    {
        int index = (int)objs[0];
        CommentInfo info = DataShortcut.M_FriendsBlogCommentListData.GetDataByIndex(index);
        FriendsBlogMsg.OnCommentLikeReq(info.M_CommentId, (success) =>
        {
            // Cells refresh whether or not the like succeeded.
            RefreshCells();
        });
    }

    void OnHomePageClick(params object[] objs)
    {
        int index = (int)objs[0];
        CommentInfo info = DataShortcut.M_FriendsBlogCommentListData.GetDataByIndex(index);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, info.M_MemberId);
    }
    void OnUserGet(int page, int index, int count)
    {
        // The slice is taken from the cache of the type last set by ReqCommentType.
        List<CommentInfo> infos = _data.GetDataInformationsRange(_data.GetCommentType(), index, count);

        List<long> ids = new List<long>();
        List<long> memberIds = new List<long>();
        for (int i = 0; i < infos.Count; i++)
        {
            // Duplicate comment and member ids are collected once each. For example, two comments
            // by one member give two comment ids and one member id.
            if (!ids.Contains(infos[i].M_CommentId))
            {
                ids.Add(infos[i].M_CommentId);
            }
            if (!memberIds.Contains(infos[i].M_MemberId))
            {
                memberIds.Add(infos[i].M_MemberId);
            }

        }
        if (ids.Count == 0)
        {
            // An empty slice refreshes the view at once, but the fetch event below is still raised
            // with empty lists.
            AccpetChanges(page);
        }

        Action<List<long>, List<long>> act = (x, y) =>
        {
            // After user details arrive, the shown rows are rebuilt from every cached entry of the
            // current type, not only this slice, so each page load redraws the whole list.
            _data.SetInitValue(m_dynamicId, m_meberid, _data.GetDataInformations(_data.GetCommentType()), _data.GetCommentType());
            AccpetChanges(page);
        };
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_GETCOMMENTS, ids, memberIds, act);
    }
    void AccpetChanges(int page)
    {

        _data.GetDataCollection().AcceptChanges();
        acn.ShowLoading(false);
        // Only the first page resets the view; later pages leave the view as it is.
        if (page == m_InitPage)
        {
            acn.ResetView();
        }
    }
    void RefreshCells(params object[] objs)
    {
        _data.GetDataCollection().AcceptChanges();
    }
    protected override void OnUpdate()
    {
    }

    void ResetData(params object[] objs)
    {
        // Clears the selection so the next OnDynamicClick or OnRefreshInitData loads again.
        m_dynamicId = -1;
        m_meberid = -1;
        _data.ClearData();
        _data.GetDataCollection().AcceptChanges();
    }
    public override void Reset()
    {
        // The ids are handed to the view before ResetData sets them to -1.
        acn.SetLastData(m_dynamicId, m_meberid);
        ResetData();
        _curType = CommentType.Comment;

    }

    void OnPhotoSelect(params object[] objs)
    {
        int index = (int)objs[0];
        FriendsBlog blog = DataShortcut.M_FriendsBlogListData.GetFriendsBlog(m_dynamicId);
        List<string> urls;
        // Forwarded dynamics show the source dynamic's pictures. The list is copied, and index
        // must fall within it.
        if (blog.M_IsSrcId)
        {
            urls = new List<string>(blog.M_Pics);
        }
        else
        {
            blog = DataShortcut.M_FriendsBlogListData.GetFriendBlogById(blog.M_SrcId);
            urls = new List<string>(blog.M_Pics);
        }
        string url = urls[index];
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_OPEN_CLICK, url, urls);
    }

    void OnHomePageOtherViewClose(params object[] objs)
    {
        acn.CloseView();
    }

}
