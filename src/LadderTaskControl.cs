/*
 * Coordinates the ladder task screen with LadderTaskData through the view held in acn. On view
 * initialisation, and on every LADDERTASK_REFRESH_ACK, it pushes the refresh count and score to
 * the view and rebuilds the grid. A refresh click stores the index, sends a refresh request for
 * that task's ID and redraws the cells. A box click stores the index, opens the popup and rebuilds
 * the grid.
 */
using UnityEngine;

/// <summary>
/// 任务逻辑
/// </summary>
public class LadderTaskControl : BaseViewControl<LadderTaskView> {

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.LADDERTASK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.LADDERTASK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.LADDERTASK_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.LADDERTASK_REFRESH_CLICK, OnRefreshTaskClick);
        AddSingleViewEvent(GameEvent.LADDERTASK_BOX_CLICK, OnBoxClick);
        AddSingleViewEvent(GameEvent.LADDERTASK_REFRESH_ACK, OnRefreshTask);
    }

    protected override void OnCreateView(params object[] objs)
    {
        
    }

    protected override void OnInitView(params object[] objs)
    {
        // When acn is null, only an error is logged and the screen stays unfilled.
        if (acn != null)
        {
            OnRefreshTask();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("LadderTask View Missing!");
        }
    }

    /// <summary>
    /// 刷新按钮点击
    /// </summary>
    /// <param name="objs"></param>
    private void OnRefreshTaskClick(params object[] objs)
    {
        int index = (int)objs[0];
        // The selected index is stored in the shared data, where GetSelectIndex readers such as
        // LadderTaskGetScoreControl find it.
        DataShortcut.M_LadderTaskData.SetSelectIndex(index);
        LadderMessage.OnLadderRefreshTaskReq(DataShortcut.M_LadderTaskData.GetTaskByIndex(index).M_TaskId);
        acn.RefreshCell();
    }

    /// <summary>
    /// 宝箱点击
    /// </summary>
    /// <param name="objs"></param>
    private void OnBoxClick(params object[] objs)
    {
        // The index is stored before OpenPop because LadderTaskGetScoreControl reads the task
        // through GetSelectIndex when its view initialises.
        DataShortcut.M_LadderTaskData.SetSelectIndex((int)objs[0]);
        acn.OpenPop();
        OnRefreshTask();
    }

    /// <summary>
    /// 刷新任务相应
    /// </summary>
    /// <param name="objs"></param>
    private void OnRefreshTask(params object[] objs)
    {
        acn.SetRefreshCnt(DataShortcut.M_LadderTaskData.GetRefreshCnt());
        acn.SetScoreText(DataShortcut.M_LadderTaskData.GetLadderScore());
        acn.RefreshTask();
    }

    public override void Reset()
    {

    }

    protected override void OnUpdate()
    {

    }
}
