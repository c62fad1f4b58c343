/*
 * Keeps the cells of the room list. Init creates cells for channels 0, 1 and 5, each closed,
 * inactive and with zero users. UpdateInfo overwrites the cell whose mode matches the server data;
 * a mode with no cell is ignored, so server data never adds cells. RefreshList sorts by weight:
 * open modes first in mode order, then closed ones. Each cell builds its sprite name from its open
 * state and mode, and its count text from the number plus a localized suffix.
 */
using UnityEngine;

/// <summary>
/// 派对房房间列表数据
/// </summary>
public class WorldRoomEntranceData : BaseData {
    //------------------------------------------------------------------
    private const int m_chanelNum = 6;
    //------------------------------------------------------------------
    /// <summary>
    /// Cell信息集合
    /// </summary>
    private WorldRoomEntranceCellCollection m_CellDataCollection = new WorldRoomEntranceCellCollection();

	#region constructor
    public WorldRoomEntranceData() {
		
	}
	#endregion

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        ClearData();

        for (int i = 0; i < m_chanelNum; ++i)
        {
            //暂时 屏蔽同步10 组队20 派对30 的渠道
            if (i != 2 && i != 3 && i != 4)
            {
                // Cells start closed and inactive with 0 users; only UpdateInfo opens them.
                WorldRoomEntranceCellInfo info = new WorldRoomEntranceCellInfo(i, 0, false, false);
                m_CellDataCollection.AddInformation(info);
            }
        }
    }

    /// <summary>
    /// 更新信息
    /// </summary>
    /// <param name="danceMode">跳舞模式</param>
    /// <param name="count">人数</param>
    /// <param name="isOpen">是否开放</param>
    public void UpdateInfo(DANCE_MODE danceMode, int count, bool isOpen, bool isActive)
    {
        // A linear search by mode that returns the first match.
        WorldRoomEntranceCellInfo info = m_CellDataCollection.GetInfoByMode(danceMode);
        if (info != null)
        {
            info.SetInfo(danceMode, count, isOpen, isActive);
        }
    }

    /// <summary>
    /// 获取Cell数据
    /// </summary>
    /// <returns></returns>
    public WorldRoomEntranceCellCollection GetCellData()
    {
        return m_CellDataCollection;
    }

    /// <summary>
    /// 根据跳舞模式
    /// </summary>
    private void Sort()
    {
        m_CellDataCollection.Sort();
        m_CellDataCollection.AcceptChanges();
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void ClearData()
    {
        m_CellDataCollection.Clear();
    }

    /// <summary>
    /// 增加Cell信息
    /// </summary>
    /// <param name="info">Cell信息</param>
    public void AddCellInfo(WorldRoomEntranceCellInfo info)
    {
        m_CellDataCollection.AddCellInfo(info);
    }

    /// <summary>
    /// 接受Channel数据改变
    /// </summary>
    public void AcceptChangeOfChannelData()
    {
        m_CellDataCollection.AcceptChanges();
    }

    public DANCE_MODE GetModeByIndex(int index)
    {
        // index is a position in the current list, which may have been sorted, not a channel ID.
        return m_CellDataCollection.GetDataValueAt(index).M_DanceMode;
    }

    public void RefreshList()
    {
        Sort();
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public void Reset() {
		
	}
}

/// <summary>
/// 派对房间列表Cell集合
/// </summary>
public class WorldRoomEntranceCellCollection : DataCollectionL<WorldRoomEntranceCellInfo>
{
    /// <summary>
    /// 根据跳舞模式进行排序
    /// </summary>
    public void Sort()
    {
        // Example: an open mode 5 weighs 5 and a closed mode 0 weighs 7, so the open mode 5 sorts
        // first.
        _infomation.Sort((x, y) => x.M_Weight.CompareTo(y.M_Weight));
    }

    /// <summary>
    /// 获取CellInfo
    /// </summary>
    /// <param name="mode">跳舞模式</param>
    /// <returns>CellInfo</returns>
    public WorldRoomEntranceCellInfo GetInfoByMode(DANCE_MODE mode)
    {
        for (int i = 0; i < _infomation.Count; ++i)
        {
            if (_infomation[i].M_DanceMode == mode)
                return _infomation[i];
        }
        return null;
    }

    /// <summary>
    /// Adds without checking for a duplicate mode; if one exists, GetInfoByMode returns the earlier
    /// cell.
    /// </summary>
    public void AddCellInfo(WorldRoomEntranceCellInfo info)
    {
        _infomation.Add(info);
    }
}

/// <summary>
/// 派对房间列表客户端数据
/// </summary>
public class WorldRoomEntranceCellInfo {

    private DANCE_MODE m_DanceMode;
    private bool m_IsOpen;
    private int m_Count;
    private bool m_IsActive;
    /// <summary>
    /// 单人记
    /// </summary>
    private string m_Language;

	private WorldRoomEntranceCellInfo() { }
	#region constructor
    /// <summary>
    /// channelId is cast through byte to DANCE_MODE. Open and active default to true, but Init
    /// passes false for both.
    /// </summary>
    public WorldRoomEntranceCellInfo(int channelId, int userCnt, bool isOpen = true, bool isActive = true)
    {
		m_DanceMode = (DANCE_MODE)(byte)channelId;
		m_Count = userCnt;
        m_IsOpen = isOpen;
        m_IsActive = isActive;
	}
	#endregion

    public string M_SpriteName
    {
        get
        {
            // Example: an open DANCEMODE_CHAT cell gives "open_liaotian". An unknown mode gives
            // "weikaifang" whether open or closed.
            string str = m_IsOpen ? "open_" : "close_";

            switch (m_DanceMode)
            {
                case DANCE_MODE.DANCEMODE_FREE:
                    return str + "ziyou";
                case DANCE_MODE.DANCEMODE_SYNCH:
                    return str + "tongbu";
                case DANCE_MODE.DANCEMODE_HEARTBEAT:
                    return str + "xindong";
                case DANCE_MODE.DANCEMODE_BATTLE:
                    return str + "douwu";
                case DANCE_MODE.DANCEMODE_SCORE:
                    return str + "jixian";
                case DANCE_MODE.DANCEMODE_CHAT:
                    return str + "liaotian";
                default:
                    return "weikaifang";
            }
        }
    }

    /// <summary>
    /// 单人记
    /// </summary>
    private string M_Language
    {
        get
        {
            // The suffix is read on first use and cached. An empty result is read again on each
            // access.
            if (string.IsNullOrEmpty(m_Language) == true)
            {
                m_Language = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_469];
            }
            return m_Language;
        }
    }


    /// <summary>
    /// 当前在线人数
    /// </summary>
    public string M_Count
    {
        get
        {
            // Example: a count of 12 becomes "12" followed by the localized suffix.
            return m_Count + M_Language;
        }
    }

    public bool M_IsOpen
    {
        get
        {
            return m_IsOpen;
        }
    }

    public bool M_IsActive
    {
        get
        {
            return m_IsActive;
        }
    }

    public DANCE_MODE M_DanceMode
    {
        get
        {
            return m_DanceMode;
        }
    }

    public int M_Weight
    {
        get
        {
            // For the modes Init creates (0, 1 and 5), every open weight (0 to 5) is below every
            // closed weight (7 to 12). So the sort puts all open cells before all closed ones.
            if (m_IsOpen)
                return (byte)m_DanceMode;
            else
                return (byte)m_DanceMode + 7;
        }
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="danceMode">跳舞模式</param>
    /// <param name="count">人数</param>
    /// <param name="isOpen">是否开放</param>
    /// <param name="isActive">是否未满</param>
    public void SetInfo(DANCE_MODE danceMode, int count, bool isOpen, bool isActive)
    {
        // The mode is overwritten too, but UpdateInfo passes the same mode it searched by.
        m_DanceMode = danceMode;
        m_Count = count;
        m_IsOpen = isOpen;
        m_IsActive = isActive;
    }
}
