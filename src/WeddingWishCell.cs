/*
 * Shows one wish item (name, price, icon, blessing) from the wedding shop data of the selected
 * tab. On click it either buys the item straight away or asks for confirmation first.
 */
using UnityEngine;
using UDB = UIDragBase;
using BDB = ButtonDragBase;

public class WeddingWishCell : ResourceCell
{

    [SerializeField]
    UILabel m_lblItemName;

    [SerializeField]
    UILabel m_lblItemPrice;

    [SerializeField]
    UISprite m_ItemIcon;

    [SerializeField]
    UILabel m_lblBlessing;

    WeddingData.MarryShopItemInfo mshopinfo;

    public override void RefreshValue()
    {
        int itemCode = (int)_ResourceGridReadReceiver.content;
        RefreshWidgetsByName(itemCode);
    }

    protected void RefreshWidgetsByName(int itemCode)
    {
        WeddingData wdata = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingData();
        int currentindex = wdata.GetCurrnetSelectTabIndex();
        // The info is kept in a field because the click handler reads the product, price and
        // blessing from it.
        mshopinfo = wdata.GetMarryShopItemInfo(currentindex,itemCode);
        m_lblItemName.text = mshopinfo.itemname;
        m_lblItemPrice.text = mshopinfo.price.ToString();
        m_ItemIcon.spriteName = mshopinfo.spname;
        m_lblBlessing.text = mshopinfo.blessing.ToString();                
    }

    void OnCellClicked(GameObject go)
    {

        // The WishConfirm key, saved by WeddingWishView when its don't-ask box is checked, skips
        // the dialog; its stored value is not read.
        if (PlayerPrefs.HasKey("WishConfirm"))
        {
           
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BUYITEM, mshopinfo.productID);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_CLOSE_WISHPANEL);
        }
        else
        {
            // The cost type picks the currency text key, e.g. cost type 1 reads
            // "LANGUUAGE_KEY_13".
            string keystring = UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (12 + mshopinfo.costType)];
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOW_WISHBUYCONFIRM, mshopinfo.price.ToString(), keystring, mshopinfo.itemname,mshopinfo.productID,mshopinfo.blessing);
        }
    }

}
