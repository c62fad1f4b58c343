/*
 * Handles the events of the avatar evolution screen and keeps the selection state in the shared
 * evolve and effect bag data in step with what acn shows. Picking an item either unequips the
 * preview, when the picked item is already worn at the selected level, or selects it and fills in
 * its cost and levels. Picking a level equips that level's item on the preview avatar. Confirm
 * sends an evolve request, and the acknowledgement plays the reward sequence, which raises the
 * item-select event again so the screen is rebuilt for the evolved item. Reset restores the effect
 * flag that opening turned off.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class AvatarEvolutionControl : BaseViewControl<AvatarEvolutionView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // Create, open and close events are wired through the base class; the remaining lines map
        // events to handlers in this class.
        AddCreateViewEvent(GameEvent.AVATAREVOLUTION_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.AVATAREVOLUTION_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.AVATAREVOLUTION_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.AVATAREVOLUTION_CONFIRM_CLICK, OnConfirmClick);
        AddSingleViewEvent(GameEvent.AVATAREVOLUTION_CUR_LEVEL_CLICK, OnCurLevelClick);
        AddSingleViewEvent(GameEvent.AVATAREVOLUTION_NEW_ITEM_EVOLVE_ACK, OnNewItemEvolveAck);

        AddSingleViewEvent(GameEvent.EFFECTEXTRACT_SELECT_ITEM, OnSelectAvatarClick);
        AddSingleViewEvent(GameEvent.AVATAREVOLUTION_UNEQUIP_CLICK, OnUnEquipClick);
        AddSingleViewEvent(GameEvent.SET_EFFECT_LAYER, SetEffectLayout);
    }

    public override void Reset()
    {
        // Turns back on what OnInitView turned off, and clears the evolve selection before the
        // next opening.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.EFFECT_ACTIVE, true);
        DataShortcut.M_AvatarEvolveData.Reset();
    }

    protected override void OnUpdate()
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.EFFECT_ACTIVE, false);
            AvatarEvolveData avatarEvlveData = DataShortcut.M_AvatarEvolveData;
            // Shows the current role group on the preview as soon as the view is ready.
            acn.RefreshRole(avatarEvlveData.GetRoleGroup());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("AvatarEvolution View Missing!");
        }
    }

    public void SetEffectLayout(params object[] objs)
    {
        acn.SetEffectLayout();
    }

    private void OnSelectAvatarClick(params object[] objs)
    {
        // The event carries the picked item code as its first argument.
        int itemCode = (int)objs[0];

        AvatarEvolveData avatarEvlveData = DataShortcut.M_AvatarEvolveData;
        EffectBagData effectBagData = DataShortcut.M_EffectBagData;
        // A selected level of -1 means no level is active, so there is no worn item to compare
        // against.
        if (effectBagData.M_SelectLevel != -1)
        {
            int evlveItemByIndex = avatarEvlveData.GetEvolveItemByIndex(itemCode, effectBagData.M_SelectLevel);
            if (avatarEvlveData.GetRoleGroup().M_MainAvatar.IsEquip(evlveItemByIndex))
            {
                // Picking the item already worn at the selected level acts as a toggle. The item
                // is taken off, the selection is cleared to 0 and acn returns to its empty state.
                avatarEvlveData.UnEquipItem(evlveItemByIndex);

                DataShortcut.M_EffectBagData.SetSelectItemCode(0);
                acn.InitView();
                Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.EFFECTBAG_REFRESH_ITEMLIST);
            }
            else
            {
                RefreshSelectEvolveItem(itemCode);
            }
        }
        else
        {
            RefreshSelectEvolveItem(itemCode);
        }

        acn.RefreshRole(avatarEvlveData.GetRoleGroup());
    }

    private void OnUnEquipClick(params object[] objs)
    {
        // Re-runs selection with the current item code, which takes the toggle branch above when
        // that item is worn.
        OnSelectAvatarClick(DataShortcut.M_EffectBagData.M_SelectItemCode);
    }

    private void OnConfirmClick(params object[] objs)
    {
        AvatarEvolveData avatarEvlveData = DataShortcut.M_AvatarEvolveData;
        int selectItemCode = DataShortcut.M_EffectBagData.M_SelectItemCode;
        // 0 is the no-selection value, set when an item is unequipped.
        if (selectItemCode == 0)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.AVATAR_SELECT_EMPTY, -250);
        }
        else if (avatarEvlveData.IsMaxItemCode(selectItemCode))
        {
            PromptDlg.getInstance.initSimple(LanguageKey.AVATAR_SELECT_MAX, -250);
        }
        else
        {
            // Only a selected item that is not at its max evolution reaches the request.
            BackPackMessage.NewItemAvatarEvloveReq(selectItemCode);
        }
    }

    private void OnNewItemEvolveAck(params object[] objs)
    {
        // The acknowledgement carries a result code first and the item code second, and 0 means
        // success.
        int result = (int)objs[0];
        int itemCode = (int)objs[1];

        if (result == 0)
        {
            ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
            // The reward shows the item's current evolve level plus one, along with its star count
            // for its quality. It runs as a coroutine so the effect can play first.
            acn.StartCoroutine(acn.RefreshRewardItem(itemCode,
                                            itemInfo.itemName,
                                            DataShortcut.M_BagData.GetEvolveItemCurLv(itemCode) + 1,
                                            itemInfo.starArray(DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode).GetQuality())));
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.EFFECTBAG_REFRESH_ITEMLIST);
        }
        else
        {
            // Any other result is turned into an error string and shown.
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
        }
    }

    private void RefreshSelectEvolveItem(int itemCode)
    {
        AvatarEvolveData avatarEvlveData = DataShortcut.M_AvatarEvolveData;
        EffectBagData effectBagData = DataShortcut.M_EffectBagData;

        // Reads the previous selection before SetSelectItemCode overwrites it, so that item's worn
        // level is taken off first.
        int selectItemCode = avatarEvlveData.GetEvolveItemByIndex(effectBagData.M_SelectItemCode, effectBagData.M_SelectLevel);
        avatarEvlveData.UnEquipItem(selectItemCode);
        effectBagData.SetSelectItemCode(itemCode);

        BagData bagData = DataShortcut.M_BagData;
        BagInformation selectBagInfo = bagData.GetBagInfoByItemcode(itemCode);
        int matItemCode = avatarEvlveData.GetEvoloveMatItemCode(itemCode);
        BagInformation matBagInfo = bagData.GetBagInfoByItemcode(matItemCode);
        bool isMax = avatarEvlveData.IsMaxItemCode(itemCode);
        // When the material is not in the bag, its count is 0 and its name comes from item data. A
        // max item has no material, so its name is empty.
        int itemTimers = matBagInfo != null ? matBagInfo.GetTimes() : 0;
        string matItemName = matBagInfo != null ? matBagInfo.GetDisplayName() : (isMax ? string.Empty : Singleton<ItemInformationManager>.instance[matItemCode].itemName);
        acn.RefreshCostItem(matItemName, isMax, itemTimers, avatarEvlveData.GetEvloveMatCount(itemCode));
        acn.SetSelectItem(itemCode, selectBagInfo.GetDisplayName());

        RefreshEvolveLevel(itemCode);
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.EFFECTBAG_REFRESH_ITEMLIST);
    }

    private void RefreshEvolveLevel(int itemCode)
    {
        AvatarEvolveData avatarEvlveData = DataShortcut.M_AvatarEvolveData;

        int baseItemCode = avatarEvlveData.GetBaseItemCode(itemCode);
        List<int> evolveItems = DataShortcut.M_BagData.GetEvolveItems(baseItemCode);
        int maxLevel = avatarEvlveData.GetEvolveMaxLevel(itemCode);
        List<int> levels = new List<int>();
        int curLevel = 0;

        // curLevel ends as the highest evolve index among owned items of the same base. For
        // indices 0 and 2, levels is [0, 2] and curLevel is 2. With no owned items, curLevel stays
        // 0.
        for (int i = 0; i < evolveItems.Count; i++)
        {
            int index = avatarEvlveData.GetEvolveIndex(evolveItems[i]);
            levels.Add(index);
            curLevel = curLevel >= index ? curLevel : index;
        }

        DataShortcut.M_EffectBagData.SetSelectLevel(curLevel);
        acn.ShowLevel(maxLevel, levels, curLevel);
    }

    private void OnCurLevelClick(params object[] objs)
    {
        int curLevel = (int)objs[0];
        DataShortcut.M_EffectBagData.SetSelectLevel(curLevel);

        AvatarEvolveData avatarEvlveData = DataShortcut.M_AvatarEvolveData;
        int evlveItemByIndex = avatarEvlveData.GetEvolveItemByIndex(DataShortcut.M_EffectBagData.M_SelectItemCode, curLevel);
        // Equipping the item at the chosen level is what lets RefreshRole below show it on the
        // preview.
        avatarEvlveData.EquipItem(evlveItemByIndex);

        acn.RefreshRole(avatarEvlveData.GetRoleGroup());
    }
}
