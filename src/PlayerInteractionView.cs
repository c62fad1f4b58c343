using UnityEngine;

/// <summary>
/// The interaction cards that can be played on another player of the community; a click on a card
/// goes out as PLAYERINTERACTION_ON_INTERACTION_CARD_CLICKED with its data index.
/// </summary>
public class PlayerInteractionView : BaseView
{
    [SerializeField]
    private UIBaseDataView m_DataView;
    [SerializeField]
    private PopupClose m_PopupClose;

    public UIBaseDataView M_DataView
    {
        get { return m_DataView; }
    }

    private void Awake()
    {
        m_DataView.ItemClicked += OnCardClicked;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINTERACTION_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        m_DataView.ItemClicked -= OnCardClicked;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINTERACTION_VIEW_CLOSE);
    }

    void OnCardClicked(int cellIndex, int dataIndex, string message)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINTERACTION_ON_INTERACTION_CARD_CLICKED, dataIndex);
    }

    public void SetInterActionCardDataCollection(IDataCollection dataCollection)
    {
        m_DataView.DataCollection = dataCollection;
    }

    public void Close()
    {
        m_PopupClose.Close();
    }
}
