/*
 * Refreshes one gift-shop list cell. Only the cell whose item code matches the shop's selected
 * item shows its price block. That cell shows its owned-count block and runs its flashing tweens
 * only when the bag holds the item. Every cell, selected or not, shows the per-unit weight gain,
 * looked up through the item's default product id.
 */
using UnityEngine;

public class FriendsGiftSendCell : ShopListResCell
{

    [SerializeField]
    private GameObject m_Price;      //价格根节点
    [SerializeField]
    private GameObject m_OwnNum;     //拥有数量根节点
    [SerializeField]
    private UILabel m_Weight;        //体重
    [SerializeField]
    private UILabel m_OwnNumLabel;   //拥有的数量
    [SerializeField]
    private TweenAlpha m_tweenDiamond;  //钻石闪烁动效
    [SerializeField]
    private TweenAlpha m_tweenPrice;    //价格闪烁动效

    //刷新道具数量
    protected override void OnSetPanelBuyItemCell(int itemCode)
    {

        BagInformation bagBase = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
        int productId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode);
        // A null bag entry means the player owns none of the item. This flag then hides the owned
        // count, stops both tweens and blanks the count label so it is never dereferenced.
        bool isNotUse = (bagBase == null);
        //只在选中时才展示他的拥有数量
        if (itemCode == DataShortcut.M_ShopData.m_ItemCodeSelected)
        {
            m_Price.SetActive(true);
            m_OwnNum.SetActive(!isNotUse);

            m_tweenDiamond.enabled = !isNotUse;
            m_tweenPrice.enabled = !isNotUse;

            m_OwnNumLabel.text = isNotUse ? string.Empty : bagBase.GetTimes().ToString();
        }
        else
        {
            m_Price.SetActive(false);
            m_OwnNum.SetActive(false);
        }
        
        m_Weight.text = UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_SENDGIFT_WEIGHT] + CommonUtil.GetWeightString(Singleton<FriendsGiftInfoModel>.instance.GetWeight(productId.ToString()));
    }
}
