/*
 * Shows the item name only when the item is already in the bag, and the select mark only when it
 * is not; deactivation just hides the mark.
 */
using UnityEngine;

public class SuperTeamShopResCell : ShopListResCell
{
    override protected void OnObjSelectMaskActive(int itemCode, bool active)
    {
        if (active)
        {
            BagData bagData = DataShortcut.M_BagData;
            BagInformation targetBagInfo = bagData.GetBagInfoByItemcode(itemCode);
            labelItemName.alpha = targetBagInfo == null ? 0 : 1;
            objSelectMark.SetActive(active && targetBagInfo == null);
        }
        else
        {
            objSelectMark.SetActive(false);
        }
    }
}
