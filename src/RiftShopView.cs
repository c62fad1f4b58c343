/*
 * A Rift shop view that adds a Rift coin label to ShopBaseView. Enabling and disabling it raises
 * the RIFTSHOP open and close events, and the open event carries the view itself.
 */
using UnityEngine;

public class RiftShopView : ShopBaseView 
{
    [SerializeField]
    private UILabel m_LabelRiftCoin;
    private void OnEnable()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.RIFTSHOP_VIEW_OPEN, this);
    }
    private void OnDisable()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.RIFTSHOP_VIEW_CLOSE);
    }
    public void SetRiftCoin(int count)
    {
        m_LabelRiftCoin.text = count.ToString();
    }
}
