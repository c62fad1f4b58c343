/*
 * Shows one wish item in the wish grid: name, blessing and image from the wedding shop data of the
 * selected tab. It also shows either the owned count from the bag or the price with its currency,
 * plus a discount badge. Clicking buy only raises an event carrying the item code.
 */
using UnityEngine;
using UDB = UIDragBase;
using BDB = ButtonDragBase;

public class WeddingWishItemView : ResourceCell
{

    [SerializeField]
    private UILabel m_lblItemName;

    [SerializeField]
    private UILabel m_lblItemPrice;

    [SerializeField]
    private ResourceLoad m_Avatar2D;

    [SerializeField]
    private UILabel m_lblItemBlessing;

    [SerializeField]
    private GameObject m_Gold;

    [SerializeField]
    private GameObject m_Diamond;

    [SerializeField]
    private GameObject m_ObjDiscount;

    [SerializeField]
    private UILabel m_LabelDiscount;

    [SerializeField]
    private GameObject m_PriceObj;
    [SerializeField]
    private UILabel m_ItemCount;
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
        mshopinfo = wdata.GetMarryShopItemInfo(currentindex, itemCode);
        int itemTimes = DataShortcut.M_BagData.GetItemTimes(itemCode);

        m_lblItemName.text = mshopinfo.itemname;
        m_lblItemBlessing.text = mshopinfo.blessing.ToString();
        m_Avatar2D.resourceName = mshopinfo.spname;

        // Owned items show their count and hide the price. For example, 3 in the bag shows "3",
        // while 0 shows the price with an empty count.
        m_PriceObj.SetActive(itemTimes <= 0);
        m_ItemCount.text = itemTimes > 0 ? itemTimes.ToString() : string.Empty;

        // Price and currency are written only when the count is exactly 0. A negative count hides
        // the price block without updating it.
        if (itemTimes == 0)
        {
            m_lblItemPrice.text = mshopinfo.price.ToString();

            if (mshopinfo.costType == 0)
            {
                m_Diamond.SetActive(false);
                m_Gold.SetActive(true);
            }
            else
            {
                m_Gold.SetActive(false);
                m_Diamond.SetActive(true);
            }
        }

        if (mshopinfo.discount == 100)
        {
            m_ObjDiscount.SetActive(false);
        }
        else
        {
            m_ObjDiscount.SetActive(true);

            // A discount of 100 means full price. Other values show one tenth of the discount,
            // e.g. 85 shows "8.5" and 80 shows "8".
            m_LabelDiscount.text = ((float)mshopinfo.discount / 10f).ToString("g");
        }


    }

    private void BuyClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_ON_WISHITEM_CLICKED,(int)_ResourceGridReadReceiver.content);
    }

}
