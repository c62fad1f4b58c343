/*
 * Renders one row of the fly chip upgrade list from the entry at the row's one-based index in
 * DataShortcut.M_FlyChipUpData. Each refresh first restores the default visibility of every part.
 * It then fills the name, price, discount badge, sign sprite, selection highlight and icon.
 * Finally it greys out rows whose sign is Stop, Walk or Fly, adding a tip and a mask.
 */
using UnityEngine;

/// <summary>
/// FileName:FlyChipUpResourseCell.cs
/// Description:FlyChipUp的原料栏组件
/// </summary>
public class FlyChipUpResourseCell : ResourceCell
{
    private const int price = 100;
    [SerializeField]
    private UILabel m_PropName;

    [SerializeField]
    private GameObject m_PriceUI;

    [SerializeField]
    private UILabel m_Price;

    [SerializeField]
    private UILabel m_BeforePrice;

    [SerializeField]
    private UISprite m_Discount;

    [SerializeField]
    private UISprite m_Sign;

    [SerializeField]
    private UISprite m_Touch;

    [SerializeField]
    private ResourceLoad m_Avatar;

    [SerializeField]
    private GameObject m_Mask;

    [SerializeField]
    private GameObject m_DiscountUI;

    [SerializeField]
    private UILabel m_Tip;

    /// <summary>
    /// The original label text, cached on the first Init before any refresh overwrites
    /// m_Price.text. Every later refresh substitutes into this copy, not into the previous result.
    /// </summary>
    private string m_PriceTemplate;

    public FlyChipUpResourseCell()
	{
	}

    private void Init()
    {
        m_PriceUI.SetActive(true);
        m_Mask.SetActive(false);
        if (m_PriceTemplate == null)
        {
            m_PriceTemplate = m_Price.text;
        }
        m_BeforePrice.gameObject.SetActive(true);
        m_Discount.gameObject.SetActive(true);
        m_Tip.text = string.Empty;
    }

    public override void RefreshValue()
    {
        Init();
        int index = (int)_ResourceGridReadReceiver.indexFromOne;
        FlyChipListModelnfo info = DataShortcut.M_FlyChipUpData.GetInfoByIndex(index);
        m_PropName.text = info.M_Name;
        // The stored discount as a fraction. 100 gives 1.0 and takes the undiscounted branch; 80
        // gives 0.8, which truncates to 0 and takes the discounted branch.
        float discount = info.M_Discount / 100f;
        if ((int)discount == 1)
        {
            m_BeforePrice.gameObject.SetActive(false);
            m_Discount.gameObject.SetActive(false);
            m_DiscountUI.SetActive(false);
            // Replaces the text "99" in the label. The template text is kept from the first
            // refresh, so every refresh replaces the template number.
            m_Price.text = m_PriceTemplate.Replace(((int)(price * 0.99)).ToString(), price.ToString());
        }
        else
        {
            m_BeforePrice.text = price.ToString();
            m_DiscountUI.SetActive(true);
            // Example: discount 80 shows 100 in m_BeforePrice, 80 in the price label and the
            // sprite discount8.
            m_Price.text = m_PriceTemplate.Replace(((int)(price * 0.99)).ToString(), (price * discount).ToString());
            m_Discount.spriteName = "discount" + Mathf.RoundToInt(discount * 10).ToString();
        }
        // The sprite name is the lower-cased enum name, so CanUp gives canup.
        m_Sign.spriteName = info.M_SignType.ToString().ToLower();

        m_Touch.alpha = 0;
        if (info.IsSelection)
        {
            m_Touch.alpha = 1f;
        }

        // The icon resource is named by the item code.
        m_Avatar.resourceName = info.M_ItemCode.ToString();

        //具有翅膀技能，但是没有翅膀,tip：翅膀 灰态
        if (info.M_SignType == SignType.Stop || info.M_SignType == SignType.Walk)
        {
            // Non-CanUp entries carry discount -1, which took the discounted branch above, so the
            // price block is hidden again here. The Fly branch below does the same.
            m_Tip.text = UserMgr.getInstance.languageReader["FLYCHIPUP_NO_UP_MOUNT"];
            m_Mask.SetActive(true);
            m_PriceUI.SetActive(false);
            m_BeforePrice.gameObject.SetActive(false);
            m_DiscountUI.SetActive(false);
            m_Discount.gameObject.SetActive(false);
        }
        else if (info.M_SignType == SignType.Fly)
        {
            if (DataShortcut.M_FlyChipUpData.GetCurPropType() == PropType.Mount)
            {
                m_Tip.text = UserMgr.getInstance.languageReader["FLYCHIPUP_UP_DONE_MOUNT"];
            }
            else
            {
                m_Tip.text = UserMgr.getInstance.languageReader["FLYCHIPUP_UP_DONE_MING"];
            }
            m_Mask.SetActive(true);
            m_PriceUI.SetActive(false);
            m_BeforePrice.gameObject.SetActive(false);
            m_DiscountUI.SetActive(false);
            m_Discount.gameObject.SetActive(false);
        }
    }
}
