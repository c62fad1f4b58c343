/*
 * Shows three gift counts with a send tab and a receive tab. Selecting a tab raises
 * SEND_PRESENT_COUNT_LIST_CLICK, true for send and false for receive, and PlayerGiftControl
 * answers by calling RefreshGiftCount. _inited becomes true after the first tab request. From then
 * on, each re-enable selects the send tab again so fresh counts are fetched.
 */
using UnityEngine;

public class PlayerGiftView : BaseView
{
    [SerializeField]
    private UILabel m_HighGift;
    [SerializeField]
    private UILabel m_MediumGift;
    [SerializeField]
    private UILabel m_LowGift;
    [SerializeField]
    private UICheckbox m_SendTab;
    [SerializeField]
    private UICheckbox m_ReceiveTab;

    /// <summary>
    /// Stays false until a tab first sends a request, so OnEnable does nothing before that.
    /// </summary>
    private bool _inited = false;

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERGIFT_VIEW_OPEN, this);
    }

    private void OnEnable()
    {
        if (_inited)
            SetSendTab();
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERGIFT_VIEW_CLOSE);
    }

    public void SetSendTab()
    {
        // An already checked tab calls its handler directly so a request is still sent; otherwise
        // the tab's state is set to checked.
        if (m_SendTab.isChecked)
            OnSendPresentClick(true);
        else
            m_SendTab.SetState(true);
    }

    public void SetReceiveTab()
    {
        if (m_ReceiveTab.isChecked)
            OnGetPresentClick(true);
        else
            m_ReceiveTab.SetState(true);
    }

    private void OnSendPresentClick(bool check)
    {
        // Only a true check sends a request, so a call with false does nothing.
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEND_PRESENT_COUNT_LIST_CLICK, true);
            _inited = true;
        }
    }

    private void OnGetPresentClick(bool check)
    {
        if (check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEND_PRESENT_COUNT_LIST_CLICK, false);
            _inited = true;
        }
    }

    public void RefreshGiftCount(int highGift, int mediumGift, int lowGift)
    {
        // The arguments come from GiftData's high, mid and low getters, in that order.
        m_HighGift.text = highGift.ToString();
        m_MediumGift.text = mediumGift.ToString();
        m_LowGift.text = lowGift.ToString();
    }
}
