/*
 * Handles the box reward dialog for the task at LadderTaskData's select index. On view
 * initialisation it passes the model's multiplier and cost lists to the view. A reward button
 * sends a collect request with the task ID and the multiplier picked by the button's index, and
 * the acknowledgement closes the view. The corner close button instead returns the task to Over,
 * closes the view and raises LADDERTASK_REFRESH_ACK so the task screen redraws.
 */
using UnityEngine;

/// <summary>
/// 任务奖励控制
/// </summary>
public class LadderTaskGetScoreControl : BaseViewControl<LadderTaskGetScoreView> {
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.LADDERTASKGETSCORE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.LADDERTASKGETSCORE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.LADDERTASKGETSCORE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.LADDERTASKGETSCORE_BTN_CLICK, OnGetScoreBtnClick);
        AddSingleViewEvent(GameEvent.LADDERTASKGETSCORE_BTN_ACK, OnGetScoreBtnAck);
        AddSingleViewEvent(GameEvent.LADDERTASKGETSCORE_CLOSEBTN_CLICK, OnCloseViewClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
        
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // The select index must already be set by the task screen. GetTaskByIndex returns null
            // for an index at or beyond the list length.
            LadderTaskInfo info = DataShortcut.M_LadderTaskData.GetTaskByIndex(DataShortcut.M_LadderTaskData.GetSelectIndex());
            acn.SetVal(Singleton<LadderTaskModel>.instance[info.M_TaskId].M_Double, Singleton<LadderTaskModel>.instance[info.M_TaskId].M_Spend);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("LadderTaskGetScore View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    /// <summary>
    /// 领取按钮点击
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetScoreBtnClick(params object[] objs)
    {
        int index = (int)objs[0];
        int taskId = DataShortcut.M_LadderTaskData.GetTaskByIndex(DataShortcut.M_LadderTaskData.GetSelectIndex()).M_TaskId;
        // The button index picks an entry of the semicolon-split Double string and parses it. For
        // example, with Double "1;2;3", button index 1 sends 2.
        LadderMessage.OnLadderTaskGetScoreReq(taskId, int.Parse(Singleton<LadderTaskModel>.instance[taskId].M_Double[index]));
    }

    /// <summary>
    /// 领取按钮返回
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetScoreBtnAck(params object[] objs)
    {
        acn.CloseView();
    }

    /// <summary>
    /// 点右上角关闭按钮
    /// </summary>
    /// <param name="objs"></param>
    private void OnCloseViewClick(params object[] objs)
    {
        // The task view set this task to GetScore on the box click. Dismissing without collecting
        // puts it back to Over, so the box stays collectable.
        DataShortcut.M_LadderTaskData.UpdateTaskStatus(DataShortcut.M_LadderTaskData.GetSelectIndex(), LadderTaskInfo.TaskStatus.Over);
        acn.CloseView();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERTASK_REFRESH_ACK, new object[] { });
    }

    public override void Reset()
    {

    }
}
