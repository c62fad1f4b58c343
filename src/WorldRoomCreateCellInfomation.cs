/*
 * Holds the dance mode of one entry in the room-creation list and maps it to a sprite name. The
 * six known modes get the prefix "moshi_"; any other mode gets "weikaifang".
 */
using UnityEngine;

/// <summary>
/// 创建房间Cell信息
/// </summary>
public class WorldRoomCreateCellInfomation {

    private DANCE_MODE m_DanceMode;


	/// <summary>
	/// The private parameterless constructor makes callers supply a mode. The mode cannot change
	/// afterwards, because it has only a getter.
	/// </summary>
	private WorldRoomCreateCellInfomation() { }
	#region constructor
    public WorldRoomCreateCellInfomation(DANCE_MODE danceMode) {
		m_DanceMode = danceMode;
	}
	#endregion

    /// <summary>
    /// 跳舞模式
    /// </summary>
    public DANCE_MODE M_DanceMode
    {
        get
        {
            return m_DanceMode;
        }
    }

    /// <summary>
    /// 图片名称
    /// </summary>
    public string M_SpriteName
    {
        get
        {
            string str = "moshi_";

            // Example: DANCEMODE_FREE gives "moshi_ziyou". A mode outside the six cases gets a
            // name without the prefix.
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
}
