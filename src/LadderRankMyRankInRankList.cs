/*
 * Fills one rank row from a ranking entry, using flags on the entry to pick each layout. It
 * chooses between a single or couple name layout, a top-three badge or a plain rank number, and a
 * star count or a score.
 */
using UnityEngine;

public class LadderRankMyRankInRankList : MonoBehaviour
{
    [SerializeField]
    UISprite m_RankTitleIcon;
    [SerializeField]
    UISprite m_LevelIcon;
    [SerializeField]
    UILabel m_RankScore;
    [SerializeField]
    GameObject m_RankBg;
    [SerializeField]
    UILabel m_RankTitle;


    [SerializeField]
    GameObject m_UserNameNode;
    [SerializeField]
    UILabel m_UserName;


    [SerializeField]
    GameObject m_CoupleUserNameNode;
    [SerializeField]
    UILabel m_UserName1;
    [SerializeField]
    UILabel m_UserName2;

    [SerializeField]
    GameObject m_CoupleHeart;

    [SerializeField]
    GameObject m_StarIcon;
    [SerializeField]
    UILabel m_StarLebel;
    public void Show(LadderRankModelNode data)
    {
        // Couple entries show both nicknames with a heart, and the single-name node is hidden so
        // only one layout is visible.
        if (data.M_isCoupleGame)
        {
            m_CoupleUserNameNode.SetActive(true);
            m_UserNameNode.SetActive(false);
            m_CoupleHeart.SetActive(true);

            m_UserName1.text = data.nick;
            m_UserName2.text = data.coupleNick;
        }
        else
        {
            m_CoupleUserNameNode.SetActive(false);
            m_UserNameNode.SetActive(true);
            m_CoupleHeart.SetActive(false);

            m_UserName.text = data.nick;

        }
        m_LevelIcon.spriteName = data.M_huiZhangStr;
        int rank = data.rank;
        // Top-three entries use the badge sprite named by the entry and hide the numeric title and
        // its background. Other entries show the rank as text; for example, rank 7 displays "7" on
        // the background.
        if (data.M_isFirstThree)
        {
            m_RankTitleIcon.gameObject.SetActive(true);
            m_RankBg.SetActive(false);
            m_RankTitle.gameObject.SetActive(false);
            m_RankTitleIcon.spriteName = data.M_isFirstThreePicName;
        }
        else
        {
            m_RankTitleIcon.gameObject.SetActive(false);
            m_RankBg.SetActive(true);
            m_RankTitle.gameObject.SetActive(true);
            m_RankTitle.text = string.Format("{0}", rank);
        }

        // The star label and the score label are exclusive. M_isShowStar selects the star count,
        // and otherwise the score is shown.
        if (data.M_isShowStar)
        {
            m_StarIcon.SetActive(true);
            m_StarLebel.gameObject.SetActive(true);
            m_RankScore.gameObject.SetActive(false);
            m_StarLebel.text = string.Format("{0}", data.star);
        }
        else
        {
            m_StarIcon.SetActive(false);
            m_StarLebel.gameObject.SetActive(false);
            m_RankScore.gameObject.SetActive(true);
            m_RankScore.text = string.Format("{0}", data.score);
        }
    }
}
