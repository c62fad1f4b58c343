/*
 * Keeps per-key lists of card rows, shows the rows of one key in a panel, and puts arrows over
 * hand tiles that have rows. MahjongTingPaiData wraps MJTingPaiDataCollection, which maps a byte
 * key to a list of MJTingPaiInfo and exposes only the current key's list to the view. OnInitView
 * binds that collection once. The open event then selects a key with SetCurKey, sizes the panel
 * from the row count and shows it. The arrow event scans hand list 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class MahjongTingPaiControl : BaseViewControl<MahjongTingPaiView>
{
	private MahjongTingPaiData data;

	public MahjongTingPaiControl():base()
	{ }

	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		// 创建事件
		AddCreateViewEvent(GameEvent.MAHJONGTINGPAI_VIEW_CREATE);
		// 开启事件
		AddOpenViewEvent(GameEvent.MAHJONGTINGPAI_VIEW_OPEN);
		// 关闭事件
		AddCloseViewEvent(GameEvent.MAHJONGTINGPAI_VIEW_CLOSE);
		
		// 开启听牌信息
		AddSingleViewEvent(GameEvent.MAHJONGTINGPAI_OPEN_LISTEN, OnOpenListen);
		// 关闭听牌信息
		AddSingleViewEvent(GameEvent.MAHJONGTINGPAI_CLOSE_LISTEN, OnCliseListen);
		// 听牌箭头提示
		AddSingleViewEvent(GameEvent.MAHJONGTINGPAI_OPEN_LISTEN_TIP, CheckTingPaiTiSi);
		// 游戏结束
		AddSingleViewEvent(GameEvent.MAHJONG_GAMEOVER, OnOver);
	}

	protected override void OnCreateView(params object[] objs)
	{
	}

	protected override void OnInitView(params object[] objs)
	{
		if (acn != null) 
		{
			data = DataShortcut.M_MahjongTingPaiData;
			acn.InitDataView(data.GetDataCollection());
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("MahjongTingPai View Missing!");
		}
	}

	/// <summary>
	/// Hides every pooled arrow, then shows one per tile in hand list 0 whose server number is a
	/// key. index counts only matches, so arrows are reused from the pool in order 0, 1, 2. Each
	/// arrow takes the tile's x and z but its parent's y.
	/// </summary>
	private void CheckTingPaiTiSi(params object[] objs)
	{
		acn.HideArrow();

		var list = DataShortcut.M_MahjongData.GetPlayerMj(0);
		int index = 0;
		for(int i = 0;i < list.Count;i++)
		{
			if(data.ContainKey(list[i].M_ServerNum))
			{
				Vector3 pos = new Vector3(list[i].cachedTransform.position.x,list[i].cachedTransform.parent.position.y,list[i].cachedTransform.position.z);
				acn.ShowArrow(pos,index);
				index++;
			}
		}
	}

	/// <summary>
	/// objs[0] must be a byte; a key with no rows closes the panel instead. For a known key the
	/// panel is sized before it is shown, then the collection's changes are accepted and the data
	/// view is reset.
	/// </summary>
	private void OnOpenListen(params object[] objs)
	{
		byte huPai = (byte)objs[0];
		if(data.RefreshDataCollection(huPai))
		{
			acn.InitCount(data.GetCount());
			acn.SetActive(true);
			
			data.GetDataCollection().AcceptChanges();
			acn.ClearData();
		}
		else
		{
			OnCliseListen();
		}
	}

	private void OnCliseListen(params object[] objs)
	{
		acn.ClearData();
		acn.SetActive(false);
	}

	/// <summary>
	/// Closes the panel and hides the arrows at game over; the pooled arrow objects themselves are
	/// kept.
	/// </summary>
	private void OnOver(params object[] objs)
	{
		OnCliseListen();
		acn.HideArrow();
	}

	protected override void OnUpdate()
	{
	}

	public override void Reset()
	{
		
	}
}

public class MahjongTingPaiData:BaseData
{
	private MJTingPaiDataCollection m_DataCollection = new MJTingPaiDataCollection();

	public MahjongTingPaiData():base()
	{ }

	public MJTingPaiDataCollection GetDataCollection()
	{
		return m_DataCollection;
	}

	public List<byte> GetKeys()
	{
		return m_DataCollection.GetKeys();
	}

	public bool ContainKey(byte key)
	{
		return m_DataCollection.ContainsKey(key);
	}

	public void AddInfo(byte key,byte serverNum,int count,int multiple)
	{
		m_DataCollection.AddInfo(key,serverNum,count,multiple);
	}

	public bool RefreshDataCollection(byte key)
	{
		return m_DataCollection.SetCurKey(key);
	}

	public int GetCount()
	{
		Singleton<LogManager>.instance.DebugLogError("Ting Count:" + m_DataCollection.count);
		return m_DataCollection.count;
	}

	public void Reset()
	{
		m_DataCollection.Clear();
	}
}

public class MJTingPaiDataCollection : DataCollection<MJTingPaiInfo>
{
	private byte m_key;
	private Dictionary<byte,List<MJTingPaiInfo>> m_Infos = new Dictionary<byte, List<MJTingPaiInfo>>();

	/// <summary>
	/// Counts rows of the current key only, and returns 0 when that key has no list, so the view
	/// sees nothing after a miss.
	/// </summary>
	public override int count{
		get{
			if(m_Infos.ContainsKey(m_key))
			{
				return m_Infos[m_key].Count;
			}

			return 0;
		}
	}

	public List<byte> GetKeys()
	{
		return new List<byte>(m_Infos.Keys);
	}

	public bool ContainsKey(byte key)
	{
		return m_Infos.ContainsKey(key);
	}
	
	/// <summary>
	/// Stores the key even when it is absent and reports whether it exists. After a false result
	/// count is 0, but GetDataValueAt would throw on the missing key, so rows may be read only
	/// after a true result.
	/// </summary>
	public bool SetCurKey(byte key)
	{
		m_key = key;
		return m_Infos.ContainsKey(key);
	}
	
	public override MJTingPaiInfo GetDataValueAt(int index)
	{
		return m_Infos[m_key].Count > index ? m_Infos[m_key][index] : null;
	}
	
	/// <summary>
	/// Appends without checking for duplicates: the same serverNum added twice under one key gives
	/// two rows. The list for a new key is created on its first add.
	/// </summary>
	public void AddInfo(byte key,byte serverNum,int count,int multiple)
	{
		MJTingPaiInfo resultForm = new MJTingPaiInfo();
		resultForm.SetInfo(serverNum,count,multiple);
		if(!m_Infos.ContainsKey(key))
		{
			m_Infos.Add(key,new List<MJTingPaiInfo>());
		}
		m_Infos[key].Add(resultForm);
	}

	/// <summary>
	/// Drops every key but keeps the current key, so count reads 0 until rows arrive under it
	/// again.
	/// </summary>
	public void Clear()
	{
		m_Infos.Clear();
	}
}

public class MJTingPaiInfo
{
	private byte m_ServerBum = 0;
	private int m_Count = 0;
	private int m_Multiple = 0;	
	
	public void SetInfo(byte serverNum,int count,int multiple)
	{
		this.m_ServerBum = serverNum;
		this.m_Count = count;
		this.m_Multiple = multiple;
	}

	public byte M_ServerBum
	{
		get{
			return this.m_ServerBum;
		}
	}

    /// <summary>
    /// Builds the number followed by the text the language reader returns for its key; M_Multiple
    /// follows the same pattern.
    /// </summary>
    public string M_Count
    {
		get{
				return m_Count + UserMgr.getInstance.languageReader["SHOP_MANAGER_DEDUCTIONS_TIP4"];
		}
	}
	
	public string M_Multiple
	{
		get{
			return m_Multiple + UserMgr.getInstance.languageReader["MJ_ROOM_CAL_TIEMS"];
		}
	}

	public byte M_PaiType
	{
		get{
			// The type sits in the high four bits of the byte.
			return (byte)((m_ServerBum & 0xF0) >> 4) ;
		}
	}

	/// <summary>
	/// Low four bits of the server number; for 0x23, M_PaiType is 2 and M_PaiVal is 3.
	/// </summary>
	public byte M_PaiVal
	{
		get{
			return (byte)(m_ServerBum & 0x0F) ;
		}
	}
}
