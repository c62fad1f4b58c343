/*
 * Collects the nicknames and context for a user-detail lookup. SetInfo records the game-server
 * code and whether it matches the local server, then adds the nickname, prefixed with the server
 * code when the server is remote. The list overload repeats this for each name, so the server
 * code, mono and extra parameter always come from the last call.
 */
using UnityEngine;
using System.Collections.Generic;

//玩家详细数据的查询任务
public class UserDetailTaskData
{
	private int m_GSCode;
	private object m_Mono;
	private bool m_NeedCouple = false;
	private object m_ExtraParam;

	private List<string> m_Nicks = new List<string>();
	public List<string> M_Nicks { get { return m_Nicks; } }

	private bool m_IsSelfServer = true;

	public object M_Mono { get { return m_Mono; } }

	public bool M_NeedCouple { get { return m_NeedCouple; } }

	public object M_ExtraParam { get { return m_ExtraParam; } }

	public int M_GSCode { get { return m_GSCode; } }
	public bool M_IsSelfServer { get { return m_IsSelfServer; } }

	public void AddNick(string nick)
	{
		// Duplicate nicks are dropped, and the order of first addition is kept.
		if (!m_Nicks.Contains(nick))
			m_Nicks.Add(nick);
	}

	public void SetInfo(int gsCode, string nickname, object mono, bool extraParam = false)
	{
		this.m_GSCode = gsCode;
		m_IsSelfServer = (gsCode == Singleton<ServerManager>.instance.M_MyGSCode);
		this.m_Mono = mono;
		// The bool is boxed into the object-typed field.
		this.m_ExtraParam = extraParam;

		// Example: gsCode 7 on another server with nickname "abc" gives "7_abc"; on the local
		// server the name is kept unchanged.
		string nick = m_IsSelfServer ? nickname : gsCode + "_" + nickname;
		AddNick(nick);
	}

	public void SetInfo(int gsCode, string nickname, object mono, bool needCouple, bool extraParam)
	{
		SetInfo(gsCode,nickname, mono, extraParam);
		this.m_NeedCouple = needCouple;
	}

	public void SetInfo(int gsCode, List<string> nickname, object mono, bool needCouple, bool extraParam)
	{
		for (int i = 0; i < nickname.Count; i++)
		{
			SetInfo(gsCode, nickname[i], mono, extraParam);
		}
		this.m_NeedCouple = needCouple;
	}
}
