/*
 * Collects player details on request: a GET_USER_DETAIL event becomes a task that sends one detail
 * request per nickname, and each detail reply re-checks the pending tasks. A task is complete when
 * every nickname, plus the couple of each when the task asks for couples, has a cached detail; it
 * then fires GET_USER_DETAIL_ACK with its nicknames, requester, same-server flag and extra
 * parameter. Tasks for the player's own server use plain nicknames and the local cache, other
 * servers use "zone_nick" keys and the cross-server cache. Tasks are checked only when a reply
 * arrives, so even a fully cached request waits for one reply.
 */
using System.Collections.Generic;

public class UserDetailControl : BaseControl
{
	/// <summary>
	/// Wraps one request's task data; Init must run before Start or the checks, since it replaces
	/// the default data.
	/// </summary>
	class Task
	{
		UserDetailTaskData m_TaskData = new UserDetailTaskData();
		
		public void Init(UserDetailTaskData taskData)
		{
			m_TaskData = taskData;
		}
		
		public void Start()
		{
			foreach (var nick in m_TaskData.M_Nicks)
			{
				UserMessage.XG_USERDETAIL_REQ(nick);
			}
		}

		public void GSStart()
		{
			foreach (var gsnick in m_TaskData.M_Nicks)
			{
				// Cross-server nicknames have the form "zone_nick", for example "12_Bob" gives
				// zone 12 and nick "Bob"; a nickname that itself contains '_' is kept whole.
				string[] str = gsnick.Split(new char[] { '_' }, 2);
				int mZoneid = int.Parse(str[0]);
				string nick = str[1];
				SocialMessage.OnWorldFriendUserDetailReq(mZoneid, nick);
			}
		}
		
		/// <summary>
		/// Stops at the first nickname with no cached detail. When couples are wanted, a couple
		/// with state 1 or more, a non-empty name and not already listed is requested and added, so
		/// later checks wait for it instead of asking again. For example {"Ann"} whose couple is
		/// "Ben" becomes {"Ann","Ben"}, and completes after Ben's reply.
		/// </summary>
		public bool IsDone()
		{
			List<string> nicksOfCouples = new List<string>();
			bool isDone = true;
			foreach (var nick in m_TaskData.M_Nicks)
			{
				UserDetail detail = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().GetUserDetail(nick);
				if (detail == null)
				{
					isDone = false;
					break;
				}
				string coupleName = detail.coupleName;
				if (m_TaskData.M_NeedCouple && (detail.GetCoupleState() >= 1) 
				    && coupleName != null && coupleName.Length > 0 
				    && !m_TaskData.M_Nicks.Contains(coupleName))
				{
					nicksOfCouples.Add(coupleName);
					UserMessage.XG_USERDETAIL_REQ(coupleName);
					isDone = false;
					break;
				}
			}
			for (int i = 0; i < nicksOfCouples.Count; ++i)
			{
				m_TaskData.AddNick(nicksOfCouples[i]);
			}
			
			if (isDone)
			{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL_ACK, m_TaskData.M_Nicks, m_TaskData.M_Mono, m_TaskData.M_IsSelfServer, m_TaskData.M_ExtraParam);
			}
			
			return isDone;
		}

		/// <summary>
		/// Tasks for the player's own server always return false here and are left to IsDone.
		/// Entries without '_' are skipped. A couple key joins the detail's GS code and the couple
		/// name, for example 12 and "Ben" gives "12_Ben", while the request uses the zone from the
		/// entry.
		/// </summary>
		public bool IsGSDone()
		{
			if (m_TaskData.M_GSCode == Singleton<ServerManager>.instance.M_MyGSCode)
			{
				return false;
			}
			List<string> nicksOfCouples = new List<string>();
			bool isDone = true;
			foreach (var gsnick in m_TaskData.M_Nicks)
			{
				string[] str = gsnick.Split(new char[] { '_' }, 2);
				if(str.Length > 1)
				{
					int mZoneid = int.Parse(str[0]);
					string nick = str[1];
					UserDetail detail = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetGSUserData().GetUserDetail(mZoneid, nick);
					if (detail == null)
					{
						isDone = false;
						break;
					}

					int gscode = detail.M_GSCode;
					string coupleName = detail.coupleName;
					if (m_TaskData.M_NeedCouple && (detail.GetCoupleState() >= 1) && coupleName.Length > 0)
					{
						//一个服务器内找不到对方，可能不在一个世界
						string couplenick = gscode + "_" + coupleName;
						if (!m_TaskData.M_Nicks.Contains(couplenick))
						{
							nicksOfCouples.Add(couplenick);
							SocialMessage.OnWorldFriendUserDetailReq(mZoneid, coupleName);
							isDone = false;
							break;
						}
					}
				}
			}
			for (int i = 0; i < nicksOfCouples.Count; ++i)
			{
				m_TaskData.AddNick(nicksOfCouples[i]);
			}
			
			if (isDone)
			{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL_ACK, m_TaskData.M_Nicks, m_TaskData.M_Mono, m_TaskData.M_IsSelfServer, m_TaskData.M_ExtraParam);
			}
			
			return isDone;
		}
	}
	
	List<Task> m_Tasks = new List<Task>();

	public UserDetailControl()
	{
	}
	
	protected override void OnInit()
	{
	}
	
	protected override void AddEvent()
	{
		AddCustomerEvent(GameEvent.MSG_USERDETAIL_ACK, OnUserDetailAck);
		AddCustomerEvent(GameEvent.MSG_GS_USER_DETAIL_ACK, OnGSUserDetailAck);
		AddCustomerEvent(GameEvent.GET_USER_DETAIL, OnGetUserDetailEx);
	}
	
	public override void Reset()
	{
		m_Tasks.Clear();
	}
	
	protected override void OnUpdate()
	{
	}
	
	/// <summary>
	/// Removes at most one finished task per reply, the first found; the break also avoids index
	/// shifts after RemoveAt. Earlier unfinished tasks may send couple requests while being
	/// checked.
	/// </summary>
	void CheckTasks()
	{
		for (int i = 0; i < m_Tasks.Count; ++i)
		{
			Task task = m_Tasks[i];
			if (task.IsDone())
			{
				m_Tasks.RemoveAt(i);
				break;
			}
		}
	}

	void GSCheckTasks()
	{
		for (int i = 0; i < m_Tasks.Count; ++i)
		{
			Task task = m_Tasks[i];
			if (task.IsGSDone())
			{
				m_Tasks.RemoveAt(i);
				break;
			}
		}
	}
	
	void OnGetUserDetail(UserDetailTaskData taskData)
	{
		Task task = new Task();
		task.Init(taskData);
		m_Tasks.Add(task);
		
		task.Start();
	}

	void OnGetGSUserDetail(UserDetailTaskData taskData)
	{
		Task task = new Task();
		task.Init(taskData);
		m_Tasks.Add(task);
		
		task.GSStart();
	}

	/// <summary>
	/// objs[1] is an optional force-refresh flag. It purges the first nickname's cached data so the
	/// checks see no detail until a fresh reply is stored; the task's GS code then picks the local
	/// or cross-server path.
	/// </summary>
	void OnGetUserDetailEx(params object[] objs)
	{
		UserDetailTaskData taskData = (UserDetailTaskData)objs[0];
		bool forceRefresh = (1 < objs.Length) ? (bool)objs[1] : false;
		if (taskData.M_GSCode == Singleton<ServerManager>.instance.M_MyGSCode)
		{
			if (forceRefresh)
			{
				string nick = taskData.M_Nicks[0];
				DataShortcut.M_UserData.PurgeUserDetail(nick);
				DataShortcut.M_UserData.PurgeBabyDetail(nick);
				DataShortcut.M_UserData.PurgeBadgeDetail(nick);
			}
			OnGetUserDetail(taskData);
		}
		else
		{
			if (forceRefresh)
			{
				string nick = taskData.M_Nicks[0];
				DataShortcut.M_GSUserData.PurgeUserDetail(nick);
			}
			OnGetGSUserDetail(taskData);
		}
	}

	void OnUserDetailAck(params object[] objs)
	{
		CheckTasks();
	}
	
	void OnBabyAvatarInfoAck(params object[] objs)
	{
		CheckTasks();
	}
	
	void OnBadgeInfoAck(params object[] objs)
	{
		CheckTasks();
	}

	void OnGSUserDetailAck(params object[] objs)
	{
		GSCheckTasks();
	}
}
