/*
 * Holds the ranking page's cached state. The server list starts with an all-servers entry with id
 * 0, followed by each listed game server. Each server caches week and total rows for the send and
 * receive kinds, plus the player's own rank and last week's winners. FriendsBlogRankPageData also
 * keeps the current server index, kind and type; the page control uses them to pick a server's
 * list and copy it into the flat collection the view draws. Updates addressed by server id look
 * the server up and do nothing when the id is unknown.
 */
using System.Collections.Generic;
using UnityEngine;

//最后一周排行信息
public class ServerLastWeekInfo
{
    /// <summary>
    /// memId 0 is the empty state; the view hides any winner whose memId is not above 0.
    /// </summary>
    public long memId = 0;
    public string nick = string.Empty;
    public string subNick = string.Empty;
    public string head = string.Empty;
	
	public ServerLastWeekInfo()
	{
		
	}
}

//该服务器(非总榜)本周的名次,以及值
public class ServerMyRankInfo
{
    /// <summary>
    /// nRank -1 means not ranked, and the view then shows its no-rank panel.
    /// </summary>
    public int nRank = -1;
    public int nVal = 0;

    public float lastGetDataTick = 0;

    public bool isNeedClear()
    {
        // Stale once more than the configured cache time has passed since lastGetDataTick. With a
        // cache time of 60, a tick of 100 and Time.time at 170, 70 > 60, so it returns true. A
        // tick left at 0 counts from the start of the game.
        if(Time.time - lastGetDataTick > Singleton<GlobalManager>.instance.M_FriendsBlog_RankCacheTime)
        {
            return true;
        }
        return false;
    }
}

//排行榜列表的每一个cell
public class FriBlogRankCellData
{
    public int rank;
    public long memId;
    public string nick;
    public string subNick;
    public string head;
    public int val;
    public EFrisBlogRankKind eKind;
    public byte sex;
    public int vip;
    public int mark1;
    public int mark2;
    
    public long uid;

    public string M_ToushiName
    {
        get
        {
            // Returns one of two fixed strings, chosen only by whether the kind is Recv.
            return eKind == EFrisBlogRankKind.EFrisBlogRankKind_Recv ? "meishijia" : "youshiwang";
        }
    }

    //vip等级
    public string M_Vip
    {
        get
        {
            // Built from a fixed prefix plus the VIP level, so level 3 gives "vipnew3"; the view
            // builds the player's own VIP sprite the same way.
            return "vipnew"+vip.ToString();
        }
    }

    public string M_NickName
    {
        get
        {
            return nick;
        }
        set
        {
            nick = value;
        }
    }
    public string M_SubName
    {
        get
        {
            return subNick;
        }
        set
        {
            subNick = value;
        }
    }
    public string M_HeadPhoto
    {
        get
        {
            return head;
        }
    }
    public string M_ID
    {
        get
        {
            return memId.ToString();
        }
    }
    public string M_Sex
    {
        get
        {
            // A sex of 0 maps to "Woman", and any other value maps to "Man".
            return sex == 0 ? "Woman" : "Man";
        }
    }
    public string M_Mark1
    {
        get
        {
            // M_Mark1 and M_Mark2 fill two badge slots without a gap. mark1 5 and mark2 7 give "5"
            // and "7"; mark1 0 and mark2 7 give "7" and ""; mark1 5 and mark2 0 give "5" and "".
            if(mark1 > 0)
            {
                return mark1.ToString();
            }
            else
            {
                return mark2.ToString();
            }
        }
    }
    public string M_Mark2
    {
        get
        {
            if(mark1 > 0 && mark2 > 0)
            {
                return mark2.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public string getLanguage()
    {
        // Picks the gift template for Send and the receive template for any other kind; M_Weight
        // formats the weight string into it.
        if(eKind == EFrisBlogRankKind.EFrisBlogRankKind_Send)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_HOME_PAGE_GIFT];
        }
        else
        {
            return UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_HOME_PAGE_RECEIVE];
        }
    }

    public string M_Weight
    {
        get
        {
            string weight = CommonUtil.GetWeightString(val);
            string lang = getLanguage();
            return string.Format(lang, weight);
        }
    }

    public string M_Rank
    {
        get
        {
            return rank.ToString();
        }
    }

    public string M_UID
    {
        get
        {
            return uid.ToString();
        }
    }
}

//每一个服的排行信息(包括本周与总榜)
public class FreindsBlogOneServer : FriendsBlogPerBaseData<FriBlogRankCellData>
{
    //服务器ID 服务器名字 
    public int m_serverId = 0;
    public string m_serverName;

    //上一周赠送与接受排行冠军的信息
    public ServerLastWeekInfo[] m_lastWeekInfo = new ServerLastWeekInfo[2];

    //该服务器(非总榜)自己本周赠送与接受的相关排行
    public ServerMyRankInfo[] m_myRankInfoSend = new ServerMyRankInfo[2];
    /// <summary>
    /// Both arrays are indexed by (int)EFrisBlogRankType and start with null slots, so
    /// getMyRankInfo returns null until setMyRankInfo stores an entry.
    /// </summary>
    public ServerMyRankInfo[] m_myRankInfoRecv = new ServerMyRankInfo[2];

    public int M_serverId
    {
        get
        {
            return m_serverId;
        }
        set
        {
            m_serverId = value;
        }
    }
    public string M_serverName
    {
        get
        {
            return m_serverName;
        }
        set
        {
            m_serverName = value;
        }
    }

    /// <summary>收到上一周最佳榜首的信息,左边是赠送榜首,右边是接受榜首</summary>
	public void setLastWeekInfo(EFrisBlogRankKind eKind, ServerLastWeekInfo data)
	{
		// Indexes the two-slot array by (int)eKind with no range check, unlike
		// addServerLastWeekInfo, which drops values outside 0 and 1.
		m_lastWeekInfo[(int)eKind] = data;
	}

    public ServerLastWeekInfo getLastWeekInfo(EFrisBlogRankKind eKind)
    {
        return m_lastWeekInfo[(int)eKind];
    }

    //缓存过期时清空对应排行数据
    public bool checkClearData(EFrisBlogRankKind eKind, EFrisBlogRankType eType)
    {
        // With no rank info stored, the cache never counts as expired. When it has expired, only
        // the rows of this kind and type are dropped, and true is returned.
        ServerMyRankInfo rankInfo = getMyRankInfo(eKind, eType);
        if(null != rankInfo && rankInfo.isNeedClear())
        {
            clearByKindType(eKind, eType);
            return true;
        }
        return false;
    }

    public void clearByType(EFrisBlogRankType eType)
    {
        clearByKindType(EFrisBlogRankKind.EFrisBlogRankKind_Send, eType);
        clearByKindType(EFrisBlogRankKind.EFrisBlogRankKind_Recv, eType);
    }

    public void clearByKindType(EFrisBlogRankKind eKind, EFrisBlogRankType eType)
    {
        ClearDataInformation(eKind, eType);
    }

    public ServerMyRankInfo getMyRankInfo(EFrisBlogRankKind eKind, EFrisBlogRankType eType)
    {
        if(eKind == EFrisBlogRankKind.EFrisBlogRankKind_Send)
        {
            return m_myRankInfoSend[(int)eType];
        }
        else
        {
            return m_myRankInfoRecv[(int)eType];
        }
    }

    public void setMyRankInfo(EFrisBlogRankKind eKind, EFrisBlogRankType eType, ServerMyRankInfo data)
    {
        if(eKind == EFrisBlogRankKind.EFrisBlogRankKind_Send)
        {
            m_myRankInfoSend[(int)eType] = data;
        }
        else
        {
            m_myRankInfoRecv[(int)eType] = data;
        }
    }

    public List<FriBlogRankCellData> getRankDataList(EFrisBlogRankKind eKindType, EFrisBlogRankType eType)
    {
        return GetDataInformations(eKindType, eType);
    }

	/// <summary>添加一条排行数据</summary>
	public void addRankData(EFrisBlogRankKind eKindType, EFrisBlogRankType eType, FriBlogRankCellData data)
	{
		AddDataInformation(eKindType, data, null, eType);
	}
}

//所有服务器的列表
public class FreindsBlogRankServers : DataCollection<FreindsBlogOneServer>
{
    /// <summary>
    /// Entries keep insertion order, and that order is what the selection index refers to.
    /// </summary>
    List<FreindsBlogOneServer> m_Infos = new List<FreindsBlogOneServer>();
    public override int count
    {
        get
        {
            return m_Infos.Count;
        }
    }

    public void addData(FreindsBlogOneServer data)
    {
        m_Infos.Add(data);
    }

    public void clear()
    {
        m_Infos.Clear();
    }

    public override FreindsBlogOneServer GetDataValueAt(int index)
    {
        // Returns null for an index at or past the end instead of throwing.
        return m_Infos.Count > index ? m_Infos[index] : null;
    }

    public FreindsBlogOneServer getServerById(int serverId)
    {
        // Linear scan that returns the first server with the id, or null if none has it.
        foreach (FreindsBlogOneServer serverData in m_Infos)
        {
            if(serverData.M_serverId == serverId)
            {
                return serverData;
            }
        }
        return null;
    }
}

//排行列表展示用数据集合
public class DataCollectionRankListData : DataCollection<FriBlogRankCellData>
{
    List<FriBlogRankCellData> m_Infos = new List<FriBlogRankCellData>();

    public void addInfos(FriBlogRankCellData data)
    {
        m_Infos.Add(data);
    }

    public void setInfos(List<FriBlogRankCellData> data)
    {
        // Keeps the caller's list object itself, then signals the change to bound views.
        m_Infos = data;
        AcceptChanges();
    }

    public void Reset()
    {
        // Swaps in a new list instead of clearing the old one, so a list handed to setInfos
        // earlier, such as a server's cached rows, is left intact. No change is signalled here;
        // ResetCollection does that.
        m_Infos = new List<FriBlogRankCellData>();
    }

    public override int count
    {
        get
        {
            return m_Infos.Count;
        }
    }
    public override FriBlogRankCellData GetDataValueAt(int index)
    {
        return m_Infos.Count > index ? m_Infos[index] : null;
    }
}

//整体逻辑的数据
public class FriendsBlogRankPageData : BaseData
{
	//当前选择的服索引
	private int m_selectServerIndex;
	//当前选择排行类型索引
	private EFrisBlogRankType m_selectRankTypeIndex;
	//当前选择排行内容索引
	private EFrisBlogRankKind m_selectRankKindIndex;
	
	//分页器所展示的所有服务器信息集合
	FreindsBlogRankServers m_servers = new FreindsBlogRankServers();
    //展示用数据集合
    DataCollectionRankListData m_rankCollection = new DataCollectionRankListData();
	
	public FriendsBlogRankPageData()
	{
		
	}
	
	public void Reset ()
	{
		
	}

    public DataCollectionRankListData getRankDataCollection()
    {
        return m_rankCollection;
    }

    public FreindsBlogRankServers getServerDataCollection()
    {
        return m_servers;
    }

    //当前选择的服索引
    public int M_selectServerIndex
    {
        get
        {
            return m_selectServerIndex;
        }
        set
        {
            m_selectServerIndex = value;
        }
    }
    //当前选择排行类型索引
    public EFrisBlogRankType M_selectRankTypeIndex
    {
        get
        {
            return m_selectRankTypeIndex;
        }
        set
        {
            m_selectRankTypeIndex = value;
        }
    }
    //当前选择排行内容索引
    public EFrisBlogRankKind M_selectRankKindIndex
    {
        get
        {
            return m_selectRankKindIndex;
        }
        set
        {
            m_selectRankKindIndex = value;
        }
    }
	
	public void initServers()
	{
        // Rebuilds the server list from scratch. Index 0 is the all-servers entry with id 0,
        // followed by each server whose GSCode is positive and whose isUpdate is set, in the
        // dictionary's enumeration order.
        m_servers.clear();
        FreindsBlogOneServer allServer = new FreindsBlogOneServer();
        allServer.M_serverId = 0;
        allServer.M_serverName = UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_ALLSERVER_NAME];
        m_servers.addData(allServer);
		Dictionary<int, ServerInfo> serverList = Singleton<ServerManager>.instance.m_ServerList;
        foreach(ServerInfo serverInfo in serverList.Values)
        {
            if(serverInfo.GSCode > 0 && serverInfo.isUpdate)
            {
                FreindsBlogOneServer oneServer = new FreindsBlogOneServer();
                oneServer.M_serverId = serverInfo.GSCode;
                // Falls back to the numeric serverID when no name is set.
                oneServer.M_serverName = serverInfo.name == null ? serverInfo.serverID.ToString() : serverInfo.name;
                m_servers.addData(oneServer);
            }
        }

        //数据默认值
        M_selectServerIndex = 0;
        M_selectRankKindIndex = EFrisBlogRankKind.EFrisBlogRankKind_Send;
        M_selectRankTypeIndex = EFrisBlogRankType.EFrisBlogRankType_Week;
        // Selection is reset to the all-servers entry, Send and Week before the change is
        // signalled, so bound views read a consistent state.
        m_servers.AcceptChanges();
    }

    public void setDataCollectionData(List<FriBlogRankCellData> dataList)
    {
        m_rankCollection.setInfos(dataList);
    }

    //通过序号获取当前展示某一列的uid
    public long GetRankByIndex(int index)
    {
        // Returns the memId of the row at index in the display collection, not a rank number.
        return m_rankCollection.GetDataValueAt(index).memId;
    }

    public void ResetCollection()
    {
        m_rankCollection.Reset();
        // AcceptChanges follows the reset so the bound list view redraws empty.
        m_rankCollection.AcceptChanges();
    }

    //通过选中服务器索引获取当前服务器数据集合
    public FreindsBlogOneServer getCurrSelectServer()
    {
        // Returns null when the stored index is past the end of the server list.
        return m_servers.GetDataValueAt(m_selectServerIndex);
    }

    public FreindsBlogOneServer getServerByIndex(int dataIndex)
    {
        return m_servers.GetDataValueAt(dataIndex);
    }

    //获取当前选择服务器类型内容的排行榜
    public List<FriBlogRankCellData> getCurrSelectRankCellList()
    {
        FreindsBlogOneServer oServerData = m_servers.GetDataValueAt(m_selectServerIndex);
        if(null != oServerData)
        {
            // Null comes back only when no server sits at the selected index.
            return oServerData.getRankDataList(m_selectRankKindIndex, m_selectRankTypeIndex);
        }
        return null;
    }

	/// <summary>服务器的某一类数据需要重新清空</summary>
	public void clearServerDataByType(int serverId, EFrisBlogRankType eType)
	{
		FreindsBlogOneServer oServerData = m_servers.getServerById(serverId);
		if(null != oServerData)
		{
			oServerData.clearByType(eType);
		}
	}

	/// <summary>服务器某一类数据的赠送或者接受需要重新清空</summary>
	public void clearServerDataByKindType(int serverId, EFrisBlogRankKind eKind, EFrisBlogRankType eType)
	{
		FreindsBlogOneServer oServerData = m_servers.getServerById(serverId);
		if(null != oServerData)
		{
			oServerData.clearByKindType(eKind, eType);
		}
	}

	/// <summary>收到上一周最佳榜首的信息,左边是赠送榜首,右边是接受榜首</summary>
	public void addServerLastWeekInfo(int serverId, int eKind, ServerLastWeekInfo data)
	{
		FreindsBlogOneServer oServerData = m_servers.getServerById(serverId);
		if(null != oServerData)
		{
			//左边是赠送榜首 右边是接受榜首
			if(eKind >= 0 && eKind < 2)
			{
				// Values outside 0 and 1 are dropped silently.
				oServerData.m_lastWeekInfo[eKind] = data;
			}
		}
	}

	/// <summary>收到交友邦我自己的排名列表</summary>
	public void updateServerMyRankInfo(int serverId, EFrisBlogRankKind eKind, EFrisBlogRankType eType, ServerMyRankInfo data)
	{
		FreindsBlogOneServer oServerData = m_servers.getServerById(serverId);
		if(null != oServerData)
		{
			oServerData.setMyRankInfo(eKind, eType, data);
		}
	}

	/// <summary>添加一条排行数据(本周)</summary>
	public void addServerWeekRankListCell(int serverId, EFrisBlogRankKind eKind, FriBlogRankCellData data)
	{
		FreindsBlogOneServer oServerData = m_servers.getServerById(serverId);
		if(null != oServerData)
		{
			// Week and total rows go into separate lists on the same server, keyed by kind and
			// type.
			oServerData.addRankData(eKind, EFrisBlogRankType.EFrisBlogRankType_Week, data);
		}
	}

	/// <summary>添加一条排行数据(总榜)</summary>
	public void addServerTotalRankListCell(int serverId, EFrisBlogRankKind eKind, FriBlogRankCellData data)
	{
		FreindsBlogOneServer oServerData = m_servers.getServerById(serverId);
		if(null != oServerData)
		{
			oServerData.addRankData(eKind, EFrisBlogRankType.EFrisBlogRankType_Total, data);
		}
	}
}
