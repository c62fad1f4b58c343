/*
 * Drives the bag screen. AddEvent binds the open and close events and the handlers for server acks
 * and UI clicks. OnInitView starts on the Hair tab with a new filter, resets user data and
 * re-requests suits and bag contents. Two pieces of state are shared: m_CurDisplayType chooses
 * which list BagData supplies, and itemFilter narrows it. Most handlers adjust one of them and
 * then call RefreshItemList, which feeds the list through the filter into the view. Selecting an
 * item branches by tab into renewal try-on, a tips panel whose use action dispatches through
 * UseItem, or a direct use request; results come back as ack events carrying result codes.
 */
using System.Collections.Generic;

public class BagControl : BaseViewControl<BagView>
{
    /// <summary>
    /// Shorthand used by every handler to reach the view through acn.
    /// </summary>
    BagView m_view { get { return acn; } }
    /// <summary>
    /// Current tab. It decides which list RefreshItemList loads and how OnBagItemSelect reacts, and
    /// it is set back to Hair on every OnInitView.
    /// </summary>
    private DisplayType m_CurDisplayType;

    /// <summary>
    /// Created anew in OnInitView. The filter-click handlers only change its conditions; the shown
    /// list changes when RefreshItemList runs, for example on FILTER_CONFIRM.
    /// </summary>
    private GameItemFilter itemFilter;

    #region 逻辑方法
    override protected void OnInit()
    {
    }

    override protected void AddEvent()
    {
        AddOpenViewEvent(GameEvent.BAG_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BAG_VIEW_CLOSE);

        AddCustomerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA, OnResetBagAvatarData);
        AddCustomerEvent(GameEvent.BACKPACK_RESET_PROP_DATA, OnResetBagPropData);

        // Both wardrobe acks share one handler that sorts renewal items and rebuilds the list.
        AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK, OnHOWardRobeAck);
        AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBEITEM_ACK, OnHOWardRobeAck);
        AddSingleViewEvent(GameEvent.BACKPACK_DBLCLICK_ACK, OnDBLClickAck);

        AddSingleViewEvent(GameEvent.WARDROBE_SUIT_USE_ACK, OnUseWardrobe);

        // Three events (avatar change and both baby avatar events) redraw the role the same way.
        AddSingleViewEvent(GameEvent.BACKPACK_AVATAR_CHANGE, RefreshRole);

        AddSingleViewEvent(GameEvent.BAG_ITEM_SELECT, OnBagItemSelect);

        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, OnShopBuyNowClick);
        
        AddSingleViewEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, OnFilterQualityClick);
        AddSingleViewEvent(GameEvent.SHOPFILTERFOREVER_CLICK, OnFilterForeverClick);
        AddSingleViewEvent(GameEvent.SHOPFILTERTEMPORARY_CLICK, OnFilterTemporaryClick);
        AddSingleViewEvent(GameEvent.SHOP_SEARCH_SUBMIT, OnFilterKeyWordSubmit);
        AddSingleViewEvent(GameEvent.FILTER_CONFIRM, OnFilterConfirmClick);

        AddSingleViewEvent(GameEvent.BACKPACK_TYPE_SELECT, OnTypeSelect);
        AddSingleViewEvent(GameEvent.BACKPACK_DECORATION_PART_SELECT, OnDecorationPartSelect);
        AddSingleViewEvent(GameEvent.BACKPACK_PROP_TYPE_SELECT, OnPropTypeSelect);
        

        AddCustomerEvent(GameEvent.BACKPACK_REWARDS_UPDATE, RefreshRewards);
        AddSingleViewEvent(GameEvent.BACKPACK_ONEYEAR_USE, OnOneYearUseAck);
        AddSingleViewEvent(GameEvent.BABY_AVATARCHANGE_ACK, RefreshRole);
        AddSingleViewEvent(GameEvent.MSG_BABYAVATARINFO_ACK, RefreshRole);
        // Raised by the batch-use popup's confirm button; OnBtnUseClick turns it into the use
        // request.
        AddSingleViewEvent(GameEvent.BAGBATCHUSE_USE_CLICK, OnBtnUseClick);

        AddSingleViewEvent(GameEvent.BACKPACK_REFRESHFILTER, RefreshFilter);
        AddSingleViewEvent(GameEvent.BACKPACK_REFRESHITEMLIST, RefreshItemFilter);

        AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, OnBuyItemAck);
        AddSingleViewEvent(GameEvent.SHOP_SHBATCHBUY_ACK, OnBatchbuyAck);
        AddSingleViewEvent(GameEvent.BAG_EVOLVE_SELECT, OnEvolveClick);

        AddSingleViewEvent(GameEvent.WARDROBE_SUIT_LIST_ACK, SetWardrobeName);
        AddSingleViewEvent(GameEvent.WARDROBE_SUIT_MODIFYNAME_ACK, SetWardrobeName);
        AddSingleViewEvent(GameEvent.DIALOG_POPUP_ClOSE, OnCloseBag);    

    }

    override protected void OnInitView(params object[] objs)
    {
        // Without a view nothing is initialised and only an error is logged.
        if (null != m_view)
        {
            m_CurDisplayType = DisplayType.Hair;

            itemFilter = new GameItemFilter();

            // Order: reset user data, request suits, clear and re-request avatar and prop items,
            // then draw the role and star count from current data.
            DataShortcut.M_UserData.Reset();

            WardrobeMessage.OnSuitListReq();
            OnResetBagAvatarData();
            OnResetBagPropData();

            RefreshRole();

            m_view.RefreshStarLabel(DataShortcut.M_UserData.M_MyDetail.GetAvatarStar());
            // Gives the filter an initial source for the Hair tab before any list refresh.
            itemFilter.SetDataSource(DataShortcut.M_BagData.GetCurFilterListByDisplayType(m_CurDisplayType, true, false, true));

            // Opening sends SHOP_SHOW_TYPE with (true, false, true) and SWITCH_BUTTON_STATE with
            // false; Reset sends (true, true, true) and SWITCH_BUTTON_STATE with no argument.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SHOW_TYPE, true, false, true);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SWITCH_BUTTON_STATE, false);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Bag View Missing!");
        }
    }

    override protected void OnUpdate()
    {

    }

    public override void Reset()
    {
        // Reset drops filter conditions and the current selection as well as sending the shared
        // shop events.
        itemFilter.ResetCondition();
        DataShortcut.M_BagData.ResetCurSelectItem();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SHOW_TYPE, true, true, true);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SWITCH_BUTTON_STATE);
    }

    void OnCloseBag(params object[] objs)
    {
        m_view.OnBackBtnClick();
    }

    void RefreshFilter(params object[] objs)
    {
        RefreshItemList();
    }

    private void RefreshRole(params object[] objs)
    {
        m_view.CreatRole(DataShortcut.M_UserData.GetMyRoleInfo());
        
    }

    void OnResetBagAvatarData(params object[] objs)
    {
        // Local avatar items are cleared before the wardrobe request goes out.
        DataShortcut.M_BagData.ClearAvatarItems();
        BackPackMessage.HOWardRobeReq();
    }

    void OnResetBagPropData(params object[] objs)
    {
        DataShortcut.M_BagData.ClearPropItems();
        BackPackMessage.HoWardRobeItemReq();
        // Two further item-type requests are made, with codes 18 and 11.
        BackPackMessage.OnGetItemsByTypeReq(18);
        BackPackMessage.OnGetItemsByTypeReq(11);
    }

    void OnHOWardRobeAck(params object[] objs)
    {
        DataShortcut.M_BagData.SortRenewalItems();
        RefreshItemList();
    }

    //刷新物品列表方法
    void RefreshItemList(bool refreshItems = true)
    {
        // Passing false keeps the filter's current data source and only re-reads its result. This
        // matters after RefreshItemFilter has reordered that source. The Renewal tab uses the
        // renewal list and renewal view; other tabs use the by-type list, whose last flag is true
        // only while no filter data is set.
        BagData bagData = DataShortcut.M_BagData;

        bool isRenewalType = m_CurDisplayType == DisplayType.Renewal;
        m_view.RefreshRenewal(isRenewalType);

        if (refreshItems)
        {
            List<int> list = isRenewalType ? bagData.GetRenewalItems() : bagData.GetCurFilterListByDisplayType(m_CurDisplayType, false, true, !itemFilter.M_HasFilterData);
            itemFilter.SetDataSource(list);
        }

        if (isRenewalType)
            m_view.RefreshRenewalItemList(itemFilter.GetResult());
        else
            m_view.RefreshItemList(itemFilter.GetResult());
    }


    /// <summary>
    /// Swaps an item for its evolved form in place, so it keeps its slot in the list. For example,
    /// with result [10, 20, 30] and itemcode 21 whose pre-evolve code is 20, the source becomes
    /// [10, 21, 30]. This runs only when no filter data is set and BagData allows the change;
    /// otherwise it just redraws.
    /// </summary>
    void RefreshItemFilter(params object[] objs)
    {
        int itemcode = (int)objs[0];
        AvatarEvolveData evolveData = DataShortcut.M_AvatarEvolveData;

        if (!itemFilter.M_HasFilterData && evolveData.ContainsEvloveItem(itemcode) && DataShortcut.M_BagData.CanChangeToNextEvolveItem(itemcode))
        {
            int oldItemCode = DataShortcut.M_BagData.GetPreEvolveItemCode(itemcode);
            List<int> resultList = itemFilter.GetResult();

            // FindIndex gives -1 when the old code is not in the result, and then nothing is
            // swapped.
            int index = resultList.FindIndex(j => j == oldItemCode);

            if(index != -1)
            {
                // Remove drops the first match, the same element FindIndex located, so inserting
                // at index puts the new code in that slot.
                resultList.Remove(oldItemCode);
                
                resultList.Insert(index, itemcode);

                itemFilter.SetDataSource(resultList);   
            }
        }

        // false here, so the data source just set is not replaced by a fresh BagData list.
        RefreshItemList(false);
    }

    //更改穿戴方式
    void OnUseWardrobe(params object[] objs)
    {
        int result = (int)objs[0];

        // Only success refreshes the list; the role and wardrobe name are redrawn whatever the
        // result.
        if (result == 0)
        {
            RefreshItemList(false);
        }
        RefreshRole();
        SetWardrobeName();
    }

    /// <summary>
    /// Each handled code shows its own prompt. Code 1 offers a dialog with PopupVip as its action,
    /// and 0 only refreshes the list. Any other code (2, 5 or an unlisted one) shows nothing.
    /// </summary>
    void OnDBLClickAck(params object[] objs)
    {
        int error = (int)objs[0];
        const string notice = "Notice";

        if (error == 0)
        {
            RefreshItemList(false);
        }
        else if (error == 1)
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
            UserMgr.getInstance.languageReader["ESHOP_RESP_CODE_ITEMCOUPLEERROR_1"],
            m_view.PopupVip);
        }
        else if (error == 3)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.TOGETHER_RIDE_NO_EQUIT_RIDE, -250f);
        }
        else if (error == 4)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INVITED_NOT_CHANGE_RIDE, -250f);
        }
        else if (error == 6)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TOOL_DLG_HO_DELCLICK_TIP2], notice);
        }
        else if (error == 7)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TOOL_DLG_HO_DELCLICK_TIP3], notice);
        }
        else if (error == 8)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LOVERS_PACKAGE_ERRORPROMPT"], notice);
        }
    }

    void OnBagItemSelect(params object[] objs)
    {
        int itemCode = (int)objs[0];
        BagData bagData = DataShortcut.M_BagData;
        // In the interactive scene a ride item is handed off through BAG_USER_RIDE_CLICK and
        // selection stops.
        if (IsInActiveSceneEquipRider(itemCode))
        {
            return;
        }

        // On the Renewal tab a click toggles both the selection and the try-on on
        // M_AvatarInfoRole, the copy made in OnTypeSelect, then rebuilds the list.
        if (m_CurDisplayType == DisplayType.Renewal)
        {
            if (bagData.IsCurSelectItem(itemCode))
            {
                bagData.ResetCurSelectItem();
            }
            else
            {
                bagData.SetCurSelectItem(itemCode);
            }

            AvatarInfo infoRole = DataShortcut.M_ShopData.M_AvatarInfoRole;
            AvatarInfo infoMy = DataShortcut.GetMyDatail().GetAvatarInfo();
            if (infoRole.IsEquip(itemCode))
            {
                // Unequipping gets the player's own equipped-items dictionary.
                infoRole.UnEquipItem(itemCode, infoMy.GetEquipItemsDic());
            }
            else
            {
                BagInformation infoBag = bagData.GetBagInfoByItemcode(itemCode);
                // Equipping takes quality and effect code from the bag record.
                infoRole.EquipItem(itemCode, infoBag.GetQuality(), infoBag.GetEffectCode());
            }

            m_view.ChangeAvatarInfo(infoRole);

            RefreshItemList();
        }
        else if (m_CurDisplayType == DisplayType.Prop || m_CurDisplayType == DisplayType.Effect)
        {
            BagInformation itemInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
            // Props and effects show a tips panel whose use action calls UseItem.
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowPackageTips(itemCode, itemInfo.GetEquiped(), UseItem, "Notice", 0f);
        }
        else
        {
            // All other tabs send the use request with a count of 1.
            BackPackMessage.HODblClickReq(itemCode, 1);
        }
    }

    void OnShopBuyNowClick(params object[] objs)
    {
        int itemcode = (int)objs[0];
        // The shop type for the item decides how the buy panel opens.
        ShopType shoptype = DataShortcut.M_ShopData.GetShopType(itemcode);
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(
          itemcode, shoptype, 0, "Dialog1");
    }

    void OnBuyItemAck(params object[] objs)
    {
        int result = (int)objs[0];

        if (result == 0)
        {
            RefreshItemList();
        }
    }

    void OnBatchbuyAck(params object[] objs)
    {
        int result = (int)objs[0];

        // After a successful batch buy, avatar items are cleared and requested again rather than
        // patched locally.
        if (result == 0)
        {
            OnResetBagAvatarData();
        }
    }

    /// <summary>
    /// Checks run in order and the first match returns, so an item that is, say, a garden material
    /// never reaches the batch-use or rename branches. bigType 11 opens the effect inset screen
    /// only when the global switch M_EffectInstOpen is on.
    /// </summary>
    void UseItem(int itemCode)
    {
        if (ItemHelper.IsGardenMaterial(itemCode))
        {
            m_view.PopupGarden();
            return;
        }
        //使用扣积分道具跳转到商城
        if (ItemHelper.IsDeduction(itemCode))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateShop);
            return;
        }
        if (ItemHelper.IsFlyChip(itemCode))
        {
            m_view.PopupFlyChipUp();
            return;
        }
        if (ItemHelper.IsFlower(itemCode))
        {
            m_view.PopupFriendList();
            return;
        }
        if (DataShortcut.M_RideCompositeData.IsRideMat(itemCode))
        {
            DataShortcut.M_RideCompositeData.SetMatItemCode(itemCode);
            m_view.PopupRideCompos();
            return;
        }

        if (DataShortcut.M_StarComposeData.IsStarCompose(itemCode))
        {
            m_view.PopupStarCompose();
            return;
        }

        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);

        //effect & item integration.
        if (itemInfo.bigType == 11)
        {
            if (Singleton<GlobalManager>.instance.M_EffectInstOpen)
            {
                m_view.PopupEffectInset();
            }
            else
            {
                PromptDlg.getInstance.initSimple(LanguageKey.ACTIVETASK_TASKNOTOPEN, -250f);
            }
            return ;
        }

        //使用类型=1 可批量使用
        if (itemInfo.useType == 1)
        {
            // With 1 left, the item is used once directly. With 5, the batch-use popup is created
            // with the item code.
            if (bagInfo.GetTimes() < 2)
            {
                BackPackMessage.HODblClickReq(itemCode, 1);
            }
            else
            {
                //弹出批量使用界面
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGBATCHUSE_VIEW_CREATE, itemCode);
            }
        }
        //使用类型=2 ui id 为 4 （修改名字）
        else if (itemInfo.useType == 2 && itemInfo.uiId == 4)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_VIEW_CREATE);
        }
        else
        {
            BackPackMessage.HODblClickReq(itemCode, 1);
        }
    }

    void OnTypeSelect(params object[] objs)
    {
        // The check runs before the tab is overwritten, so leaving Renewal redraws the real role
        // and drops the try-on.
        if (m_CurDisplayType == DisplayType.Renewal)
        {
            RefreshRole();
        }

        // The tab id arrives boxed as int and is cast to DisplayType.
        m_CurDisplayType = (DisplayType)(int)objs[0];
        m_view.SetHelpActive(m_CurDisplayType == DisplayType.Renewal);

        DataShortcut.M_BagData.ResetCurSelectItem();

        if (m_CurDisplayType == DisplayType.Renewal)
        {
            // Entering Renewal copies the player's gender and avatar info into shop data, so
            // try-on edits never touch the real avatar info.
            DataShortcut.M_ShopData.M_GenderShow = DataShortcut.GetMyDetail().M_Gender;
            DataShortcut.M_ShopData.M_AvatarInfoRole = new AvatarInfo(DataShortcut.GetMyDetail().GetAvatarInfo());
        }

        RefreshItemList();
    }

    void OnDecorationPartSelect(params object[] objs)
    {
        // Choosing a decoration part always switches to the Decoration tab, whatever tab was
        // active.
        PlayerPart part = (PlayerPart)(int)objs[0];

        m_CurDisplayType = DisplayType.Decoration;
        BagData bagData = DataShortcut.M_BagData;
        bagData.ResetCurSelectItem();
        bagData.SetDecorationPlayerPart(part);

        RefreshItemList();
    }

    void OnPropTypeSelect(params object[] objs)
    {
        PropSmallType type = (PropSmallType)(int)objs[0];

        // Likewise, choosing a prop subtype switches to the Prop tab.
        m_CurDisplayType = DisplayType.Prop;
        BagData bagData = DataShortcut.M_BagData;
        bagData.ResetCurSelectItem();
        bagData.SetPropSmallType(type);

        RefreshItemList();
    }

    void RefreshRewards(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLog("................RefreshRewards............");
        // For codes 1, 2 and 5, times is the amount added to gold, diamonds or level experience.
        // Any other reward with times -1 is skipped; return only leaves the delegate, so the loop
        // goes on. Among the rest, only a days -1 item passing IsDALABA is changed, by adding
        // times to its existing bag entry.
        DataShortcut.M_BagData.ForeachRewardData(delegate(int itemcode, int times, int days)
        {
            if (itemcode == 1)
            {
                DataShortcut.GetMyDatail().AddGoldCash(times);
            }
            else if (itemcode == 2)
            {
                DataShortcut.GetMyDatail().AddDiamondCash(times);
            }
            else if (itemcode == 5)
            {
                DataShortcut.GetMyDatail().AddLvExp(times);
            }
            else if (times == -1 && days == -1)
            {
                return;
            }
            else if (times == -1)
            {
                return;
            }
            else
            {
                if (days == -1 && ItemHelper.IsDALABA(itemcode))
                {
                    BagInformation info = DataShortcut.M_BagData.GetBagInfoByItemcode(itemcode);
                    info.AddTimes(times);
                }
            }
        });
        // The reward display is shown after every entry has been applied.
        SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems();

    }

    void OnOneYearUseAck(params object[] objs)
    {
        int ret = (int)objs[0];

        const string notice = "Notice";
        string des = string.Empty;
        // 0 uses the success text; any other code is turned into text by MessageErrorHandler. A
        // full list refresh follows either way.
        if (ret == 0)
        {
            des = UserMgr.getInstance.languageReader[LanguageKey.ONEYEAR_ITEM_USE_OK];
        }
        else
        {
            des = MessageErrorHandler.GetErrorString(ret);
        }
        PromptDlg.getInstance.initSimple(des, notice);

        RefreshItemList();

    }

    void OnBtnUseClick(params object[] objs)
    {
        // Item and count come from M_BagBatchUseData rather than from the event arguments.
        BackPackMessage.HODblClickReq(DataShortcut.M_BagBatchUseData.M_CurBatchUseItem, DataShortcut.M_BagBatchUseData.M_UseCount);
    }

    void OnFilterQualityClick(params object[] objs)
    {
        int quality = (int)objs[0];
        bool value = (bool)objs[1];

        // Quality index 0..5 maps to BAGQUALITY1..6; any other index changes no condition.
        switch (quality)
        {
            case 0:
                itemFilter.SetCondition(FilterType.BAGQUALITY1, value);
                break;

            case 1:
                itemFilter.SetCondition(FilterType.BAGQUALITY2, value);
                break;

            case 2:
                itemFilter.SetCondition(FilterType.BAGQUALITY3, value);
                break;

            case 3:
                itemFilter.SetCondition(FilterType.BAGQUALITY4, value);
                break;

            case 4:
                itemFilter.SetCondition(FilterType.BAGQUALITY5, value);
                break;

            case 5:
                itemFilter.SetCondition(FilterType.BAGQUALITY6, value);
                break;
        }
    }

    void OnFilterTemporaryClick(params object[] objs)
    {
        bool value = (bool)objs[0];
        itemFilter.SetCondition(FilterType.TEMPORARY, value);
    }

    void OnFilterForeverClick(params object[] objs)
    {
        bool value = (bool)objs[0];
        itemFilter.SetCondition(FilterType.FOREVER, value);
    }

    void OnFilterKeyWordSubmit(params object[] objs)
    {
        string keyword = objs[0].ToString();
        itemFilter.SetKeyword(keyword);
    }

    void OnFilterConfirmClick(params object[] objs)
    {
        RefreshItemList();
    }

    void OnEvolveClick(params object[] objs)
    {
        int itemcode = (int)objs[0];

        // No evolving while filter data is set, the same rule RefreshItemFilter applies.
        if (!DataShortcut.M_BagData.CanChangeToNextEvolveItem(itemcode) || itemFilter.M_HasFilterData)
            return;

        int nextItemCode = DataShortcut.M_BagData.GetNextEvolveItemCode(itemcode);
        AvatarInfo info = DataShortcut.GetMyDatail().GetAvatarInfo();
        // An equipped item is swapped by using its evolved form on the server. An unequipped one
        // is only replaced in the list, with the code passed straight to RefreshItemFilter as
        // objs[0].
        if (info.IsEquip(itemcode))
        {
            if (IsInActiveSceneEquipRider(nextItemCode))
            {
                return;
            }
            BackPackMessage.HODblClickReq(nextItemCode, 1);
        }
        else
        {
            RefreshItemFilter(nextItemCode);
        }
    }

    bool IsInActiveSceneEquipRider(int itemCode)
    {
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        State curState = Singleton<SwitchSceneManager>.instance.GetCurState();
        // smallType % 100 accepts both 20 and 120, the two values BagInformation.InitSignType
        // separates by its gender offset.
        if (curState == State.StateInterActiveCommunity && itemInfo.bigType == 0 && itemInfo.smallType % 100 == 20)
        {

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAG_USER_RIDE_CLICK, itemCode);
            return true;
        }
        return false;
    }

    void SetWardrobeName(params object[] objs)
    {
        // Name comes from M_WardrobeData, so both suit acks and OnUseWardrobe show the same
        // current value.
        m_view.SetWardrobeName(DataShortcut.M_WardrobeData.GetUsingWardrobeName());
    }
    #endregion
}
