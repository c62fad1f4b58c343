/*
 * Represents one cart row: an item code, the chosen product id and the item's selectable product
 * ids, with properties that read item and shop table data for display. Item info is looked up once
 * and kept. Shop info is reloaded whenever productId differs from the id it was loaded for, so
 * picking another option through selectProductIndex changes prices and flags on the next read. The
 * numbered product properties expose up to four options as active, checked and name fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemInfo
{
    public int itemCode;
    public int productId;
    public ShopType shopType;
    /// <summary>
    /// Cached on first read and never refreshed, so changing itemCode afterward still returns the
    /// old item's data.
    /// </summary>
    private ItemInformationManager.ItemInformation m_ItemInfo;
    private ShopInformationManager.ShopInformation m_ShopInfo;
    public List<int> productIDs;
    public bool isSelected = true;
    /// <summary>
    /// Product id that m_ShopInfo was loaded for, compared on every shopInfo read.
    /// </summary>
    private int tempProductId;

    private ItemInformationManager.ItemInformation itemInfo
    {
        get
        {
            if (m_ItemInfo == null)
            {
                m_ItemInfo = ItemInformationManager.instance[itemCode];
            }
            return m_ItemInfo;
        }
    }
    private ShopInformationManager.ShopInformation shopInfo
    {
        get
        {
            // Reloads when nothing is cached yet or when productId has changed since the last
            // load.
            if (m_ShopInfo == null || tempProductId != productId)
            {
                m_ShopInfo = ShopInformationManager.instance[productId];
                tempProductId = productId;
            }
            return m_ShopInfo;
        }
    }

    //list to string
    private List<string> productList;

    /// <summary>
    /// Returns -1 when productId is not in productIDs. The setter ignores indices at or past the
    /// end, and a negative index reaches the list indexer and throws.
    /// </summary>
    public int selectProductIndex
    {
        get { return productIDs.IndexOf(productId); }
        set
        {
            if(value < productIDs.Count)
            {
                productId = productIDs[value];
            }
        }
    }

    public AvatarType M_ItemBigType
    {
        get { return (AvatarType)itemInfo.bigType; }
    }

    /// <summary>
    /// The four Active flags tell whether options 1 to 4 exist, and the Checked flags tell which
    /// option matches productId.
    /// </summary>
    public bool product1Active
    {
        get
        {
            return productIDs.Count > 0;
        }
    }

    public bool product2Active
    {
        get
        {
            return productIDs.Count > 1;
        }
    }

    public bool product3Active
    {
        get
        {
            return productIDs.Count > 2;
        }
    }

    public bool product4Active
    {
        get
        {
            return productIDs.Count > 3;
        }
    }

    public bool product1Checked
    {
        get
        {
            return productIDs.IndexOf(productId) == 0;
        }
    }

    public bool product2Checked
    {
        get
        {
            return productIDs.IndexOf(productId) == 1;
        }
    }

    public bool product3Checked
    {
        get
        {
            return productIDs.IndexOf(productId) == 2;
        }
    }

    public bool product4Checked
    {
        get
        {
            return productIDs.IndexOf(productId) == 3;
        }
    }

    public string itemName
    {
        get { return itemInfo.itemName; }
    }
	
	//返回值 0-金币 1-钻石 
	public int costType
	{
		get
		{
			return shopInfo.costType;
		}
	}
	
	/// <summary>
	/// A costType other than 0 or 1 makes both flags false.
	/// </summary>
	public bool isCostGold
	{
		get { return costType == 0; }
	}
	
	public bool isCostDiamond
	{
		get { return costType == 1; }
	}

    /// <summary>
    /// The price actually charged comes from the shop table's cost field; productPrice below reads
    /// costMoney instead.
    /// </summary>
    public int productPriceDiscount
    {
        get { return shopInfo.cost; }
    }

    public int productPrice
    {
        get { return shopInfo.costMoney; }
    }

    private string spriteName
    {
        get
        {
            return itemCode.ToString();
        }
    }

    /// <summary>
    /// A star value of 0 means none, and starFasion then returns an empty string.
    /// </summary>
    public bool hasStarFasion
    {
        get { return (itemInfo.star != 0); }
    }

    public string starFasion
    {
        get
        {
            if (hasStarFasion)
            {
                return itemInfo.star.ToString(); ;
            }
            else 
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// discount returns shopInfo.discount either way, because the else branch runs only when that
    /// value is 100.
    /// </summary>
    public bool isDiscount
    {
        get
        {
            return shopInfo.discount != 100;
        }
    }

    public int discount
    {
        get
        {
            if(isDiscount)
            {
                return shopInfo.discount;
            }
            else
            {
                return 100;
            }
        }
    }
    
    /// <summary>
    /// True only for criticalFlag 2.
    /// </summary>
    public bool isNotForSale
    {
        get
        {
            if (shopInfo.criticalFlag == 2)
            {
                return true;
            }

            return false;

        }
    }

    public List<string> productNames
    {
        get 
        {
            // Built once from productIDs and cached, so later changes to productIDs or the
            // language don't refresh it. No limits (both -1) gives the LIMIT_1 text, a day limit
            // alone gives the number followed by the LIMIT_2 text, and any times limit gives the
            // number followed by the LIMIT_3 text even when a day limit also exists. Example:
            // dayLimit 7 with timesLimit -1 gives "7" followed by the LIMIT_2 text.
            if (productList == null)
            {
                productList = new List<string>();
                foreach (int temppid in productIDs)
                {
                    ShopInformationManager.ShopInformation tempShopInfo = ShopInformationManager.instance[temppid];
                    if (tempShopInfo.timesLimit == -1)
                    {
                        if (tempShopInfo.dayLimit == -1)
                        {
                            productList.Add(UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_1]);
                        }
                        else
                        {
                            productList.Add(tempShopInfo.dayLimit + UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_2]);
                        }
                    }
                    else
                    {
                        productList.Add(tempShopInfo.timesLimit + UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_3]);
                    }
                }
            }
            return productList; 
        }
    }

    /// <summary>
    /// Each name getter returns an empty string when its option doesn't exist.
    /// </summary>
    public string product1Name
    {
        get 
        {
            if(productNames.Count > 0)
            {
                return productNames[0];
            }
            return string.Empty;
        }   
    }

    public string product2Name
    {
        get
        {
            if (productNames.Count > 1)
            {
                return productNames[1];
            }
            return string.Empty;
        }
    }

    public string product3Name
    {
        get
        {
            if (productNames.Count > 2)
            {
                return productNames[2];
            }
            return string.Empty;
        }
    }

    public string product4Name
    {
        get
        {
            if (productNames.Count > 3)
            {
                return productNames[3];
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// True only for deduction type "7" or "8" with a positive deductible value.
    /// </summary>
    public bool canUseDeductin
    {
        get 
        {
            if (shopInfo.deductionType.Equals("7")
                || shopInfo.deductionType.Equals("8"))
            {
                if (shopInfo.canDeductionValue > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public int canDeductionValue
    {
        get
        {
            return shopInfo.canDeductionValue;
        }
    }
    public string deductionType
    {
        get
        {
            return shopInfo.deductionType;
        }
    }
	
	public string M_QualitySpriteName
	{
		get
		{
			// Quality 3 gives "Pinzhi3_S".
			return "Pinzhi" + itemInfo.quality + "_S";
		}
	}
}
