/*
 * Shows the selection mask on a compose shop list cell only for the selected item, and never when
 * the entry's criticalFlag is 2.
 */
using UnityEngine;

public class ComposeShopListCell : ShopListResCell {
    protected override void RefreshSelectObj(int itemCode, ShopInformationManager.ShopInformation shopInfo, ItemInformationManager.ItemInformation itemInfo)
    {
        //只是为了去除 已抢购条目的蒙板，所以此处需要加上判断死亡标记
        if (shopData.m_ItemCodeSelected == itemCode && shopInfo.criticalFlag != 2)
        {
            OnObjSelectMaskActive(itemCode, true);
        }
        else
        {
            OnObjSelectMaskActive(itemCode, false);
        }
    }
}
