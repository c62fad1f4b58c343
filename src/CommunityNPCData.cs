/*
 * Holds an empty data container for the NPC feature, plus NPCInfo, the per-NPC row that
 * CommunityNPCModel indexes. Most of NPCInfo's string fields are ';'-separated lists that the
 * model splits when asked.
 */
using UnityEngine;

/// <summary>
/// 社区，NPCData
/// </summary>
public class CommunityNPCData : BaseData
{
	public CommunityNPCData()
	{

	}
	//清空数据接口
	public void Reset()
	{

	}
	
	#region 属性
    #endregion
}

public class NPCInfo
{
    // Fields
    public string avatar = string.Empty;
    public string motion = string.Empty;
    public string conversations = string.Empty; //NPC对话，多条NPC对话
    public string dialog = string.Empty;
    public uint NPCID;
    public string name = string.Empty;
    public int speed;
    public string taskIDs = string.Empty;
    public byte gender;
    public string birthPoint = string.Empty;
    /// <summary>
    /// Holds either "0" for an NPC that does not move, or a ';'-separated list of "(x,y,z)" points,
    /// which GetMovePosCount and GetPosByID read.
    /// </summary>
    public string movePoint = string.Empty;
    public string appearTime = string.Empty;
    public string duration = string.Empty;
    public byte timeType;
}
