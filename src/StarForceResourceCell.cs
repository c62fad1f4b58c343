/*
 * A backpack cell that also shows a max marker, fully visible only for quality 6 items and hidden
 * otherwise.
 */
using UnityEngine;

public class StarForceResourceCell : BackpackResourceCell
{
    [SerializeField]
    private UISprite m_MaxSprite;

    protected override void RefreshWidgetsByItemID(int itemId)
    {
        base.RefreshWidgetsByItemID(itemId);
        BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemId);
        m_MaxSprite.alpha = bagInfo.GetQuality() == 6 ? 1f : 0f;
    }
}
