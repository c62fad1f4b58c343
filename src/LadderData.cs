using UnityEngine;
using Cmd;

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
