/*
 * Defines the table row types for seasonal shop products and seasons, and the two
 * CollectionSingleton tables that hold them keyed by int. Each product resolves its
 * gender-specific product ID from a ';'-separated list and caches the result per gender.
 */
using System;

public class ActiveShopProductInfo
{
    public int m_SeasonID;
    public string m_ProductIDs;
    public int m_Quantity;
    public int m_OriginalPrice;
    public int m_CurrentPrice;
    public int m_Rank;
    private byte m_Key;
    public byte M_Key
    {
        get
        {
            return m_Key;
        }
    }
    /// <summary>
    /// Stores the table key as a byte.
    /// </summary>
    public void SetKey(int key)
    {
        m_Key = (byte)key;
    }

    /// <summary>
    /// Resolved product IDs per gender. -1 means not yet resolved.
    /// </summary>
    private int productFemale = -1;
    private int productMale = -1;
    /// <summary>
    /// Item code is the product ID modulo 100000000, so 123456789 gives 23456789. An unresolved -1
    /// stays -1.
    /// </summary>
    public int GetItemCodeByGender(Gender gender)
    {
        return GetProductIDByGender(gender) % 100000000;
    }

    /// <summary>
    /// Splits m_ProductIDs on ';' and takes the first entry whose item's gender matches the
    /// requested gender or is Gender._NONE. It caches that entry as the female or male product ID.
    /// When no entry matches, it returns the cached value for that gender.
    /// </summary>
    public int GetProductIDByGender(Gender gender)
    {
        if ((gender == Gender._FEMALE && productFemale == -1) || productMale == -1)
        {
            string[] BagIDStr = m_ProductIDs.Split(new char[] { ';' });
            for (int i = 0; i < BagIDStr.Length; i++)
            {
                int productID = int.Parse(BagIDStr[i]);
                int itemCode = productID % 100000000;
                ItemInformationManager.ItemInformation item = ItemInformationManager.instance[itemCode];
                if (item.M_Gender == gender || item.M_Gender == Gender._NONE)
                {
                    if (gender == Gender._FEMALE)
                    {
                        productFemale = productID;
                    }
                    else
                    {
                        productMale = productID;
                    }
                    return productID;
                }
            }
        }
        return gender == Gender._FEMALE ? productFemale : productMale;
    }
}

public class ActiveShopModel : CollectionSingleton<ActiveShopModel, ActiveShopProductInfo, int>
{
    protected override int indexerFieldID
    {
        get { return 0; }
    }
}

public class ActiveShopSeasonModel : CollectionSingleton<ActiveShopSeasonModel, ActiveShopSeasonModel.SeasonInfo, int>
{
    public class SeasonInfo
    {
        public int m_ID;
        public string m_SeasonName;
        public string m_StartDate;
        public string m_EndDate;
        public string m_TitleSprite;
    }
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
