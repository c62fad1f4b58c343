/*
 * Shows the local player's rank strip. Both child nodes start hidden in Awake, and ShowRank shows
 * the filled row for an entry, or the not-in-list node when given null.
 */
using UnityEngine;

public class LadderRankMyRankView : BaseView
{
    [SerializeField]
    LadderRankMyRankInRankList m_MyRankInRankList;
    [SerializeField]
    GameObject m_MyRankNotInRankList;

    void Awake()
    {
        m_MyRankInRankList.gameObject.SetActive(false);
        m_MyRankNotInRankList.SetActive(false);
    }

    public void ShowRank(LadderRankModelNode data)
    {
        if (data == null)
        {
            m_MyRankInRankList.gameObject.SetActive(false);
            m_MyRankNotInRankList.SetActive(true);
        }
        else
        {
            m_MyRankInRankList.gameObject.SetActive(true);
            m_MyRankNotInRankList.SetActive(false);
            m_MyRankInRankList.Show(data);
        }
    }
}
