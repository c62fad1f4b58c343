/*
 * Indexes NPCInfo rows by NPC id and answers position, direction, motion and text queries by
 * splitting their ';'-separated fields on demand. While each row loads, its taskIDs are parsed
 * into a side dictionary, which serves lookups from NPC to tasks and from task to NPC. Positions
 * are "(x,y,z)" strings parsed with the invariant culture. A movePoint of "0" marks an NPC that
 * stays at its birth point, and birthPoint holds a position and a direction separated by ';'.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 社区，NPCModel
/// </summary>
public class CommunityNPCModel : CollectionSingleton<CommunityNPCModel, NPCInfo, uint>
{
    /// <summary>
    /// Maps each NPC id to its bound task ids. An NPC whose taskIDs is "0" maps to an empty list,
    /// and Add throws on a repeated NPCID.
    /// </summary>
    Dictionary<uint, List<int>> m_taskDic = new Dictionary<uint, List<int>>();
    /// <summary>
    /// Rows are keyed by NPCID, the fifth field, as every lookup reads them.
    /// </summary>
    protected override int indexerFieldID
    {
        get
        {
            return 5;
        }
    }

    #region Informations Handler
    protected override bool OnInformationHanlder(NPCInfo information)
    {
        List<int> taskIDList = new List<int>();
        // Example: "101;102" becomes [101, 102]. A non-numeric entry makes int.Parse throw, so the
        // row is not stored.
        if (information.taskIDs != "0")
        {
            var taskIDs = information.taskIDs.Split(';');
            foreach (var id in taskIDs)
            {
                taskIDList.Add(int.Parse(id));
            }
        }

        m_taskDic.Add(information.NPCID, taskIDList);

        return base.OnInformationHanlder(information);
    }
    #endregion

    #region market Information
    public List<int> GetTaskIDByNPCID(uint NPCID)
    {
        // Throws KeyNotFoundException for an NPC id that was never loaded.
        return m_taskDic[NPCID];
    }

    public uint GetNPCIDByTaskID(int taskID)
    {
        // Scans the NPCs in dictionary order and returns the first one whose list holds the task,
        // or 0 when no NPC has it.
        foreach (uint npcID in m_taskDic.Keys)
        {
            if (GetTaskIDByNPCID(npcID).Contains(taskID))
            {
                //这个NPC上绑定了任务ID
                return npcID;
            }
        }

        return 0;
    }

    /// <summary>
    /// 根据NPC ID和索引，获取当前位置
    /// </summary>
    /// <param name="npcID"></param>
    /// <param name="posIndex"></param>
    /// <param name="passtime"></param>
    /// <returns></returns>
    public Vector3 GetPosByID(uint npcID, int posIndex, uint passtime = 0)
    {
        string[] pos = _informations[npcID].movePoint.Split(';');

        // A movePoint of "0" falls back to the position part of birthPoint.
        if (pos.Length == 0 || pos[0] == "0")
        {
            return parse(GetBirthPointAndDirection(npcID)[0]);
        }

        // Interpolates from point posIndex toward the next point, wrapping around the list. With 3
        // points, posIndex 2 and passtime 500 give the midpoint between point 2 and point 0.
        // Vector3.Lerp clamps t, so a passtime of 1000 or more lands exactly on the next point.
        return Vector3.Lerp(parse(pos[posIndex % pos.Length]), parse(pos[(posIndex + 1) % pos.Length]), passtime / 1000f);
    }

    /// <summary>
    /// 根据String 读位置
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector3 parse(string pos)
    {
        // Strips the parentheses, so "(1.5,0,-2)" and "1.5,0,-2" both give (1.5, 0, -2). A string
        // with fewer than three parts throws.
        string[] data = pos.Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
        return new Vector3(float.Parse(data[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(data[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(data[2], System.Globalization.CultureInfo.InvariantCulture));
    }

    public int GetMovePosCount(uint npcID)
    {
        if (_informations[npcID].movePoint == "0")
            return 0;
        // Example: "(0,0,0);(1,0,0)" gives 2.
        return _informations[npcID].movePoint.Split(';').Length;
    }

    string[] GetBirthPointAndDirection(uint npcID)
    {
        return _informations[npcID].birthPoint.Split(';');
    }

    /// <summary>
    /// Get the direction as euler angles
    /// </summary>
    /// <param name="npcID"></param>
    /// <param name="posIndex"></param>
    /// <returns></returns>
    public Vector3 GetDirection(uint npcID, int posIndex)
    {
        // Index 0 uses the direction stored after the birth point. Any other index faces from that
        // move point toward the next one.
        if (posIndex == 0)
        {
            //starting position
            return parse(GetBirthPointAndDirection(npcID)[1]);
        }
        Vector3 start = GetPosByID(npcID, posIndex);
        Vector3 end = GetPosByID(npcID, posIndex + 1);
        // Returns, as Euler angles, the rotation that turns world forward onto the segment
        // direction.
        return Quaternion.FromToRotation(Vector3.forward, end - start).eulerAngles;
    }

    public string[] GetPlayerParts(uint npcID)
    {
        return _informations[npcID].avatar.Split(';');
    }

    public string[] GetConversation(uint npcID)
    {
        return _informations[npcID].conversations.Split(';');
    }

    public string[] GetMotions(uint npcID)
    {
        return _informations[npcID].motion.Split(';');
    }

    public int GetMotionsCount(uint npcID)
    {
        // A motion of "0" counts as none, even though GetMotions would still return the single
        // entry "0".
        if (_informations[npcID].motion == "0")
            return 0;
        return _informations[npcID].motion.Split(';').Length;
    }
    #endregion
}
