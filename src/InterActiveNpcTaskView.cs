/*
 * Shows an NPC's dialogue, task list and one task's detail, switching pages when its controller
 * asks. Awake initialises the base view before firing the open event, and OnDestroy removes it
 * before the close event.
 */
using UnityEngine;
using System.Collections;

public class InterActiveNpcTaskView : InterActiveBaseTaskView
{
    [SerializeField]
    private UILabel m_NpcSpeak;
    [SerializeField]
    private GameObject m_TaskListObj;
    [SerializeField]
    private GameObject m_TaskDetailObj;
    [SerializeField]
    private UISprite m_TaskState;

    private void Awake()
    {
        OnInitView();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVENPCTASK_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        OnRemoveView();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVENPCTASK_VIEW_CLOSE);
    }

    /// <summary>
    /// Resets the list's SelectIndex to -1, matching the data-side ClearSelectIndex that the
    /// control calls alongside it.
    /// </summary>
    public void ClearDataViewSelectIndex()
    {
        m_TaskDataView.SelectIndex = -1;
    }

    public void RefreshView(bool showDetail)
    {
        StartCoroutine(YieldRefreshView(showDetail));
    }

    /// <summary>
    /// Waits one frame before swapping pages, so TaskDetailActiveSelf reports the old page until
    /// then; the two page objects are always set opposite each other.
    /// </summary>
    private IEnumerator YieldRefreshView(bool showDetail)
    {
        yield return 1;
        m_TaskListObj.SetActive(!showDetail);
        m_TaskDetailObj.SetActive(showDetail);
    }

    public bool TaskDetailActiveSelf()
    {
        return m_TaskDetailObj.activeSelf;
    }

    public void RefreshContent(string content)
    {
        m_NpcSpeak.text = content;
    }

    public void RefreshTaskState(string staskStateName)
    {
        m_TaskState.spriteName = staskStateName;
    }

    private void OnCloseClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVENPCTASK_CLOSE_CLICK);
    }

    public void CloseView()
    {
        m_PopupClose.Close();
    }

}
