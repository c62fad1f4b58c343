using UnityEngine;

/// <summary>
/// The community task window: a tab of accepted tasks and a tab of tasks not yet accepted, the
/// list of the chosen tab and the selected task on the right.
/// </summary>
public class InterActiveTaskView : InterActiveBaseTaskView
{
    [SerializeField]
    private UICheckbox m_AcceptTab;
    [SerializeField]
    private GameObject m_RightObj;

    private void Awake()
    {
        OnInitView();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVETASK_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        OnRemoveView();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVETASK_VIEW_CLOSE);
    }

    /// <summary> Shows the accepted (true) or the not accepted tab and has its list built. </summary>
    public void CheckAcceptState(bool isAccept)
    {
        m_AcceptTab.isChecked = isAccept;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVETASK_CHECK_ACCEPT_CLICK, isAccept);
    }

    public void ShowRight(bool show)
    {
        m_RightObj.SetActive(show);
    }
}
