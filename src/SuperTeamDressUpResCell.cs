/*
 * Draws one item in the dress-up item grid on top of the base item cell. It first shows the item
 * name. If the player's bag holds the item, quality-dependent art and stars are set. The cell is
 * highlighted when the item is already part of the dress-up, and evolve markers appear when evolve
 * items exist.
 */
using UnityEngine;

/// <summary>
/// 战队装扮物品单元
/// </summary>
public class SuperTeamDressUpResCell : ItemResourceCell
{
    [SerializeField]
    private ResourceGridSelect m_ResGridSelect;
    [SerializeField]
    private UISprite m_SelectSprite;
    [SerializeField]
    private UISprite m_SelectMark;

    /// <summary>
    /// 根据物品刷新控件
    /// </summary>
    protected override void RefreshWidgetsByItemID(int itemId)
    {
        base.RefreshWidgetsByItemID(itemId);
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemId];
        ItemNameLabel.text = itemInfo.itemName;
        BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemId);
        // If the bag has no entry, the quality sprite, resource and stars keep whatever the base
        // refresh set.
        if (bagInfo != null)
        {
            int quality = bagInfo.GetQuality();
            // The sprite name is built from the quality; quality 3 gives "Quality3".
            QualitySprite.spriteName = "Quality" + quality;
            AvatarResource.resourceName = itemInfo[quality].ToString();
            StarLabel.text = itemInfo.starArray(quality).ToString();
        }
        bool selected = DataShortcut.M_SuperTeamDressUpData.HasAvatarOrMotion(itemId);
        // Selection is shown by switching alpha between 1 and 0 rather than by deactivating the
        // objects.
        m_SelectSprite.alpha = selected ? 1f : 0f;
        m_SelectMark.alpha = selected ? 1f : 0f;
        if (m_EvolveObj != null)
        {
            bool hasEvolve = DataShortcut.M_BagData.HasEvolveItems(itemId);
            m_EvolveObj.SetActive(hasEvolve);
            if (m_NormalBG != null)
            {
                // The normal and evolve backgrounds take opposite opaque values, so exactly one of
                // them is opaque.
                m_NormalBG.opaque = !hasEvolve;
            }
            if (m_EvolveBG != null)
            {
                m_EvolveBG.opaque = hasEvolve;
            }
            if (hasEvolve)
            {
                AvatarEvolveData evolveData = DataShortcut.M_AvatarEvolveData;
                int evolveIndex = evolveData.GetEvolveIndex(itemId);
                if (m_EvolveSprite != null)
                {
                    m_EvolveSprite.alpha = 1f;
                }
                // The evolve index is zero-based; index 0 shows the "Lv1" sprite.
                m_EvolveLv.spriteName = "Lv" + (evolveIndex + 1).ToString();
            }
        }
    }
}
