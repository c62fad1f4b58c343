using UnityEngine;

/// <summary>
/// The community's mini map: it draws the route on lineRender at lineHeight. Opening it raises
/// MINIMAP_VIEW_OPEN and INTERACTIVECOMMUNITY_MINIMAP_OPEN (signs and route are drawn then).
/// </summary>
public class MiniMapView : BaseView
{
    public LineRenderer lineRender;
    public float lineHeight;
    [SerializeField]
    private GameObject m_InvitePopup;
    [SerializeField]
    private PopupClose m_PopupClose;

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MINIMAP_VIEW_OPEN, this);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_MINIMAP_OPEN);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MINIMAP_VIEW_CLOSE);
    }

    /// <summary> A point chosen on the map: the player walks there. </summary>
    public void OnMapClick(Vector3 target)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_MAP_FINDPATH, lineRender, lineHeight, target);
    }

    public void SetIsPopupInviteView(bool isShow)
    {
        m_InvitePopup.SetActive(isShow);
    }

    public void Close()
    {
        m_PopupClose.Close();
    }
}
