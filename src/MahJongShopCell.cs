/*
 * Sets the buttons and badges of one mahjong shop grid cell. It uses the shop record for the
 * item's default product and the player's bag entry for the same item code. A missing bag entry
 * decides most of the layout: the lock shows, and the bag-based parts (in-use marker, ownership
 * badge, expiry date) are left untouched.
 */
using System;
using UnityEngine;

public class MahJongShopCell : ShopListResCell {

    //购买，使用，使用， 解锁， 当前
    [SerializeField]
    private GameObject m_BuyBtn;
    [SerializeField]
    private GameObject m_UseBtn;

    [SerializeField]
    private GameObject m_Lock;

    [SerializeField]
    private GameObject m_isUsingGo;
    [SerializeField]
    private UISprite[] m_useLabelSprite; //0:没用按钮   1:有使用按钮


    [SerializeField]
    private GameObject m_Own;

    [SerializeField]
    private GameObject m_YongJiu;

    [SerializeField]
    private UILabel m_date;

    [SerializeField]
    private GameObject m_UseAndBuy;

    protected override void OnSetPanelBuyItemCell(int itemCode) {
        ShopInformationManager.ShopInformation tempShopInformation = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(itemCode)];
        BagInformation tempBagInformation = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
        // isInUse is true when the bag has no entry for this item code. Bag fields are only read
        // where it is false, so none of them is accessed through the null entry.
        bool isInUse = tempBagInformation == null;
        if (shopData.m_ItemCodeSelected == itemCode) {
            OnObjSelectMaskActive(itemCode, true);
            labelItemName.alpha = tempShopInformation.criticalFlag == 2 && isInUse ? 1:0;
        } else {
            OnObjSelectMaskActive(itemCode, false);
            labelItemName.alpha = 1;
        }

        // When criticalFlag is 2 the buy button never shows, and an owned item gets the plain use
        // button. An owned item that is not forever shows the combined use-and-buy object instead,
        // unless the flag is 2. Example: owned, not forever, flag 0 gives m_UseAndBuy on, m_UseBtn
        // off and m_BuyBtn off.
        m_BuyBtn.SetActive(tempShopInformation.criticalFlag != 2 && isInUse);
        m_UseBtn.SetActive(!isInUse && (tempBagInformation.M_IsForever || tempShopInformation.criticalFlag == 2));
        m_UseAndBuy.SetActive(!isInUse && !tempBagInformation.M_IsForever && (tempShopInformation.criticalFlag != 2));
        m_Lock.SetActive(isInUse);
        m_isUsingGo.SetActive(!isInUse && tempBagInformation.GetEquipedState());
        for (int i = 0; i < m_useLabelSprite.Length; i++) {
            // Every label sprite shows "xiexia" while the owned item is equipped, otherwise
            // "shiyong".
            m_useLabelSprite[i].spriteName = !isInUse && tempBagInformation.GetEquipedState() ? "xiexia" : "shiyong";
        }
        m_Own.SetActive(!isInUse);

        if (!isInUse) {
            objNormalItem.SetActive(false);
            objNotForSaleItem.SetActive(false);
            m_YongJiu.SetActive(tempBagInformation.M_IsForever);
            // Forever items show the m_YongJiu badge and an empty date. Timed items show the date
            // text from the bag entry.
            m_date.text = !tempBagInformation.M_IsForever?tempBagInformation.GetDate():String.Empty;
        }
    }
}
