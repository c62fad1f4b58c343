/*
 * Shows the level icon looked up from a score; when the looked-up fixScore is below 7 it shows a
 * centered row of lit and grey stars, otherwise it shows the score and rank.
 */
using UnityEngine;

public class UILadderLevel : MonoBehaviour
{
    private const string m_LightStarName = "Icon_Star";
    private const string m_GreyStarName = "Icon_Starhui";

    [SerializeField]
    private UISprite m_Icon;
    [SerializeField]
    private GameObject m_StarRoot;
    [SerializeField]
    private GameObject m_ScoreRoot;
    [SerializeField]
    private UILabel m_Rank;
    [SerializeField]
    private UILabel m_Score;
    [SerializeField]
    private UISprite[] m_OddStars;
    [SerializeField]
    private UISprite[] m_EvenStars;

    public void SetLadderLevel(int score, int rank)
    {
        int fixScore;
        int starCount;
        Singleton<LadderCSVLevel>.instance.GetLevelStarByScore(score, out fixScore, out starCount);
		LadderCSVLevelNode levelNode = Singleton<LadderCSVLevel>.instance[fixScore];
        m_Icon.spriteName = levelNode.iconName;
        if (fixScore < 7)
        {
            UISprite[] evenStars;
            UISprite[] oddStars;
         
            int maxstar = Singleton<LadderCSVLevel>.instance[fixScore].MaxStar;
            // Takes m_EvenStars as evenStars for an even MaxStar and m_OddStars otherwise; the
            // other array, held in oddStars, is hidden.
            evenStars = ((maxstar % 2) == 0) ? m_EvenStars : m_OddStars;
            oddStars = ((maxstar % 2) == 0) ? m_OddStars : m_EvenStars;
            foreach (var star in oddStars)
            {
                star.alpha = 0.0f;
            }
            // centering
            int begin = (evenStars.Length - maxstar) / 2;
            // Example: 5 slots and MaxStar 3 give begin 1 and end 4, so slots 1 to 3 show; with
            // starCount 2, slots 1 and 2 are lit and slot 3 is grey.
            int end = (evenStars.Length + maxstar) / 2;
            for (int n = 0; n != evenStars.Length; ++n)
            {
                UISprite star = evenStars[n];
                if (n < begin || n >= end)
                {
                    star.alpha = 0.0f;
                }
                else
                {
                    star.spriteName = starCount > (n - begin) ? m_LightStarName : m_GreyStarName;
                    star.alpha = 1.0f;
                }
            }
        }
        else
        {
            m_Score.param = score.ToString();
            m_Rank.text = rank == -1 ? "--" : rank.ToString();
        }
        // Only one of the two roots is active, chosen by the same threshold of 7 used above.
        m_StarRoot.SetActive(fixScore < 7);
        m_ScoreRoot.SetActive(fixScore >= 7);
    }
}
