/*
 * Controller for the effect extract screen, where the player previews an avatar item combined with
 * an effect item and then asks the server to inset the effect. The preview pair lives in
 * tempAvatarCode and tempEffectCode, with 0 meaning nothing picked. The pair is equipped on the
 * preview AvatarInfo from the role group and mirrored into EffectBagData so bag cells show the
 * selection. Bag clicks arrive at OnSelectItem, which routes on bigType to the effect or avatar
 * handler. OnInsetClick validates and then either sends the request or opens a confirm dialog
 * whose EFFECTEXTRACT_INSET_REQ sends it. OnOpAck applies a successful result and clears the
 * preview, and material counts come from the cost table parsed in
 * GetCostedNumsOfExtractByItemCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectExtractControl : BaseViewControl<EffectExtractView> {
    private AvatarInfo avatar;
    private int tempAvatarCode;
    private int tempEffectCode;
    protected override void OnInit()
    {
        
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.EFFECTEXTRACT_VIEW_CREATE);

        AddOpenViewEvent(GameEvent.EFFECTEXTRACT_VIEW_OPEN);

        AddCloseViewEvent(GameEvent.EFFECTEXTRACT_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.EFFECTEXTRACT_SELECT_ITEM, OnSelectItem);
        AddSingleViewEvent(GameEvent.EFFECTEXTRACT_TYPEBTN_CLICK, OnTypeSelect);
        AddSingleViewEvent(GameEvent.EFFECTEXTRACT_BUY_MATERIAL_CLICK, OnBuyMaterialClick);
        // The shop's purchase result is also heard here, so the material count refreshes after a
        // buy started from this screen.
        AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, OnBuyMaterialAck);
        AddSingleViewEvent(GameEvent.EFFECTEXTRACT_INSET_ACK, OnOpAck);
        AddSingleViewEvent(GameEvent.EFFECTEXTRACT_INSET_REQ, OnInsetReq);
        AddSingleViewEvent(GameEvent.EFFECTEXTRACT_OFF_CLOTH, OnOffClothClick);
        AddSingleViewEvent(GameEvent.EFFECTEXTRACT_OFF_EFFECT, OnOffEffectClick);
        AddSingleViewEvent(GameEvent.EFFECTEXTRACT_INSET_CLICK, OnInsetClick);
        AddSingleViewEvent(GameEvent.SET_EFFECT_LAYER, SetEffectLayout);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }
    protected override void OnInitView(params object[] objs) 
    {
        // Without a view, nothing is initialised and only an error is logged.
        if (acn != null) {
            // The preview codes are cleared before the bag is created in Inset mode.
            // RefreshMaterialsCost runs last, after the role group has supplied the preview
            // avatar, so it shows the owned count over 0.
            tempAvatarCode = 0;
            tempEffectCode = 0;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_VIEW_CREATE, EffectExtract.Inset);
            AvatarEvolveData avatarEvolveData = DataShortcut.M_AvatarEvolveData;
            acn.CreatRole(avatarEvolveData.GetRoleGroup());
            avatar = avatarEvolveData.GetRoleGroup().M_MainAvatar;
            RefreshMaterialsCost();
        }
        else {
            Singleton<LogManager>.instance.DebugLogError("EffectExtract View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        DataShortcut.M_AvatarEvolveData.Reset();
    }

    void OnTypeSelect(params object[] objs) {
        // On a tab switch the cell highlight follows the tab: Effect highlights the previewed
        // effect, any other tab the previewed avatar item.
        DisplayType disType = (DisplayType)(int)objs[0];
        if (disType == DisplayType.Effect) {
            DataShortcut.M_EffectBagData.SetSelectItemCode(tempEffectCode);
        }
        else {
            DataShortcut.M_EffectBagData.SetSelectItemCode(tempAvatarCode);
            DataShortcut.M_EffectBagData.SetSelectAvatarCode(tempAvatarCode);
        }
    }
    void OnSelectItem(params object[] objs) {
        int itemCode = (int)objs[0];
        // Code 0 is ignored, so the off-cloth and off-effect buttons do nothing when nothing is
        // previewed.
        if (itemCode == 0) {
            return;
        }
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        // bigType 11 takes the effect path and every other bigType the avatar path; both end by
        // redrawing the role and the bag list.
        if (itemInfo.bigType == 11) {
            OnSelectEffectIcon(itemCode);
        }
        else {
            OnSelectAvatarIcon(itemCode);
        }
        acn.RefreshRoleEquip(avatar);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_REFRESH_ITEMLIST);
    }

    /// <summary>
    /// Two codes share a slot when smallType % 100 and lt both match: 103 and 203 with lt "-1"
    /// match, while 103 with "-1" and 103 with "2;3" do not.
    /// </summary>
    bool SmallTypeIsSame(int itemCode1,int itemCode2) {
        ItemInformationManager.ItemInformation info1 = Singleton<ItemInformationManager>.instance[itemCode1];
        ItemInformationManager.ItemInformation info2 = Singleton<ItemInformationManager>.instance[itemCode2];
        if (info1.smallType % 100 != info2.smallType % 100 || info1.lt != info2.lt)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Re-selecting the current avatar item hits the same-code branch of OnSelectAvatarIcon, which
    /// clears the preview.
    /// </summary>
    void OnOffClothClick(params object[] objs) {
        OnSelectItem(new object[] { tempAvatarCode });
    }
    /// <summary>
    /// Re-selecting the current effect makes OnSelectEffectIcon toggle tempEffectCode back to 0.
    /// </summary>
    void OnOffEffectClick(params object[] objs) {
        OnSelectItem(new object[] { tempEffectCode });
    }
    /// <summary>
    /// With an avatar item previewed, the effect must share its slot. Without one, only an lt "-1"
    /// effect is allowed, and a previous effect from another slot first has that slot's default
    /// part re-equipped.
    /// </summary>
    void OnSelectEffectIcon(int itemCode) {
        Singleton<LogManager>.instance.DebugLogError("effectCode  : " + itemCode);
        if (tempAvatarCode != 0) {
            if (!SmallTypeIsSame(itemCode,tempAvatarCode)) {
                PromptDlg.getInstance.initSimple(LanguageKey.EFFECT_NOT_MATCH, -250);
                return;
            }
        }
        else {
            if (Singleton<ItemInformationManager>.instance[itemCode].lt != "-1")
            {
                PromptDlg.getInstance.initSimple(LanguageKey.EFFECTEXTRACT_LIANTI_NOT_EQUIP, -250);
                return;
            }
            //将已穿上的效果移除
            if (tempEffectCode != 0) {
                int itemCodeToDisplay = GetItemCodeByDisplaytype(tempEffectCode);
                if (!SmallTypeIsSame(itemCode,tempEffectCode))
                {
                    avatar.EquipItem(itemCodeToDisplay, DataShortcut.M_BagData.GetItemQuality(itemCodeToDisplay), DataShortcut.M_BagData.GetEffectCode(itemCodeToDisplay));
                }
            }
        }

        
        // Without a previewed avatar item, the effect is shown on the player's default part for
        // its slot, which is 0 if no default part matches.
        int avatarCode = tempAvatarCode == 0? GetItemCodeByDisplaytype(itemCode) : tempAvatarCode;
        tempEffectCode = tempEffectCode == itemCode ? 0 : itemCode;
        // A cleared effect on a previewed item re-equips the item with its own stored effect code.
        // In every other case tempEffectCode is used, so with no item and a cleared effect the
        // default part gets effect 0.
        if (tempEffectCode == 0 && tempAvatarCode != 0) {
            avatar.EquipItem(avatarCode, DataShortcut.M_BagData.GetItemQuality(avatarCode), DataShortcut.M_BagData.GetEffectCode(avatarCode));
        }
        else {
            avatar.EquipItem(avatarCode, DataShortcut.M_BagData.GetItemQuality(avatarCode), tempEffectCode);
        }
        string effectName = tempEffectCode == 0 ? string.Empty : Singleton<ItemInformationManager>.instance[tempEffectCode].itemName;
        acn.OnSelectEffect(tempEffectCode, tempEffectCode == 0 ? false : true, effectName);
        DataShortcut.M_EffectBagData.SetSelectItemCode(tempEffectCode);
    }
    /// <summary>
    /// The previous avatar item is always unequipped first; picking it again clears both codes and
    /// the effect label and equips nothing.
    /// </summary>
    void OnSelectAvatarIcon(int itemCode) {
        bool bCanSelect = true;
        if (tempAvatarCode != 0) {
            avatar.UnEquipItem(tempAvatarCode, null);
            if (tempAvatarCode == itemCode) {
                tempAvatarCode = 0;
                tempEffectCode = 0;
                acn.OnSelectEffect(tempEffectCode, false, string.Empty);
                bCanSelect = false;
            }
        }

        if (bCanSelect) {
            // The item starts with its own stored effect code. A previewed effect of the same slot
            // replaces it, and one from another slot is dropped after its slot's default part is
            // restored.
            int effectCode = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode).GetEffectCode();
            if (tempEffectCode != 0) {
                if (!SmallTypeIsSame(itemCode,tempEffectCode)) {
                    int itemCodeToDisplay = GetItemCodeByDisplaytype(tempEffectCode);
                    avatar.EquipItem(itemCodeToDisplay, DataShortcut.M_BagData.GetItemQuality(itemCodeToDisplay), DataShortcut.M_BagData.GetEffectCode(itemCodeToDisplay));
                    tempEffectCode = 0;
                    acn.OnSelectEffect(tempEffectCode, false, string.Empty);
                }
                else {
                    effectCode = tempEffectCode;
                }
            }
            avatar.EquipItem(itemCode, DataShortcut.M_BagData.GetItemQuality(itemCode), effectCode);
            tempAvatarCode = itemCode;    
        }
        // The avatar code drives both highlights here; OnTypeSelect switches the highlight to the
        // effect when the Effect tab is chosen.
        DataShortcut.M_EffectBagData.SetSelectItemCode(tempAvatarCode);
        DataShortcut.M_EffectBagData.SetSelectAvatarCode(tempAvatarCode);

        string avatarName = tempAvatarCode == 0 ? string.Empty : Singleton<ItemInformationManager>.instance[tempAvatarCode].itemName;
        RefreshMaterialsCost();
        AvatarEvolveData avatarEvolveData = DataShortcut.M_AvatarEvolveData;
        int evolveLevel = avatarEvolveData.GetEvolveIndex(tempAvatarCode);
          
        acn.OnSelectAvatar(tempAvatarCode, tempAvatarCode == 0 ? false : true, avatarName, evolveLevel+1);
    }
    /// <summary>
    /// Returns the first of the player's own default parts that shares a slot with itemCode, or 0
    /// when none does.
    /// </summary>
    int GetItemCodeByDisplaytype(int itemCode) {
        List<int> defaultParts = DataShortcut.GetMyDatail().GetAvatarInfo().GetDefaultParts();
        for (int i = 0; i < defaultParts.Count; i++) {
            if (SmallTypeIsSame(itemCode, defaultParts[i])) {
                return defaultParts[i];
            }
        }
        return 0;
    }
    void OnBuyMaterialClick(params object[] objs) {
        // Opens the buy panel for the mosaic material; its result returns through
        // SHOP_SHBUYITEM_ACK into OnBuyMaterialAck.
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(Singleton<GlobalManager>.instance.M_MosaicItem, ShopType.Normal, (byte)1, "Notice", null, 0);
    }

    void OnBuyMaterialAck(params object[] objs) {
        int reslut = (int)objs[0];
        int num = (int)objs[1];
        // Refreshes only for result 0 with a nonzero count.
        if (reslut == 0 && num != 0) {
            RefreshMaterialsCost();
        }
    }

    /// <summary>
    /// Builds "have/cost": 5 owned and a cost of 3 gives "5/3" and true. With no avatar item the
    /// cost is 0, so the flag is always true.
    /// </summary>
    void RefreshMaterialsCost() {
        int haveNums = DataShortcut.M_BagData.GetItemTimes(Singleton<GlobalManager>.instance.M_MosaicItem);
        int costNums = tempAvatarCode == 0 ? 0 : GetCostedNumsOfExtractByItemCode(tempAvatarCode);
        string sCost = haveNums + "/" + costNums;
        acn.RefreshMaterialsCost(sCost, costNums <= haveNums);
    }
    /// <summary>
    /// Unequips whatever is previewed, then pushes the cleared state to the view, the cost label
    /// and EffectBagData.
    /// </summary>
    void ResetTempAvatar() {
        if (tempAvatarCode != 0) {
            avatar.UnEquipItem(tempAvatarCode, null);
            tempAvatarCode = 0;
        }
        if (tempEffectCode != 0) {
            avatar.UnEquipItem(tempEffectCode, null);
            tempEffectCode = 0;
        }
        acn.OnSelectAvatar(tempAvatarCode, false, string.Empty, 0);
        RefreshMaterialsCost();
        acn.OnSelectEffect(tempEffectCode, false, string.Empty);
        acn.RefreshRoleEquip(avatar);
        DataShortcut.M_EffectBagData.SetSelectItemCode(0);
        DataShortcut.M_EffectBagData.SetSelectAvatarCode(0);
    }
    void OnInsetClick(params object[] objs) {
        // Refuses when either code is missing or the avatar item is itself a default part, since
        // GetItemCodeByDisplaytype then returns the same code.
        if (tempAvatarCode == 0 || tempEffectCode == 0|| tempAvatarCode == GetItemCodeByDisplaytype(tempAvatarCode)) {
            PromptDlg.getInstance.initSimple(LanguageKey.EFFECT_CANNOT_OPTION, -250);
            return;
        }
        int haveNums = DataShortcut.M_BagData.GetItemTimes(Singleton<GlobalManager>.instance.M_MosaicItem);
        int costNums = GetCostedNumsOfExtractByItemCode(tempAvatarCode);
        if (haveNums < costNums) {
            PromptDlg.getInstance.initSimple(LanguageKey.EFFECT_MATERIALS_NOT_ENOUGH, -250);
            return;
        }
        int effectCode = DataShortcut.M_BagData.GetEffectCode(tempAvatarCode);
        // An item that already carries an effect needs confirmation; the confirmation comes back
        // through OnInsetReq, which sends the current temp codes, so they must not change in
        // between.
        if (effectCode != 0) {
            acn.OpenConfirmInsetDlg();
            return;
        }
        BackPackMessage.OnInsetEffectOPReq(tempAvatarCode, tempEffectCode);
    }
    void OnInsetReq(params object[] objs) {
        BackPackMessage.OnInsetEffectOPReq(tempAvatarCode, tempEffectCode);
    }
    /// <summary>
    /// Nothing happens unless the result is 0. The success dialog, the evolve level and the stars
    /// all read tempAvatarCode, so they must run before ResetTempAvatar sets it to 0.
    /// </summary>
    void OnOpAck(params object[] objs) {
        int reslut = (int)objs[0];
        if (reslut == 0) {
            AvatarInfo myAvatar = DataShortcut.GetMyDatail().GetAvatarInfo();
            // Only when the player's real avatar is wearing the item is it re-equipped with the
            // new effect and the avatar change broadcast.
            if (myAvatar.IsEquip(tempAvatarCode)) {
                myAvatar.EquipItem(tempAvatarCode, DataShortcut.M_BagData.GetItemQuality(tempAvatarCode), tempEffectCode);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_AVATAR_CHANGE);
            }
            acn.ShowEffect();
            int evolveLevel = DataShortcut.M_AvatarEvolveData.GetEvolveIndex(tempAvatarCode);
            acn.StartCoroutine(acn.ShowSuccessDlgActive(evolveLevel + 1,evolveLevel != -1, tempAvatarCode, Singleton<ItemInformationManager>.instance[tempAvatarCode].itemName));
            ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[tempAvatarCode];
            BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(tempAvatarCode);
            acn.ShowStar(itemInfo.starArray(bagInfo.GetQuality()));
            ResetTempAvatar();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_REFRESH_ITEMLIST);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_REFRESHFILTER);
            acn.CloseConfirmInsetDlg();
        }     
       
    }

    /// <summary>
    /// M_MosaicQuantity holds ';'-separated "key_cost" pairs. "1_2;2_3;3_4" gives {1:2, 2:3, 3:4}:
    /// an lt "2;3" item costs 3+4 = 7, and any other item costs the entry for smallType % 100, so
    /// smallType 102 costs 3. A missing key, a repeated key or a non-number throws.
    /// </summary>
    int GetCostedNumsOfExtractByItemCode(int itemCode) {
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
        string[] sArrInsetCost = Singleton<GlobalManager>.instance.M_MosaicQuantity.Split(';');
        Dictionary<int, int> dicCost = new Dictionary<int, int>();
        for (int i = 0; i < sArrInsetCost.Length; i++) {
            string[] tempInsetCost = sArrInsetCost[i].Split('_');
            dicCost.Add(int.Parse(tempInsetCost[0]), int.Parse(tempInsetCost[1]));
        }
        if (item.lt == "2;3") {
            return dicCost[2] + dicCost[3];
        }
        else {
            if (itemCode != 0)
            {
                return dicCost[item.smallType % 100];
            }
            else
            {
                return 0;
            }
        }        
    }

    /// <summary>
    /// Passes straight through to the view.
    /// </summary>
    public void SetEffectLayout(params object[] objs) {
        acn.SetEffectLayout();
    }
}
