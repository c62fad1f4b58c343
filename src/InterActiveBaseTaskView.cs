using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the community task window and the NPC task window share: the task list, the reward list
/// of the selected task and its details on the right. Clicks on the lists go out as
/// INTERACTIVETASK_TASK_ITEM_CLICK and INTERACTIVETASK_REWARD_ITEM_CLICK with the data index.
/// </summary>
public class InterActiveBaseTaskView : BaseView
{
    [SerializeField]
    protected UIBaseDataView m_TaskDataView;
    [SerializeField]
    protected UIBaseDataView m_RewardDataView;
    [SerializeField]
    protected PopupClose m_PopupClose;
    [SerializeField]
    protected UILabel m_TitleLabel;
    [SerializeField]
    protected UILabel m_TaskDestLabel;
    [SerializeField]
    protected UILabel[] m_TaskTargetLabels;
    [SerializeField]
    protected UILabel m_RewardCountLabel;
    [SerializeField]
    protected GameObject m_AcceptButton;
    [SerializeField]
    protected GameObject m_RewardButton;

    /// <summary> Hooks the lists' clicks; the subclass calls it before raising its open event. </summary>
    protected void OnInitView()
    {
        m_TaskDataView.ItemClicked += OnTaskItemClicked;
        m_RewardDataView.ItemClicked += OnRewardItemClicked;
    }

    protected void OnRemoveView()
    {
        m_TaskDataView.ItemClicked -= OnTaskItemClicked;
        m_RewardDataView.ItemClicked -= OnRewardItemClicked;
    }

    void OnTaskItemClicked(int cellIndex, int dataIndex, string message)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVETASK_TASK_ITEM_CLICK, dataIndex);
    }

    void OnRewardItemClicked(int cellIndex, int dataIndex, string message)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVETASK_REWARD_ITEM_CLICK, dataIndex);
    }

    public void InitDataView(IDataCollection taskDataColl, IDataCollection rewardDataColl)
    {
        m_TaskDataView.DataCollection = taskDataColl;
        m_RewardDataView.DataCollection = rewardDataColl;
    }

    public void RefreshTaskDataView()
    {
        m_TaskDataView.ViewReset();
    }

    public void RefreshRewardDataView()
    {
        m_RewardDataView.ViewReset();
    }

    public void RefreshInitView(string title)
    {
        m_TitleLabel.text = title;
    }

    /// <summary>
    /// Shows the selected task: its description, one line a target (lines past the targets are
    /// emptied), its reward count, and the accept or reward button that its state allows.
    /// </summary>
    public void RefreshSelectedRight(string taskDest, List<string> taskTargets, int rewardCount, TaskState taskState)
    {
        m_TaskDestLabel.text = taskDest;
        for (int i = 0; i < m_TaskTargetLabels.Length; i++)
        {
            m_TaskTargetLabels[i].text = i < taskTargets.Count ? taskTargets[i] : string.Empty;
        }
        m_RewardCountLabel.text = rewardCount.ToString();
        m_AcceptButton.SetActive(taskState == TaskState.None);
        m_RewardButton.SetActive(taskState == TaskState.Accomplish);
    }

    public void OnViewClose()
    {
        m_PopupClose.Close();
    }
}
