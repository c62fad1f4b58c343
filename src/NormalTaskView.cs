/*
 * Renders the normal-task panel: a task list, a description label, three reward slots, and the
 * accept button, claim button and accepted mark. NormalTaskControl calls its setters, and its
 * clicks are forwarded as game events with no logic of their own. OnEnable and OnDisable attach
 * and detach the handlers and announce the panel opening, passing this view, and closing.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalTaskView : BaseView
{
    [SerializeField]
    UIBaseDataView m_DataViewTaskList;

    [SerializeField]
    UILabel m_LabelTaskDesc;

    /// <summary>
    /// The three reward arrays are indexed in parallel, and each must hold at least three entries.
    /// </summary>
    [SerializeField]
    GameObject[] m_ObjRewards;

    [SerializeField]
    ResourceLoad[] m_ResLoadRewards;

    [SerializeField]
    UILabel[] m_LabelRewardCount;

    [SerializeField]
    UIEventListener m_ButtonGetReward;

    [SerializeField]
    UIEventListener m_ButtonGetTask;

    [SerializeField]
    GameObject m_SpriteAccept;

    void OnEnable()
    {
        m_ButtonGetReward.onClick += OnButtonGetClick;
        m_DataViewTaskList.ItemClicked += OnTaskListClick;
        m_ButtonGetTask.onClick += OnButtonGetTaskClick;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NORMALTASK_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NORMALTASK_VIEW_CLOSE);

        m_ButtonGetReward.onClick -= OnButtonGetClick;
        m_DataViewTaskList.ItemClicked -= OnTaskListClick;
        m_ButtonGetTask.onClick -= OnButtonGetTaskClick;
    }

    #region call from control method
    public void SetListDataCollection(IDataCollection dataCollection)
    {
        m_DataViewTaskList.DataCollection = dataCollection;
    }

    public void SetCellSelected(int index)
    {
        // A negative index is ignored and the current selection is kept.
        if (index >= 0)
        {
            m_DataViewTaskList.SelectIndex = index;
        }
    }

    public void SetTaskDesc(string taskDesc)
    {
        m_LabelTaskDesc.text = taskDesc;
    }

    public void SetTaskRewards(List<NormalTaskData.TaskData.Reward> rewards)
    {
        int i = 0;
        // Fills at most three slots; any further rewards are not shown. A reward with days shows
        // the day count plus a localized suffix, so 7 days gives "7" + suffix. Otherwise it shows
        // the localized prefix plus the count, so 50 gives prefix + "50".
        for (i = 0; i < rewards.Count && i < 3; ++i)
        {
            m_ObjRewards[i].SetActive(true);
            m_ResLoadRewards[i].resourceName = rewards[i].nItemcode.ToString();
            m_LabelRewardCount[i].text = rewards[i].nDays > 0 ? rewards[i].nDays + UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NEW_INFO_TIP2] : UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_X] + rewards[i].nTimes.ToString(); 
        }

        // i carries on from where the first loop stopped, so the slots that remain are hidden.
        // With one reward, slots 1 and 2 are hidden.
        for (; i < 3; ++i)
        {
            m_ObjRewards[i].SetActive(false);
        }
    }

    public void SetButtonGetRewardActive(bool state)
    {
        m_ButtonGetReward.gameObject.SetActive(state);
    }

    public void SetButtonGetTaskActive(bool state)
    {
        m_ButtonGetTask.gameObject.SetActive(state);
    }

    public void SetTaskStateAccept(bool accept)
    {
        m_SpriteAccept.SetActive(accept);
    }
    #endregion

    #region call back
    void OnButtonGetClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NORMALTASK_GETREWARD_CLICK);
    }

    void OnTaskListClick(int cellIndex, int dataIndex, string buttonMessage)
    {
        // Sends the data index before the cell index, the order in which
        // NormalTaskControl.OnTaskCellClick reads them.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NORMALTASK_TASKCELL_CLICK, dataIndex, cellIndex);
    }

    void OnButtonGetTaskClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NORMALTASK_GETTASK_CLICK);
    }
    #endregion
}
