/// <summary>
/// One entry of the ladder ranking as LM_RANKLIST_ACK sends it (fields in wire order); a couple
/// season's entry names both partners.
/// </summary>
public class LadderRankModelNode
{
    public int rank;
    public string nick = string.Empty;
    public string coupleNick = string.Empty;
    public int score;
    public int star;

    public bool M_isCoupleGame
    {
        get { return !string.IsNullOrEmpty(coupleNick); }
    }

    /// <summary>The badge sprite of the ladder level the score reaches.</summary>
    public string M_huiZhangStr
    {
        get
        {
            int level, levelStar;
            Singleton<LadderCSVLevel>.instance.GetLevelStarByScore(score, out level, out levelStar);
            LadderCSVLevelNode node = Singleton<LadderCSVLevel>.instance[level];
            return node == null ? string.Empty : node.iconName;
        }
    }

    public bool M_isFirstThree
    {
        get { return rank >= 1 && rank <= 3; }
    }

    /// <summary>Title sprite of the first three places, e.g. "rank_1".</summary>
    public string M_isFirstThreePicName
    {
        get { return "rank_" + rank; }
    }

    /// <summary>The star count is shown in place of the score once the player has stars.</summary>
    public bool M_isShowStar
    {
        get { return star > 0; }
    }
}
