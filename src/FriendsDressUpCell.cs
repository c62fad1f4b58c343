/*
 * Shop list cell for dressup items. From the item's default shop product and the player's bag
 * entry, it decides which of the lock, buy, use, unequip, owned and permanent markers show. For
 * owned timed items it also fills in the remaining date text.
 */
using UnityEngine;

public class FriendsDressUpCell : ShopListResCell  {


    [SerializeField]
    private GameObject m_BuyBtn;
    [SerializeField]
    private GameObject m_UseBtn;
    [SerializeField]
    private GameObject m_Lock;
    [SerializeField]
    private GameObject m_isUsingGo;//装备
    [SerializeField]
    private GameObject m_UseLabelSprite;//使用
    [SerializeField]
    private GameObject m_DemountLabelSprite;//下架
    [SerializeField]
    private GameObject m_Own;//拥有
    [SerializeField]
    private GameObject m_YongJiu;//永久
    [SerializeField]
    private UILabel m_date;
    [SerializeField]
    private GameObject m_UseAndBuy;
    protected override void OnSetPanelBuyItemCell(int itemCode)
     {
         // This local shopData is the product entry; this.shopData below is the base class member
         // that holds the selected item code.
         ShopInformationManager.ShopInformation shopData = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(itemCode)];
         BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
         // Every later expression tests !islock before reading bagInfo, so bagInfo is dereferenced
         // only when the item is owned.
         bool islock = bagInfo == null ;//未拥有
         if (this.shopData.m_ItemCodeSelected == itemCode)
         {   
             OnObjSelectMaskActive(itemCode, true);
             labelItemName.alpha = shopData.criticalFlag == 2 && islock ?1: 0f;
         }
         else
         {
             OnObjSelectMaskActive(itemCode, false);
             labelItemName.alpha =  1f;
         }



         // e.g. an owned, timed, unequipped item whose product criticalFlag is not 2 shows the
         // use-and-buy group and its date; a permanent one shows the use label and owned marker
         // instead; an equipped one shows the unequip markers.
         m_Lock.SetActive(islock);

         //显示购买
         m_BuyBtn.SetActive( shopData.criticalFlag!= 2  && islock);
         //显示使用
         m_UseAndBuy.SetActive(!islock && !bagInfo.M_IsForever && !bagInfo.GetEquipedState() && !(shopData.criticalFlag == 2));

              //显示永久使用 表示拥有 没装备 
         m_UseLabelSprite.SetActive(!islock && bagInfo.M_IsForever && !bagInfo.GetEquipedState());


         //显示卸下
         bool demount = !islock && bagInfo.GetEquipedState();
         m_isUsingGo.SetActive(demount);
         m_DemountLabelSprite.SetActive(demount);
         
         m_Own.SetActive(! islock && bagInfo.M_IsForever);
         
         //常买常新
         if(! islock)
         {       
             objNormalItem.SetActive(false);
             objNotForSaleItem.SetActive(false);
             m_YongJiu.SetActive(bagInfo.M_IsForever);
         }
         // Empty for unowned or permanent items, so only owned timed items show the bag's date
         // text.
         m_date.text = islock || bagInfo.M_IsForever ? string.Empty : bagInfo.GetDate();
         labelItemName.alpha =1f;
	}

  


	
}
