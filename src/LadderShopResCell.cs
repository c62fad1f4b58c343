/*
 * Renders one ladder shop item in a list. It shows the item's basic info and sign, its lock state
 * and unlock animation, credit cost, new or hot badge, price or not-for-sale state, discount and
 * selection. Every value is derived from the item's default Ladder product and that product's
 * ladder unlock info. RefreshValue reads the item code from the grid content and passes it to
 * RefreshCell, which can also be called directly. A permanently owned item overrides several of
 * these results at the end.
 */
using UnityEngine;

/// <summary>
/// Ladder shop's cell in list.
/// </summary>  
public class LadderShopResCell : ResourceCell
{
    [SerializeField]
    private UILabel m_LabelItemName = null;
    [SerializeField]
    private ResourceLoad m_ResLoadItemIcon = null;
    [SerializeField]
    private GameObject m_ObjStarFashion = null;
    [SerializeField]
    private UILabel m_LabelStarFashion = null;
    [SerializeField]
    private UISprite m_SpriteMemberLevel = null;
    [SerializeField]
    private UISprite m_SpriteQuality = null;
    [SerializeField]
    private GameObject m_ObjEffect = null;

    [SerializeField]
    private GameObject m_ObjLock = null;
    [SerializeField]
    private UISprite m_SpriteLock = null;
    [SerializeField]
    private GameObject m_ObjUnlockAni = null;
    [SerializeField]
    private UILabel m_LabelCredits = null;
    [SerializeField]
    private UISprite m_SpriteHot = null;
    [SerializeField]
    private UISprite m_SpriteNew = null;

    [SerializeField]
    private GameObject m_ObjUnlock = null;
    [SerializeField]
    private GameObject m_ObjNotForSale = null;
    [SerializeField]
    private GameObject m_ObjPrice = null;
    [SerializeField]
    private UILabel m_LabelPrice = null;
    [SerializeField]
    private UISprite m_SpriteGold = null;
    [SerializeField]
    private UISprite m_SpriteDiamond = null;
    [SerializeField]
    private GameObject m_ObjDiscount = null;
    [SerializeField]
    private UILabel m_LabelPriceOrigin = null;
    [SerializeField]
    private UISprite m_SpriteDiscount = null;
    [SerializeField]
    private UISprite m_SpriteDeduction = null;

    [SerializeField]
    private GameObject m_ObjSelected=null;

    [SerializeField]
    private GameObject m_ObjButtonBuy;
    [SerializeField]
    private GameObject m_ObjButtonUnlock;
    [SerializeField]
    private UISprite m_SpriteOwned;

    [SerializeField]
    private UISprite m_Sign;

    public override void RefreshValue()
    {
        int itemCode = (int)_ResourceGridReadReceiver.content;
        RefreshCell(itemCode);
    }

    public void RefreshCell(int itemCode)
    {
        ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemCode];
        // The product id comes from the item's default Ladder product, and the unlock info is
        // keyed by that same id.
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.Ladder)];
        LadderUnlockInfo lockInfo = Singleton<LadderUnlockModel>.instance[shopInfo.productID];

        RefreshSign(info);

        m_LabelItemName.text = info.itemName;
        m_ResLoadItemIcon.resourceName = itemCode.ToString();
        m_ObjStarFashion.SetActive(info.star > 0);
        m_LabelStarFashion.text = info.star.ToString();
        m_SpriteMemberLevel.spriteName = "vip" + info.permissions;
        m_SpriteQuality.spriteName = "Quality_" + info.quality;
        m_ObjEffect.SetActive(info.hasEffect == 1);

        // True only while the controller holds the season and slot of the slot just unlocked.
        // Otherwise both are 0.
        bool isUnlock = DataShortcut.M_ShopData.m_UnlockSeason == lockInfo.m_Season && DataShortcut.M_ShopData.m_UnlockSlot == lockInfo.m_Slot;

        // Locked only if the slot needs unlocking and one of three holds: the item has a gender
        // that differs from the player's, the slot is still locked, or this is the just-unlocked
        // slot. The last case keeps the lock visuals up during the animation until
        // OnUnlockAniPlayFinish switches the cell to its unlocked state.
        bool locked = lockInfo.m_NeedUnlock == 1 && ((info.M_Gender != DataShortcut.GetMyDetail().M_Gender && info.gender != 0) || !DataShortcut.M_ShopData.IsLadderSlotUnlock(lockInfo.m_Season, lockInfo.m_Slot) || isUnlock);
        m_ObjLock.SetActive(locked);
        m_ObjUnlock.SetActive(!locked);
        // During the unlock animation the static lock icon is hidden, while the lock object stays
        // active.
        m_SpriteLock.alpha = isUnlock ? 0 : 1;
        m_ObjUnlockAni.SetActive(isUnlock);
        if (isUnlock)
        {
            // Passing true includes inactive children, so every tween under the animation object
            // restarts from the beginning.
            UITweener[] tweeners = m_ObjUnlockAni.GetComponentsInChildren<UITweener>(true);
            foreach (var item in tweeners)
            {
                item.Reset();
                item.Play(true);
            }
        }

        m_LabelCredits.text = lockInfo.m_Credits.ToString();
        // newFlag 1 shows the new badge, 2 shows the hot badge, and any other value shows neither.
        m_SpriteNew.alpha = shopInfo.newFlag == 1 ? 1 : 0;
        m_SpriteHot.alpha = shopInfo.newFlag == 2 ? 1 : 0;

        // criticalFlag 2 marks the item not for sale, 1 shows the price, and any other value hides
        // both.
        m_ObjNotForSale.SetActive(shopInfo.criticalFlag == 2);
        m_ObjPrice.SetActive(shopInfo.criticalFlag == 1);
        if (m_ObjPrice.activeSelf)
        {
            m_LabelPrice.text = shopInfo.cost.ToString();
            m_SpriteGold.alpha = shopInfo.costType == 0 ? 1 : 0;
            m_SpriteDiamond.alpha = shopInfo.costType == 1 ? 1 : 0;
            // Discount is a percentage, and its sprite uses the tens digit through integer
            // division. 80 gives "discount8", and 75 gives "discount7".
            m_ObjDiscount.SetActive(shopInfo.discount < 100);
            m_LabelPriceOrigin.text = shopInfo.costMoney.ToString();
            m_SpriteDiscount.spriteName = "discount" + shopInfo.discount / 10;
        }
        // The deduction marker shows for any deductionType other than the string "0".
        m_SpriteDeduction.alpha = shopInfo.deductionType.Equals("0") ? 0 : 1;

        m_ObjSelected.SetActive(DataShortcut.M_ShopData.m_ItemCodeSelected == itemCode);
        // The name is hidden while the cell is selected.
        m_LabelItemName.alpha = DataShortcut.M_ShopData.m_ItemCodeSelected == itemCode ? 0 : 1;

        m_ObjButtonBuy.SetActive(!locked);
        m_ObjButtonUnlock.SetActive(locked);

        BagInformation bag = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
        // A permanently owned item drops the selection, discount and lock visuals, shows the owned
        // mark and keeps its name visible. The buy and unlock buttons keep whatever the locked
        // check set above.
        if (bag != null && bag.M_IsForever)
        {
            m_ObjSelected.SetActive(false);
            m_ObjDiscount.SetActive(false);
            m_ObjLock.SetActive(false);
            m_ObjUnlock.SetActive(true);
            m_SpriteOwned.alpha = 1;
            m_LabelItemName.alpha = 1;
        }
        else
        {
            m_SpriteOwned.alpha = 0;
            m_LabelItemName.alpha = DataShortcut.M_ShopData.m_ItemCodeSelected == itemCode ? 0 : 1;
        }
    }

    

    /// <summary>
    /// unlock animcation play finish.
    /// </summary>
    private void OnUnlockAniPlayFinish()
    {
        m_ObjLock.SetActive(false);
        m_ObjUnlock.SetActive(true);

        m_ObjButtonBuy.SetActive(true);
        m_ObjButtonUnlock.SetActive(false);

        m_ObjUnlockAni.SetActive(false);
        UITweener[] tweeners = m_ObjUnlockAni.GetComponentsInChildren<UITweener>();
        foreach (var item in tweeners)
        {
            item.Reset();
        }
    }


    /// <summary>
    /// Shows a sign only for bigType 0 items and starts from hidden. The small-type codes shift by
    /// 100 unless the player is male. For a non-male player, smallType 106 gets the CanUp sign. An
    /// item with a host action entry and smallType 120 gets a sign from that entry's Walk value.
    /// Sprite names are the enum names in lower case.
    /// </summary>
    private void RefreshSign(ItemInformationManager.ItemInformation info)
    {
        if (m_Sign == null)
        {
            return;
        }

        m_Sign.alpha = 0;
        if (info.bigType == 0)
        {
            int genderNum = DataShortcut.GetMyDatail().M_Gender == Gender.Male ? 0 : 100;
            if (info.smallType == 6 + genderNum)
            {
                m_Sign.spriteName = SignType.CanUp.ToString().ToLower();
                m_Sign.alpha = 1;
            }

            CharactorHostActionInfo charInfo = Singleton<CharactorHostActionModel>.instance[info.itemCode];
            if (charInfo == null)
            {
                // With no host action entry, the CanUp sign set above, if any, stays.
                return;
            }

            if (info.smallType == 20 + genderNum)
            {
                m_Sign.spriteName = ((SignType)charInfo.Walk).ToString().ToLower();
                m_Sign.alpha = 1;
            }
        }
    }
}
