/*
 * Holds the interaction card list and builds it from the interaction shop's catalogue.
 * AddInterActionCardInfo filters shop products by card type and sale state, wraps each one in an
 * InterActionCardInfo, and then accepts the list's changes; the control clears and refills the
 * list per page. InterActionCardInfo stores a product's shop values and derives every display
 * value on demand from the shop, item, rule and bag singletons, so its results follow their
 * current data. CanBuy, InitSimple and InitHip drive the purchase path: the hint text, the funds
 * check and the shortfall prompt.
 */
using System;

public class PlayerInteractionData : BaseData
{
    InterActionCardDataCollection m_InterActionCardDataCollection = new InterActionCardDataCollection();
    /// <summary>
    /// Controls whether a bought card with zero stock asks for purchase confirmation; the dialog's
    /// checkbox clears it.
    /// </summary>
    public bool M_ShowTip = true;
    public PlayerInteractionData()
    {
    }
    public InterActionCardDataCollection GetInterActionCardDataCollection()
    {
        return m_InterActionCardDataCollection;
    }
    public void ClearInterActionCardDataCollection()
    {
        m_InterActionCardDataCollection.Clear();
    }
    public void InterActionCardAcceptChanges()
    {
        m_InterActionCardDataCollection.AcceptChanges();
    }
    void AddInterActionCardInfo(InterActionCardInfo info)
    {
        m_InterActionCardDataCollection.AddInformation(info);
    }
    public InterActionCardInfo GetInterActionCardValueByIndex(int index)
    {
        return m_InterActionCardDataCollection.GetDataValueAt(index);
    }
    public void AddInterActionCardInfo(InterActionCardType cardType, bool selfIsSecondUid)
    {
        // Appends without clearing, so calling this twice for a type with no clear in between
        // lists each card twice.
        var list = Singleton<ShopInformationManager>.instance.GetProductIDByShop(ShopType.Interaction);
        foreach (var pid in list)
        {
            ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[pid];
            if (info.title == (int)cardType)
            {
                // Products with isSale 1 always qualify, products with isSale 0 qualify only when
                // criticalFlag is 2, and other isSale values never do.
                if (info.isSale == 1 || (info.isSale == 0 && info.criticalFlag == 2))
                {
                    InterActionCardInfo interActionCardInfo = new InterActionCardInfo();
                    // criticalFlag is stored as the card's type, which later drives M_Type and the
                    // free and buy checks.
                    interActionCardInfo.SetInfo(info.productID, info.priority, info.newFlag, info.costType,
                                            info.costMoney, info.discount, info.criticalFlag, selfIsSecondUid, cardType);
                    AddInterActionCardInfo(interActionCardInfo);
                }
            }
        }
        // Changes are accepted once, after the whole batch rather than after each card.
        InterActionCardAcceptChanges();
    }

    public void Reset()
    {
        ClearInterActionCardDataCollection();
    }
}

public class InterActionCardDataCollection : DataCollectionL<InterActionCardInfo>
{

}
public class InterActionCardInfo
{
    #region variables.
    private int productID;
    private int nItemId;
    private int priority;
    private int currencyType;
    private int price;
    private int discount;
    private int sell;
    private int type;
    private bool m_IsSelf;
    private string description;
    private int newFlag;
    private InterActionCardType m_cardType;
    #endregion variables

    #region get value
    public int M_ProductID { get { return productID; } }
    public int M_NewFlag { get { return newFlag; } }
    public int M_CurrencyType { get { return currencyType; } }
    public int M_Price { get { return price; } }
    public int M_Discount { get { return discount; } }
    public int M_Sell { get { return sell; } }
    public int M_Type { get { return type; } }
    /// <summary>
    /// Resolved through the shop on every access; each item-based property below goes through it.
    /// </summary>
    public int M_ItemID { get { return Singleton<ShopInformationManager>.instance[productID].itemCode; } }
    public int M_ActionCardRuleType { get { return (int)Singleton<ActionCardRulesModel>.instance[M_ItemID].m_Type; } }
    /// <summary>
    /// Toys for any owner always pass. Man toys need m_IsSelf to be true, woman toys need it to be
    /// false, and other owner values fail.
    /// </summary>
    public bool M_ToyCardRule()
    {
        byte type = Singleton<InteractionToysModel>.instance[Singleton<ShopInformationManager>.instance[productID].itemCode].m_type;
        if (type == (byte)ToyBelong.Any) { return true; }
        if (type == (byte)ToyBelong.Man && m_IsSelf) { return true; }
        if (type == (byte)ToyBelong.Woman && !m_IsSelf) { return true; }
        return false;
    }
    /// <summary>
    /// Returns 1 or 0. An action card gives 1 unless it is the local user's and its rule is not a
    /// single action; a transform card is the exact opposite; a toy card follows M_ToyCardRule; any
    /// other card type gives 0.
    /// </summary>
    public int M_IsSelfOper
    {
        get
        {
            bool state = false;
            switch (m_cardType)
            {
                case InterActionCardType.ActionCard:
                    state = !(m_IsSelf && M_ActionCardRuleType != (int)InteractAction.SingleAction);
                    break;
                case InterActionCardType.TranformCard:
                    state = m_IsSelf && M_ActionCardRuleType != (int)InteractAction.SingleAction;
                    break;
                case InterActionCardType.ToyCard:
                    state = M_ToyCardRule();
                    break;
            }
            return state ? 1 : 0;
        }
    }
    //鼠标点击显示图片
    public string M_Icon { get { return Singleton<ItemInformationManager>.instance[M_ItemID].icon; } }
    public string M_Description { get { return Singleton<ItemInformationManager>.instance[M_ItemID].tips; } }

    /// <summary>
    /// Read from the bag on each access, so it reflects the current stock.
    /// </summary>
    public int M_Amount { get { return DataShortcut.M_BagData.GetItemTimes(M_ItemID); } }

    public string M_Cost { get { return price.ToString(); } }
    /// <summary>
    /// discount is the percent of the price that is paid: 85 gives 8.5, which is floored to 8, so
    /// the sprite is discount8.
    /// </summary>
    public string M_DiscountSprite { get { return "discount" + Math.Floor((double)(discount / 10f)).ToString(); } }
    /// <summary>
    /// price and discount are multiplied as ints, then divided: price 200 and discount 85 give
    /// 17000 / 100 = 170.
    /// </summary>
    public string M_DiscountPrice { get { return CommonUtil.ForMatCoinNumber(Convert.ToInt32(Math.Floor((double)(price * discount / 100f)))); } }
    public string M_CurrencyName
    {
        get
        {
            // Values 0 and 1 pick fixed icons; every other currency value gets the third sprite
            // name.
            return currencyType == 0 ? "G_Icon_Coin" : currencyType == 1 ? "G_Icon2_Diamond" : "Xiuxianbi";
        }
    }
    public string M_strRuleType
    {
        get
        {
            string str = string.Empty;
            // Only the three listed rule types have text; others yield an empty string.
            switch (M_ActionCardRuleType)
            {
                case (int)InteractAction.SingleAction:
                    str = UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_SINGLE];
                    break;
                case (int)InteractAction.MultipleAction:
                    str = UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_MULTI];
                    break;
                case (int)InteractAction.CloseAction:
                    str = UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_CLOSE];
                    break;
                default:
                    break;
            }
            return str;
        }
    }

    public int M_showTimes
    {
        get
        {
            // Any stock shows a count. With no stock, free cards hide the count and the rest show
            // an icon.
            var data = DataShortcut.M_BagData;
            int times = data.GetItemTimes(this.M_ItemID);
            if (times > 0)
            {
                return (int)InterActionCardState.ShowTimes;
            }
            else if ((CardOperType)M_Type == CardOperType.Free)
            {
                return (int)InterActionCardState.NoShowTimes;
            }
            else
            {
                return (int)InterActionCardState.ShowIcon;
            }
        }
    }

    public string M_ItemCounts
    {
        get
        {
            var data = DataShortcut.M_BagData;
            return data.GetItemTimes(this.M_ItemID).ToString();
        }
    }

    //免费
    public int M_Free { get { return M_Type == (int)CardOperType.NotSale ? (int)CardCostState.Free : (int)CardCostState.Cost; } }

    /// <summary>
    /// Full price is discount 100, so that counts as no discount, as does any free card.
    /// </summary>
    public int M_isDiscount { get { if (M_Free == (int)CardCostState.Free) { return (int)CardDiscountState.NoDiscount; } return discount == 100 ? (int)CardDiscountState.NoDiscount : (int)CardDiscountState.Discount; } }
    public string M_strNewFlag
    {
        get
        {
            // Unknown flags give an empty sprite name, while M_NewFlagAlpha below still shows them
            // at alpha 1.
            string str = string.Empty;
            switch (M_NewFlag)
            {
                case (int)CardNewFlag.NoNew:
                    str = string.Empty;
                    break;
                case (int)CardNewFlag.New:
                    str = "G_Icon2_new";
                    break;
                case (int)CardNewFlag.Hot:
                    str = "G_Icon2_hot";
                    break;
                default:
                    break;
            }
            return str;
        }
    }
    public float M_NewFlagAlpha { get { if (M_NewFlag == (int)CardNewFlag.NoNew) { return 0f; } return 1f; } }
    public InterActionCardType M_InterActionCardType { get { return m_cardType; } }
    #endregion get value

    /// <summary>
    /// Compares the balance in the card's currency with the floored discounted price; price 200 at
    /// discount 85 needs 170. A shortfall shows a prompt and returns false, and an unknown currency
    /// returns false without a prompt.
    /// </summary>
    public bool CanBuy()
    {
        UserDetail detail = DataShortcut.M_UserData.M_MyDetail;
        int cash = detail.M_GoldCash;
        int diamond = detail.M_DiamondCash;
        int coin = detail.M_RelaxationCoin;
        int discountPrice = (int)Math.Floor((double)(M_Price * M_Discount / 100f));
        if (M_CurrencyType == (int)CardCurrencyType.Gold)
        {
            return cash >= discountPrice ? true : InitSimple(M_CurrencyType);
        }
        else if (M_CurrencyType == (int)CardCurrencyType.Diamond)
        {
            return diamond >= discountPrice ? true : InitSimple(M_CurrencyType);
        }
        else if (M_CurrencyType == (int)CardCurrencyType.RelaxationCoin)
        {
            return coin >= discountPrice ? true : InitSimple(M_CurrencyType);
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Always returns false, so CanBuy can use it as the failing result after the shortfall prompt;
    /// unknown currencies show nothing.
    /// </summary>
    public bool InitSimple(int currencyType)
    {
        switch (currencyType)
        {
            case (int)CardCurrencyType.Gold:
                PromptDlg.getInstance.initSimple(LanguageKey.STATE_MARRY_MG_CHANGERING_ACK_TIP3, -250);
                break;
            case (int)CardCurrencyType.Diamond:
                PromptDlg.getInstance.initSimple(LanguageKey.STATE_MARRY_ROOMCREATEOK_ACK_TIP2, -250);
                break;
            case (int)CardCurrencyType.RelaxationCoin:
                PromptDlg.getInstance.initSimple(LanguageKey.MJ_COIN_NOT_ENOUGH, -250);
                break;
            default:
                break;
        }
        return false;
    }
    public string InitHip()
    {
        int discountPrice = (int)Math.Floor((double)(M_Price * M_Discount / 100f));
        // The ternary covers gold and otherwise diamond; the switch then sets the three known
        // currencies, so only an unknown currency keeps the diamond wording.
        string money = M_CurrencyType == (int)CardCurrencyType.Gold ?
                                        UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_GOLD] :
                                        UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_DIAMOND];
        switch ((CardCurrencyType)M_CurrencyType)
        {
            case CardCurrencyType.Diamond:
                money = UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_DIAMOND];
                break;
            case CardCurrencyType.Gold:
                money = UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_GOLD];
                break;
            case CardCurrencyType.RelaxationCoin:
                money = UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_RELAXATIONCOIN];
                break;
        }
        string name = Singleton<ItemInformationManager>.instance[M_ItemID].itemName;
        // The localized template receives the formatted discounted price, the currency word and
        // the item name, in that order.
        string changeHint = string.Format(UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_BUY_GIFT],
                                          CommonUtil.ForMatCoinNumber(discountPrice), money, name);
        return changeHint;
    }
    /// <summary>
    /// Stores the shop values as given; isSelf later drives M_ToyCardRule and M_IsSelfOper.
    /// </summary>
    public void SetInfo(int pid, int priority, int newFlag, int currency, int price, int discount, int type, bool isSelf, InterActionCardType cardType)
    {
        this.productID = pid;
        this.priority = priority;
        this.newFlag = newFlag;
        this.currencyType = currency;
        this.price = price;
        this.discount = discount;
        this.type = type;
        this.m_IsSelf = isSelf;//是否未本人玩家的购买
        this.m_cardType = cardType;
    }
}
