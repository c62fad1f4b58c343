/*
 * Unity view for the super team rank screen. Awake announces the view with the OPEN event and
 * wires the two sort buttons; OnDestroy sends CLOSE. Clicks become events: Total sends 1, Week
 * sends 0, and list items send their row index for "Select" or "Apply". The controller calls
 * InitDataView to bind one list pair per sort, with index 0 for Total and 1 for Week. It also
 * calls SetDataCollection to record the sort that RefreshDataview uses to show only the matching
 * pair.
 */
using UnityEngine;

/// <summary>
/// m_DataView and m_SelfDataView need at least two entries each, because RefreshDataview indexes 0
/// and 1 directly.
/// </summary>
public class SuperTeamRankView : StateRankBaseView
{
    [SerializeField]
    private GameObject m_TotalBtn;
    [SerializeField]
    private GameObject m_WeekBtn;
    [SerializeField]
    private PopupClose m_PopupClose;
    [SerializeField]
    private UISprite m_NoGroup;

    /// <summary>
    /// Written only by SetDataCollection, and read only by RefreshDataview.
    /// </summary>
    private StateRankData.RankSort m_CurRankSort;

    private void Awake()
    {
        // Passes this view as the event's only argument.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMRANK_VIEW_OPEN, new object[]
        {
            this
        });

        UIEventListener.Get(m_TotalBtn).onClick = OnTotalBtnClick;
        UIEventListener.Get(m_WeekBtn).onClick = OnWeekBtnClick;
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMRANK_VIEW_CLOSE, new object[]
        {

        });
    }

    private void OnTotalBtnClick(GameObject btn)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMRANK_CHANGESORT_CLICK, new object[]
        {
            1
        });
    }

    private void OnWeekBtnClick(GameObject btn)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMRANK_CHANGESORT_CLICK, new object[]
        {
            0
        });
    }

    public override void RefreshDataview()
    {
        // When m_CurRankSort is Total or Week, exactly one pair is active: pair 0 for Total and
        // pair 1 for Week.
        m_DataView[0].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Total);
        m_SelfDataView[0].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Total);

        m_DataView[1].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Week);
        m_SelfDataView[1].gameObject.SetActive(m_CurRankSort == StateRankData.RankSort.Week);
    }

    private void ClickItem(int ceilindex, int dataindex, string msg)
    {
        // Only the "Select" and "Apply" messages are forwarded; the controller receives dataindex
        // as the row index into the current sort's list.
        if (msg == "Select")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMRANK_GROUP_INFO_CLICK, new object[]
            {
                dataindex
            });
        }
        else if (msg == "Apply")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent((object)GameEvent.SUPERTEAMRANK_APPLY_CLICK, new object[]
            {
                dataindex
            });
        }
    }

    public override void InitDataView(bool needTouchItem = true)
    {
        // m_SelfDataView is indexed with the same i, so it must have at least as many entries as
        // m_DataView; index 0 binds Total and every other index binds Week.
        for (int i = 0; i < m_DataView.Count; ++i)
        {
            StateRankData.RankSort _rankSort = i == 0 ? StateRankData.RankSort.Total : StateRankData.RankSort.Week;

            m_DataView[i].DataCollection = DataShortcut.M_StateRankData.GetStateRankDataCollection(_rankSort, StateRankData.RankListType.SuperTeam);
            m_SelfDataView[i].DataCollection = DataShortcut.M_StateRankData.GetSelfDataCollection(_rankSort, StateRankData.RankListType.SuperTeam);

            m_DataView[i].ItemTouched += TouchItem;
            m_DataView[i].ItemClicked += ClickItem;
        }
    }

    /// <summary>
    /// Only records the sort; the views show the change when RefreshDataview next runs.
    /// </summary>
    public void SetDataCollection(StateRankData.RankSort _rankSort)
    {
        m_CurRankSort = _rankSort;
    }

    public void OnPopupClose()
    {
        m_PopupClose.Close();
    }

    public void ShowNoGroupPanel(bool active)
    {
        // Hides the sprite by alpha, so its GameObject stays active.
        m_NoGroup.alpha = active ? 1f : 0f;
    }
}
