/*
 * A controller for the blog settings page, which lists the forbidden members under a leading row
 * of message and comment switches. It registers its handlers in AddEvent. On view init it clears
 * and binds the settings collection, then asks the server for privilege settings. If that
 * succeeds, it fetches the forbidden list unless one is already cached, and then requests user
 * details for the first page. The FRIENDSBLOGUSER_GETUSER_ACK reply rebuilds the displayed rows,
 * so the list fills only after that round trip. Delete and forbid clicks send toggle requests to
 * the server, and Reset sends the current switch values back.
 */
using System;
using System.Collections.Generic;

public class FriendsBlogSettingControl : PagingViewControl<FriendsBlogSettingView>
{
	/// <summary>
	/// All view access in this controller goes through this property; OnInitView null-checks it
	/// before use.
	/// </summary>
	FriendsBlogSettingView m_View { get { return acn; } }
	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		base.AddEvent();
		base.AddCreateViewEvent(GameEvent.FRIENDSBLOGSETTING_VIEW_CREATE);
		base.AddOpenViewEvent(GameEvent.FRIENDSBLOGSETTING_VIEW_OPEN);
		base.AddCloseViewEvent(GameEvent.FRIENDSBLOGSETTING_VIEW_CLOSE);
		base.AddSingleViewEvent(GameEvent.FRIENDSBLOGSETTING_CLOSE_CLICK, new EventHandler(this.OnCloseClick));
		base.AddSingleViewEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, new EventHandler(this.OnGetUserAck));
		base.AddSingleViewEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_DEL_CLICK, new EventHandler(this.OnForbiddenDelClick));
		base.AddSingleViewEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_ITEM_CLICK, new EventHandler(this.OnForbiddenItemClick));
		base.AddCustomerEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_OPER_CLICK, new EventHandler(this.OnForbiddenOperClick));
		base.AddSingleViewEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_CLEANCACHE_CLICK, new EventHandler(this.OnCleanCache));
		base.AddSingleViewEvent(GameEvent.FRIENDSBLOGSETTING_MSG_CLICK, new EventHandler(this.OnMsgClick));
		base.AddSingleViewEvent(GameEvent.FRIENDSBLOGSETTING_COMMENT_CLICK, new EventHandler(this.OnCommentClick));
	}

	protected override void OnCreateView(params object[] objs)
	{
	}

	protected override void OnInitView(params object[] objs)
	{
		if (this.m_View != null)
		{
			// The view is reset and the collection cleared before binding, so stale rows are not
			// shown while the server requests are pending.
			this.m_View.ResetView();
			FriendsBlogSettingData m_FriendsBlogSettingData = DataShortcut.M_FriendsBlogSettingData;
			m_FriendsBlogSettingData.ClearDataCollection();
			long myMemberID = DataShortcut.M_FriendsBlogData.GetMyMemberID();
			this.m_View.Init(m_FriendsBlogSettingData.GetSettingDataCollection());
			// Paging tasks are registered under the player's own member id, and GetSTasks and
			// GetCTasks look them up by that id.
			base.AddTasksEventById(myMemberID);
			m_FriendsBlogSettingData.UpdateCurrentId(myMemberID);
			this.m_View.SetObj(FriendsBlogSocialType.Forbidden);
			// The view asks for a resource index per row. Row 0 is the switch row with index 0,
			// and forbidden rows carry index 1, as set in RefreshDataCollection.
			this.m_View.OnResourceHandler((int index) => m_FriendsBlogSettingData.GetResouceIndex(index));
			FriendsBlogMsg.OnGetPrivilegeReq(delegate(bool sucess)
			{
				// If the privilege request fails, nothing further is loaded and the list stays
				// empty.
				if (sucess)
				{
					// A cached forbidden list skips the list request. Otherwise the list is
					// fetched from offset 0, and the first page is requested whatever the result.
					if (m_FriendsBlogSettingData.GetDataInformationCount(FriendsBlogSocialType.Forbidden, null) > 0)
					{
						this.OnUserGet(this.m_InitPage, 0, this.m_CPer);
					}
					else
					{
						FriendsBlogMsg.OnForbiddenListReq(0, delegate(bool s, int count)
						{
							this.OnUserGet(this.m_InitPage, 0, this.m_CPer);
						});
					}
				}
			});
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("FriendsBlogSetting View Missing!");
		}
	}

	protected override void OnUpdate()
	{
	}

	public override void Reset()
	{
		FriendsBlogSettingData m_FriendsBlogSettingData = DataShortcut.M_FriendsBlogSettingData;
		// The switch values are read from row 0 of the displayed collection, not from the type
		// fields set on the data object, and no callback is given.
		FriendsBlogMsg.OnSetPrivilegeReq(m_FriendsBlogSettingData.GetMsgType(), m_FriendsBlogSettingData.GetCommentType(), null);
	}

	private void OnCleanCache(params object[] objs)
	{
		DataShortcut.M_FriendsBlogSettingData.ClearCache();
	}

	private void OnCloseClick(params object[] objs)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_RESET_VIEW, new object[0]);
	}

	private void OnGetUserAck(params object[] objs)
	{
		// objs[1] is the requester that OnUserGet passes, so replies to other controllers'
		// requests are ignored.
		if (objs[1] != this)
		{
			return;
		}
		DataShortcut.M_FriendsBlogSettingData.RefreshDataCollection();
	}

	private void OnForbiddenDelClick(params object[] objs)
	{
		// objs[0] is the view's data index, which counts the switch row at index 0.
		int index = (int)objs[0];
		long memberIdByIndex = DataShortcut.M_FriendsBlogSettingData.GetMemberIdByIndex(index);
		// The current forbidden state is sent with the member id, so the request toggles that
		// state. On success only the local row is removed, and its index is reused.
		FriendsBlogMsg.OnForbiddenOperReq(memberIdByIndex, DataShortcut.M_FriendsBlogSettingData.HasInMyForbidden(memberIdByIndex), delegate(bool success)
		{
			if (success)
			{
				DataShortcut.M_FriendsBlogSettingData.SettingRemove(index);
			}
		});
	}

	private void OnForbiddenItemClick(params object[] objs)
	{
		int index = (int)objs[0];
		long memberIdByIndex = DataShortcut.M_FriendsBlogSettingData.GetMemberIdByIndex(index);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, new object[]
		{
			memberIdByIndex
		});
	}

	private void OnForbiddenOperClick(params object[] objs)
	{
		FriendsBlogHomePageData m_FriendsBlogHomePageData = DataShortcut.M_FriendsBlogHomePageData;
		LanguageKey key;
		// The prompt text depends on whether the member selected on the home page is already
		// forbidden, and it is formatted with that member's nickname.
		if (DataShortcut.M_FriendsBlogSettingData.HasInMyForbidden(m_FriendsBlogHomePageData.GetSelectMemberId()))
		{
			key = LanguageKey.FRIENDSBLOG_FORBIDDEN_CONTENT;
		}
		else
		{
			key = LanguageKey.FRIENDSBLOG_UN_FORBIDDEN_CONTENT;
		}
		string contentStr = string.Format(UserMgr.getInstance.languageReader[key], m_FriendsBlogHomePageData.GetSelectMemberHomePage().M_NickName);
		SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpFriendBlogNoticeDlg(contentStr, string.Empty, new NoticeDlgControl.NoticeBtnClick(this.OnForbiddenConfirmClick), null, false, string.Empty, string.Empty, null, null);
	}

	private void OnForbiddenConfirmClick()
	{
		FriendsBlogHomePageData m_FriendsBlogHomePageData = DataShortcut.M_FriendsBlogHomePageData;
		// Forbidden state is read again at confirm time. On success only
		// FRIENDSBLOGSETTING_FORBIDDEN_ACK_SUCCESS is fired, and the local list is left for its
		// listeners.
		FriendsBlogMsg.OnForbiddenOperReq(m_FriendsBlogHomePageData.GetSelectMemberId(), DataShortcut.M_FriendsBlogSettingData.HasInMyForbidden(m_FriendsBlogHomePageData.GetSelectMemberId()), delegate(bool success)
		{
			if (success)
			{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_ACK_SUCCESS, new object[0]);
			}
		});
	}

	protected override Dictionary<object, SPagingTask> GetSTasks(object id)
	{
		return DataShortcut.M_FriendsBlogSettingData.GetSTaskDic(id);
	}

	protected override Dictionary<object, CPagingTask> GetCTasks(object id)
	{
		return DataShortcut.M_FriendsBlogSettingData.GetCTaskDic(id);
	}

	public override void AddAllTask()
	{
		FriendsBlogSocialType type = FriendsBlogSocialType.Forbidden;
		// Pages of the forbidden list are loaded through OnUserGet, with the total taken from the
		// data's current forbidden count.
		base.AddCTask(type, delegate(int page, int index, int count)
		{
			this.OnUserGet(page, index, count);
		}, () => DataShortcut.M_FriendsBlogSettingData.GetDataInformationCount(type, null), 10, 0);
	}

	private void OnUserGet(int page, int index, int count)
	{
		List<FriendsBlogSettingInfo> dataInformationsRange = DataShortcut.M_FriendsBlogSettingData.GetDataInformationsRange(FriendsBlogSocialType.Forbidden, index, count, null);
		List<long> list = new List<long>();
		foreach (FriendsBlogSettingInfo current in dataInformationsRange)
		{
			long m_MemberId = current.M_MemberId;
			// Member ids of 0 or below are skipped, so the request can hold fewer ids than the
			// page size.
			if (m_MemberId > 0L)
			{
				list.Add(m_MemberId);
			}
		}
		// Passing this lets OnGetUserAck tell its own replies apart.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER, new object[]
		{
			list,
			this
		});
	}

	private void OnMsgClick(params object[] objs)
	{
		FriendsBlogSettingType type = (FriendsBlogSettingType)((int)objs[0]);
		// The clicked type is combined with the current value in FriendsBlogSettingInfo.SetType,
		// so a click toggles rather than replaces.
		DataShortcut.M_FriendsBlogSettingData.SetMsgType(type);
	}

	private void OnCommentClick(params object[] objs)
	{
		FriendsBlogSettingType type = (FriendsBlogSettingType)((int)objs[0]);
		DataShortcut.M_FriendsBlogSettingData.SetCommentType(type);
	}
}
