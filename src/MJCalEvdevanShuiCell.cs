/*
 * Builds the display text for one settlement entry of a mahjong round. Each cell carries a
 * settlement type, a multiplier, a signed score, gang, hu and gen sub-types, and the slots
 * involved. The M_get* properties turn these into localized strings through UserMgr's
 * languageReader. getCalDesc picks its wording from the settlement type and the sign of
 * m_changeScore. calRelationDesc names each involved seat relative to the local player's slot from
 * DataShortcut, and the static helpers build the shared pieces of that wording.
 */
using System;
using System.Collections.Generic;

public class MJCalEvdevanShuiCell
{
	public ECAL_COINTYPE m_eCoinType;  //结算类型

	public Int32 m_times;              // 韬式类型涉及的倍数
	/// <summary>
	/// Signed value: below zero marks a loss on this player's entry, which getCalDesc reads as the
	/// passive side.
	/// </summary>
	public Int32 m_changeScore;		   // 要计算的钱

	public ENUM_USER_GANG_SUB_ACTION	m_gangType;

	public ENUM_HU_PLUS_TYPE			m_huPlusType;
	public ENUM_HU_TYPE					m_huType;//附加显示的胡的类型 如碰碰胡 清一色

	public ENUM_GENG_TYPE				m_genType;

	public List<byte>					m_relationsPlayers = new List<byte>();// 涉及到的玩家

	public bool isCoinType(ECAL_COINTYPE eType)
	{
		return m_eCoinType == eType;
	}
	// 杠的消息需要拆分出不同意义的
	public string M_getHuTypeName
	{
		get
		{
			return getCalDesc();
		}
	}

	public string M_getTimes
	{
		get
		{
			// These three types show no multiplier; any other type shows m_times followed by the
			// MJ_ROOM_CAL_TIEMS text, e.g. 4 gives "4" plus that text.
			if (m_eCoinType == ECAL_COINTYPE.ECAL_COINTYPE_TuiShui ||
				m_eCoinType == ECAL_COINTYPE.ECAL_COINTYPE_TUISHUI_OPPOSITE ||
				m_eCoinType == ECAL_COINTYPE.ECAL_COINTYPE_HUJIAOZHUANYI)
			{
				return string.Empty;
			}
			return m_times.ToString()+UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_TIEMS];
		}
	}

	public string M_getChangeScore
	{
		get
		{
			// The three OPPOSITE types always get "-" whatever the stored sign, so 300 and -300
			// both give "-" plus the formatted 300; other types take the sign from the value, and
			// zero gets "+".
			if (m_eCoinType == ECAL_COINTYPE.ECAL_COINTYPE_TUISHUI_OPPOSITE ||
				m_eCoinType == ECAL_COINTYPE.ECAL_COINTYPE_HUAZHU_OPPOSITE ||
				m_eCoinType == ECAL_COINTYPE.ECAL_COINTYPE_DAJIAO_OPPOSITE)
			{
				Int32 abs = Math.Abs(m_changeScore);
				return "-" + CommonUtil.ForMatCoinNumber(abs);
			}
			if (m_changeScore >= 0)
			{
				return "+" + CommonUtil.ForMatCoinNumber(m_changeScore);
			}
			else
			{
				Int32 abs = Math.Abs(m_changeScore);
				return "-" + CommonUtil.ForMatCoinNumber(abs);
			}
		}
	}

	public string M_getColorChangeScore
	{
		get
		{
			// Uses NGUI colour markup closed by [-]: only values above zero get the green "+"
			// form, while zero and negatives get the red "-" form.
			if (m_changeScore>0)
			{
				return "[00ff00]+" + CommonUtil.ForMatCoinNumber(m_changeScore)+"[-]";
			}
			else
			{
				Int32 abs = Math.Abs(m_changeScore);
				return "[ff0000]-" + CommonUtil.ForMatCoinNumber(abs) + "[-]";
			}
		}
	}
	public string M_getRelationDesc
	{
		get
		{
			return calRelationDesc();
		}
	}

	public string calRelationDesc()
	{
		string desc = string.Empty;

		Byte mySlot = DataShortcut.M_MahjongRoomData.M_MySlot;
		// Three or more involved slots collapse to the single MJ_ROOM_CAL_SANJIA text; otherwise
		// one text per slot is appended in list order with no separator.
		if (m_relationsPlayers.Count >= 3)
		{
			desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_SANJIA];
		}
		else
		{
			// Seats are classed on a four-seat table. Same parity but a different slot is the
			// opposite seat, e.g. mySlot 2 and slot 0. A slot one below mine, or slot 3 when
			// mySlot is 0, gets XIAJIA, and the remaining neighbour gets SHANGJIA.
			foreach (Byte slot in m_relationsPlayers)
			{
				if (slot == mySlot)
				{
					desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_BENJIA];
				}
				else if (slot % 2 == mySlot % 2)
				{
					desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_DUIJIA];
				}
				else if ((slot - mySlot == -1) || (slot - mySlot == 3))
				{
					desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_XIAJIA];
				}
				else
				{
					desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_SHANGJIA];
				}
			}
		}
		return desc;
	}

	public string getCalDesc()
	{
		string desc = string.Empty;
		// A negative score selects the BEI-prefixed or DIANPAO wording below.
		bool isSelf = this.m_changeScore < 0;

		if (this.m_eCoinType == ECAL_COINTYPE.ECAL_COINTYPE_GANG)
		{
			if (this.m_changeScore>=0)
			{
				desc = getDescByGangType(false, this.m_gangType);// 不是自己的时候
			}
			else
			{
				desc = getDescByGangType(true, this.m_gangType);// 自己的时候
			}
		}
		else if (this.m_eCoinType == ECAL_COINTYPE.ECAL_COINTYPE_HU)
		{
			// Self-drawn wins, including the GANGHUA and HAIDILAOYUE kinds, get ZIMO, prefixed by
			// BEI on the losing side; a discard win gets HU for the gainer and DIANPAO for the
			// payer.
			if (this.m_huPlusType == ENUM_HU_PLUS_TYPE.ENUM_GANGHUA_HU||
				this.m_huPlusType == ENUM_HU_PLUS_TYPE.ENUM_ZIMO_HU ||
				this.m_huPlusType == ENUM_HU_PLUS_TYPE.ENUM_ZIMO_HU_HAIDILAOYUE)
			{
				if (isSelf)
				{
					desc = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_BEI];
				}
				desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_ZIMO];
			}
			else if(!isSelf)
			{
				desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_HU];
			}
			else
			{
				desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_DIANPAO];
			}
			// Only GANGHUA, GANGPAO and QIANGGANG add an extra tag; any other plus type leaves
			// huPlusDesc empty.
			string huPlusDesc = string.Empty;
			if (this.m_huPlusType == ENUM_HU_PLUS_TYPE.ENUM_GANGHUA_HU)
			{
				huPlusDesc = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_GANGSHANGKAIHUA];
			}
			else if (this.m_huPlusType == ENUM_HU_PLUS_TYPE.ENUM_GANGPAO_HU)
			{
				huPlusDesc = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_GANGSHANGPAO];
			}
            else if (this.m_huPlusType == ENUM_HU_PLUS_TYPE.ENUM_QIANGGANG_HU)
            {
                huPlusDesc = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_QIANGGANGHU];
            }
			string hutypeDesc = getDescByHuType(this.m_huType);
			string genDesc = getDescByGengType(this.m_genType);

			// The bracket always holds the hu type text and adds the plus tag and the gen count
			// only when they are non-empty, in that order, e.g. hu text X with genType 2 gives
			// "(X,2" plus the GEN text plus ")".
			if (genDesc.Length>0)
			{
				if (huPlusDesc.Length>0)
				{
					desc += "(" + hutypeDesc + "," + huPlusDesc + "," + genDesc + ")";
				}
				else
				{
					desc += "(" + hutypeDesc + "," + genDesc + ")";
				}

			}
			else
			{
				if (huPlusDesc.Length>0)
				{
					desc += "(" + hutypeDesc + "," + huPlusDesc + ")";
				}
				else
				{
					desc += "(" + hutypeDesc + ")";
				}
			}
		}
		else
		{
			string bei = string.Empty;
			if (isSelf)
			{
				bei = getBeiName();
			}

			// Types not listed here leave desc empty. ECAL_COINTYPE_TuiShui always gets the
			// getBeiName prefix, while TUISHUI_OPPOSITE does not, and the other OPPOSITE kinds
			// share the wording of their plain kinds.
			switch (this.m_eCoinType)
			{
				case ECAL_COINTYPE.ECAL_COINTYPE_TuiShui:
					desc = getBeiName() + UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_TUISHUI];
					break;
				case ECAL_COINTYPE.ECAL_COINTYPE_TUISHUI_OPPOSITE:
					desc = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_TUISHUI];
					break;
				case ECAL_COINTYPE.ECAL_COINTYPE_ChaDaJiao:
				case ECAL_COINTYPE.ECAL_COINTYPE_DAJIAO_OPPOSITE:
					desc = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_CHADAJIAO];
					break;
				case ECAL_COINTYPE.ECAL_COINTYPE_HuaZhu:
				case ECAL_COINTYPE.ECAL_COINTYPE_HUAZHU_OPPOSITE:
					desc = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_CHAHUAZHU];
					break;
				case ECAL_COINTYPE.ECAL_COINTYPE_HUJIAOZHUANYI:
					desc = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_HUJIAOZHUANYI];
					break;
				case ECAL_COINTYPE.ECAL_COINTYPE_YIPAODUOXIANG:
					desc = UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_YIPAODUOXIANG];
					// YIPAODUOXIANG adds only the hu type in brackets, with no plus or gen tags.
					string hutypeDesc = getDescByHuType(m_huType);
					desc = desc + "(" + hutypeDesc + ")";
					break;
			}
		}
		return desc;
	}
	public static string getBeiName()
	{
		return UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_BEI];
	}
	/// <summary>
	/// isPassive adds the BEI prefix. ENUM_DARK_GANG_ACTION maps to XIAYU and every other
	/// sub-action to GUAFENG, so BEI plus XIAYU is the paying side of a dark gang.
	/// </summary>
	public static string getDescByGangType(bool isPassive, ENUM_USER_GANG_SUB_ACTION gangType)
	{
		//自己,passive为true的时候
		string desc = string.Empty;
		if (isPassive)
		{
			desc = getBeiName();
		}

		if (gangType == ENUM_USER_GANG_SUB_ACTION.ENUM_DARK_GANG_ACTION)
		{
			desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_XIAYU];
		}
		else
		{
			desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_GUAFENG];
		}
		return desc;
	}
	public static string getDescByGengType(ENUM_GENG_TYPE gengType)
	{
		string desc = string.Empty;
		// The enum value is shown as a count: 3 gives "3" followed by the GEN text, while zero or
		// a negative value gives an empty string, which getCalDesc uses to drop the gen tag.
		if ((int)gengType > 0)
		{
			desc = string.Format("{0}", (int)gengType);
			desc += UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_CAL_GEN];
		}
		return desc;
	}
	public static string getDescByHuType(ENUM_HU_TYPE huType)
	{
		//格式化字符串	获得描述
		string keyStr = string.Format("MJ_ROOM_CAL_{0}", (int)huType);
		string desc = UserMgr.getInstance.languageReader[keyStr];
		return desc;
	}
}
