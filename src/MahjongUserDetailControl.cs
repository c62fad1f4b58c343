/*
 * Shows a player's detail panel and caches player details by gid. Opening passes a gid and
 * nickname. OnInitView shows the cached detail or sends a request through MahjongRoomMsg, and the
 * reply event later refreshes the panel from the cache that setUserInfo fills. The hand model and
 * avatar come from the room seat found by that gid, not from the detail cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class MahjongUserDetailControl : BaseViewControl<MahjongUserDetailView> 
{
	private bool isLoad;									//是否请求过玩家资料

	private uint gid;
	private string nickName = string.Empty;

	public MahjongUserDetailControl():base()
	{ }
	
	protected override void OnInit()
	{
	}
	
	protected override void AddEvent()
	{

		//创建界面事件
		AddCreateViewEvent(GameEvent.MAHJONGUSERDETAIL_VIEW_CREATE);
		//开启界面事件
		AddOpenViewEvent(GameEvent.MAHJONGUSERDETAIL_VIEW_OPEN);
		//关闭界面事件
		AddCloseViewEvent(GameEvent.MAHJONGUSERDETAIL_VIEW_CLOSE);


		//玩家详细资料回调
		AddSingleViewEvent(GameEvent.MAHJONGUSERDETAIL_INFO_ACK, OnMahjongUserInfoAck);
	}
	
	/// <summary>
	/// objs[0] must be a boxed uint and objs[1] a string; a boxed int in objs[0] would fail the
	/// unboxing cast.
	/// </summary>
	protected override void OnCreateView(params object[] objs)
	{
		gid = (uint)objs[0];
		nickName = (string)objs[1];
	}


	protected override void OnInitView(params object[] objs)
	{
		if(acn != null)
		{
			// A gid of 0 skips both the cache and the request, but the seat lookup below still
			// runs with it.
			if(gid != 0)
			{
				MahjongUserDetail detail = DataShortcut.M_MahjongUserDetailData.getUserDetail(gid);

				if(detail != null)
				{
					RefreshBaseInfo(detail);
				}
				else
				{
					MahjongRoomMsg.OnUserDetailInfoReq(gid);
				}
			}

			// GetSlotByUID is given the gid; the hand avatar and avatar info are read from that
			// seat each time the view opens.
			byte slot = DataShortcut.M_MahjongRoomData.GetSlotByUID(gid);
			MJHandAvatarInfo info = DataShortcut.M_MahjongRoomData.GetRoomUser(slot).GetHandAvatar();
			
			acn.CreateMJHand(info);

			//设置玩家形象
			RoleInfo roleInfo = new RoleInfo();
			AvatarInfo avatarInfo = new AvatarInfo(DataShortcut.M_MahjongRoomData.GetRoomUser(slot).M_UserDetail.GetAvatarInfo());
			roleInfo.InitMainRoleInfo(avatarInfo);
			acn.RefreshAvatar(roleInfo);
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("MahjongUserDetail View Missing!");
		}
	}
	
	protected override void OnUpdate()
	{
	}
	
	public override void Reset()
	{
		isLoad = false;
	}


	/// <summary>
	/// Uses the gid carried by the reply, not the one stored on open, so any reply refreshes the
	/// panel with that player's cached detail, or null if none was stored.
	/// </summary>
	private void OnMahjongUserInfoAck(params object[] objs)
	{
		uint gid = (uint)objs[0];
		RefreshBaseInfo(DataShortcut.M_MahjongUserDetailData.getUserDetail(gid));
	}


	private void RefreshBaseInfo(MahjongUserDetail info)
	{
		if(acn != null)
		{
			acn.RefreshBaseInfo(info);
		}
	}
	




}


public class MahjongUserDetailData:BaseData
{
	/// <summary>
	/// 麻将玩家数据
	/// </summary>
	private Dictionary<uint, MahjongUserDetail> m_userDetails = new Dictionary<uint, MahjongUserDetail>();

	/// <summary>
	/// 构造函数
	/// </summary>
	public MahjongUserDetailData():base()
	{
	}
	

	/// <summary>
	/// 重置
	/// </summary>
	public void Reset()
	{
		m_userDetails.Clear();
	}
	
	/// <summary>
	/// 根据gid获取对应的角色数据
	/// </summary>
	/// <param name="gid">玩家id</param>
	public MahjongUserDetail getUserDetail(uint gid)
	{
		// A null result is what makes OnInitView send a request.
		return m_userDetails.ContainsKey(gid) ? m_userDetails[gid] : null;
	}
	
	/// <summary>
	/// 设置玩家数据
	/// </summary>
	public void setUserInfo(uint gid, string head, int headFrame, string nickName,string severName, uint uid, 
	                        int coins, int totalGameCount, int totalWinCount, int maxFan,byte huType,byte huPlusType,byte huGengType,MahjongWallInformation maxFanPai)
	{
		// Builds a new record on each call, so a second call for the same gid replaces the earlier
		// record instead of merging with it.
		MahjongUserDetail info = new MahjongUserDetail ();
		info.setInformation (gid, head, headFrame, nickName,severName , uid, 
		                     coins, totalGameCount, totalWinCount, maxFan, huType,huPlusType,huGengType, maxFanPai);
		m_userDetails [gid] = info;
	}
}


/// <summary>
/// Values are exposed through getters only and all change together in setInformation.
/// </summary>
public class MahjongUserDetail
{
	private uint m_gid;
	private string m_head;
	private int m_headFrame;
	private string m_nickName;
	private string m_serverName;
	private uint m_uid;
	private int m_coins;
	private int m_totalGameCount;
	private int m_totalWinCount;
	private int m_maxFan;
	private byte m_huType;
	private byte m_huPlusType;
	private byte m_huGengType;

	private MahjongWallInformation m_maxFanPai;

	/// <summary>
	/// 麻将玩家数据
	/// </summary>
	public MahjongUserDetail()
	{ }

	public uint Gid{
		get{
			return m_gid;
		}
	}

	public string Head{
		get{
			return m_head;
		}
	}

	public int HeadFrame{
		get{
			return m_headFrame;
		}
	}

	public string NickName{
		get{
			return m_nickName;
		}
	}

	public uint Uid{
		get{
			return m_uid;
		}
	}

	public int Coins{
		get{
			return m_coins;
		}
	}

	public int TotalGameCount{
		get{
			return m_totalGameCount;
		}
	}

	public int TotalWinCount{
		get{
			return m_totalWinCount;
		}
	}

	public int MaxFan{
		get{
			return m_maxFan;
		}
	}

	public byte HuType{
		get{
			return m_huType;
		}
	}

	public string ServerName{
		get{
			return m_serverName;
		}
	}

	public MahjongWallInformation MaxFanPai{
		get{
			return m_maxFanPai;
		}
	}

	public byte HuPlusType{
		get{
			return m_huPlusType;
		}
	}

	public byte HuGengType{
		get{
			return m_huGengType;
		}
	}

	
	/// <summary>
	/// 设置玩家信息
	/// </summary>
	public void setInformation(uint gid, string head, int headFrame, string nickName,string severName, uint uid, 
	                           int coins, int totalGameCount, int totalWinCount, int maxFan,byte huType,byte huPlusType,byte huGengType, MahjongWallInformation maxFanPai)
	{
		this.m_gid = gid;
		this.m_head = head;
		this.m_headFrame = headFrame;
		this.m_nickName = nickName;
		this.m_serverName = severName;
		this.m_uid = uid;
		this.m_coins = coins;
		this.m_totalGameCount = totalGameCount;
		this.m_totalWinCount = totalWinCount;
		this.m_maxFan = maxFan;
		this.m_huType = huType;
		this.m_huPlusType = huPlusType;
		this.m_huGengType = huGengType;
		this.m_maxFanPai = maxFanPai;
	}

}
