/// <summary>
/// Describes one community scene channel for list display: its counts as strings, and a
/// current-scene flag both as a float and as one of two fixed names. CommunitySceneList collects
/// such cells for data binding.
/// </summary>
public class CommunitySceneInfoCell
{
	private int m_id;
	private int m_maxUseCount;
	private int m_currCount;
	private string m_strName;
	private bool m_isCurr;

	public CommunitySceneInfoCell()
	{ }
	public void setData(int id, int nMaxUserCnt, int currCnt, string strName, bool isCurr)
	{
		m_id = id;
		m_maxUseCount = nMaxUserCnt;
		m_currCount = currCnt;
		m_strName = strName;
		m_isCurr = isCurr;
	}

	public int M_id {
		get {return m_id;}
	}
	public string M_maxCnt {
		get {return m_maxUseCount.ToString();}
	}
	public string M_name {
		get {return m_strName;}
		set {m_strName = value;}
	}
	public string M_backname {
		get {
            if (m_isCurr)
                return "huangdiban";
            else
                return "pindao";
		}
	}
	/// <summary>
	/// 1 for the cell marked current in setData, 0 otherwise.
	/// </summary>
	public float M_isCurr {
		get {
			if(m_isCurr)
				return 1.0f;
			else
				return 0.0f;
		}
	}
	public string M_currCnt {
		get {return m_currCount.ToString();}
	}
}

public class CommunitySceneList:DataCollectionL<CommunitySceneInfoCell>
{
	public CommunitySceneList()
	{ }
}
