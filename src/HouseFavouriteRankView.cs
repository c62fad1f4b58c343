/*
 * Full rank screen that shows one list type at a time, each type with a total list and a weekly
 * list. m_DataView, m_SelfDataView and m_CheckBoxs share one index layout: indices 0 and 1 are
 * Forbes, 2 and 3 are Host, even indices are the total list and odd ones the weekly list. The
 * controller calls InitDataView and then SetCheckBoxActive. RefreshDataview shows only the views
 * that match CurRanakSort and CurRankType. Checking a box changes the sort and announces the list
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

public class HouseFavouriteRankView : StateRankBaseView
{
    [SerializeField]
    List<GameObject> m_RankTypeTitleObj = new List<GameObject>();

    [SerializeField]
    List<GameObject> m_RankTypeObj = new List<GameObject>();

    [SerializeField]
    List<UICheckbox> m_CheckBoxs = new List<UICheckbox>();

    [SerializeField]
    UILabel m_TipsLabel;

    void Awake()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.HOUSEFAVOURITERANK_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.HOUSEFAVOURITERANK_VIEW_CLOSE);
    }

    void ReturnToLastScene()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.RANKENTRY_EXIST_CLICK);
    }

    public override void InitDataView(bool needTouchItem = true)
    {
        for (int i = 0; i < m_DataView.Count; ++i)
        {
            // Example: i = 3 gives sort value 1, and because 3 is not below 2 it also gives the
            // Host type.
            StateRankData.RankSort rankSort = (StateRankData.RankSort)(i % 2);
            StateRankData.RankListType rankType =(StateRankData.RankListType)((i<2)?(int)StateRankData.RankListType.Forbes:(int)StateRankData.RankListType.Host);

            m_DataView[i].DataCollection = DataShortcut.M_StateRankData.GetStateRankDataCollection(rankSort, rankType);
            // Handlers are added here and removed in RemoveDataViewDel, so the two calls must be
            // paired; otherwise each extra init adds another subscription.
            m_DataView[i].ItemSelected += new System.Action<int, int, string>(SelectItem);
            if (needTouchItem)
                m_DataView[i].ItemTouched += new System.Action<int, int, string>(TouchItem);
        }

        for (int j = 0; j < m_SelfDataView.Count; ++j)
        {
            StateRankData.RankSort rankSort = (StateRankData.RankSort)(j % 2);
            StateRankData.RankListType rankType = (StateRankData.RankListType)((j<2)?(int)StateRankData.RankListType.Forbes:(int)StateRankData.RankListType.Host);

            m_SelfDataView[j].DataCollection = DataShortcut.M_StateRankData.GetSelfDataCollection(rankSort, rankType);
            m_SelfDataView[j].ItemSelected += new System.Action<int, int, string>(SelectSelf);
        }
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return DataShortcut.M_StateRankData.CurRanakSort;
    }

    public void SetCheckBoxActive()
    {
        // m_RankTypeObj and m_RankTypeTitleObj alternate Forbes (even) and Host (odd) and must be
        // the same length. Only the entries of the current type stay active.
        for (int i = 0; i < m_RankTypeObj.Count; ++i)
        {
            StateRankData.RankListType type = (StateRankData.RankListType)((i % 2 == 0) ? (int)StateRankData.RankListType.Forbes : (int)StateRankData.RankListType.Host);

            m_RankTypeObj[i].SetActive(type == DataShortcut.M_StateRankData.CurRankType);
            m_RankTypeTitleObj[i].SetActive(type == DataShortcut.M_StateRankData.CurRankType);
        }

    if (DataShortcut.M_StateRankData.CurRankType == StateRankData.RankListType.Host)
		        m_TipsLabel.text = UserMgr.getInstance.languageReader[LanguageKey.HOST_TIPS];
	    else if (DataShortcut.M_StateRankData.CurRankType == StateRankData.RankListType.Forbes)
		        m_TipsLabel.text = UserMgr.getInstance.languageReader[LanguageKey.FORBES_TIPS];

        // Preselects the total check box of the current type: index 2 for Host and 0 for Forbes,
        // matching the shared index layout.
        if (DataShortcut.M_StateRankData.CurRanakSort == StateRankData.RankSort.Total)
        {
            if (DataShortcut.M_StateRankData.CurRankType == StateRankData.RankListType.Host)
                m_CheckBoxs[2].startsChecked = true;
            else
                m_CheckBoxs[0].startsChecked = true;
        }
    }

    public override void RemoveDataViewDel(bool haveTouchItem = true)
    {
        for (int i = 0; i < m_DataView.Count; ++i)
        {
            // A new delegate over the same method and target compares equal, so this removes the
            // handler added in InitDataView.
            m_DataView[i].ItemSelected -= new System.Action<int, int, string>(SelectItem);
            if (haveTouchItem)
                m_DataView[i].ItemTouched -= new System.Action<int, int, string>(TouchItem);
        }

        for (int j = 0; j < m_SelfDataView.Count; ++j)
        {
            m_SelfDataView[j].ItemSelected -= new System.Action<int, int, string>(SelectSelf);
        }
    }

    public override void RefreshDataview()
    {
        for (int i = 0; i < m_DataView.Count; ++i)
        {
            StateRankData.RankSort rankSort = (StateRankData.RankSort)((i % 2 == 0) ? (int)StateRankData.RankSort.Total : (int)StateRankData.RankSort.Week);
            StateRankData.RankListType rankType = (StateRankData.RankListType)((i<2)?(int)StateRankData.RankListType.Forbes:(int)StateRankData.RankListType.Host);

            // Example: with Forbes and Week current, only index 1 stays visible.
            m_DataView[i].gameObject.SetActive(rankSort == DataShortcut.M_StateRankData.CurRanakSort && DataShortcut.M_StateRankData.CurRankType == rankType);
        }

        for (int j = 0; j < m_SelfDataView.Count; ++j)
        {
            StateRankData.RankSort rankSort = (StateRankData.RankSort)((j % 2 == 0) ? (int)StateRankData.RankSort.Total : (int)StateRankData.RankSort.Week);
            StateRankData.RankListType rankType = (StateRankData.RankListType)((j<2)?(int)StateRankData.RankListType.Forbes:(int)StateRankData.RankListType.Host);

            m_SelfDataView[j].gameObject.SetActive(rankSort == DataShortcut.M_StateRankData.CurRanakSort && DataShortcut.M_StateRankData.CurRankType == rankType);
        }
    }

    void OnRankListClick(bool check)
    {
        // Acts only when a box becomes checked; the loop then handles whichever box reports
        // isChecked.
        if (check)
        {
            for (int i = 0; i < m_CheckBoxs.Count; ++i)
            {
                if (m_CheckBoxs[i].isChecked)
                {
                    // The old selection is cleared before the sort changes, because the lookup
                    // uses the sort that is still current.
                    DataShortcut.M_StateRankData.SetLastSelectFalse(GetCurSort());
                    // Example: box 3 sets the Week sort and sends the Host type.
                    DataShortcut.M_StateRankData.CurRanakSort = (StateRankData.RankSort)((i % 2 == 0) ? (int)StateRankData.RankSort.Total : (int)StateRankData.RankSort.Week);
                    StateRankData.RankListType rankType = (StateRankData.RankListType)((i<2)?(int)StateRankData.RankListType.Forbes:(int)StateRankData.RankListType.Host);

                    Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.STATERANK_RANKTYPE_CLICK,rankType);
                }
            }
        }
    }
}
