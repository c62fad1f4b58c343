/*
 * Unity view for the server week ranking. Awake initialises the base view, then raises the open
 * event carrying this instance so the control can bind it; OnDestroy clears roles and raises the
 * close event. Data views are always built and removed without touch items, and the sort is fixed
 * to server week.
 */
using UnityEngine;

/// <summary>
/// 服务器周排行
/// </summary>
public class ServerWeekRankView : StateRankBaseView 
{

    [SerializeField]
    private GameObject m_HelpPanel;

    void Awake()
    {
        Init();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SERVERWEEKRANK_VIEW_OPEN, this);

    }

    void OnDestroy()
    {
        DeleteRole();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SERVERWEEKRANK_VIEW_CLOSE);
    }

    public override void InitDataView(bool needTouchItem)
    {
        base.InitDataView(false);
    }

    public override void RemoveDataViewDel(bool haveTouchItem)
    {
        base.RemoveDataViewDel(false);
    }
    protected override StateRankData.RankSort GetCurSort()
    {
        return StateRankData.RankSort.ServerWeek;
    }
    /// <summary>
    /// 开启帮助说明
    /// </summary>
    private void OpenPanelHelp()
    {
        m_HelpPanel.SetActive(true);
    }

    /// <summary>
    /// 关闭帮助说明
    /// </summary>
    private void ClosePanelHelp()
    {
        m_HelpPanel.SetActive(false);
    }
}
