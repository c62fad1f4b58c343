/*
 * Base grid cell for baby items. RefreshValue reads an int item id from the grid content and
 * passes it to RefreshWidgetsByItemID. That method resolves the id through the shop table, then
 * fills the icon, name, star and quality widgets. Subclasses override the method and call the base
 * first.
 */
using UnityEngine;



/// <summary>
/// 宝宝物品cell.
/// </summary>
public class BabyItemResCell : ResourceCell
{
    #region Property
    [SerializeField]
    protected ResourceLoad m_Avatar2D;

    [SerializeField]
    protected UILabel m_ItemName;

    [SerializeField]
    protected UILabel m_ItemDateTime;

    [SerializeField]
    protected GameObject m_StarFashionActive;

    [SerializeField]
    protected UILabel m_StarValue;

    [SerializeField]
    protected UISprite m_Quality;

    [SerializeField]
    protected UISprite m_QualityZhuangShi;
    #endregion

    #region Override

    /// <summary>
    /// Refreshs the value.
    /// </summary>
    public override void RefreshValue ()
    {
        // The content must be a boxed int, or this cast throws.
        int itemId = (int)_ResourceGridReadReceiver.content;

        RefreshWidgetsByItemID (itemId);
    }

    /// <summary>
    /// 根据物品编码刷新.
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    protected virtual void RefreshWidgetsByItemID (int itemId)
    {
        ShopInformationManager.ShopInformation ShopInfo = Singleton<ShopInformationManager>.instance [itemId];
        // If the id has a shop entry, the cell shows that entry's item; otherwise the id is used
        // directly as an item code.
        int itemCode = ShopInfo != null ? ShopInfo.itemCode : itemId;
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance [itemCode];

        m_Avatar2D.resourceName = item.itemCode.ToString ();

        m_ItemName.text = item.itemName;

        m_StarFashionActive.SetActive (item.star > 0);
        m_StarValue.text = item.star.ToString ();

        // For example, quality 3 gives the sprite "Quality3".
        m_Quality.spriteName = "Quality" + item.quality;

        if (m_QualityZhuangShi != null)
        {
            // This widget is optional. Quality above 2 gets its own sprite, such as "ZhuangShi3"
            // for quality 3; quality 2 or below falls back to "Quality0".
            m_QualityZhuangShi.spriteName = item.quality > 2 ? "ZhuangShi" + item.quality : "Quality0";
        }
    }
    #endregion
}
