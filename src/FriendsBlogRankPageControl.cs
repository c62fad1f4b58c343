/*
 * Drives the friends-blog ranking page. It binds the shared FriendsBlogRankPageData collections to
 * the view and reacts to the events the view fires: server pick, list refresh and photo tap. On
 * each refresh it decides whether to draw cached rows or send a rank request. Selection state
 * lives in the data object, so callers set server, kind and type there first and then fire the
 * refresh event. Paging tasks are registered per rank kind, but their dictionaries live on the
 * selected server.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendsBlogRankPageControl : PagingViewControl<FriendsBlogRankPageView> {
	FriendsBlogRankPageView m_View { get { return acn; } }
	protected override void OnInit()
	{
	}
	
	protected override void AddEvent()
	{
		base.AddEvent();
		
		AddCreateViewEvent(GameEvent.FRIENDSBLOGRANKPAGE_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.FRIENDSBLOGRANKPAGE_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.FRIENDSBLOGRANKPAGE_VIEW_CLOSE);
		AddSingleViewEvent(GameEvent.FRIENDSBLOGRANKPAGE_ONESERVER_SELECT, onOneServerSelect);
		AddSingleViewEvent(GameEvent.FRIENDSBLOGRANKPAGE_REFRESH_CHANGE, onRefreshChange);
		AddSingleViewEvent(GameEvent.FRIENDSBLOGRANKPAGE_GOHOMEPAGE, OnGoHomePage);
	}
	
	protected override void OnCreateView(params object[] objs)
	{
	}
	
	protected override void OnInitView(params object[] objs)
	{
		if(null != m_View)
		{
			// The collections are bound before initServers fills the server list and calls
			// AcceptChanges, so the bound picker sees the new entries; last week's winners are
			// requested after that.
			FriendsBlogRankPageData data = DataShortcut.M_FriendsBlogRankPageData;
			m_View.attachServerListDataCollection(data.getServerDataCollection() as IDataCollection);
			m_View.Init(data.getRankDataCollection() as IDataCollection);
			data.initServers();
			
			//发包请求最后一周排行
			FriendsBlogMsg.onLastWeekRankInfoReq(null);
			// Caps the resource index at 3: index 5 maps to 3, and index 2 stays 2.
			m_View.OnResourceHandler((int index) => {
				return index > 3 ? 3 : index;
			});
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("FriendsBlogRankPage View Missing!");
		}
	}
	
	protected override void OnUpdate()
	{
		
	}
	
	public override void Reset ()
	{
		DataShortcut.M_FriendsBlogRankPageData.ResetCollection();
	}
	
	private void OnGoHomePage(params object[] arg)
	{
		// arg[0] is the cell index from the view's photo tap; the memId of that displayed row is
		// passed on to open the home page.
		int index = (int)arg[0];
		long rank = DataShortcut.M_FriendsBlogRankPageData.GetRankByIndex(index);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGHOMEPAGE_VIEW_CREATE, rank);
	}

	//分页器消息
	//选择一个服务器
	private void onOneServerSelect(params object[] arg)
	{
		int selectServerIndex = (int)arg[0];
		FriendsBlogRankPageData data = DataShortcut.M_FriendsBlogRankPageData;
		FreindsBlogOneServer oneServerInfo = data.getServerByIndex(selectServerIndex);
		// An index past the end of the server list yields null, and the pick is ignored. Otherwise
		// kind and type go back to Send and Week, which matches the backgrounds ResetPanel shows.
		// The refresh then gets tipMsgIndex 0 and no second argument, so the list view is reset.
		if(null != oneServerInfo)
		{
			data.M_selectServerIndex = selectServerIndex;
			data.M_selectRankKindIndex = EFrisBlogRankKind.EFrisBlogRankKind_Send;
			data.M_selectRankTypeIndex = EFrisBlogRankType.EFrisBlogRankType_Week;
			onRefreshChange(0);
			m_View.ResetPanel();
		}
	}

	//刷新列表消息
	private void onRefreshChange(params object[] arg)
	{
		//0为默认刷新
		int tipMsgIndex = (int)arg[0];
		FriendsBlogRankPageData data = DataShortcut.M_FriendsBlogRankPageData;
		FreindsBlogOneServer currSelectServer = data.getCurrSelectServer();
		
		AddTasksEventById(currSelectServer.M_serverId);
		m_View.SetObj(data.M_selectRankKindIndex);
		m_View.setServerLabelName(currSelectServer.M_serverName);
		List<FriBlogRankCellData> dataList = data.getCurrSelectRankCellList();
		data.ResetCollection();
		
		int refreshViewType = 0;//多种刷新分类,例如 从一个服务器换另外一个服务器,与从一个服务器细分到另外一个服务器的刷新列表不一样
		// The optional second argument picks the refresh style: when it is missing or 0 the list
		// view is reset, and any other value keeps it.
		if(arg.Length > 1)
		{
			refreshViewType = (int)arg[1];
		}

		if(0 == refreshViewType)
		{
			m_View.ResetView();
		}

		if(null != dataList)
		{
			// tipMsgIndex 1 draws the cached rows as they are, with no expiry check and no
			// request.
			if(1 == tipMsgIndex)
			{
				m_View.refreshLastPlayerUI(currSelectServer);
				data.setDataCollectionData(dataList);
				m_View.refreshMyRankUI (currSelectServer);
			}
			else
			{
				// Expired cache for this kind and type is cleared first, so the list is read
				// again. An empty list sends a request instead of drawing: the week list when the
				// type equals 0, otherwise the total list from page 0.
				currSelectServer.checkClearData(data.M_selectRankKindIndex, data.M_selectRankTypeIndex);
				dataList = data.getCurrSelectRankCellList();
				if(dataList.Count == 0)
				{
					if(0 == data.M_selectRankTypeIndex)
					{
						FriendsBlogMsg.onWeekRankListReq(currSelectServer.M_serverId, (int)data.M_selectRankKindIndex, null);
					}
					else
					{
						FriendsBlogMsg.onTotalRankListReq(0, currSelectServer.M_serverId, (int)data.M_selectRankKindIndex, null);
					}
				}
				else
				{
					m_View.refreshLastPlayerUI(currSelectServer);
					data.setDataCollectionData(dataList);
					m_View.refreshMyRankUI (currSelectServer);
				}
				data.getCurrSelectServer().UpdateCurrentId(data.M_selectRankTypeIndex);
			}
		}
	}

	//分页器消息
	//获取具体的下一页
	protected override Dictionary<object, CPagingTask> GetCTasks (object id)
	{
		// Because the dictionaries come from the selected server, paging state is kept separately
		// per server.
		return DataShortcut.M_FriendsBlogRankPageData.getCurrSelectServer().GetCTaskDic(id);
	}

	protected override Dictionary<object, SPagingTask> GetSTasks(object id)
	{
		return DataShortcut.M_FriendsBlogRankPageData.getCurrSelectServer().GetSTaskDic(id);
	}

	public override void AddAllTask()
	{
		AddTask(EFrisBlogRankKind.EFrisBlogRankKind_Recv);
		AddTask(EFrisBlogRankKind.EFrisBlogRankKind_Send);
	}

	private void AddTask(EFrisBlogRankKind kind)
	{
		// The server id is read when a page is requested, not when the task is added, so it
		// follows the current selection. The reply's finish flag and count go to CheckAfterSever,
		// and the count delegate reports how many rows of this kind are cached.
		AddSTask(kind, (page) => {
			FriendsBlogMsg.onTotalRankListReq(page, DataShortcut.M_FriendsBlogRankPageData.getCurrSelectServer().M_serverId, (int)kind, (finish, count) => {
				CheckAfterSever(kind, finish, count);
			});
		}, () => {
			return DataShortcut.M_FriendsBlogRankPageData.getCurrSelectServer().GetDataInformationCount(kind);
		});
	}
}
