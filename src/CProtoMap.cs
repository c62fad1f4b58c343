/*
 * Maps a protocol id to a ProtoInfo pair (major, mid) separately for each network type. The
 * constructor fills one dictionary per ENetWorkType slot, and getTranferProtoInfo then looks up
 * the id in the table chosen by the caller's type byte. For example, type 1 (Battle) with id 114
 * gives major 30000 and mid 2, while the same id under type 2 (WorldRoom) gives 27200 and 83.
 */
using UnityEngine;
using System.Collections.Generic;

public class CProtoMap
{
	/// <summary>
	/// Holds the translated form of an id: m_major is the group number and m_mid the id within that
	/// group.
	/// </summary>
	public class ProtoInfo
	{
		public int m_major = 0;
		public int m_mid = 0;

		public ProtoInfo(int major, int protoId)
		{
			this.m_major = major;
			this.m_mid = protoId;
		}
	}
	/// <summary>
	/// Array length is ENetWorkType_Max (3), so only indices 0 to 2 exist and each one is filled by
	/// the constructor.
	/// </summary>
	private Dictionary<int, ProtoInfo>[] m_protoMap = new Dictionary<int, ProtoInfo>[(int)ENetWorkType.ENetWorkType_Max];

	public CProtoMap()
	{
		m_protoMap[(int)ENetWorkType.ENetWorkType_Init] = new Dictionary<int, ProtoInfo>();
		addOldProto(m_protoMap[(int)ENetWorkType.ENetWorkType_Init]);

		m_protoMap[(int)ENetWorkType.ENetWorkType_Battle] = new Dictionary<int, ProtoInfo>();
		addBattleProto(m_protoMap[(int)ENetWorkType.ENetWorkType_Battle]);

		m_protoMap[(int)ENetWorkType.ENetWorkType_WorldRoom] = new Dictionary<int, ProtoInfo>();
		addWorldRoomProto(m_protoMap[(int)ENetWorkType.ENetWorkType_WorldRoom]);
	}

	/// <summary>
	/// The type byte indexes the array directly, so a value of 3 or more throws
	/// IndexOutOfRangeException. An id missing from the chosen table returns null; for example, id
	/// 24 has no Battle entry.
	/// </summary>
	public ProtoInfo getTranferProtoInfo(byte type, int protoId)
	{
		if (m_protoMap[type].ContainsKey(protoId))
		{
			return m_protoMap[type][protoId];
		}
		return null;
	}

	private void addOldProto(Dictionary<int, ProtoInfo> data)
	{
		// Keys must be unique within a table, because Dictionary.Add throws on a duplicate.
		data.Add(13, new ProtoInfo(1200, 13));
		data.Add(114, new ProtoInfo(1200, 114));
		data.Add(132, new ProtoInfo(1200, 132));
		data.Add(8, new ProtoInfo(1200, 8));
		data.Add(10, new ProtoInfo(1200, 10));
		data.Add(26, new ProtoInfo(1000, 26));
		data.Add(24, new ProtoInfo(1000, 24));
		data.Add(3, new ProtoInfo(1000, 3));
	}

	private void addBattleProto(Dictionary<int, ProtoInfo> data)
	{
		data.Add(13, new ProtoInfo(30000, 0));
		data.Add(114, new ProtoInfo(30000, 2));
		data.Add(132, new ProtoInfo(30000, 17));
		data.Add(8, new ProtoInfo(30000, 4));
		data.Add(10, new ProtoInfo(30000, 10));
		data.Add(26, new ProtoInfo(30000, 21));

		// Id 3 keeps the same major and mid as in the Init table rather than being moved to major
		// 30000.
		data.Add(3, new ProtoInfo(1000, 3));
	}

	private void addWorldRoomProto(Dictionary<int, ProtoInfo> data)
	{
		data.Add(13, new ProtoInfo(27200, 81));
		data.Add(114, new ProtoInfo(27200, 83));
		data.Add(132, new ProtoInfo(27200, 104));
		data.Add(8, new ProtoInfo(27200, 85));
		data.Add(10, new ProtoInfo(27200, 77));
		data.Add(26, new ProtoInfo(27200, 68));
		data.Add(24, new ProtoInfo(27200, 116));
		data.Add(3, new ProtoInfo(27000, 23));
	}

	private enum ENetWorkType
	{
		ENetWorkType_Init = 0,
		ENetWorkType_Battle,
		ENetWorkType_WorldRoom,
		ENetWorkType_Max,
	}
}
