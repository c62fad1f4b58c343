/*
 * Grid cell that draws one bag item code. It shows the quality frame, the icon, an effect marker,
 * the selected state, an evolve level badge, a star count and, for bigType 11 items, the owned
 * count. Most parts are hidden by alpha rather than SetActive. The selection mark compares against
 * EffectBagData's selected item code, so it only updates when the grid refreshes the cell.
 */
using UnityEngine;

public class EffectExtractItem : ResourceCell {
    [SerializeField]
    protected ResourceLoad resLoadItemIcon;
    [SerializeField]
    protected UILabel labelStarFasion;
    [SerializeField]
    protected UISprite spriteStarFasion;
    [SerializeField]
    protected UnityEngine.GameObject objEffect;
    [SerializeField]
    protected UISprite m_SpriteQuality;
    [SerializeField]
    protected UnityEngine.GameObject m_Selected;
    [SerializeField]
    protected UILabel m_EffectNumsLabel;
    [SerializeField]
    protected UISprite m_EvolveLevel;
    public override void RefreshValue()
    {
        base.RefreshValue();
        int itemCode = (int)_ResourceGridReadReceiver.content;
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        m_SpriteQuality.spriteName = "Quality_" + itemInfo.quality;        
        objEffect.SetActive(itemInfo.hasEffect == 1);
        resLoadItemIcon.resourceName = itemCode.ToString();

        m_Selected.SetActive(itemCode == DataShortcut.M_EffectBagData.M_SelectItemCode);

        m_EffectNumsLabel.alpha = itemInfo.bigType == 11 ? 1f : 0f;
        // minLevel 0 hides the badge. A nonzero value such as 3 shows the sprite "Lv3".
        m_EvolveLevel.spriteName = itemInfo.minLevel != 0 ? "Lv" + itemInfo.minLevel.ToString() : "Lv1";
        m_EvolveLevel.alpha = itemInfo.minLevel == 0 ? 0f : 1f;
        // Only bigType 11 items show the owned count taken from the bag data.
        if (itemInfo.bigType == 11)
        {
            m_EffectNumsLabel.alpha = 1f;
            m_EffectNumsLabel.text = DataShortcut.M_BagData.GetItemTimes(itemCode).ToString();
        }
        else
        {
            m_EffectNumsLabel.alpha = 0f;
        }

        // A star value of 0 hides both the star icon and its number.
        if (itemInfo.star != 0)
        {
            labelStarFasion.text = itemInfo.star.ToString();
            spriteStarFasion.alpha = 1f;
            labelStarFasion.alpha = 1f;
        }
        else
        {
            labelStarFasion.alpha = 0f;
            spriteStarFasion.alpha = 0f;
        }

    }

    public void SetPanelBuyItemCell(int itemCode, int productID)
    {

    }
}
