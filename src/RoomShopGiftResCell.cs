/*
 * Renders a gift product cell: the shared item rendering plus the gift's ticket value and a
 * top-gift badge.
 */
using UnityEngine;

/// <summary>
/// 主要用表示提示用户可以赠送礼物给现场主持的信息
/// </summary>
public class RoomShopGiftResCell : RoomShopItemBaseResCell
{
    [SerializeField]
    private UILabel m_Ticket;
    [SerializeField]
    private UISprite m_GiftTop;
    [SerializeField]
    private Vector3[] m_Pos;
    public override void RefreshValue()
    {
        int productID = (int)_ResourceGridReadReceiver.content;
        RefreshItem(productID);
    }

    private void RefreshItem(int productID)
    {
        base.RefreshItem(productID);
        var shopInfo = Singleton<ShopInformationManager>.instance[productID];
        DirectInfo directInfo = Singleton<DirectModel>.instance.GetDirectInfoByType(shopInfo.itemCode, DirectModel.DirectType.RoomEffect);
        GiftModelInfo giftInfo = Singleton<GiftModel>.instance[productID];
        m_Ticket.param = giftInfo.M_Tickets.ToString();
        // m_Pos needs at least two entries: index 0 places the badge for discounted products
        // (discount not 100), index 1 for undiscounted ones.
        m_GiftTop.transform.localPosition = m_Pos[shopInfo.discount != 100 ? 0 : 1];
        // The badge shows only when M_TopGift is 1, with a sprite name built from the level, e.g.
        // level 2 gives Top2; otherwise it is hidden and its sprite is left unchanged.
        bool isTop = giftInfo.M_TopGift == 1 ? true : false;
        m_GiftTop.alpha = isTop ? 1 : 0;
        if (isTop)
        {
            m_GiftTop.spriteName = "Top" + giftInfo.M_Level;
        }
    }


}
