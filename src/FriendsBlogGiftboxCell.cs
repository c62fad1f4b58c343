/*
 * One grid cell in the gift box; it shows a gift's icon, item name and count.
 */
using UnityEngine;

public class FriendsBlogGiftboxCell : ResourceCell
{
    [SerializeField]
    private ResourceLoad m_resLoadItemIcon;
    [SerializeField]
    private UILabel m_productName;
    [SerializeField]
    private UILabel m_productCount;
   
    public override void RefreshValue()
    {
        // The cell's content value is an index into the gift list; the gift id serves as both icon
        // resource name and item key.
        var giftInfo = DataShortcut.M_FriendsBlogListData.GetGifts()[(int)_ResourceGridReadReceiver.content];
        int productId = giftInfo.giftId;
        m_resLoadItemIcon.resourceName = productId.ToString();
        m_productName.text = Singleton<ItemInformationManager>.instance[productId].itemName;
        m_productCount.text = giftInfo.giftCnt.ToString();
    }
}
