/*
 * Exchange-code view that announces itself to its controller in Awake, reports its closing in
 * OnDestroy and raises the entered code as a click event.
 */
using UnityEngine;

public class ExchangeView : BaseView 
{

    [SerializeField]
    private UIInput m_ExchangeCode;

    private void Awake()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.EXCHANGE_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.EXCHANGE_VIEW_CLOSE);
    }

    private void OnUserGetPraiseClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.EXCHANGE_USER_GET_PRAISE_CLICK, m_ExchangeCode.text);
    }

    public void OnRefreshWidget(int memberShip, byte vipRewardState, byte ucVip, byte everyDayState)
    {
        if (memberShip == 0)
        {
        }
    }
}
