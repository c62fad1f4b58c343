/*
 * Star-upgrade effect popup view. Awake and OnDestroy announce it through STAREFFECT_VIEW_OPEN,
 * passing itself, and STAREFFECT_VIEW_CLOSE. PopupStarEft opens the popup only while
 * PanelStarEft.instance is null, which prevents a second copy.
 */
using UnityEngine;

/// <summary>
/// 时装之星升星特效pop。
/// </summary>
public class StarEffectView : BaseView 
{
    [SerializeField]
    private Popup m_PopupStarEft;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STAREFFECT_VIEW_OPEN, new object[] { this });
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STAREFFECT_VIEW_CLOSE);
    }

    public void PopupStarEft()
    {
        if (PanelStarEft.instance == null)
        {
            m_PopupStarEft.Open();
        }
    }
}
