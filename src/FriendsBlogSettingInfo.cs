/// <summary>
/// A settings row that extends the friend info with a switch index and message and comment
/// visibility types. The Show properties expose the stored type as button states: My lights both
/// Attention and Fans, while All lights only the All button. SetType treats Attention and Fans as
/// two toggles. Attention toggles to All, All toggles to Attention, Fans toggles to My, and turning
/// one flag off from My leaves the other. Clicking All moves any set value to All but leaves None
/// as None, e.g. Attention then Fans gives My, and a further Attention gives Fans. M_Size
/// recomputes the image cache size from disk on every read.
/// </summary>
public class FriendsBlogSettingInfo : FriendsBlogFriendInfo
{
	private int m_SwitchIndex;

	private long m_Size;

	private FriendsBlogSettingType m_MsgType;

	private FriendsBlogSettingType m_CommentType;

	public int M_SwitchIndex
	{
		get
		{
			return this.m_SwitchIndex;
		}
	}

	public bool M_ShowMsgAll
	{
		get
		{
			return this.m_MsgType == FriendsBlogSettingType.All;
		}
	}

	public bool M_ShowMsgAttention
	{
		get
		{
			return this.m_MsgType == FriendsBlogSettingType.Attention || this.m_MsgType == FriendsBlogSettingType.My;
		}
	}

	public bool M_ShowMsgFans
	{
		get
		{
			return this.m_MsgType == FriendsBlogSettingType.Fans || this.m_MsgType == FriendsBlogSettingType.My;
		}
	}

	public bool M_ShowCommentAll
	{
		get
		{
			return this.m_CommentType == FriendsBlogSettingType.All;
		}
	}

	public bool M_ShowCommentAttention
	{
		get
		{
			return this.m_CommentType == FriendsBlogSettingType.Attention || this.m_CommentType == FriendsBlogSettingType.My;
		}
	}

	public bool M_ShowCommentFans
	{
		get
		{
			return this.m_CommentType == FriendsBlogSettingType.Fans || this.m_CommentType == FriendsBlogSettingType.My;
		}
	}

	public string M_Size
	{
		get
		{
			// Bytes are divided by 1048576 to give megabytes with two decimals, e.g. 5242880 bytes
			// shows "5.00M".
			float num = CommonUtil.GetDirectoryLength(VersionConfig.GetBasePath() + "FriendImage") / 1048576f;
			return num.ToString("F2") + "M";
		}
	}

	public void SetInfo(int switchIndex, FriendsBlogSettingType msgType = FriendsBlogSettingType.None, FriendsBlogSettingType commentType = FriendsBlogSettingType.None)
	{
		this.m_SwitchIndex = switchIndex;
		this.m_MsgType = msgType;
		this.m_CommentType = commentType;
	}

	public void SetMsgType(FriendsBlogSettingType type)
	{
		this.m_MsgType = this.SetType(this.m_MsgType, type);
	}

	public void SetCommentType(FriendsBlogSettingType type)
	{
		this.m_CommentType = this.SetType(this.m_CommentType, type);
	}

	private FriendsBlogSettingType SetType(FriendsBlogSettingType curType, FriendsBlogSettingType type)
	{
		switch (type)
		{
		case FriendsBlogSettingType.All:
			if (curType != FriendsBlogSettingType.None)
			{
				curType = type;
			}
			break;
		case FriendsBlogSettingType.Attention:
			if (curType == FriendsBlogSettingType.None || curType == FriendsBlogSettingType.All)
			{
				curType = FriendsBlogSettingType.Attention;
			}
			else if (curType == FriendsBlogSettingType.My)
			{
				curType = FriendsBlogSettingType.Fans;
			}
			else if (curType == FriendsBlogSettingType.Fans)
			{
				curType = FriendsBlogSettingType.My;
			}
			else if (curType == FriendsBlogSettingType.Attention)
			{
				curType = FriendsBlogSettingType.All;
			}
			break;
		case FriendsBlogSettingType.Fans:
			if (curType == FriendsBlogSettingType.None || curType == FriendsBlogSettingType.All)
			{
				curType = FriendsBlogSettingType.Fans;
			}
			else if (curType == FriendsBlogSettingType.My)
			{
				curType = FriendsBlogSettingType.Attention;
			}
			else if (curType == FriendsBlogSettingType.Fans)
			{
				curType = FriendsBlogSettingType.All;
			}
			else if (curType == FriendsBlogSettingType.Attention)
			{
				curType = FriendsBlogSettingType.My;
			}
			break;
		}
		return curType;
	}

	public byte GetMsgType()
	{
		// The enum is sent as a byte, the form that Reset passes to the privilege request.
		return (byte)this.m_MsgType;
	}

	public byte GetCommentType()
	{
		return (byte)this.m_CommentType;
	}
}
