using System.Collections.Generic;
using UnityEngine;

internal class LadderMatchInfo
{
    public string nickname;
    public int score;
    public int rank;
    public int team;
    public int GSCode;
}

public class LadderCSVSeasonStatusNode
{
    /// <summary>
    /// Season table row; dates are text, and the _format properties below keep their first ten
    /// characters.
    /// </summary>
    public int id;			// 125期
    public string name;		//  125期单人赛
    public string start_date;// 起止时间 美国时间2014/1/16 上午12:00:01
    public string end_date;//	 2014/4/15 下午11:59:59
    public int mode;//	ELM_SINGLE=1, 单人赛  ELM_COUPLE=2, 双人赛
    public string pre_notice_date;//       逻辑比赛广播开始时间，开始时间往前推一个星期左右
    public string end_notice_date;//	逻辑比赛即将开始广播结束时间，就是比赛前的一小时
    public string start_time;// 一直写同一个 下午8:00:00
    public string end_time;//	 一直写同一个，通告50秒后关服，关掉倒计时的窗口
    public string bg_main;
    public string rewardShowIconName1;
    public string rewardShowIconName2;
    public string bonusTitle;

    public string start_data_format
    {
        get
        {
            // Throws when start_date is shorter than ten characters.
            return start_date.Substring(0, 10);
        }
    }

    public string end_data_format
    {
        get
        {
            return end_date.Substring(0, 10);
        }
    }

    public string pre_notice_date_format
    {
        get
        {
            return pre_notice_date.Substring(0, 10);
        }
    }

    public string end_notice_date_format
    {
        get
        {
            return end_notice_date.Substring(0, 10);
        }
    }
}

public class LadderCSVSeasonStatus : CollectionSingleton<LadderCSVSeasonStatus, LadderCSVSeasonStatusNode, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}


public class LadderCSVLevelNode
{
    public int level;
    public string name;
    public int score;
    public int rankLevel;
    public int reduse_score_level;
    public int win_combo_level;
    public string iconName;

    //for ui
    public int MaxStar { set; get; }
}

public class LadderCSVLevel : CollectionSingleton<LadderCSVLevel, LadderCSVLevelNode, int>
{
    /// <summary>
    /// Rows are read from key 1 up; a score S matches row i when row i's score is no more than S
    /// and row i+1's score is above S. Scores at or above the last row fall through to the last
    /// row.
    /// </summary>
    public LadderCSVLevelNode GetInfoByScore(int score)
    {
        LadderCSVLevelNode nodeInfo = new LadderCSVLevelNode();
        for (int i = 1; i < _informations.Count; i++)
        {
            if (_informations[i].score <= score && _informations[i + 1].score > score)
            {
                nodeInfo = _informations[i];
                return nodeInfo;
            }

        }
        return _informations[_informations.Count];
    }

    /// <summary>
    /// star counts whole Ladder_trans steps above the level's base score; for example base 100,
    /// score 250 and Ladder_trans 50 give star 3. At or above the last row's score, level is that
    /// row's level and star is 0. Scores below row 1 give level 0 and star 0.
    /// </summary>
    public void GetLevelStarByScore(int score,out int level,out int star)
    {
        level = 0;
        star = 0;
        for (int i = 1; i < _informations.Count; i++)
        {
            if (_informations[i].score <= score && _informations[i + 1].score > score)
            {
                level = _informations[i].level;
                int star_temp= score - _informations[i].score;
                star = star_temp / Singleton<GlobalManager>.instance.Ladder_trans;
            }
        }
        if (score >= _informations[_informations.Count].score)
        {
            level =  _informations[_informations.Count].level;
            star = 0;
        }        
    }

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
    /// <summary>
    /// MaxStar is the number of Ladder_trans steps up to the next level; for example 100 to 400
    /// with Ladder_trans 50 gives 6. The last row is not set.
    /// </summary>
    protected override void AllInformationHanlder()
    {
        for (int i = 1; i < _informations.Count; i++)
        {
            _informations[i].MaxStar = (_informations[i + 1].score - _informations[i].score) / Singleton<GlobalManager>.instance.Ladder_trans;
        }
    }
}

public class LadderCSVBonus : CollectionSingleton<LadderCSVBonus, LadderCSVBonusNode, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}

/// <summary>
/// The ladder (ranked match) state: the season from the start-view reply, the team in the ladder
/// room (slot 0 and 1), the inviter of a pending team invitation and the two teams of a match.
/// </summary>
public class LadderData : BaseData
{
    /// <summary>
    /// The season as the start-view reply gives it.
    /// </summary>
    public class SeasonInfo
    {
        public int seasonID;
        public int nextSeasonID;
        public SeasonType seasonType;
        public bool gameStart;
        /// <summary>Seconds until the season's games start.</summary>
        public int leftStartTime;

        public SeasonType GetSeasonType() { return seasonType; }
        public SeasonType GetLadderMode() { return seasonType; }
        public bool IsSingleGame() { return seasonType == SeasonType.ETTKirin_SEASON_SINGLE; }
        public bool IsCoupleGame() { return seasonType == SeasonType.ETTKirin_SEASON_COUPLE; }
        public bool IsGameStart() { return gameStart; }
        public int GetLeftStartTime() { return leftStartTime; }
        public int GetSeasonID() { return seasonID; }
        public int GetNextSeasonID() { return nextSeasonID; }
        /// <summary>Whether a season before this one exists, so its ranking can be asked for.</summary>
        public bool HasPreviewSeason() { return seasonID > 1; }
    }

    /// <summary>
    /// Who invited this player into a team.
    /// </summary>
    public class Inviter
    {
        public string nickname = string.Empty;
        public int teamId;
    }

    private class LadderPlayer
    {
        public string nickname;
        public int gsCode;
        public RoleInfo roleInfo;
    }

    private SeasonInfo m_CurSeasonInfo = new SeasonInfo();
    private Inviter m_inviter = new Inviter();
    private LadderPlayer[] m_Players = new LadderPlayer[2];
    private int m_MasterSlot;
    private int m_MyScore;
    private int m_MyRank;
    private bool m_IsLadderScoreMode;
    private List<LadderMatchInfo> m_MatchInfos = new List<LadderMatchInfo>();

    public SeasonInfo M_CurSeasonInfo { get { return m_CurSeasonInfo; } }
    public Inviter M_inviter { get { return m_inviter; } }

    /// <summary>True while a ladder match is danced in score mode.</summary>
    public bool IsLadderScoreMode { get { return m_IsLadderScoreMode; } }

    /// <summary>
    /// After the current season's games are over and a next season is known, its dates and
    /// rewards are shown in place of the current ones.
    /// </summary>
    public bool M_IsSwitchToNextSeason
    {
        get { return !m_CurSeasonInfo.gameStart && m_CurSeasonInfo.nextSeasonID > m_CurSeasonInfo.seasonID; }
    }

    /// <summary>Season table row of the current season (ids count from 1, rows from 0).</summary>
    public LadderCSVSeasonStatusNode M_CurSeasonState
    {
        get { return Singleton<LadderCSVSeasonStatus>.instance.GetDataValueAt(m_CurSeasonInfo.seasonID - 1); }
    }

    public LadderCSVSeasonStatusNode M_nextSeasonState
    {
        get { return Singleton<LadderCSVSeasonStatus>.instance.GetDataValueAt(m_CurSeasonInfo.nextSeasonID - 1); }
    }

    public void SetSeasonInfo(int seasonID, int nextSeasonID, SeasonType seasonType, bool gameStart, int leftStartTime)
    {
        m_CurSeasonInfo.seasonID = seasonID;
        m_CurSeasonInfo.nextSeasonID = nextSeasonID;
        m_CurSeasonInfo.seasonType = seasonType;
        m_CurSeasonInfo.gameStart = gameStart;
        m_CurSeasonInfo.leftStartTime = leftStartTime;
    }

    public void SetMyScore(int score, int rank)
    {
        m_MyScore = score;
        m_MyRank = rank;
    }

    public int GetMyScore() { return m_MyScore; }
    public int GetMyRank() { return m_MyRank; }

    public void SetInviter(string nickname, int teamId)
    {
        m_inviter.nickname = nickname;
        m_inviter.teamId = teamId;
    }

    public void SetLadderScoreMode(bool scoreMode)
    {
        m_IsLadderScoreMode = scoreMode;
    }

    /// <summary>
    /// Puts a player of the team into a slot (0 or 1), in its own clothes.
    /// </summary>
    public void SetPlayerInfo(int slot, string nickname, int gsCode, RoleInfo roleInfo)
    {
        LadderPlayer player = new LadderPlayer();
        player.nickname = nickname;
        player.gsCode = gsCode;
        player.roleInfo = roleInfo;
        m_Players[slot] = player;
    }

    public void RemovePlayerInfo(int slot)
    {
        if (slot < 0 || slot >= m_Players.Length)
            return;
        m_Players[slot] = null;
        // The one left moves to slot 0, so the team always fills from the front.
        if (slot == 0)
        {
            m_Players[0] = m_Players[1];
            m_Players[1] = null;
        }
    }

    /// <summary>Number of filled slots from slot 0 on.</summary>
    public int GetPlayerCount()
    {
        int count = 0;
        while (count < m_Players.Length && m_Players[count] != null)
            count++;
        return count;
    }

    public RoleInfo GetPlayInfoBySlot(int slot)
    {
        return slot >= 0 && slot < m_Players.Length && m_Players[slot] != null ? m_Players[slot].roleInfo : null;
    }

    /// <summary>The slot of the team member with this nickname, or -1.</summary>
    public int GetSlotByNickName(string nickname)
    {
        for (int i = 0; i < m_Players.Length; i++)
        {
            if (m_Players[i] != null && m_Players[i].nickname == nickname)
                return i;
        }
        return -1;
    }

    public int GetMySlot()
    {
        return GetSlotByNickName(DataShortcut.GetMyDatail().M_NickName);
    }

    public void SetMasterSlot(int slot)
    {
        m_MasterSlot = slot;
    }

    /// <summary>The team master starts and stops the matching.</summary>
    public bool IsSelfMaster()
    {
        return m_MasterSlot == GetMySlot();
    }

    public void ClearMatchInfo()
    {
        m_MatchInfos.Clear();
    }

    internal void AddMatchInfo(LadderMatchInfo info)
    {
        m_MatchInfos.Add(info);
    }

    /// <summary>
    /// Score, rank and server of the first player of a team in the match; zeros when unknown.
    /// </summary>
    public void GetBattleMatchInfo(int team, out int score, out int rank, out int gsCode)
    {
        score = 0;
        rank = 0;
        gsCode = 0;
        foreach (LadderMatchInfo info in m_MatchInfos)
        {
            if (info.team == team)
            {
                score = info.score;
                rank = info.rank;
                gsCode = info.GSCode;
                return;
            }
        }
    }

    /// <summary>The team of a player of the match, or -1.</summary>
    public int GetTeam(string nickname)
    {
        foreach (LadderMatchInfo info in m_MatchInfos)
        {
            if (info.nickname == nickname)
                return info.team;
        }
        return -1;
    }

    /// <summary>The server of a player of the match, or 0.</summary>
    public int GetGSCode(string nickname)
    {
        foreach (LadderMatchInfo info in m_MatchInfos)
        {
            if (info.nickname == nickname)
                return info.GSCode;
        }
        return 0;
    }

    public void Reset()
    {
        m_Players = new LadderPlayer[2];
        m_MasterSlot = 0;
        m_inviter = new Inviter();
        m_IsLadderScoreMode = false;
        m_MatchInfos.Clear();
    }
}
