/*
 * Shows two ranking lists, total and week, each paired with a list for the player's own entry, and
 * shows only the pair for the selected sort. Button and item clicks become game events for
 * SuperTeamShowRankControl, which passes the sort back through SetDataCollection.
 */
using UnityEngine;

public class SuperTeamShowRankView : StateRankBaseView
{
    [SerializeField]
    private UISprite m_NoRank;
    [SerializeField]
    private UILabel m_Changci;

    //选择排行数据类型
    private StateRankData.RankSort m_CurRankSort;

     #region  Function

    void Awake()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWRANK_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWRANK_VIEW_CLOSE);
    }

    void OnTotalBtnClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWRANK_CHANGESORT_CLICK, StateRankData.RankSort.Total);
    }

    void OnWeekBtnClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWRANK_CHANGESORT_CLICK, StateRankData.RankSort.Week);
    }

    public override void InitDataView(bool needTouchItem = true)
    {
        for (int i = 0; i < m_DataView.Count; i++)
        {
            // Index 0 is bound to Total and every later index to Week; RefreshDataview relies on
            // indexes 0 and 1 being those two.
            var sort = i == 0 ? StateRankData.RankSort.Total : StateRankData.RankSort.Week;
            m_DataView[i].DataCollection = DataShortcut.M_StateRankData.GetStateRankDataCollection(sort, StateRankData.RankListType.SuperTeamShow);
            m_SelfDataView[i].DataCollection = DataShortcut.M_StateRankData.GetSelfDataCollection(sort, StateRankData.RankListType.SuperTeamShow);
            m_DataView[i].ItemTouched += TouchItem;
            m_DataView[i].ItemClicked += ClickItem;
            m_SelfDataView[i].ItemClicked += ClickItem;
        }
    }

    private void ClickItem(int cellIndex, int dataIndex, string msg)
    {
        // Sends the data index, not the cell index, so the control can look the entry up in the
        // sort's data.
        GameEventControl.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWRANK_ITEM_SELECT, dataIndex);
    }

    public override void RefreshDataview()
    {
        m_DataView[0].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Total);
        m_SelfDataView[0].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Total);
        m_DataView[1].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Week);
        m_SelfDataView[1].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Week);
    }

    public void SetDataCollection(StateRankData.RankSort _rankSort)
    {
        m_CurRankSort = _rankSort;
    }

    public void ShowNoGroup(bool active)
    {
        // Hidden by alpha rather than deactivation, so the sprite stays active at zero alpha.
        m_NoRank.alpha = active ? 1.0f : 0.0f;
    }

    public void ShowTitleText(string content)
    {
        m_Changci.text = content;
    }

    #endregion
}
