/*
 * Fills one material cell of the compose shop grid with the icon and coloured count from
 * ComposeShopData's current material list.
 */
using System;
using UnityEngine;

public class ComposeMatCell : ResourceCell
{
    [SerializeField]
    private ResourceLoad m_Icon;
    [SerializeField]
    private UILabel m_Count;

    public override void RefreshValue()
    {
        // The grid index starts at one while the material list is zero-based, hence the
        // subtraction.
        int index = _ResourceGridReadReceiver.indexFromOne;
        ComposeMatCellInfo info = DataShortcut.M_ComposeShopData.GetComposeMatCellInfoByIndex(index-1);
        if (m_Icon.resourceName != info.IconName)
        {
            m_Icon.resourceName = info.IconName;
        }
        if (m_Count.text != info.Count)
        {
            m_Count.text = info.Count;
        }
    }
}
