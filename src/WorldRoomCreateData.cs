/*
 * Stores the room-creation state shared through DataShortcut: a password, a use-password flag, and
 * a list of cells (one per dance mode) with a selected index. Init fills the list with modes 0 to
 * 4. WorldRoomEntranceMsg.OnGetCellListAck clears the list and adds one cell for each mode the
 * server lists. The password changes only through SetPassword and ClearPassword, since M_Pwd has
 * no setter.
 */
using UnityEngine;

/// <summary>
/// 创建房间数据
/// </summary>
public class WorldRoomCreateData : BaseData {

    //------------------------------------------------------------------
    private bool m_UsePwd = false;
    //------------------------------------------------------------------
    private WorldRoomCreateCellCollection m_CellDataCollection = new WorldRoomCreateCellCollection();
    //------------------------------------------------------------------
    private string m_Pwd = string.Empty;


	#region constructor
    public WorldRoomCreateData() {
		
	}
	#endregion

    public bool M_UsePwd
    {
        get
        {
            return m_UsePwd;
        }
        set
        {
            m_UsePwd = value;
        }
    }

    /// <summary>
    /// 设置派对房密码
    /// </summary>
    public string M_Pwd
    {
        get
        {
            return m_Pwd;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        ClearData();

        // Adds cells for DANCE_MODE values 0 to 4 in that order. ClearData runs first, so calling
        // Init again does not duplicate cells.
        for (int i = 0; i < 5; ++i)
        {
            WorldRoomCreateCellInfomation temp = new WorldRoomCreateCellInfomation((DANCE_MODE)(byte)i);
            AddCellInfo(temp);
        }
    }

    /// <summary>
    /// 接受Channel数据改变
    /// </summary>
    public void AcceptChangeOfChannelData()
    {
        m_CellDataCollection.AcceptChanges();
    }

    /// <summary>
    /// 获取Cell数据
    /// </summary>
    /// <returns>数据集合</returns>
    public WorldRoomCreateCellCollection GetCellData()
    {
        return m_CellDataCollection;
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
    public void AddCellInfo(WorldRoomCreateCellInfomation info)
    {
        m_CellDataCollection.AddInformation(info);
    }

    /// <summary>
    /// 设置派对房密码
    /// </summary>
    /// <param name="password">密码</param>
    public void SetPassword(string password)
    {
        m_Pwd = password;
    }

    /// <summary>
    /// 清除密码数据
    /// </summary>
    public void ClearPassword()
    {
        m_Pwd = string.Empty;
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public void Reset() {
		
	}
}

/// <summary>
/// Cell数据管理类
/// </summary>
public class WorldRoomCreateCellCollection : DataCollectionL<WorldRoomCreateCellInfomation>
{
    /// <summary>
    /// 索引值
    /// </summary>
    private int m_SelectIndex = 0;

    /// <summary>
    /// 被选中的索引值
    /// </summary>
    public override int selectIndex
    {
        get
        {
            return m_SelectIndex;
        }
        set
        {
            m_SelectIndex = value;
        }
    }
}
