/*
 * Runs a paged friends-blog feed and keeps the data behind it. FriendsBlogListControl reacts to
 * game events from its view. On a type switch or pull-down it clears the shared
 * FriendsBlogListData and asks FriendsBlogMsg for a list of dynamic ids. OnListAck then hands a
 * range to DyDetailReq, which raises FRIENDSBLOG_GETDYNAMIC for details; its callback,
 * GETDYNAMICACK, rebuilds the display collection and refreshes cells. FriendsBlogListData, reached
 * through DataShortcut, holds a dictionary of every blog by id, two FriensBlogDataCollection lists
 * that views read by row index, gifts, the playing dynamic id and the message max id. Row click
 * handlers map an index to a blog and raise a follow-up event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public  class FriendsBlogListControl:PagingViewControl<FriendsBlogListView>{
	/// <summary>
	/// Blogs from the latest DyDetailReq call; GETDYNAMICACK reads this later, so a newer request
	/// replaces the list an older callback would see.
	/// </summary>
	private List<FriendsBlog> m_reqList = null;
	/// <summary>
	/// Dynamic ids sent with the latest detail request: each blog's own id plus any source id not
	/// already listed.
	/// </summary>
	private List<long> m_reqIds = null;
	/// <summary>
	/// Set by DropDownRefreshClick so the next GETDYNAMICACK resets the view once and then clears
	/// it.
	/// </summary>
	protected bool isDownDrag = false;
	public FriendsBlogListControl()
	{
	}
	/// <summary>
	/// Every access reads the shared DataShortcut instance, so other controls using it see the same
	/// lists and play state.
	/// </summary>
	protected FriendsBlogListData data
	{
		get
		{
			return DataShortcut.M_FriendsBlogListData;
		}
	}
	protected override void OnInit()
	{
		base.OnInit();
	}
	protected override void AddEvent()
	{
		base.AddEvent();
		this.AddCreateViewEvent(GameEvent.FRIENDSBLOGLIST_VIEW_CREATE);
		this.AddOpenViewEvent(GameEvent.FRIENDSBLOGLIST_VIEW_OPEN);
		this.AddCloseViewEvent(GameEvent.FRIENDSBLOGLIST_VIEW_CLOSE);
		this.AddBaseEvent();
		// The customer-event registration, unlike the single-view ones below, lets TypeClick run
		// from the type selector.
		this.AddCustomerEvent(GameEvent.FRIENDSBLOG_TYPE_CLICK, new EventHandler(this.TypeClick));
		this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_EVENTS,new EventHandler(this.OnEvent));
	}
	protected void AddBaseEvent()
	{
		this.AddSingleViewEvent(GameEvent.FRIENDSBLOG_DROPDOWN_REFRESH_CLICK, new EventHandler(this.DropDownRefreshClick));
		// Answer to the list requests made in DropDownRefreshClick and the server tasks; OnListAck
		// ignores acks whose sender isn't this control.
		this.AddSingleViewEvent(GameEvent.FRIENDSBLOG_LIST_REFRESH_ACK, new EventHandler(this.OnListAck));

        this.AddSingleViewEvent(GameEvent.FRIENDSBLOG_GETCOMMENTS_CLICK, new EventHandler(this.OnDynamicClick));

		this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_REFRESHCELLS, new EventHandler(this.RefreshCells)); 
		// A relation change only needs the same cell refresh as an explicit refresh request.
		this.AddSingleViewEvent(GameEvent.FRIENDSBLOGSOCIAL_REFRESH_RELATION, new EventHandler(this.RefreshCells));
        //个人主页
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_HOMEPAGE_CLICK, new EventHandler(this.OnHomePageClick));
        //动态与歌曲详情与转发分享礼物主菜单点击
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_BTN_CLICK, new EventHandler(this.OnBtnClick));
        //动态内容详细请求
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_DYDETAIL_REFRESH, new EventHandler(this.OnBlogDyDetailReq));
        //音乐播放开始与暂停
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_MUSIC_CLICK, new EventHandler(this.OnMusicClick));
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_MUSIC_PAUSE, new EventHandler(this.OnMusicPauseClick));
        // The music player's load and over events keep the playing-id marker in the data in step
        // with playback.
        this.AddSingleViewEvent(GameEvent.MUSICPLAY_PLAYLOAD, new EventHandler(OnMusicLOAD));
        this.AddSingleViewEvent(GameEvent.MUSICPLAY_PLAYOVER, new EventHandler(OnMusicOver));
        //播放页面投票
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_MUSIC_TOUPIAO,new EventHandler(OnMusicTouPiao));
        //点击来源显示，与点击评论事件，进入评论页面
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOG_GETCOMMENTS_SRC_CLICK, new EventHandler(this.OnSrcClick));
        //删除
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_DEL_CLICK, new EventHandler(this.OnDelClick));
        //置顶
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_TOP_CLICK, new EventHandler(this.OnTOPClick));
        //照片预览
        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_PHOTO_SELECT, new EventHandler(this.OnPhotoSelect));

        this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_REPORT_CLICK, new EventHandler(this.OnReportClick));

		this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_ATTENTION_CLICK, new EventHandler(this.OnAttentionClick));
		this.AddSingleViewEvent(GameEvent.FRIENDSBLOGLIST_OPEN_URL,new EventHandler(this.OpenUrl));
		this.AddSingleViewEvent(GameEvent.FRIENDMARKDETAIL_OPENMY, new EventHandler(this.OnOpenMyMark));
	}
	protected override void OnCreateView (params object[] objs)
	{
		
	}
	/// <summary>
	/// Skips all setup when the view is missing, so no tasks or data are bound and only an error is
	/// logged.
	/// </summary>
	protected override void OnInitView (params object[] objs)
	{
		if (this.acn != null)
		{
			// -1 is the value OnMusicOver also sets when playback ends, so the list starts with no
			// row marked as playing.
			data.SetPlayDyId(-1);
			data.UpdateCurrentId(DataShortcut.M_FriendsBlogData.GetMyMemberID());
			this.AddTasksEventById(DataShortcut.M_FriendsBlogData.GetMyMemberID());
			this.acn.Init(this.GetDataCollection());
			this.acn.SetObj(FriendsListType.All);
			// Starts the first load the same way a user picking the All type would: clear, then
			// request page m_InitPage.
			this.TypeClick(new object[]{FriendsListType.All});
			// Tells the type selector which entry to show for All, using the index FriendsBlogData
			// maps it to.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_TYPE_NAMESET,new object[]{DataShortcut.M_FriendsBlogData.GetIndexByType(FriendsListType.All)});
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("FriendsBlogList View Missing!");
		}
	}
	private void OnEvent(params object[] obj)
	{
		// Points the list's current id back at the local member whenever this generic list event
		// fires.
		data.UpdateCurrentId(DataShortcut.M_FriendsBlogData.GetMyMemberID());
	}
	protected override void OnUpdate ()
	{
		
	}
	public override void Reset ()
	{
	}
	protected override Dictionary<object,CPagingTask> GetCTasks (object id)
	{
		return DataShortcut.M_FriendsBlogListData.GetCTaskDic(id);
	}
	protected override Dictionary<object,SPagingTask> GetSTasks (object id)
	{
		return DataShortcut.M_FriendsBlogListData.GetSTaskDic(id);
	}
	/// <summary>
	/// Asks the server for one dynamic's detail, then refreshes both this list and the comment list
	/// so both show the new detail.
	/// </summary>
	void OnBlogDyDetailReq(params object[] objs)
	{
		int id = (int)objs[0];
		FriendsBlogMsg.OnBlogDynamicDetailReq(id, delegate(bool finish) {
			this.RefreshCells();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHCELLS);
		});
	}
	/// <summary>
	/// Registers both task kinds for one list type: a client task that loads details for a range of
	/// already-known ids, and a server task that fetches more ids by page; both report the count
	/// known for the type.
	/// </summary>
	private void AddTask(FriendsListType type)
	{
			this.AddCTask(type,(page,index,count)=>
			{
				this.DyDetailReq(page,index,count,type);
				
			},()=>
			{
                return data.GetDataInformationCount(type);
			});
			this.AddSTask(type,(page)=>
			{
                FriendsBlogMsg.OnBlogListReq(page, (int)type, this, 0L, (s, count) => {
                    // CheckAfterSever receives the type with the callback's status and count, so
                    // paging can decide what to do after the server answers.
                    this.CheckAfterSever(type, s, count);
                });
			},()=>{
                return data.GetDataInformationCount(type);
			});
	}
	/// <summary>
	/// All and Hot get both a client and a server task; Attention and MyMessage get only client
	/// tasks, so they page only over ids already loaded.
	/// </summary>
	public override void AddAllTask ()
	{
		this.AddTask(FriendsListType.All);
		this.AddCTask(FriendsListType.Attention,(page,index,count)=>
		              {
			this.DyDetailReq(page,index,count,FriendsListType.Attention);
			
		},()=>
		              {
            return data.GetDataInformationCount(FriendsListType.Attention);
		});
		this.AddTask(FriendsListType.Hot);
		this.AddCTask(FriendsListType.MyMessage,(page,index,count)=>
		              {
			this.DyDetailReq(page,index,count,FriendsListType.MyMessage);
			
		},()=>
		              {
            return data.GetDataInformationCount(FriendsListType.MyMessage);
        }
        , 10);
    }
    /// <summary>
    /// Builds de-duplicated id lists for one range of blogs and asks for their details through an
    /// event. Example: blog 7 by member 100 forwarding blog 3 by member 200, then blog 8 by member
    /// 100, gives ids [7,3,8] and members [100,200].
    /// </summary>
    protected virtual void DyDetailReq(int page, int index, int count, FriendsListType type)
    {
        // Stored in the field because GETDYNAMICACK filters this same list when the details
        // arrive.
        m_reqList = data.GetDataInformationsRange(type, index, count);
        Singleton<LogManager>.instance.DebugLog("data:" + data);
        Singleton<LogManager>.instance.DebugLog("data:m_reqList" + m_reqList.Count);
        m_reqIds = new List<long>();
        List<long> memIds = new List<long>();
        foreach (FriendsBlog blo in m_reqList)
		{
            m_reqIds.Add(blo.M_Id);
            // Zero source id or source member means the blog isn't a forward, so nothing is added
            // for the source.
            if (blo.M_SrcId != 0 && !m_reqIds.Contains(blo.M_SrcId))
            {
                m_reqIds.Add(blo.M_SrcId);
            }
            if (!memIds.Contains(blo.M_MemberId))
            {
                memIds.Add(blo.M_MemberId);
            }
            if (blo.M_SrcMem != 0 && !memIds.Contains(blo.M_SrcMem))
            {
                memIds.Add(blo.M_SrcMem);
            }
        }
		// Runs when the detail request completes; resetting acn's object to the type keeps the
		// view on the list that was loaded.
		Action<List<long>,List<long>> action = delegate(List<long> x,List<long> y) 
		{
            GETDYNAMICACK(page);
            acn.SetObj(type);
		};
		// The trailing false is passed through as the fourth event argument, as in the other
		// requests of this kind.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_GETDYNAMIC,new object[]{m_reqIds,memIds,action,false});
    }
	protected virtual void AddToDataCollection()
	{
		data.AddDataToCollection();
	}
    /// <summary>
    /// Completes a detail load: rebuilds the display collection from fully loaded blogs, refreshes
    /// cells, resets the view after a pull-down, primes comments for the first complete blog, and
    /// removes the loading spinner.
    /// </summary>
    private void GETDYNAMICACK(int page)
    {
        List<FriendsBlog> reqList = new List<FriendsBlog>();
        for (int i = 0; i < m_reqList.Count; i++)
        {
            // Only blogs with detail, dynamic and user all present are complete; others are left
            // out of reqList and are skipped by GetDatas as well.
            if (m_reqList[i].M_HaveDetail && m_reqList[i].M_HaveDynamic && m_reqList[i].M_HaveUser)
            {
                reqList.Add(m_reqList[i]);
            }
        }
  
		// Rebuilt from every loaded blog of the current type, not just this page, so earlier pages
		// stay visible.
		AddToDataCollection();

        RefreshCells();
        if (isDownDrag)
        {
            acn.ResetView();
            isDownDrag = false;
        }

        if (reqList.Count > 0)
        {
            // With no complete blog in this range, no default comments are requested.
            GetDefaultComment(reqList[0]);
        }
        acn.RemoveLoadingCyc();
		// Makes sure the scene is shown once the first data is in, even if it was hidden while
		// loading.
		if(!HideSceneLoad.ShowScene)
		{
			HideSceneLoad.ShowScene=true;
		}
    }
	protected virtual void GetDefaultComment(FriendsBlog blog)
    {
  
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHINITDATA, new object[]{blog.M_Id,blog.M_MemberId});
    }
    private void OnMusicLOAD(params object[] objs)
    {
        // The id comes from the player event; storing it lets cells mark which dynamic is playing.
        int dyId = (int)objs[0];
        data.SetPlayDyId(dyId);
        RefreshCells();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHCELLS);
    }
    private void OnMusicOver(params object[] objs)
    {
        data.SetPlayDyId(-1);
        RefreshCells();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHCELLS);
    }
    private void OnMusicTouPiao(params object[] objs)
    {
        int pos = (int)objs[0];
        // Several lists can raise the same event; the sender must be this control's view or the
        // index would refer to another list.
        if(objs[1]!=acn)
        {
            return;
        }

        FriendsBlog b = GetFriendsblogByIndex(pos);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAYVOTE_VIEW_CREATE , new object[] { b.m_BlogDetail.M_SongId});
    }
    private void OnMusicClick(params object[] objs)
    {
        int pos = (int)objs[0];
        if (objs[1] != acn)
        {
            return;
        }
        FriendsBlog b = GetFriendsblogByIndex(pos);
        // A forward has no song of its own, so the source blog is looked up in the full
        // dictionary; GetFriendBlogById throws KeyNotFoundException if that source was never
        // added.
        if (!b.M_IsSrcId)
        {
            b = DataShortcut.M_FriendsBlogListData.GetFriendBlogById(b.M_SrcId);
         }   
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_LISTEN, new object[] { b.m_BlogDetail.M_SongId});
        // Marks the resolved blog, not the clicked row, as playing, so for a forward the source id
        // is stored.
        OnMusicLOAD(new object[]{b.M_Id});
    }
    private void OnMusicPauseClick(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PAUSE_CLICK);
        // Clears the playing marker right away rather than waiting for the player's over event.
        OnMusicOver();
    }
    private void OnAttentionClick(params object[] objs)
    {
        int pos = (int)objs[0];
        if (acn != objs[1])
        {
            return;
        }
        FriendsBlog b = GetFriendsblogByIndex(pos);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_ATTENTION_CLICK,new object[]{b.M_MemberId});
    }
    protected virtual void OnDelClick(params object[] objs)
    { 
    }
    protected virtual void OnTOPClick(params object[] objs)
    { 
    }
    private void OnReportClick(params object[] objs)
    {
        int pos = (int)objs[0];
        if (objs[1] != acn)
        {
            return;
        }
        FriendsBlog b = GetFriendsblogByIndex(pos);
        // Builds the report event payload for a blog report: the author's name, id and photo, then
        // the blog's id and content, with empty or zero values in the remaining fields.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REPORT_FRIENDSBLOG_CLICK,
            new object[] {
				ReportType.FriendsBlog,b.M_NickName,b.M_MemberId,b.M_HeadPhoto,string.Empty,string.Empty,
				b.M_Id, b.M_BlogContent, 0, string.Empty, 0, 0, string.Empty, new List<string>()
            }
        );
    }
    /// <summary>
    /// Dispatches a row's action button by CommentType: comment opens the comment view, agree sends
    /// a like, forward opens the forward view, gift opens the gift panel; other types do nothing.
    /// </summary>
    private void OnBtnClick(params object[] objs)
    {
        int pos = (int)objs[0];
        CommentType infotype = (CommentType)objs[1];
        if (objs[2] != acn)
        {
            return;
        }
        FriendsBlog blog = GetFriendsblogByIndex(pos);
        if (infotype == CommentType.Comment)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENT_VIEW_OPEN_CLICK, new object[] { blog.M_Id });
        }
        else if (infotype == CommentType.Agree)
        {
		FriendsBlogMsg.OnDynamicLikeReq(blog.M_Id,(s)=> 
            {
                // Cells and the comment list refresh only after the like succeeds, so a failed
                // request leaves the shown count unchanged.
                if (s)
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGLIST_REFRESHCELLS);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHAFTERSEND, new object[] { blog.M_Id, CommentType.Agree });
                }                
            }
            );
        }
        else if (infotype == CommentType.Forward)
        {
            // Forwarding always targets the original: an original blog uses its own id, a forward
            // uses its source id.
            int srcId = blog.M_IsSrcId == true ? blog.M_Id : blog.M_SrcId;
            // When M_IsAuth is set, the forward view isn't opened; a prompt is shown instead.
            if (!blog.M_IsAuth)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGTRANS_VIEW_OPEN_CLICK,
                    new object[] { srcId, blog.M_IsSrcId, blog.M_NickName, blog.M_BlogContent }
                );
            }
            else
            {
                PromptDlg.getInstance.initSimple(LanguageKey.FRIENDSBLOG_SELF_AUTH, -250f);
            }
        }
        else if (infotype == CommentType.Gift)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_OPEN_GIFTSEND_PANEL, new object[]{blog.M_Id,blog.M_MemberId});
        }


    }
	/// <summary>
	/// Virtual so a subclass can map row indexes to a different collection; here it reads the main
	/// collection, which returns null past its end.
	/// </summary>
	protected virtual FriendsBlog GetFriendsblogByIndex(int index)
	{
		return data.GetFriendBlogByIndex(index);
	}
    private void OnHomePageClick(params object[] objs)
    { 
        int pos = (int)objs[0];
        if (objs[1] != acn)
        {
            return;
        }
        FriendsBlog b = GetFriendsblogByIndex(pos);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, new object[] { b.M_MemberId });
    }
	private void OnDynamicClick(params object[] objs)
	{
		int pos = (int)objs[0];
		if (objs[1] != acn)
		{
			return;
		}
		FriendsBlog b = GetFriendsblogByIndex(pos);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_DYNAMIC_CLICK, new object[]{b.M_Id, b.M_MemberId});
		// In the message list, opening an entry also reports it as read, passing the stored max
		// message id.
		if (data.GetFriendListType() == FriendsListType.MyMessage)
		{
			FriendsBlogMsg.ReadDyMessage(b.M_Id, data.GetMaxId());
		}
    }
    private void OnSrcClick(params object[] objs)
    {
        int pos = (int)objs[0];
        if (objs[1] != acn)
        {
            return;
        }
        FriendsBlog b = GetFriendsblogByIndex(pos);
			// Opens the source dynamic of a forward, while the read report below still uses the
			// forward's own id.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_DYNAMIC_CLICK, new object[]{b.M_SrcId, b.M_SrcMem});
		if (data.GetFriendListType() == FriendsListType.MyMessage)
		{
			FriendsBlogMsg.ReadDyMessage(b.M_Id, data.GetMaxId());
		}
    }
	/// <summary>
	/// Switches the list to the type in objs[0]: clears the collection and the comment list, then
	/// reloads through DropDownRefreshClick with acn as sender so its view check passes.
	/// </summary>
	private void TypeClick(params object[] objs)
	{
		DataShortcut.M_FriendsBlogListData.Reset();
		int newindex = (int)objs[0];
		data.ClearData();
		RefreshCells();
		// Only type index 2 also drops its stored ids here; DropDownRefreshClick clears the stored
		// ids for any type anyway.
		if (newindex == 2)
		{
			DataShortcut.M_FriendsBlogListData.ClearDataInformation((FriendsListType)newindex);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_RESETDATA);
		DropDownRefreshClick(new object[] { newindex, acn });
	}
	protected virtual FriensBlogDataCollection GetDataCollection()
	{
		return data.GetFriendsBlogData();
	}
    /// <summary>
    /// Restarts a list from its first page: stores the type, drops its known ids and sends the
    /// matching request; isDownDrag makes the next completed load reset the view.
    /// </summary>
    protected virtual void DropDownRefreshClick(params object[] objs)
	{
		int newindex = (int)objs[0];
		if (objs[1] != acn)
		{
			return;
		}
		data.SetFriendListType((FriendsListType)newindex);
		data.ClearDataInformation((FriendsListType)newindex);
		// Index 4 is loaded through the message-list request starting after the stored max id;
		// every other index goes through the paged blog-list request.
		if (newindex == 4)
		{
            FriendsBlogMsg.GetMessageList(data.GetMaxId(),this);
		}
		else
		{
			data.SetFriendListType((FriendsListType)newindex);
			FriendsBlogMsg.OnBlogListReq(m_InitPage, newindex, this);
		}
		isDownDrag = true;
	}
	/// <summary>
	/// Handles a list answer. A first page with ids loads details for the first m_CPer items.
	/// Otherwise details load only when the collection is empty, and the spinner is removed and
	/// cells refreshed at once.
	/// </summary>
	private void OnListAck(params object[] objs)
	{
        int page = (int)objs[0];
        List<long> ids = (List<long>)objs[1];
        FriendsListType type = (FriendsListType)objs[2];
        if (this != objs[3])
        {
            return;
        }
        // Example: with m_CPer 10 and 25 ids, the client page is reset and details for indexes 0
        // to 9 are requested.
        if (page == m_InitPage && ids.Count > 0)
        {
            ResetCPage(type);
                DyDetailReq(m_InitPage,0,this.m_CPer,type);
		}
		else
		{
            if (GetDataCollection().count == 0)
            {
                ResetCPage(type);
                DyDetailReq(m_InitPage, 0, this.m_CPer, type);
            }
			if(!HideSceneLoad.ShowScene)
			{
				HideSceneLoad.ShowScene=true;
			}
			acn.RemoveLoadingCyc();
			RefreshCells();
		}
	}
	/// <summary>
	/// Refreshing cells means committing collection changes so the view redraws from the current
	/// list.
	/// </summary>
	protected virtual void RefreshCells(params object[] objs)
	{
		data.BlogAccpetChange();
	}
    private void OnPhotoSelect(params object[] objs)
    {
        int pos = (int)objs[0];
        int index = (int)objs[1];
        if (objs[2] != acn)
        {
            return;
        }
        FriendsBlog b = GetFriendsblogByIndex(pos);
        List<string> pics;
        if (b.M_IsSrcId)
        {
            // Copied so the preview gets its own list; for a forward the pictures come from the
            // source blog.
            pics = new List<string>(b.M_Pics);
        }
        else
        {
            b = DataShortcut.M_FriendsBlogListData.GetFriendBlogById(b.M_SrcId);
            pics = new List<string>(b.M_Pics);
        }
        // The picture index comes from the view; a value outside the list throws
        // ArgumentOutOfRangeException.
        string url = pics[index];
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_OPEN_CLICK, new object[] { url, pics });
    }
	private void OpenUrl(params object[] objs)
	{
		// The link arrives encoded and is decoded before it is handed to the jump handler.
		var url=CommonUtil.UrlDecode((string)objs[0]);
		Singleton<LogManager>.instance.DebugLog("URl: "+url);
		Singleton<JumpToCommentClientFile>.instance.JumpNow(url);
	}
	private void OnOpenMyMark(params object[] objs)
	{
		this.acn.ShowPanelMark();
	}
}

/// <summary>
/// Shared model for the feed. Per-type id lists come from the base class, a dictionary keeps one
/// FriendsBlog per id across all types, and two collections hold what the main list and the
/// member's own list display.
/// </summary>
public class FriendsBlogListData : FriendsBlogPerBaseData<FriendsBlog>
{
    public FriendsBlogListData()
    {

    }
    FriendsListType _ListType;
    FriensBlogDataCollection _friendsBlog = new FriensBlogDataCollection();
    FriensBlogDataCollection _myfriendsBlog = new FriensBlogDataCollection();
    List<FriendsBlogGiftInfo> _gifts = new List<FriendsBlogGiftInfo>();
    /// <summary>
    /// One instance per dynamic id; other lists and views hold these same instances, so updates
    /// made here show up everywhere.
    /// </summary>
    Dictionary<int , FriendsBlog> _total = new Dictionary<int, FriendsBlog>();
    //动态消息的最大id
    int _MyMsgMaxId = 0;
    /// <summary>
    /// Inserts or updates: an existing entry is reinitialised in place rather than replaced, so
    /// references already held stay valid.
    /// </summary>
    public void AddTotalDic(int id ,long memberid , int srcid , long srcmemid , string addTime , byte offical , int top, bool hot, byte auth)
    {
        FriendsBlog b;
        if (!_total.ContainsKey(id))
        {
            b = new FriendsBlog();
           _total.Add(id ,b);
        }
        else
        {
            b = _total[id];
        }
        b.SetInitData(id , memberid , srcid , srcmemid , addTime , offical , top, hot , auth);
    }
    /// <summary>
    /// Uses the dictionary indexer, so an id never passed to AddTotalDic throws
    /// KeyNotFoundException rather than returning null.
    /// </summary>
    public FriendsBlog GetFriendBlogById(int id)
    {
        return _total[id];
    }
    public FriensBlogDataCollection GetMyFriendsBlogData()
    {
        return _myfriendsBlog;
    }
    public FriensBlogDataCollection GetFriendsBlogData()
    {
        return _friendsBlog;
    }
    public FriendsBlog GetFriendBlogByIndex(int index)
    {
        return _friendsBlog.GetDataValueAt(index);
    }
    public FriendsBlog GetMyFriendBlogByIndex(int index)
    {
        return _myfriendsBlog.GetDataValueAt(index);
    }
    /// <summary>
    /// Returns the current type's blogs that are fully loaded, keeping their order. For Attention,
    /// each author must also be in the member's attention list, so unfollowed authors drop out
    /// without a reload.
    /// </summary>
    private List<FriendsBlog> GetDatas()
    {
        List<FriendsBlog> blogs = GetDataInformations(_ListType);
        List<FriendsBlog> reqList = new List<FriendsBlog>();
        if (GetFriendListType() == FriendsListType.Attention)
        {
            for (int i = 0; i < blogs.Count; i++)
            {
                if (blogs[i].M_HaveDetail && blogs[i].M_HaveDynamic && blogs[i].M_HaveUser
                    && DataShortcut.M_FriendsBlogSocialData.HasInMyAttention(blogs[i].M_MemberId))
                {
                    reqList.Add(blogs[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < blogs.Count; i++)
            {
                if (blogs[i].M_HaveDetail && blogs[i].M_HaveDynamic && blogs[i].M_HaveUser)
                {
                    reqList.Add(blogs[i]);
                }
            }
        }
        return reqList;
    }
    /// <summary>
    /// Clearing first makes the insert a full replacement, so repeated calls don't duplicate
    /// entries.
    /// </summary>
    public void AddDataToMyCollection()
    {
        _myfriendsBlog.Clear();
        _myfriendsBlog.InsertFirstInformations(GetDatas());
    }
    public void AddDataToCollection()
    {
        _friendsBlog.Clear();
        _friendsBlog.InsertFirstInformations(GetDatas());
    }
    public void MyBlogAccpetChange()
    {
        _myfriendsBlog.AcceptChanges();
    }
    public void BlogAccpetChange()
    {
        _friendsBlog.AcceptChanges();
    }
    public FriendsBlog GetFriendsBlog(int id)
    {
        return GetDataInformationByObj(_ListType , id);
    }
    /// <summary>
    /// 获得开始的id,(这个开始不见得是为了分页，某些情况下只是开始，这时候要注意与结束id结合，知道确切数量
    /// </summary>
    /// <returns></returns>
    public int GetPosStart()
    {
        List<FriendsBlog> blos = GetDataInformations(_ListType);
        int posStart = 0;
        foreach (var item in blos)
        {
            posStart = posStart < item.M_Id ? item.M_Id : posStart;
        }
        return posStart;
    }
    /// <summary>
    /// Clears the main collection and gifts but leaves the id dictionary, the own-list collection
    /// and the per-type ids alone.
    /// </summary>
    public void Reset()
    {
        _friendsBlog.Clear();
        _gifts.Clear();
    }
    public void ClearData()
    {
        _friendsBlog.Clear();
    }
    public void ClearMyData()
    {
        _myfriendsBlog.Clear();
    }
    public void ClearGiftData()
    {
        _gifts.Clear();
    }
    public void AddGift(FriendsBlogGiftInfo info)
    {
        _gifts.Add(info);
    }

    /// <summary>
    /// Orders gifts by the shop priority of each gift's default product, lowest first. Example:
    /// priorities 3 and 1 return 2, so the first gift sorts after the second.
    /// </summary>
    public void SortGifts()
    {
        _gifts.Sort((FriendsBlogGiftInfo a, FriendsBlogGiftInfo b) => 
        {
            int aid = DataShortcut.M_ShopData.GetDefaultProductId(a.giftId, ShopType.FriendsGift);
            int bid = DataShortcut.M_ShopData.GetDefaultProductId(b.giftId, ShopType.FriendsGift);
            return (Singleton<ShopInformationManager>.instance[aid].priority - Singleton<ShopInformationManager>.instance[bid].priority);
        });
    }
    public List<FriendsBlogGiftInfo> GetGifts()
    {
        return _gifts;
    }
    public void SetFriendListType(FriendsListType type)
    {
        this._ListType = type;
    }
    public FriendsListType GetFriendListType()
    {
        return _ListType;
    }
    public void SetMaxId(int id)
    {
        _MyMsgMaxId = id;
    }
    public int GetMaxId()
    {
        return _MyMsgMaxId;
    }

    /// <summary>
    /// -1 is what the control sets when nothing is playing; cells compare their id against this.
    /// </summary>
    int _playDyId;
    public int GetPlayDyId()
    {
        return _playDyId;
    }
    public void SetPlayDyId(int dyid)
    {
        _playDyId = dyid;
    }
}
#region 集合
/// <summary>
/// Ordered list the views read by row index; whatever order the caller gives is the order shown.
/// </summary>
public class FriensBlogDataCollection : DataCollection<FriendsBlog>
{
    List<FriendsBlog> _informations = new List<FriendsBlog>();
    public override int count
    {
        get
        {
            return _informations.Count;
        }
    }
    public override FriendsBlog GetDataValueAt(int index)
    {
        // Indexes past the end return null instead of throwing, so views can ask beyond the loaded
        // rows.
        return _informations.Count > index ? _informations[index] : null;
    }
    public int GetPosStart()
    {
        // Unlike FriendsBlogListData.GetPosStart, this returns the last element's id, not the
        // largest, and 0 when empty.
        return _informations.Count > 0 ? _informations[_informations.Count - 1].M_Id : 0;
    }
	public FriendsBlog GetDataById(int id)
	{
		return _informations.Find(x=>x.M_Id==id);
	}
    /// <summary>
    /// 加入对象，注意：这作为尾部加进去
    /// </summary>
    /// <param name="blog"></param>
    public void AddInformation(FriendsBlog blog)
    {
        _informations.Add(blog);
    }
    /// <summary>
    /// 加入对象到前面
    /// </summary>
    /// <param name="blos"></param>
    public void InsertFirstInformations(List<FriendsBlog> blos)
    {
        // Inserts the whole list at position 0, keeping its internal order ahead of existing
        // items.
        _informations.InsertRange(0 , blos);
    }
    public void InsertInformations(List<FriendsBlog> blos)
    {
        _informations.InsertRange(_informations.Count, blos);
    }
    public List<int> GetIds()
    {
        List<int> ids = new List<int>();
        for (int i = 0; i < count; i++)
        {
            ids.Add(_informations[i].M_Id);
        }
        return ids;
    }
    /// <summary>
    /// 清理数据
    /// </summary>
    public void Clear()
    {
        _informations.Clear();
    }
}
#endregion
