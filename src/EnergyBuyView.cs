/*
 * Unity component for the energy-purchase popup. It raises the open event with itself on Awake and
 * the close event on OnDestroy. It turns its buy button into an event, and it takes label text and
 * close requests from its controller.
 */
using UnityEngine;

public class EnergyBuyView : BaseView
{
    [SerializeField]
    private UILabel m_Label1;

    [SerializeField]
    private UILabel m_Label2;

    [SerializeField]
    private PopupClose m_PopupClose;

    private void Awake()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ENERGYBUY_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ENERGYBUY_VIEW_CLOSE);
    }

    private void OnBuyClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ENERGYBUY_VIEW_BUY_CLICK);
    }

    public void Init(string label1, string label2)
    {
        m_Label1.text = label1;
        m_Label2.text = label2;
    }

    public void ClosePanel()
    {
        m_PopupClose.Close();
    }
}
