/// <summary>
/// Base controller for the interactive task views, binding game events to handlers. A task-list
/// request sends the community data's server, scene and user ids to the server. The list
/// acknowledgement calls the overridable OnInitTaskView hook. A reward-item click shows item tips
/// for the reward row at the clicked index. The task-item, accept and reward click handlers are
/// empty virtual hooks. The shown subclass registers its view events and then calls base.AddEvent.
/// Reset clears the shared task selection and raises SWITCH_BUTTON_STATE.
/// </summary>
public abstract class InterActiveBaseTaskControl<T> : BaseViewControl<T> where T : InterActiveBaseTaskView
{
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.INTERACTIVETASK_TASK_LIST_REQ, OnTaskListReq);
        AddSingleViewEvent(GameEvent.INTERACTIVETASK_TASK_LIST_ACK, OnTaskListAck);
        AddSingleViewEvent(GameEvent.INTERACTIVETASK_TASK_ITEM_CLICK, OnTaskItemClicked);
        AddSingleViewEvent(GameEvent.INTERACTIVETASK_REWARD_ITEM_CLICK, OnRewardItemClicked);
        AddSingleViewEvent(GameEvent.INTERACTIVENPCTASK_ACCEPT_CLICK, OnAcceptClick);
        AddSingleViewEvent(GameEvent.INTERACTIVENPCTASK_REWARD_CLICK, OnRewardClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    #region Event

    protected virtual void OnInitTaskView()
    {

    }

    protected void OnTaskListReq(params object[] objs)
    {
        InterActiveCommunityData communityData = DataShortcut.M_InterActiveCommunityData;
        InterActiveTaskMsg.OnNewSceneGetTaskListReq(communityData.M_ServerId, communityData.M_SceneId, communityData.M_Uid);
    }

    /// <summary>
    /// Sends the same player identifiers as OnTaskListReq, plus the task id.
    /// </summary>
    protected void OnTaskInfoReq(int taskId)
    {
        InterActiveCommunityData communityData = DataShortcut.M_InterActiveCommunityData;
        InterActiveTaskMsg.OnNewSceneGetTaskInfoReq(communityData.M_ServerId, communityData.M_SceneId, communityData.M_Uid, taskId);
    }

    void OnTaskListAck(params object[] objs)
    {
        OnInitTaskView();
    }

    protected virtual void OnTaskItemClicked(params object[] objs)
    {

    }

    protected virtual void OnAcceptClick(params object[] objs)
    {

    }

    protected virtual void OnRewardClick(params object[] objs)
    {

    }

    void OnRewardItemClicked(params object[] objs)
    {
        // objs[0] must be an int index into the reward collection that
        // InterActiveTaskData.GetRewardInfos last filled; any other type throws on the cast.
        int dataIndex = (int)objs[0];

        InterActiveTaskData taskData = DataShortcut.M_InterActiveTaskData;
        int itemCode = taskData.GetRewardItemCodeByIndex(dataIndex);
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Dialog1", 0f);
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        // Sets the task collection's selectIndex back to -1, meaning no row is selected.
        DataShortcut.M_InterActiveTaskData.ClearSelectIndex();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SWITCH_BUTTON_STATE);
    }
    #endregion
}
