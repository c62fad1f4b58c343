/*
 * Pages in rank rows for one list and decides when to fetch, keep or drop them. Rows arrive
 * through AddInformation. SetPage records the highest page loaded and the page count, and
 * CanQueryNextPage uses these with the per-page count taken from GlobalManager. The refresh stamps
 * and local time decide when Clear wipes the rows together with all paging state.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateRankDataCollection : DataCollection<RankInfo>
{
    private List<RankInfo> ranklist = new List<RankInfo>();

    private int m_maxPage;
    private int m_curPage = -1;
    private int m_perCnt;
    private int m_lastServiceRefreshTime;
    private int m_localRefreshTime;

    public StateRankDataCollection()
    {
        m_perCnt = Singleton<GlobalManager>.instance.M_SuperGroupPraiseRankPerPageCount;
    }

    public void SetRefreshTime( int serviceTime )
    {
        m_lastServiceRefreshTime = serviceTime;
        m_localRefreshTime = (int)Time.time;
    }

    public bool CheckServiceRefreshTime( int refreshTime )
    {
        // A stored stamp of 0 means nothing has been recorded yet, so the first stamp is saved and
        // the check reports no change.
        if ( m_lastServiceRefreshTime == 0 )
        {
            SetRefreshTime(refreshTime);
        }

        return m_lastServiceRefreshTime != refreshTime;
    }

    public bool HasCurPage(int page)
    {
        // Once more than 600 seconds have passed, Clear sets m_curPage to -1, so every page of 0
        // or more reports as missing.
        if (Time.time - m_localRefreshTime > 600f)
        {
            Clear();
        }

        return page <= m_curPage;
    }

    public int GetCurPage()
    {
        return m_curPage;
    }

    public bool SetPage(int curPage, int maxPage)
    {
        if (curPage < m_curPage)
        {
            return false;
        }

        m_curPage = curPage;
        m_maxPage = maxPage;
        return true;
    }

    public bool CanQueryNextPage(int index)
    {
        // With perCnt 20 and curPage 1, this is true once index passes 20 + 10 = 30 and more pages
        // remain.
        return m_curPage < m_maxPage && index > m_curPage * m_perCnt + (int)(m_perCnt * 0.5f);
    }

    public void AddInformation(RankInfo rankInfo)
    {
        ranklist.Add(rankInfo);
    }

    public void Clear()
    {
        ranklist.Clear();
        m_curPage = -1;
        m_maxPage = 0;
        m_lastServiceRefreshTime = 0;
        m_localRefreshTime = 0;
    }

    public override int count
    {
        get { return ranklist.Count; }
    }

    public override RankInfo GetDataValueAt(int index)
    {
        return index < ranklist.Count ? ranklist[index] : null;
    }
}
