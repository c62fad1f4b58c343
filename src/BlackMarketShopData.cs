/*
 * Holds the black market state shared by the shop controller and the network handlers. This covers
 * three product id slots, counts and costs from the server, the current selection, a preview role
 * for trying items on, and countdown strings. Server times arrive as remaining seconds and are
 * stored as deadlines on the Time.time clock. SetRefreshTimes turns those deadlines back into
 * remaining days, hours and minutes and stores the localized strings the view shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlackMarketShopData : BaseData
{
    #region Fields
    private int m_SelectProductId;
    private int m_ResidueFreeRefreshCount;
    private int m_RefreshPrayCostValue;
    private bool m_IsFirstOpenBlackMarket;
    private int m_PrayCoinCount;
    private int m_ProductCount;
    private int m_SystemRefleshTime;
    private int m_SystemClosetime;
    private int m_NextOpenTime;
    private string m_NextRefreshTime = string.Empty;
    private string m_ResidueTimeThisActivity = string.Empty;
    private string m_PrayCondition = string.Empty;

    /// <summary>
    /// Holds one product id per slot, with 0 marking an empty slot. The list stays empty until
    /// InitProducts runs.
    /// </summary>
    private List<int> m_BlackMarketProducts = new List<int>();

    private AvatarInfo m_AvatarInfoRole;
    private RoleInfo m_RoleInfo;

    /// <summary>
    /// Stays -1 until an enter reply stores its result code.
    /// </summary>
    private int m_BlackMarketShopOpenResult = -1;
    #endregion

    public BlackMarketShopData()
    {

    }

    public void Reset()
    {

    }

    public AvatarInfo M_AvatarInfoRole { get { return m_AvatarInfoRole; } }

    public int GetProductsLength()
    {
        return m_BlackMarketProducts.Count;
    }

    public void InitProducts()
    {
        // Clearing first keeps repeated calls at exactly three slots.
        m_BlackMarketProducts.Clear();
        for (int i = 0; i < 3; i++)
        {
            m_BlackMarketProducts.Add(0);
        }
    }

    public int M_ResidueCount { get { return m_ResidueFreeRefreshCount; } }
    public void SetResidueCount(int count)
    {
        m_ResidueFreeRefreshCount = count;
    }

    public void SetSelectProductId(int productId)
    {
        m_SelectProductId = productId;
    }

    public int M_SelectProductId { get { return m_SelectProductId; } }

    public int GetBlackMarketProductIdByIndex(int index)
    {
        return m_BlackMarketProducts[index];
    }

    public string M_NextRefreshTime { get { return m_NextRefreshTime; } }
    public void SetRefreshTime(string time)
    {
        m_NextRefreshTime = time;
    }

    public string M_ResidueTimeThisActivity { get { return m_ResidueTimeThisActivity; } }
    public void SetEndTime(string time)
    {
        m_ResidueTimeThisActivity = time;
    }

    public void SetRefreshPrayCostValue(int value)
    {
        m_RefreshPrayCostValue = value;
    }

    public int M_RefreshPrayCostValue { get { return m_RefreshPrayCostValue; } }

    public bool M_IsFirstOpenBlackMarket { get { return m_IsFirstOpenBlackMarket; } }

    public void SetIsFirstOpenViewTrue()
    {
        m_IsFirstOpenBlackMarket = true;
    }

    public int M_PrayCoinCount { get { return m_PrayCoinCount; } }
    public void SetPrayCoinCount(int count)
    {
        m_PrayCoinCount = count;
    }

    public int M_SystemRefleshTime { get { return m_SystemRefleshTime; } }
    public void SetSystemRefleshTime(int time)
    {
        // Example: a reply of 3600 seconds received when Time.time is 120.7 stores 3600 + 120 =
        // 3720.
        m_SystemRefleshTime = time + (int)Time.time;
    }

    public int M_SystemClosetime { get { return m_SystemClosetime; } }
    public void SetSystemClosetime(int time)
    {
        m_SystemClosetime = time + (int)Time.time;
    }

    public int M_NextOpenTime { get { return m_NextOpenTime; } }
    public void SetNextOpenTime(int time)
    {
        // Stored as received, not turned into a deadline like the two times above.
        m_NextOpenTime = time;
    }

    public int M_BlackMarketShopOpenResult { get { return m_BlackMarketShopOpenResult; } }
    public void SetBlackMarketshopOpenResult(int result)
    {
        m_BlackMarketShopOpenResult = result;
    }

    public int GetProductIdByIndex(int index)
    {
        return m_BlackMarketProducts[index];
    }

    public void SetProductIdByIndex(int index, int productId)
    {
        m_BlackMarketProducts[index] = productId;
    }

    /// <summary>
    /// How many slots hold real products, as read from the server. It can be lower than the slot
    /// count.
    /// </summary>
    public int M_ProductCount { get { return m_ProductCount; } }
    public void SetProductCount(int pidCount)
    {
        m_ProductCount = pidCount;
    }

    public string M_PrayCondition { get { return m_PrayCondition; } }
    public void SetPrayCondition(string value)
    {
        m_PrayCondition = value;
    }

    public void InitRoleInfo()
    {
        // Each call replaces the preview role with one built from the player's current avatar.
        m_RoleInfo = new RoleInfo();
        m_RoleInfo.InitMainRoleInfo(DataShortcut.GetMyDatail().GetAvatarInfo());
        m_AvatarInfoRole = m_RoleInfo.M_MainAvatar;
    }

    public void SetRefreshTimes(int systemRefleshTime, int systemCloseTime)
    {
        // TimeSpan counts 10,000,000 ticks per second. Example: a deadline of 3720 at Time.time
        // 200 leaves 3520 seconds, shown as 0 days, 0 hours and 58 minutes; seconds are dropped.
        TimeSpan span1 = new TimeSpan(((long)(systemRefleshTime - (int)Time.time)) * 10000000);
        string temp1 = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_SHOW_TIME1];
        string str1 = string.Format(temp1, span1.Days, span1.Hours, span1.Minutes);
        SetRefreshTime(str1);

        TimeSpan span2 = new TimeSpan(((long)(systemCloseTime - (int)Time.time)) * 10000000);
        string temp2 = UserMgr.getInstance.languageReader[LanguageKey.BLACKMARKET_SHOW_TIME2];
        string str2 = string.Format(temp2, span2.Days, span2.Hours, span2.Minutes);
        SetEndTime(str2);
    }
}
