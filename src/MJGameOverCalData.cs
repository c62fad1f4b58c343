/*
 * Holds the parsed end-of-round settlement for four seats and answers score queries over it.
 * onRecvMJGamever reads the server message in a fixed field order. It builds one PlayerOverData
 * per slot, with its wall and a CalInfosCollection of MJCalEvdevanShuiCell entries, stores them in
 * m_battlePlayers and then raises MAHJONG_GAMEOVER_DELAY. The lookup and total methods search a
 * slot's entries by settlement type, pairing each OPPOSITE type with its plain counterpart.
 * getPlayers, getSelectPlayers and m_showList expose the stored data.
 */
using System;
using System.Collections.Generic;

public class CalInfosCollection : DataCollectionL<MJCalEvdevanShuiCell>
{
	/// <summary>
	/// Linear scan that returns the first entry of the given type, or null when none matches, so
	/// later entries of the same type are not seen here.
	/// </summary>
	public MJCalEvdevanShuiCell getCellByCoinType(ECAL_COINTYPE eType)
	{
		for (Int32 i = 0; i < count; ++i)
		{
			if (GetDataValueAt(i).isCoinType(eType))
			{
				return GetDataValueAt(i);
			}
		}
		return null;
	}


	/// <summary>
	/// Sums m_changeScore over every entry of the type; an empty collection or no match gives 0.
	/// </summary>
	public Int32 getCoinTypeTotalScore(ECAL_COINTYPE eType)
	{
		Int32 totalScore = 0;
		for (Int32 i = 0; i < count; ++i)
		{
			if (GetDataValueAt(i).isCoinType(eType))
			{
				totalScore += GetDataValueAt(i).m_changeScore;
			}
		}
		return totalScore;
	}
}


public class PlayerOverData
{
	public RoleInfo m_roleInfo;
	public UInt32 m_uid;
	/// <summary>
	/// 255 lies outside the 0-3 seat range until onRecvMJGamever assigns the real slot.
	/// </summary>
	public Byte m_slot = 255;

	/// <summary>
	/// Set during parsing when m_currScore is zero or below.
	/// </summary>
	public bool m_isPoChan;
	public Int32 m_currScore;
	/// <summary>
	/// Running sum of m_changeScore over every flow read for this player.
	/// </summary>
	public Int32 m_totalChangeScore;

	public MahjongWallInformation m_wall = new MahjongWallInformation();

	public CalInfosCollection m_flows = new CalInfosCollection();

	public CalInfosCollection getCalsInfo()
	{
		return m_flows;
	}

	/// <summary>
	/// Clears only the uid, the total and the flows; slot, score, bankrupt flag, role and wall keep
	/// their values until parsing replaces the whole object.
	/// </summary>
	public void reset()
	{
		m_uid = 0;
		m_totalChangeScore = 0;

		m_flows.Clear();
	}
	// 破产检测
	public bool isPoChan()
	{// m_currScore==total 不能用刚进去的时候比较
		return m_isPoChan;
	}
	//计算出来的总分数
	public Int32 getTotalChangeScore()
	{
		return m_totalChangeScore;
	}
	//增加一条
	public void addCalInfo(MJCalEvdevanShuiCell data)
	{
		m_flows.AddInformation(data);
	}
}

public class MJGameOverCalData :BaseData
{
	public Byte m_selectSlot = 0;
	/// <summary>
	/// Indexed by seat slot 0-3; the constructor fills every entry, so reads made before the first
	/// message never meet null.
	/// </summary>
	public PlayerOverData[] m_battlePlayers = new PlayerOverData[4];

	public MJGameOverCalData()
	{
		for (Byte i = 0; i < 4; ++i)
		{
			m_battlePlayers[i] = new PlayerOverData();
		}
	}
	//自己展示的
	public CalInfosCollection m_showList = new CalInfosCollection();
	//一个人的详细的结算记录
	public MJCalEvdevanShuiCell getCellByCoinType(ECAL_COINTYPE eType,Byte slot)
	{
		// Slot 4 or above, including the default 255, returns null instead of indexing past the
		// four seats.
		if (slot < 4)
		{
			return m_battlePlayers[slot].m_flows.getCellByCoinType(eType);
		}
		return null;
	}

	/// <summary>
	/// Reports whether the slot has any TUISHUI_OPPOSITE entry and, if so, writes their summed
	/// score; changeScore is untouched when it returns false. The five methods below follow the
	/// same pattern for the other types.
	/// </summary>
	public bool isHaveTuiShuiFlow(Byte slot,ref Int32 changeScore)
	{
		MJCalEvdevanShuiCell cell = getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_TUISHUI_OPPOSITE, slot);
		if (cell != null)
		{
			Int32 total = m_battlePlayers[slot].m_flows.getCoinTypeTotalScore(ECAL_COINTYPE.ECAL_COINTYPE_TUISHUI_OPPOSITE);
			changeScore = total;
			return true;
		}
		return false;
	}
	public bool isHaveTuiShuiFlow2(Byte slot, ref Int32 changeScore)
	{
		MJCalEvdevanShuiCell cell = getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_TuiShui, slot);
		if (cell != null)
		{
			Int32 total = m_battlePlayers[slot].m_flows.getCoinTypeTotalScore(ECAL_COINTYPE.ECAL_COINTYPE_TuiShui);
			changeScore = total;
			return true;
		}
		return false;
	}
	public bool isHaveHuaZhuFlow(Byte slot, ref Int32 changeScore)
	{
		MJCalEvdevanShuiCell cell = getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_HUAZHU_OPPOSITE, slot);
		if (cell != null)
		{
			Int32 total = m_battlePlayers[slot].m_flows.getCoinTypeTotalScore(ECAL_COINTYPE.ECAL_COINTYPE_HUAZHU_OPPOSITE);
			changeScore = total;
			return true;
		}
		return false;
	}
	public bool isHaveHuaZhuFlow2(Byte slot, ref Int32 changeScore)
	{
		MJCalEvdevanShuiCell cell = getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_HuaZhu, slot);
		if (cell != null)
		{
			Int32 total = m_battlePlayers[slot].m_flows.getCoinTypeTotalScore(ECAL_COINTYPE.ECAL_COINTYPE_HuaZhu);
			changeScore = total;
			return true;
		}
		return false;
	}
	public bool isHaveChaDaJiaoFlow(Byte slot, ref Int32 changeScore)
	{
		MJCalEvdevanShuiCell cell = getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_DAJIAO_OPPOSITE, slot);
		if (cell != null)
		{
			Int32 total = m_battlePlayers[slot].m_flows.getCoinTypeTotalScore(ECAL_COINTYPE.ECAL_COINTYPE_DAJIAO_OPPOSITE);
			changeScore = total;
			return true;
		}
		return false;
	}
	public bool isHaveChaDaJiaoFlow2(Byte slot, ref Int32 changeScore)
	{
		MJCalEvdevanShuiCell cell = getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_ChaDaJiao, slot);
		if (cell != null)
		{
			Int32 total = m_battlePlayers[slot].m_flows.getCoinTypeTotalScore(ECAL_COINTYPE.ECAL_COINTYPE_ChaDaJiao);
			changeScore = total;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Adds the plain and OPPOSITE totals, e.g. TuiShui entries of -200 and -100 plus a
	/// TUISHUI_OPPOSITE entry of 150 give -150. It returns true for any slot below 4, even when
	/// neither type is present, and in that case score is unchanged; only slot 4 or more gives
	/// false. getTotalScoreDaJiao and getTotalScoreHuaZhu work the same way.
	/// </summary>
	public bool getTotalScoreTuiShui(Byte slot,ref Int32 score)
	{
		if (slot < 4)
		{
			Int32 total = 0;
			Int32 total2 = 0;
			bool havaTui = isHaveTuiShuiFlow(slot, ref total);
			bool havaTui2 = isHaveTuiShuiFlow2(slot, ref total2);

			if (havaTui||havaTui2)
			{
				score = total + total2;
				return true;
			}
			return true;
		}
		return false;
	}

	public bool getTotalScoreDaJiao(Byte slot, ref Int32 score)
	{
		if (slot < 4)
		{
			Int32 total = 0;
			Int32 total2 = 0;
			bool havaTui = isHaveChaDaJiaoFlow(slot, ref total);
			bool havaTui2 = isHaveChaDaJiaoFlow2(slot, ref total2);

			if (havaTui || havaTui2)
			{
				score = total + total2;
				return true;
			}
			return true;
		}
		return false;
	}

	public bool getTotalScoreHuaZhu(Byte slot, ref Int32 score)
	{
		if (slot < 4)
		{
			Int32 total = 0;
			Int32 total2 = 0;
			bool havaTui = isHaveHuaZhuFlow(slot, ref total);
			bool havaTui2 = isHaveHuaZhuFlow2(slot, ref total2);

			if (havaTui || havaTui2)
			{
				score = total + total2;
				return true;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first losing entry by a fixed priority: TuiShui, then ChaDaJiao, then HuaZhu.
	/// Only the first entry of each type is checked, so a later negative entry of the same type is
	/// not considered.
	/// </summary>
	public MJCalEvdevanShuiCell getCoinType(Byte slot)
	{
		MJCalEvdevanShuiCell cell = getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_TuiShui, slot);
		if (cell!=null && cell.m_changeScore < 0)
		{
			return cell;
		}

		cell = getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_ChaDaJiao, slot);
		if (cell != null && cell.m_changeScore < 0)
		{
			return cell;
		}
		cell = getCellByCoinType(ECAL_COINTYPE.ECAL_COINTYPE_HuaZhu, slot);
		if (cell != null && cell.m_changeScore < 0)
		{
			return cell;
		}
		return null;
	}

	public CalInfosCollection M_ShowList
	{
		get { return m_showList; }
		set { m_showList = value; }
	}

	/// <summary>
	/// Clears the show list and resets each of the four players in place.
	/// </summary>
	public void Reset()
	{
		m_showList.Clear();
		for (Byte i = 0; i < 4; ++i)
		{
			m_battlePlayers[i].reset();
		}
	}

	#region Message 
	public Byte M_SelectSlot
	{
		get { return m_selectSlot; }
		set { m_selectSlot = value; }
	}

	/// <summary>
	/// Each Pop advances through the message, so reads must follow the sender's layout exactly. The
	/// order is mvpSlot and slotCount, then per player its score, wall string, MVP hu type,
	/// shown-card count, that many Int16 cards and the flow count. Each flow then has five type
	/// bytes, times, score, a relation count and the relation slots.
	/// </summary>
	public static void onRecvMJGamever(Message msg)
	{
		MJGameOverCalData gameOverData = DataShortcut.M_MJGameOverCalData;
		// Room state and the previous settlement are cleared before reading, so no entries from
		// the last round remain.
		DataShortcut.M_MahjongRoomData.ResetRoomState();
		gameOverData.Reset();

		byte mvpSlot = 0;
		Byte slotCount = 0;
		msg.Pop(ref mvpSlot)
			.Pop(ref slotCount);

        DataShortcut.M_MahjongData.SetMVP(mvpSlot);
		Singleton<LogManager>.instance.DebugLogError("mvpppppppppppppppppp:" + mvpSlot);
		Byte mySlot = DataShortcut.M_MahjongRoomData.M_MySlot;
		
		// The loop index is the slot, so players arrive in slot order; a slot of 4 or more is
		// still fully read to keep the message position, but addPlayerOverData drops it.
		for (Byte i = 0; i < slotCount; ++i)
		{
			PlayerOverData overPlayerData = new PlayerOverData();
			overPlayerData.m_slot = i;
			msg.Pop(ref overPlayerData.m_currScore) ;

			if(overPlayerData.m_currScore <=0 )
			{
				overPlayerData.m_isPoChan = true;
			}
			else
			{
				overPlayerData.m_isPoChan = false;
			}
			
			
			overPlayerData.m_roleInfo = DataShortcut.M_MahjongRoomData.CreateRoleInfoBySlot(overPlayerData.m_slot);
			MahjongRoomUser user = DataShortcut.M_MahjongRoomData.GetRoomUser(overPlayerData.m_slot);
			if (user != null)
			{
				overPlayerData.m_uid = user.M_UID;
			}

            string wallStr = string.Empty;
            Byte curMvpHuType = 0;
            Byte showCount = 0;
            msg.Pop(ref wallStr)
                .Pop(ref curMvpHuType)
                .Pop(ref showCount);
            DataShortcut.M_MahjongData.SetDatasInEnd(wallStr, DataShortcut.M_MahjongData.GetPlayerIndex(i));

            List<Int16> winCards = new List<Int16>();
            for (Byte j = 0; j < showCount; j++)
            {
                Int16 v = 0;
                msg.Pop(ref v);
                // Zero card values are read but not kept, so winCards can be shorter than
                // showCount.
                if (v != 0)
                {
                    winCards.Add(v);
                }
            }
            MahjongWallInformation w1 = new MahjongWallInformation();
            w1.SetInformation(wallStr, winCards, curMvpHuType);
			overPlayerData.m_wall = w1;
			// Only the MVP slot's hu type is copied to the shared mahjong data.
			if (mvpSlot == i)
			{
				DataShortcut.M_MahjongData.m_MVPhuType = curMvpHuType;
			}

			Byte flowCount = 0;
			msg.Pop(ref flowCount);

			for (Byte j = 0; j < flowCount; ++j)
			{
				MJCalEvdevanShuiCell data = new MJCalEvdevanShuiCell();

				Byte tcoinType = 0;
				Byte tgapActionType = 0;
				Byte thuType = 0;
				Byte thuPlusType = 0;
				Byte tgebType = 0;
				msg.Pop(ref tcoinType)
					.Pop(ref tgapActionType)
					.Pop(ref thuType)
					.Pop(ref thuPlusType)
					.Pop(ref tgebType)
					.Pop(ref data.m_times)
					.Pop(ref data.m_changeScore);
				// Raw bytes are cast straight to the enums; a value with no named member still
				// passes, and for settlement types getCalDesc then gives an empty description.
				data.m_eCoinType = (ECAL_COINTYPE)tcoinType;
				data.m_gangType = (ENUM_USER_GANG_SUB_ACTION)tgapActionType;
				data.m_huType	= (ENUM_HU_TYPE)thuType;
				data.m_huPlusType = (ENUM_HU_PLUS_TYPE)thuPlusType;
				data.m_genType = (ENUM_GENG_TYPE)tgebType;
				overPlayerData.m_flows.AddInformation(data);

				Singleton<LogManager>.instance.DebugLogError
                    ("#######slot:" + i + 
                    " coinType="+ tcoinType+
                    " huType="+ thuType+
                    " huPlusType="+thuPlusType+
                    " genType="+tgebType);

				// Relation slots follow each flow's fixed fields and feed calRelationDesc.
				Byte relationCount = 0;
				msg.Pop(ref relationCount);
				for (Byte k = 0; k < relationCount; ++k)
				{
					Byte slot = 0;
					msg.Pop(ref slot);
					data.m_relationsPlayers.Add(slot);
				}
				overPlayerData.m_totalChangeScore += data.m_changeScore;
			}
			gameOverData.addPlayerOverData(overPlayerData.m_slot, overPlayerData);
		}


		// Listeners are notified only after every slot is stored.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
			GameEvent.MAHJONG_GAMEOVER_DELAY);
	}

	#endregion

	public PlayerOverData[] getPlayers()
	{
		return m_battlePlayers;
	}
	public PlayerOverData getSelectPlayers()
	{
		// Indexes with m_selectSlot as set through M_SelectSlot, which starts at 0.
		return m_battlePlayers[m_selectSlot];
	}
	public void addPlayerOverData(Byte slot,PlayerOverData data)
	{
		// Replaces the whole entry rather than filling the existing object, and ignores slots of 4
		// or more.
		if (slot < 4)
		{
			m_battlePlayers[slot] = data;
		}
	}
}
