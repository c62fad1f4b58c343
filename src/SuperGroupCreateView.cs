/*
 * Popup view for creating a group: it registers with its control on Awake and unregisters on
 * OnDestroy, forwards the typed name on a create click, and lets the control set the cost text and
 * close it.
 */
using UnityEngine;

public class SuperGroupCreateView : BaseView 
{
    [SerializeField]
    UIInput m_CreateName;
    [SerializeField]
    UILabel m_CreateCost;

    [SerializeField]
    PopupClose m_PopupClose;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPCREATE_VIEW_OPEN, new object[] { this });
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPCREATE_VIEW_CLOSE, new object[0]);
    }

    /// <summary>
    /// The name is sent as typed; the control rejects empty ones.
    /// </summary>
    void OnCreateGroupClick()
    {
        string groupName = m_CreateName.text;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_CREATE_CLICK, new object[] { groupName });
    }

    public void OnCreateCost(string content)
    {
        m_CreateCost.text = content;
    }

    public void OnPopupClose()
    {
        m_PopupClose.Close();
    }
}
