/*
 * Awards view that binds its data view to the shared score collection on wake, announces itself
 * through the open event, and raises the close event on destroy.
 */
using UnityEngine;

public class SuperTeamShowAwardsView : BaseView
{
    [SerializeField]
    private UIDataView m_dataView;
    [SerializeField]
    private PopupClose m_popClose;

    private void Awake()
    {
        m_dataView.DataCollection = DataShortcut.M_SuperTeamShowScoreData.GetDataCollection();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWAWARDS_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWAWARDS_VIEW_CLOSE);
    }

    private void CloseView()
    {
        // Closing is left to the assigned PopupClose component.
        m_popClose.Close();
    }
}
