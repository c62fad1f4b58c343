/*
 * Configures one dress-up list cell for an item code from its shop entry and its bag entry: with
 * no bag entry it shows the lock and, unless the item is self-select, a buy button; with a bag
 * entry it shows the use or use-and-buy button, the equipped marker, and either the permanent flag
 * or the expiry date.
 */
using UnityEngine;
/// <summary>
/// 换装背包列表的元素
/// </summary>
public class DressUpCell : ShopListResCell
{
    /// <summary>
    /// 购买按钮
    /// </summary>
    [SerializeField]
    private GameObject m_BuyBtn;
    /// <summary>
    /// 使用按钮
    /// </summary>
    [SerializeField]
    private GameObject m_UseBtn;

    /// <summary>
    /// 锁
    /// </summary>
    [SerializeField]
    private GameObject m_Lock;

    /// <summary>
    /// 显示正在穿着的标志
    /// </summary>
    [SerializeField]
    private GameObject m_isUsingGo;

    /// <summary>
    /// Used the sprite of the label ...(显示"使用"和"卸下")
    /// </summary>
    [SerializeField]
    private UISprite[] m_useLabelSprite;

    /// <summary>
    /// 拥有的物品啊
    /// </summary>
    [SerializeField]
    private GameObject m_Own;

    /// <summary>
    /// 永久的标志
    /// </summary>
    [SerializeField]
    private GameObject m_YongJiu;

    /// <summary>
    /// 过期时间
    /// </summary>
    [SerializeField]
    private UILabel m_date;

    [SerializeField]
    private GameObject m_UseAndBuy;
    protected override void OnSetPanelBuyItemCell(int itemCode)
    {
        ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(itemCode)];
        BagInformation bagInformation = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);

        // True exactly when the bag holds no entry for this item code; every later read of
        // bagInformation sits behind !isEquiped in a short-circuit, so the null entry is never
        // dereferenced.
        bool isEquiped = bagInformation == null;
        if (shopData.m_ItemCodeSelected == itemCode)
        {
            OnObjSelectMaskActive(itemCode, true);
            // A selected cell shows its name only for a self-select item with no bag entry; any
            // other selected item hides its name.
            labelItemName.alpha = shopInformation.criticalFlag == (int)CritialSt.IS_SELFISH && isEquiped ? 1 : 0;
        }
        else
        {
            OnObjSelectMaskActive(itemCode, false);
            labelItemName.alpha = 1;
        }
        m_BuyBtn.SetActive((shopInformation.criticalFlag != (int)CritialSt.IS_SELFISH) && isEquiped);
        m_UseBtn.SetActive((!isEquiped) && (bagInformation.M_IsForever || (shopInformation.criticalFlag == (int)CritialSt.IS_SELFISH)));
        m_UseAndBuy.SetActive((!isEquiped) && (!bagInformation.M_IsForever && !(shopInformation.criticalFlag == (int)CritialSt.IS_SELFISH)));//买的和自选的没有使用按钮
        m_Lock.SetActive(isEquiped);
        m_isUsingGo.SetActive(!isEquiped && bagInformation.GetEquipedState());
        for (int i = 0; i < m_useLabelSprite.Length; i++)
        {
            // Each label sprite shows the take-off name while the owned item is equipped and the
            // use name otherwise.
            m_useLabelSprite[i].spriteName = (!isEquiped && bagInformation.GetEquipedState()) ? "xiexia" : "shiyong";
        }
        m_Own.SetActive(!isEquiped);
        if (!isEquiped)
        {
            objNormalItem.SetActive(false);
            objNotForSaleItem.SetActive(false);
            m_YongJiu.SetActive(bagInformation.M_IsForever);
            // Permanent items get an empty date; timed items show the bag entry's expiry text.
            m_date.text = (!bagInformation.M_IsForever) ? bagInformation.GetDate() : string.Empty;
        }
    }
}
