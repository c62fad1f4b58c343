/*
 * Holds the latest chase target: channel, planet, room, password flag and password, plus the
 * destination type that ChaseRoomControl switches on. ChaseRoomMessage resets it and fills it from
 * each successful reply, and the control writes the type back to Channel once a chase is carried
 * out.
 */
using UnityEngine;
using System;

/// <summary> 追人 </summary>
public class ChaseRoomData : BaseData
{
	/// <summary>
	/// -1 marks an unset ID; Reset restores these values.
	/// </summary>
	private int m_ChannelId = -1;
	private int m_PanID = -1;
	private int m_RoomID = -1;
	private bool m_IsPwd = false;
	private string m_Pwd = string.Empty;
	private ChaseRoomType m_RoomType = ChaseRoomType.Channel;
	private LineState m_LineState;

	public void Reset()
	{
		m_ChannelId = -1;
		m_PanID = -1;
		m_RoomID = -1;
		m_IsPwd = false;
		// Reset does not touch m_Pwd, so M_Pwd keeps whatever UpdateChaseRoomInfo last stored, or
		// the empty string.
		m_RoomType = ChaseRoomType.Channel;
		m_LineState = LineState.Offline;
	}

	/// <summary> 频道 </summary>
	public int M_ChannelId { get { return m_ChannelId; } set { m_ChannelId = value; } }
	/// <summary> 星球 </summary>
	public int M_PanID { get { return m_PanID; } set { m_PanID = value; } }
	/// <summary> 房间 </summary>
	public int M_RoomID { get { return m_RoomID; } set { m_RoomID = value; } }
	/// <summary> 是否需要密码 </summary>
	public bool M_IsPwd { get { return m_IsPwd; } set { m_IsPwd = value; } }
	/// <summary> 密码 </summary>
	public string M_Pwd { get { return m_Pwd; } }
	/// <summary> 目的地类型 </summary>
	public ChaseRoomType M_RoomType { get { return m_RoomType; } }
	/// <summary> 在线状态 </summary>
	public LineState M_LineState { get { return m_LineState; } }

	public void SetRoomType(ChaseRoomType roomType)
	{
		m_RoomType = roomType;
	}

	/// <summary>
	/// Fills the location from a chase reply without the password string; the type is set
	/// separately through SetRoomType.
	/// </summary>
	public void UpdateChaseRoomAck(Int32 channel, Int32 panID, Int32 roomID, bool isPwd)
	{
		m_ChannelId = channel;
		m_PanID = panID;
		m_RoomID = roomID;
		m_IsPwd = isPwd;
	}

	public void UpdateChaseRoomInfo(Int32 channel, Int32 panID, Int32 roomID, bool isPwd, string pwd)
	{
		m_ChannelId = channel;
		m_PanID = panID;
		m_RoomID = roomID;
		m_IsPwd = isPwd;
		m_Pwd = pwd;
	}


}
