/*
 * Ladder task screen. Awake announces the view with LADDERTASK_VIEW_OPEN and subscribes to the
 * grid's item selection, and OnDestroy reverses both. Clicks inside a grid item are told apart by
 * the touched transform's name and become refresh or box events carrying the grid's touch index.
 * The other public methods are called by LadderTaskControl to update the score, the refresh count
 * and the grid.
 */
using UnityEngine;

/// <summary>
/// 任务界面
/// </summary>
public class LadderTaskView : BaseView
{
    [SerializeField]
    private UILabel m_ScoreLabel;
    [SerializeField]
    private GameObject m_GetScorePanel;
    [SerializeField]
    private GridIntContents m_Content;
    [SerializeField]
    private UIResourceGrid m_Grid;
    [SerializeField]
    private Popup m_Popup;
    [SerializeField]
    private UILabel m_RefreshCnt;

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASK_VIEW_OPEN, new object[] { this });
        m_Grid.ItemSelected += SelectItem;
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASK_VIEW_CLOSE, new object[] { });
        m_Grid.ItemSelected -= SelectItem;
    }

    /// <summary>
    /// 点击宝箱或者刷新
    /// </summary>
    /// <param name="content"></param>
    private void SelectItem(object content, Transform trans)
    {
        int index = m_Grid.touchIndex;
        if (trans.name == "RefreshBtn")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASK_REFRESH_CLICK, new object[] { index });
        }
        else if (trans.name == "GetScore")
        {
            // The status is set to GetScore before the event, so the grid that OnBoxClick rebuilds
            // shows the opened box. Dismissing the reward dialog sets it back to Over.
            DataShortcut.M_LadderTaskData.GetTaskByIndex(index).UpdateStatus(LadderTaskInfo.TaskStatus.GetScore);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASK_BOX_CLICK, new object[] { index });
        }
    }

    /// <summary>
    /// 显示得分面板
    /// </summary>
    public void ShowGetScorePanel()
    {
        m_GetScorePanel.SetActive(true);
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    public void RefreshTask()
    {
        // The grid is reset and given TASK_NUM cells each time. Each cell reads its task through
        // its own grid index, and an index with no task shows the empty state.
        m_Grid.Reset();
        m_Grid.refreshCount = LadderTaskData.TASK_NUM;
    }
    
    /// <summary>
    /// 刷新Cell
    /// </summary>
    public void RefreshCell()
    {
        m_Grid.RefreshCells();
    }

    /// <summary>
    /// 设置积分显示
    /// </summary>
    /// <param name="score"></param>
    public void SetScoreText(int score)
    {
        m_ScoreLabel.text = score.ToString();
    }

    /// <summary>
    /// 设置刷新次数显示
    /// </summary>
    /// <param name="cnt"></param>
    public void SetRefreshCnt(int cnt)
    {
        // The localized format string receives the count as its only argument.
        m_RefreshCnt.text = string.Format(UserMgr.getInstance.languageReader["LADDERTASKREFRESHCNT"], cnt.ToString());
    }

    /// <summary>
    /// 打开纸娃娃
    /// </summary>
    public void OpenPop()
    {
        m_Popup.Open();
    }
}
