/*
 * Renders the ranking page and turns taps into game events. The kind and type buttons write the
 * new selection into FriendsBlogRankPageData and then fire a refresh. A server pick or photo tap
 * is forwarded with its index, and OnEnable and OnDisable announce the view's open and close. The
 * page control calls the public methods to set the server label and redraw last week's winners and
 * the player's own rank. The send/receive and week/total background pairs are switched so that one
 * side of each pair shows.
 */
using System;
using UnityEngine;

public class FriendsBlogRankPageView:PagingView
{
	//分页器服务器选择列表
	[SerializeField]
	UIDataView m_DataViewServerList;
	//分页器服务器选择有层
	[SerializeField]
	UnityEngine.GameObject m_showServerList;	
	//分页器服务器名字label
	[SerializeField]
	UILabel m_labelServerName;



	//上自己需要收益的玩家相关
	[SerializeField]
	UnityEngine.GameObject m_recvPlayerActive;
	[SerializeField]
	UILabel m_recvPlayerName;
	[SerializeField]
	UIPhoto m_recvPhoto;
	[SerializeField]
	ResourceLoad m_recvMarkIcon;

	//送自己需要收益的玩家相关
	[SerializeField]
	UnityEngine.GameObject m_sendPlayerActive;
	[SerializeField]
	UILabel m_sendPlayerName;
	[SerializeField]
	UIPhoto m_sendPhoto;
	[SerializeField]
	ResourceLoad m_sendMarkIcon;

	//自己的玩家信息相关
	[SerializeField]
	UnityEngine.GameObject m_myNoRankActive;
	[SerializeField]
	UnityEngine.GameObject m_myHaveRankActive;
	[SerializeField]
	UILabel m_myRankRank;
	[SerializeField]
	UILabel m_myRankId;
	[SerializeField]
	UILabel m_myRankName;
	[SerializeField]
	UILabel m_myRankNote;
	[SerializeField]
	UILabel m_myRankVal;
	[SerializeField]
	UIPhoto m_myRankPhoto;

	//玩家头像下面的两个标识
	[SerializeField]
	ResourceLoad m_mark1;
	[SerializeField]
	ResourceLoad m_mark2;

	//玩家Vip
	[SerializeField]
	UISprite m_myRankVip;

	//收礼与送礼的底图
	[SerializeField]
	UnityEngine.GameObject m_recBg;
	[SerializeField]
	UnityEngine.GameObject m_sendBg;
	//本周还是总榜的底图
	[SerializeField]
	UnityEngine.GameObject m_weekBg;
	[SerializeField]
	UnityEngine.GameObject m_totalBg;

	//交互动画
	[SerializeField]
	TweenScale m_FeedingTween;
	[SerializeField]
	TweenScale m_WeightTween;

	[SerializeField]
	UnityEngine.GameObject m_RankPageTips;

	private void OnEnable()
	{
		m_DataViewServerList.ItemClicked += onServerItemClicked;
		// The open event passes this view along; ResetPanel then matches the backgrounds to the
		// Send and Week defaults that initServers sets.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_VIEW_OPEN, this);
		ResetPanel();
	}

	public void ResetPanel()
	{
		m_recBg.SetActive(false);
		m_sendBg.SetActive(true);
		m_weekBg.SetActive(true);
		m_totalBg.SetActive(false);
		
		// Play(true) runs a tween forward and Play(false) runs it backward, so the two scale
		// tweens move in opposite directions.
		m_FeedingTween.Play(true);
		m_WeightTween.Play(false);
	}

	private void OnDisable()
	{
		// Unsubscribes so a disabled view no longer receives server-list clicks.
		m_DataViewServerList.ItemClicked -= onServerItemClicked;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_VIEW_CLOSE);
	}

	private void OnHelpTipClicked()
	{
		this.SetGameObjectActive(m_RankPageTips, true, string.Empty);
	}
	
	private void OnCloseHelpTipClicked()
	{
		this.SetGameObjectActive(m_RankPageTips, false, string.Empty);
	}

	//打开服务器选择列表
	private void onServerListClicked()
	{
		m_showServerList.SetActive(true);
	}

	//送我的大礼
	private void onSendKindClicked()
	{
		FriendsBlogRankPageData data = DataShortcut.M_FriendsBlogRankPageData;
		// The selection is written before the refresh event because the control reads kind and
		// type from the data. The event argument 0 only selects the default refresh.
		data.M_selectRankKindIndex = EFrisBlogRankKind.EFrisBlogRankKind_Send;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_REFRESH_CHANGE, 0);
		m_recBg.SetActive(false);
		m_sendBg.SetActive(true);
		
		m_FeedingTween.Play(true);
		m_WeightTween.Play(false);
	}
	
	//送给我的大礼
	private void onRecvKindClicked()
	{
		FriendsBlogRankPageData data = DataShortcut.M_FriendsBlogRankPageData;
		// Mirrors onSendKindClicked: here the receive background and the weight tween take the
		// forward side.
		data.M_selectRankKindIndex = EFrisBlogRankKind.EFrisBlogRankKind_Recv;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_REFRESH_CHANGE, 0);

		m_recBg.SetActive(true);
		m_sendBg.SetActive(false);
		
		m_FeedingTween.Play(false);
		m_WeightTween.Play(true);
	}

	//本周排行
	private void onWeekRankClicked()
	{
		FriendsBlogRankPageData data = DataShortcut.M_FriendsBlogRankPageData;
		data.M_selectRankTypeIndex = EFrisBlogRankType.EFrisBlogRankType_Week;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_REFRESH_CHANGE, 0);

		m_weekBg.SetActive(true);
		m_totalBg.SetActive(false);
	}

	//总榜排行
	private void onTotalRankClicked()
	{
		FriendsBlogRankPageData data = DataShortcut.M_FriendsBlogRankPageData;
		data.M_selectRankTypeIndex = EFrisBlogRankType.EFrisBlogRankType_Total;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_REFRESH_CHANGE, 0);

		m_weekBg.SetActive(false);
		m_totalBg.SetActive(true);
	}

	protected override  void OnItemTouch( int cellindex, int index ,string msg)
	{
		// A tap whose message is "photo" opens the home page using the cell index. Other taps are
		// forwarded only while the total list is shown, together with the data index, this view
		// and m_Obj.
		if(msg == "photo")
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_GOHOMEPAGE, cellindex);
		}
		else if(DataShortcut.M_FriendsBlogRankPageData.M_selectRankTypeIndex == EFrisBlogRankType.EFrisBlogRankType_Total)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_ITEMTOUCH, index, this, m_Obj);
		}
	}

	//分页器服务器选择的列表相关事件
	//某一项被点击
	private void onServerItemClicked(int cellIndex, int dataIndex, string message)
	{
		// Hides the picker before forwarding the chosen server's data index.
		m_showServerList.SetActive(false);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGRANKPAGE_ONESERVER_SELECT, dataIndex);
	}

	//关闭服务器选择列表
	private void CloseServer()
	{
		m_showServerList.SetActive(false);
	}

	//设置服务器选择的label显示
	public void setServerLabelName(string text)
	{
		m_labelServerName.text = text;
	}

	//绑定下服务器选择的数据集合
	public void attachServerListDataCollection(IDataCollection data)
	{
		m_DataViewServerList.DataCollection = data;
	}

	//刷新我的排行榜	
	public void refreshMyRankUI(FreindsBlogOneServer oneServer)
	{
		// Kind and type come from the data's current selection rather than from oneServer, so the
		// panel matches the list that was just drawn.
		FriendsBlogRankPageData data = DataShortcut.M_FriendsBlogRankPageData;
		EFrisBlogRankType eType = data.M_selectRankTypeIndex;
		EFrisBlogRankKind eKind = data.M_selectRankKindIndex;
		ServerMyRankInfo myRankInfo = oneServer.getMyRankInfo(eKind, eType);
		if(null != myRankInfo)
		{
			// When info is missing or nRank is -1, the no-rank panel shows. Otherwise rank and
			// value come from the server info, while name, note, id, photo, VIP and badges come
			// from the player's own profile.
			if(myRankInfo.nRank == -1)
			{
				m_myNoRankActive.SetActive(true);
				m_myHaveRankActive.SetActive(false);
			}
			else
			{
				m_myNoRankActive.SetActive(false);
				m_myHaveRankActive.SetActive(true);
				m_myRankRank.text = myRankInfo.nRank.ToString();

				BlogUser myInfo = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();

				m_myRankName.text = myInfo.NickName;
				m_myRankNote.text = myInfo.SubName;
				m_myRankId.param = myInfo.M_Uid.ToString();
				m_myRankPhoto.textureName = myInfo.HeadImg;

				// The value uses the same gift or receive templates as the rows, chosen by kind.
				string weight = CommonUtil.GetWeightString(myRankInfo.nVal);
				if(eKind == EFrisBlogRankKind.EFrisBlogRankKind_Send)
				{
					m_myRankVal.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_HOME_PAGE_GIFT], weight);
				}
				else
				{
					m_myRankVal.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_HOME_PAGE_RECEIVE], weight);
				}

				m_myRankVip.spriteName = "vipnew" + myInfo.M_Vip;
				// Badges fill without gaps, as in FriBlogRankCellData. When both are positive,
				// both slots are filled; otherwise the first slot gets Mark1 if it is positive,
				// else Mark2, and the second slot is emptied.
				if(myInfo.M_Mark1 > 0 && myInfo.M_Mark2 > 0)
				{
					m_mark1.resourceName = myInfo.M_Mark1.ToString();
					m_mark2.resourceName = myInfo.M_Mark2.ToString();
				}
				else
				{
					if(myInfo.M_Mark1 > 0)
					{
						m_mark1.resourceName = myInfo.M_Mark1.ToString();
					}
					else
					{
						m_mark1.resourceName = myInfo.M_Mark2.ToString();
					}
                    m_mark2.resourceName =string.Empty;
				}
			}
		}
		else
		{
			m_myNoRankActive.SetActive(true);
			m_myHaveRankActive.SetActive(false);
		}
	}

	//刷新上一周头名
	public void refreshLastPlayerUI(FreindsBlogOneServer oneServer)
	{
		// Expects at least four entries. The all-servers entry (id 0) uses entry 0 for send and
		// entry 2 for receive, while any other server uses entries 1 and 3, each with "_s"
		// appended.
		string[] strs = Singleton<GlobalManager>.instance.friends_blog_lastWeekRank;

		//所有服时,itemID用法有与一般服有所不同
		if(oneServer.M_serverId == 0)
		{
			m_recvMarkIcon.resourceName = strs[2]+"_s";
			m_sendMarkIcon.resourceName = strs[0]+"_s";
		}
		else
		{
		    m_sendMarkIcon.resourceName = strs[1]+"_s";
		    m_recvMarkIcon.resourceName = strs[3]+"_s";
        }
	    ServerLastWeekInfo sendLastWeek = oneServer.getLastWeekInfo(EFrisBlogRankKind.EFrisBlogRankKind_Send);
		// A winner is shown only when info exists and its memId is above 0; otherwise that half is
		// hidden.
		if(null != sendLastWeek)
		{
			if(sendLastWeek.memId > 0)
			{
				m_sendPlayerActive.SetActive(true);
				m_sendPlayerName.text = sendLastWeek.nick;
                m_sendPhoto.textureName = sendLastWeek.head;
			}
			else
			{
				m_sendPlayerActive.SetActive(false);
			}
		}
		else
		{
			m_sendPlayerActive.SetActive(false);
		}
		
		ServerLastWeekInfo recvLastWeek = oneServer.getLastWeekInfo(EFrisBlogRankKind.EFrisBlogRankKind_Recv);
		if(null != recvLastWeek)
		{
			if(recvLastWeek.memId > 0)
			{
				m_recvPlayerActive.SetActive(true);
				m_recvPlayerName.text = recvLastWeek.nick;
                m_recvPhoto.textureName = recvLastWeek.head;
			}
			else
			{
				m_recvPlayerActive.SetActive(false);
			}
		}
		else
		{
			m_recvPlayerActive.SetActive(false);
		}
	}
	
	//设置列表资源索引处理
	public void OnResourceHandler(System.Func<int, int> hander)
	{
		((UIExtendDataView)m_DataView).OnResourceHandler = hander;
	}
}
