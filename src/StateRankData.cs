/*
 * Client-side store for ranking lists: one collection for each sort, each list kind (all rows or
 * own row) and each rank type, plus the first-place names shown on the entry screen. Most methods
 * act on the collection for CurRankType under the sort passed in, so callers must set CurRankType
 * before adding or reading rows. The list controls read pages and selection from here, and the
 * entry screen reads first names through ForeachFirstName. Selection is tracked by a single index
 * shared by all sorts and types.
 */
using System;
using System.Collections.Generic;

public class StateRankData : BaseData
{
    /// <summary>
    /// All holds the ranked rows; Self holds the player's own row.
    /// </summary>
    private enum ManType
    {
        All,
        Self,
    }
	
	public RankSort CurRanakSort = RankSort.Total;
	
	private RankListType curRankType = RankListType.LV;
	
	/// <summary>
	/// Filled for every sort, list kind and rank type in the constructor, so the indexers below
	/// never miss a key: 4 × 2 × 13 = 104 collections.
	/// </summary>
	private Dictionary<RankSort, Dictionary<ManType, Dictionary<RankListType, StateRankDataCollection>>> m_RankDic = new Dictionary<RankSort, Dictionary<ManType, Dictionary<RankListType, StateRankDataCollection>>>();
	
	public enum RankListType
	{
		LV,
		Charm,
		Couple,
		SongStar,
		Consumption,
		Wedding,
		Speak,
		Family,
		Star,
		SuperTeam,
		Forbes,
		Host,
		SuperTeamShow
	}
	
	public enum RankSort
	{
		Total,
		Week,
		ServerWeek,
		World,
	}
	
	public static readonly string ICON_LV = "G_DejingIcon01";
    public static readonly string ICON_EXP = "ExpIcon";
    public static readonly string ICON_HORN = "G_Icon_LaBa";
	public static readonly string ICON_SKILL = "C_JishuIcon01";
	public static readonly string ICON_CHARM = "G_MeiliIcon01";
	public static readonly string ICON_CONSUME = "G_Icon2_Diamond";
	public static readonly string ICON_STAR = "G_XingShangZhi";
	
	/// <summary>
	/// For each rank type, the main first-place name and, for pairs, a partner name as the second
	/// element.
	/// </summary>
	private Dictionary<RankListType, List<string>> m_allFirstName = new Dictionary<RankListType, List<string>> ();
	private Dictionary<RankListType, int> m_FirstGSCode = new Dictionary<RankListType, int> ();

	public const int SendLimit = 600;
    /// <summary>
    /// Index of the last selected list row, or -1 when nothing is selected.
    /// </summary>
    private int lastSelectIndex = -1;
	private int targetPage = -1;

    public StateRankData()
    {
		foreach (RankSort rankSort in System.Enum.GetValues(typeof(RankSort))) 
		{
			m_RankDic.Add(rankSort, new Dictionary<ManType, Dictionary<RankListType, StateRankDataCollection>>());

			foreach (ManType manType in System.Enum.GetValues(typeof(ManType))) 
			{
				m_RankDic[rankSort].Add(manType, new Dictionary<RankListType, StateRankDataCollection>());
			
				foreach (RankListType rankType in System.Enum.GetValues(typeof(RankListType))) 
				{
					m_RankDic[rankSort][manType].Add(rankType, new StateRankDataCollection());
				}
			}
		}

    }

	private Dictionary<RankListType, StateRankDataCollection> GetRankDataCollection(RankSort _rankSort)
	{
		return m_RankDic [_rankSort] [ManType.All];
	}

	private Dictionary<RankListType, StateRankDataCollection> GetSelfDataCollection(RankSort _rankSort)
	{
		return m_RankDic [_rankSort] [ManType.Self];
	}

	public int TargetPage
	{
		get{ return targetPage;}
		set{ targetPage = value;}
	}

	public void ClearFirstName()
	{
		m_allFirstName.Clear ();
		m_FirstGSCode.Clear ();
	}

	/// <summary>
	/// Calling again for the same type replaces its names and server code; an empty or null name2
	/// leaves an entry with one name.
	/// </summary>
	public void AddFirstName(RankListType rankType, int gsCode, string name1, string name2 = "")
	{
		List<string> allname;
		if (!m_allFirstName.ContainsKey (rankType)) 
		{
			allname = new List<string> ();
			m_allFirstName.Add(rankType, allname);
		}
		else
		{
			allname = m_allFirstName[rankType];
			allname.Clear();
		}
		allname.Add (name1);
		if (!string.IsNullOrEmpty (name2)) 
		{
			allname.Add(name2);
		}

		if (!m_FirstGSCode.ContainsKey (rankType)) 
		{
			m_FirstGSCode.Add(rankType, gsCode);
		}
		else
		{
			m_FirstGSCode[rankType] = gsCode;
		}
	}

	public bool HasFirstName()
	{
		return m_allFirstName.Count > 0;
	}
	
	public void ForeachFirstName(Action<int, string, string> action)
	{
		foreach (var name in m_allFirstName) 
		{
			// The key is passed as an int so callers can use it as a slot index; the order follows
			// dictionary enumeration.
			action((int)name.Key, name.Value[0], name.Value.Count > 1 ? name.Value[1] : string.Empty);
		}
	}
	
	public List<string> GetRankFirstNameByType(RankListType rankType)
	{
		// A type that is absent returns null here and server code 0 in the method below.
		if (!m_allFirstName.ContainsKey (rankType))
						return null;

		return m_allFirstName [rankType];
	}

	public int GetRankFirstGSCodeByType(RankListType rankType)
	{
		if (!m_FirstGSCode.ContainsKey (rankType))
			return 0;
		
		return m_FirstGSCode [rankType];
	}

	public StateRankDataCollection GetSelfDataCollection(RankSort _rankSort, RankListType _type)
	{
		return GetSelfDataCollection (_rankSort) [_type];
	}

	public StateRankDataCollection GetStateRankDataCollection(RankSort _rankSort, RankListType _type)
	{
		return GetRankDataCollection (_rankSort) [_type];
	}
	
	public void Reset()
	{
		// Both lists of every rank type are cleared for these three sorts; World collections are
		// left as they are.
		ClearData(RankSort.Total);
		ClearData(RankSort.Week);
		ClearData(RankSort.ServerWeek);
	}
	
	public bool SetPage(int curPage, int maxPage, RankSort _rankSort)
	{
		return GetRankDataCollection (_rankSort) [curRankType].SetPage (curPage, maxPage);
	}
	
	public bool HasCurPage(RankSort _rankSort, int curPage)
	{
		return GetRankDataCollection (_rankSort) [curRankType].HasCurPage (curPage);
	}
	
	public void AddRankData(RankSort rankSort, byte nVip, byte nMember, string nPlayer, int gsCode, params object[] vals)
	{
		RankInfo rankInfo = new RankInfo();
		// Each row gets rank count + 1, so rows must arrive in rank order: with three rows stored,
		// the next one becomes rank 4.
		rankInfo.SetInformation(GetRankDataCollection(rankSort)[curRankType].count + 1, nVip, nMember, nPlayer, gsCode, vals);
		GetRankDataCollection(rankSort)[curRankType].AddInformation(rankInfo);
	}
	
	public void AddSelfData(RankSort rankSort, int rank, int vip, int member, string player, int gsCode, params object[] vals)
	{
		// A negative rank returns before anything changes, so an earlier own row stays. Otherwise
		// the rank is shifted by one (0 becomes 1) and replaces any earlier own row, so the list
		// holds at most one.
		if (rank < 0)
			return;
		
		RankInfo rankInfo = new RankInfo();
		GetSelfDataCollection(rankSort)[curRankType].Clear();
		rankInfo.SetInformation(rank + 1, vip, member, player, gsCode, vals);
		rankInfo.SetSelef();
		GetSelfDataCollection(rankSort)[curRankType].AddInformation(rankInfo);
	}
	
	public void AddSearchData(RankSort rankSort, int rank, int vip, int member, string player, int gsCode, params object[] vals)
	{
		RankInfo rankInfo = new RankInfo();
		// Unlike AddRankData and AddSelfData, the rank is stored as given, with no +1.
		rankInfo.SetInformation(rank, vip, member, player, gsCode, vals);
		GetRankDataCollection(rankSort)[curRankType].AddInformation(rankInfo);
	}

    public void SetRefreshTime(RankSort _rankSort, int refreshTime)
    {
		GetRankDataCollection (_rankSort) [CurRankType].SetRefreshTime (refreshTime);
    }
	
	public bool CheckLstNeedRefresh(RankSort _rankSort, int refreshTime, int curPage, Action<int> del)
    {
		// When the collection reports a new server refresh time, the requested page is kept in
		// TargetPage, both lists are cleared, the new time is stored and page 0 is requested again
		// through del.
		if (GetRankDataCollection (_rankSort) [CurRankType].CheckServiceRefreshTime (refreshTime)) 
		{
			TargetPage = curPage;
			ClearData(_rankSort, curRankType);
			SetRefreshTime(_rankSort, refreshTime);
			del (0);
			return true;
		}
		return false;
    }
	
	/// <summary>
	/// Same as the overload above, for callbacks that also take the rank type.
	/// </summary>
	public bool CheckLstNeedRefresh(RankSort _rankSort, int refreshTime, int curPage, Action<RankListType, int> del)
	{
		if (GetRankDataCollection (_rankSort) [CurRankType].CheckServiceRefreshTime (refreshTime)) 
		{
			TargetPage = curPage;
			ClearData(_rankSort, curRankType);
			SetRefreshTime(_rankSort, refreshTime);
			del (CurRankType, 0);
			return true;
		}
		return false;
	}
	
	public int GetRankInfoCount(RankSort _rankSort)
	{
		return GetRankDataCollection (_rankSort) [curRankType].count;
	}
	
	public void ClearData(RankSort _rankSort, RankListType _type)
	{
		GetRankDataCollection (_rankSort) [_type].Clear ();
		GetSelfDataCollection (_rankSort) [_type].Clear ();
	}

	/// <summary>
	/// Keeps the own row, unlike ClearData.
	/// </summary>
	public void ClearRankData(RankSort _rankSort, RankListType _type)
	{
		GetRankDataCollection (_rankSort) [_type].Clear ();
	}

	public void ClearSuperTeamData()
	{
		ClearData (RankSort.Week, RankListType.SuperTeam);
		ClearData (RankSort.Total, RankListType.SuperTeam);
	}
	
	public void ClearData(RankSort _rankSort)
	{
		foreach (RankListType rankType in GetRankDataCollection(_rankSort).Keys)
		{
			ClearData(_rankSort, rankType);
		}
	}

	public void AcceptChange(RankSort _rankSort)
	{
		GetRankDataCollection (_rankSort) [curRankType].AcceptChanges ();
	}

	/// <summary>
	/// AcceptChange commits only the ranked list; this method also commits the own row.
	/// </summary>
	public void AcceptChangeAll(RankSort _rankSort)
	{
		GetRankDataCollection (_rankSort) [curRankType].AcceptChanges ();
		GetSelfDataCollection (_rankSort) [curRankType].AcceptChanges ();
	}

	public bool CanQueryNextPage(RankSort _rankSort, int index)
	{
		return GetRankDataCollection (_rankSort) [curRankType].CanQueryNextPage (index);
	}
	
	public int GetCurPage(RankSort _rankSort)
	{
		return GetRankDataCollection (_rankSort) [curRankType].GetCurPage ();
	}

    public RankInfo GetRankInfoByIndex(RankSort _rankSort, int index)
    {
		return GetRankDataCollection (_rankSort) [curRankType].GetDataValueAt (index);
    }

    public RankInfo GetSelfRankInfoByIndex(RankSort _rankSort, int index)
    {
		return GetSelfDataCollection (_rankSort) [curRankType].GetDataValueAt (index);
    }

    public void SetLastSelectFalse(RankSort _rankSort)
    {
        // The stored index is applied to whichever list is current, and the own row is unselected
        // as well.
        if (lastSelectIndex != -1)
        {
		    var rankInfo = GetRankInfoByIndex(_rankSort, lastSelectIndex);
            if (rankInfo != null)
            {
                rankInfo.SetSelect(false);
            }
			SetSelfSelect(_rankSort, false);
        }
    }
	
	public void SetSelfSelect(RankSort _rankSort, bool isSelect)
	{
		if (GetSelfDataCollection (_rankSort) [curRankType].count > 0) {
				GetSelfDataCollection(_rankSort)[curRankType].GetDataValueAt(0).SetSelect(isSelect);
		}
	}

    public void SetSelect(RankSort _rankSort, int index, bool isSelf)
    {
		// The previous list row and the own row are both unselected first; for an own row, the
		// index passed in is still stored as lastSelectIndex.
		SetLastSelectFalse(_rankSort);
		if (isSelf)
		{
		    SetSelfSelect(_rankSort, true);
		}
        else
        {
		    GetRankInfoByIndex(_rankSort, index).SetSelect(true);
        }

        lastSelectIndex = index;
		// Both lists are committed right away, as AcceptChangeAll does.
		GetRankDataCollection(_rankSort)[curRankType].AcceptChanges();
		GetSelfDataCollection(_rankSort)[curRankType].AcceptChanges();
    }

    public RankListType CurRankType
    {
        get { return curRankType; }
        set { curRankType = value; }
    }
}
