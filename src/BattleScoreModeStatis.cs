/// <summary>
/// 切磋赛分数模式下，因为得分高的不一定是赢得le比赛，所以得重写。
/// </summary>
using UnityEngine;

public class BattleScoreModeStatis : BattleScoreStatis 
{
    /// <summary>
    /// A positive result means score1 (red) wins. Example: target 100, red 95 and blue 110 compare
    /// 10 with 5, giving red the win; equal distances tie.
    /// </summary>
    protected override int ComparerScore(int score1, int sco2)
    {
        int targetScore = EventControl<DanceControl, int>.instance.GetDanceData("TargetScore").ToInt();
        return Mathf.Abs(targetScore - sco2).CompareTo(Mathf.Abs(targetScore - score1));
        
    }

    /// <summary>
    /// Writes no labels, so the base class's highest and lowest totals never appear; RefreshTeam
    /// fills the win and lose labels instead.
    /// </summary>
    protected override void RefreshScore(int redScore, int blueScore)
    {
        int targetScore = EventControl<DanceControl, int>.instance.GetDanceData("TargetScore").ToInt();
    }

    protected override void RefreshTeam(System.Collections.Generic.List<MyJSON.JsonData> team, int offset)
    {
        // The base call fills names, heads and raw scores first, and the score text is overwritten
        // below.
        base.RefreshTeam(team, offset);
        int targetScore = EventControl<DanceControl, int>.instance.GetDanceData("TargetScore").ToInt();
        int teamScore = 0;
        foreach (var member in team)
        {
            teamScore += member["score"].ToInt();
        }
        for (int i = 0; i != team.Count; ++i)
        {
            var roleData = team[i];
            int uiIndex = i * 2 + offset;
            int score = roleData["score"].ToInt();
            // Scores are shown as score/target, with the distance of the team's total to the
            // target placed in the winner or loser label by offset. Members beyond the available
            // UI slots are skipped.
            if (uiIndex < m_Scores.Length)
            {
                m_Scores[uiIndex].text = score + "/" + targetScore;
            }
            // offset 0 is the winning side (red on a tie). This runs once per member, so an empty
            // team leaves these labels unchanged.
            if (offset == 0)
            {
                foreach (var item in m_WinScores)
                {
                    item.text = string.Format(UserMgr.getInstance.languageReader["DANCESCORETIP1"], Mathf.Abs(targetScore - teamScore));
                }
            }
            else
            {
                m_LoseScore.text = string.Format(UserMgr.getInstance.languageReader["DANCESCORETIP1"], Mathf.Abs(targetScore - teamScore));
            }
        }
    }
}
