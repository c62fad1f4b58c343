/*
 * Weekly ranking window with two banks of grids. The first RANKCOUNT grids are bound to
 * RankSort.Week data, and the grids from RANKCOUNT on are bound to RankSort.ServerWeek data for
 * the same list types in the same order. The data lives in DataShortcut.M_StateRankData, and
 * RefreshDataview shows only the grid that matches its CurRankType and CurRanakSort. Opening and
 * closing are announced through WEEKRANK_VIEW_OPEN and WEEKRANK_VIEW_CLOSE, and a sort change is
 * requested by event rather than done here.
 */
using UnityEngine;


public class WeekRankView : StateRankBaseView {
    /// <summary>
    /// Grid i maps to list type i for Week and to i - RANKCOUNT for ServerWeek, so the enum values
    /// must follow the grid order.
    /// </summary>
    const int RANKCOUNT = 9;

    [SerializeField]
    GameObject m_HelpPanel;
    [SerializeField]
    UISprite m_TitleName;
    [SerializeField]
    UISprite m_TitleLeft;
    [SerializeField]
    UISprite m_TitleRight;
    [SerializeField]
    UISprite m_ChangeSortBtn;

    private void Awake() {
        Init();
        // Init runs before the open event is fired, and the event carries this view.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEEKRANK_VIEW_OPEN, this);
    }

    private void OnDestroy() {
        // Pending PictureChatManager tasks are cleared and DeleteRole runs before the close is
        // announced.
        Singleton<PictureChatManager>.instance.ClearTasks();
        DeleteRole();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEEKRANK_VIEW_CLOSE);
    }

    public override void InitDataView(bool needTouchItem) {
        // 改用此方式减省代码量跟随以前的代码结构
        for (int i = 0; i < RANKCOUNT; ++i) {
            // 最前的9个为周榜的GRID
            if (m_DataView[i]) {
                m_DataView[i].DataCollection = DataShortcut.M_StateRankData.
                    GetStateRankDataCollection(StateRankData.RankSort.Week, (StateRankData.RankListType)(i));
                m_DataView[i].ItemSelected += SelectItem;
            }

            if (m_SelfDataView[i]) {
                m_SelfDataView[i].DataCollection = DataShortcut.M_StateRankData.
                    GetSelfDataCollection(StateRankData.RankSort.Week, (StateRankData.RankListType)(i));
                m_SelfDataView[i].ItemSelected += SelectSelf;
            }
        }

        // 最后的9个为全服榜的GRID
        for (int i = RANKCOUNT; i < m_DataView.Count; ++i) {
            if (m_DataView[i]) {
                m_DataView[i].DataCollection = DataShortcut.M_StateRankData.
                    GetStateRankDataCollection(StateRankData.RankSort.ServerWeek, (StateRankData.RankListType)(i - RANKCOUNT));
                m_DataView[i].ItemSelected += SelectItem;
            }

            if (m_SelfDataView[i]) {
                m_SelfDataView[i].DataCollection = DataShortcut.M_StateRankData.
                    GetSelfDataCollection(StateRankData.RankSort.ServerWeek, (StateRankData.RankListType)(i - RANKCOUNT));
                m_SelfDataView[i].ItemSelected += SelectSelf;
            }
        }
        // CurRankType is used as an index into m_CheckBox, so it must lie within the checkbox
        // range; only the starting checked state is set.
        m_CheckBox[(int)DataShortcut.M_StateRankData.CurRankType].GetComponent<UICheckbox>().startsChecked = true;
    }

    public override void RefreshDataview() {
        // Example: a type with value 2 selects grid 2 under Week and grid 11 under ServerWeek.
        // Only that grid and its self grid stay active.
        int selectIndex = (int)DataShortcut.M_StateRankData.CurRankType;
        if (DataShortcut.M_StateRankData.CurRanakSort == StateRankData.RankSort.ServerWeek) {
            selectIndex += RANKCOUNT;
        }

        for (int i = 0; i < m_DataView.Count; i++) {
            m_DataView[i].gameObject.SetActive(selectIndex == i);
            m_SelfDataView[i].gameObject.SetActive(selectIndex == i);
        }
	}

    public override void RemoveDataViewDel(bool haveTouchItem) {
        // The argument is ignored; the base always receives false.
        base.RemoveDataViewDel(false);
    }

    protected override StateRankData.RankSort GetCurSort() {
        // Returns Week regardless of which sort is on screen.
        return StateRankData.RankSort.Week;
    }

    void OpenPanelHelp() {
        m_HelpPanel.SetActive(true);
    }

    void ClosePanelHelp() {
        m_HelpPanel.SetActive(false);
    }

    void ChangeRankSort() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEEKRANK_CHANGE_RANKSORT);
    }

    public void RefreshRankSortUI(StateRankData.RankSort rankSort) {
        // Sprite names are built from the enum name, so ServerWeek gives ServerWeek_biaoti,
        // ServerWeek_biaoti2 and ServerWeek_btn, and the atlas needs these names for each sort.
        m_TitleName.spriteName = rankSort.ToString() + "_biaoti";
        m_TitleLeft.spriteName = rankSort.ToString() + "_biaoti2";
        m_TitleRight.spriteName = rankSort.ToString() + "_biaoti2";
        m_ChangeSortBtn.spriteName = rankSort.ToString() + "_btn";
    }


}
