using UnityEngine;

public class NiuDanUpItemCell : ItemResourceCell
{
    [SerializeField ]
    UISprite m_Sign;



    protected override void RefreshWidgetsByItemID(int itemId)
    {
        base.RefreshWidgetsByItemID(itemId);

        ItemInformationManager.ItemInformation tmpInfo = Singleton<ItemInformationManager>.instance[itemId];
        this.ItemNameLabel.text = tmpInfo.itemName;

        BagData _BagData = DataShortcut.M_BagData;
        BagInformation _BagInfomation = _BagData.GetBagInfoByItemcode(itemId);

        // The sign is left untouched when no sprite is assigned, and hidden when the bag
        // has no entry for this item.
        if (this.m_Sign != null && _BagInfomation != null)
        {
            string signName = _BagInfomation.GetSignName();
            if (string.IsNullOrEmpty(signName))
            {
                // An empty sign name hides the sprite by alpha instead of deactivating it.
                this.m_Sign.alpha = 0;
            }
            else
            {
                this.m_Sign.spriteName = signName;
                this.m_Sign.alpha = 1;
            }
        }
        else if (this.m_Sign != null)
        {
            this.m_Sign.alpha = 0;
        }



    }


}
