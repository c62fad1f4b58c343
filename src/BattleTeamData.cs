/*
 * Holds a list of nickname and team pairs. ChangeTeamInfo updates the first entry with a matching
 * nickname, or logs and appends a new one. PushInfoToTeam appends without checking for duplicates,
 * and Clear empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using MyJSON;

public class BattleTeamData : BaseData
{
    public enum BattleTeamEnum
    {
        RedTeam = 0,
        BlueTeam = 1,
        Last = 2
    }

    public List<TeamData> battleTeamInfo = new List<TeamData>();

    public class TeamData
    {
        public string nickName;
        public BattleTeamEnum teamEnum;
    }
    public void Reset()
    {
        
    }

    public void Clear()
    {
        battleTeamInfo.Clear();
    }

    /// <summary>
    /// 战斗胜负队伍 push
    /// </summary>
    /// <param name="teamData"></param>
    public void PushInfoToTeam(TeamData teamData)
    {
        battleTeamInfo.Add(teamData);
    }


    public bool HasBattleTeamInfo()
    {
        if (battleTeamInfo.Count > 0) return true;

        return false; 
    }

    /// <summary>
    /// 跟换队伍信息
    /// </summary>
    /// <param name="nickName"></param>
    /// <param name="team"></param>
    public void ChangeTeamInfo(string nickName, BattleTeamEnum team)
    {
        // Only the first matching nickname is updated; any later duplicate keeps its old team.
        for (int i = 0; i < battleTeamInfo.Count; i++)
        {
            if (nickName == battleTeamInfo[i].nickName)
            {
                battleTeamInfo[i].teamEnum = team;
                return;
            }
        }

        Singleton<LogManager>.instance.DebugLog("没有改变数据，而是插入进去了.....");

        TeamData teamData = new TeamData();
        teamData.nickName = nickName;
        teamData.teamEnum = team;
        PushInfoToTeam(teamData);
    }

}
