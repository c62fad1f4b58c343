using System.Collections.Generic;

/// <summary>
/// Combo table: the extra score a hit earns at a combo count. Each row gives the score from its
/// combo count up to the next row's.
/// </summary>
public class ComboScoreManager : CollectionSingleton<ComboScoreManager, ComboScoreManager.ComboScoreInfo, int>
{
    public class ComboScoreInfo
    {
        public int combo;
        public int score;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    /// <summary>
    /// The score of the row with the highest combo count not above combo; 0 below the first row.
    /// </summary>
    public float GetScore(int combo)
    {
        int best = -1;
        float score = 0f;
        foreach (KeyValuePair<int, ComboScoreInfo> item in _informations)
        {
            if (item.Value.combo <= combo && item.Value.combo > best)
            {
                best = item.Value.combo;
                score = item.Value.score;
            }
        }
        return score;
    }
}
