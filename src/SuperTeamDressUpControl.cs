/*
 * Drives the dress-up editor for one slot. On open it builds a role from the player's avatar,
 * resets the chosen motions to defaults, asks the server for shared actions and opens the avatar
 * tab. Tab and category events fill the item list, either with sorted avatar items passed through
 * itemFilter or with one category's shared motions. Item clicks equip or unequip parts or pick a
 * motion, and quality toggles are kept in states so they survive the filter reset on each category
 * change. Commit sends the slot, parts, equipped items and chosen motions, and a successful reply
 * closes the view.
 */
using UnityEngine;
using System.Collections.Generic;
using GameMessage;
using GameMessage.Private;

public class SuperTeamDressUpControl : SuperTeamDressUpBaseControl<SuperTeamDressUpView>
{
    GameItemFilter itemFilter = null;
    /// <summary>
    /// Filter value captured right after a category's base conditions are set; IsInitFilterData
    /// later compares against it to tell whether the user has changed the filter since.
    /// </summary>
    long m_InitItemFilterValue = 0;
    /// <summary>
    /// One flag per quality toggle, indexed 0–5 like BAGQUALITY1–6, and reapplied after each filter
    /// reset.
    /// </summary>
    bool[] states = new bool[6];
    /// <summary>
    /// True on the avatar tab and false on the motion tab; it decides what OnItemSelect does with a
    /// clicked item.
    /// </summary>
    bool m_IsSelectAvatar = false;
    /// <summary>
    /// Category that motion clicks are stored under; OnMotionTypeSelect sets it.
    /// </summary>
    SuperTeamShopType m_CurMotionType = SuperTeamShopType.Walk;
    PlayerPart[] m_PlayerParts;

    public SuperTeamDressUpControl()
        : base()
    {
    }

    protected override void OnInit()
    {
        DisplayTypeDecoration();
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        AddCreateViewEvent(GameEvent.SUPERTEAMDRESSUP_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMDRESSUP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMDRESSUP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOPFILTER_FILTERFINISH, OnFilterFinish);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_MOTION_TYPE_SELECT, OnMotionTypeSelect);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_AVATAR_TYPE_SELECT, OnAvatarTypeSelect);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_AVATAR_CLICK, OnAvatarClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_MOTION_CLICK, OnMotionClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_GET_ACTION_ACK, OnGetActionAck);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, PropertyChange);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_HELP_CLICK, OnHelpClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_COMMIT_CLICK, OnCommitClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_SAVE_AVATAR_MOTION_ACK, MemberSaveAvatarMotionAck);
        AddSingleViewEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, OnFilterQualityClick);
        AddSingleViewEvent(GameEvent.SHOP_SEARCH_SUBMIT, OnFilterKeyWordSubmit);
        AddSingleViewEvent(GameEvent.FILTER_CONFIRM, OnFilterConfirmClick);
        AddSingleViewEvent(GameEvent.BAG_EVOLVE_SELECT, OnEvolveClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // The slot arrives as a byte and is kept on the shared data so commit can send it.
        DataShortcut.M_SuperTeamDressUpData.M_SelectSlot = (byte)objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // Must exist before OnAvatarClick below, which resets and fills it.
            itemFilter = new GameItemFilter();

            SuperTeamDressUpData data = DataShortcut.M_SuperTeamDressUpData;
            data.InitRoleInfo();
            acn.CreateRole(data.M_RoleInfo);

            // Each category from Walk up to End is reset to the player's gender default whenever
            // the view opens.
            data.InitSelectAvatarMotion();
            SuperGroupMessage.OnSGGetActionReq();
            acn.RefreshMoney(userProperty.GCash, DataShortcut.GetMyDetail().M_GoldCash);
            acn.RefreshMoney(userProperty.MCash, DataShortcut.GetMyDetail().M_DiamondCash);
            acn.RefreshStarLabel(DataShortcut.M_UserData.M_MyDetail.GetAvatarStar());

            // Called with no arguments so the editor always opens on the avatar tab with hair
            // selected.
            OnAvatarClick();
        }
        else
        {
            LogManager.instance.DebugLogError("SuperTeamDressUp View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
    }

    protected override void OnItemSelect(params object[] objs)
    {
        int itemCode = (int)objs[0];
        // An item whose permission level is above the player's membership is refused with a notice
        // that offers the VIP popup, and nothing changes.
        if (DataShortcut.GetMyDatail().M_Membership < ItemInformationManager.instance[itemCode].permissions)
        {
            GameMainControl.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["ESHOP_RESP_CODE_ITEMCOUPLEERROR_1"], acn.PopupVip, null, true);
            return;
        }

        SuperTeamDressUpData data = DataShortcut.M_SuperTeamDressUpData;
        if (m_IsSelectAvatar)
        {
            // Clicking a worn item takes it off; clicking any other item equips it with the
            // quality and effect from the player's bag entry.
            if (data.M_RoleAvatarInfo.IsEquip(itemCode))
            {
                data.M_RoleAvatarInfo.UnEquipItem(itemCode);
            }
            else
            {
                BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
                data.M_RoleAvatarInfo.EquipItem(itemCode, bagInfo.GetQuality(), bagInfo.GetEffectCode());
            }
            acn.ChangeAvatarInfo(data.M_RoleAvatarInfo);
        }
        else
        {
            acn.PlayShowMotion(itemCode);
            // The pick is stored under the current category and replaces that category's earlier
            // motion.
            DataShortcut.M_SuperTeamDressUpData.ChangeCurMotion(m_CurMotionType, itemCode);
        }

        // Redraws the items so they show their new worn or selected state.
        acn.RefreshItems();
    }

    void OnMotionTypeSelect(params object[] objs)
    {
        m_CurMotionType = (SuperTeamShopType)(int)objs[0];

        List<int> items = DataShortcut.M_SuperTeamDressUpData.GetShareAction(m_CurMotionType);
        SuperTeamDressUpData teamDressUp = DataShortcut.M_SuperTeamDressUpData;
        // Items already chosen sort first: true compares greater than false, so comparing s2 to s1
        // gives descending order. List.Sort is not stable, so the remaining items have no fixed
        // order.
        items.Sort((int s1, int s2) =>
        {
            return teamDressUp.HasAvatarOrMotion(s2).CompareTo(teamDressUp.HasAvatarOrMotion(s1));
        });
        acn.RefreshItemList(items);
    }

    void OnAvatarClick(params object[] objs)
    {
        m_IsSelectAvatar = true;
        acn.CheckHair();
        // DisplayType.Hair is boxed into objs[0] and read back by the int cast in
        // OnAvatarTypeSelect.
        OnAvatarTypeSelect(DisplayType.Hair);
    }

    void OnMotionClick(params object[] objs)
    {
        m_IsSelectAvatar = false;
        acn.CheckWalk();
        OnMotionTypeSelect(SuperTeamShopType.Walk);
    }

    void OnAvatarTypeSelect(params object[] objs)
    {
        DisplayType type = (DisplayType)(int)objs[0];

        // Conditions are cleared here and rebuilt below; states keeps the quality toggles across
        // this reset.
        itemFilter.ResetCondition();

        BagData bagData = DataShortcut.M_BagData;
        SuperTeamDressUpData teamDressUp = DataShortcut.M_SuperTeamDressUpData;
        // IsInitFilterData is checked against the value saved for the previous category, before
        // the new value is stored below. When it reports the initial state, each evolve chain is
        // collapsed to one entry.
        List<int> items = teamDressUp.GetCurFilterListByDisplayType(type, !itemFilter.IsInitFilterData(m_InitItemFilterValue));
        // Worn items come first, and ties are ordered by quality from high to low, so two unworn
        // items of quality 3 and 5 order as 5, 3.
        items.Sort((int s1, int s2) => 
        {
            bool s2HasAvatarOrMotion = teamDressUp.HasAvatarOrMotion(s2);
            bool s1HasAvatarOrMotion = teamDressUp.HasAvatarOrMotion(s1);
            if (s2HasAvatarOrMotion.Equals(s1HasAvatarOrMotion))
            {
                int s1Quality = bagData.GetBagInfoByItemcode(s1).GetQuality();
                return bagData.GetBagInfoByItemcode(s2).GetQuality().CompareTo(s1Quality);
            }
            return s2HasAvatarOrMotion.CompareTo(s1HasAvatarOrMotion);
        });
        itemFilter.SetDataSource(items);

        // FOREVER is always on, in line with InitRoleInfo, which unequips non-forever items from
        // the role.
        itemFilter.SetCondition(FilterType.FOREVER, true);

        // Decoration turns on accessory and face, adds wing and rider unless they are configured
        // hidden, and turns off item and back.
        if (type == DisplayType.Decoration)
        {
            itemFilter.SetCondition(FilterType.ACCESSORY, true);
            if (!teamDressUp.IsHideSmallType((int)PlayerPart.Wing))
            {
                itemFilter.SetCondition(FilterType.WING, true);
            }
            if (!teamDressUp.IsHideSmallType((int)PlayerPart.Rider))
            {
                itemFilter.SetCondition(FilterType.RIDER, true);
            }
            itemFilter.SetCondition(FilterType.ITEM, false);
            itemFilter.SetCondition(FilterType.BACK, false);
            itemFilter.SetCondition(FilterType.FACE, true);
        }

        // Saved before the quality toggles and keyword are applied, so it marks the untouched
        // state for this category.
        m_InitItemFilterValue = itemFilter.M_FilterValue;

        // Reapplies the saved quality toggles on top of the new base conditions.
        for (int i = 0; i < states.Length; i++)
        {
            OnFilterQualityClick(i, states[i]);
        }

        // Passes the result straight to the view, the same as a SHOPFILTER_FILTERFINISH event.
        OnFilterFinish(itemFilter.GetResult());
    }

    void DisplayTypeDecoration()
    {
        List<PlayerPart> decorations = new List<PlayerPart>();
        // Collects the parts with values 5 through 29 that are not configured hidden, leaving out
        // Rider and Wing, which the decoration tab handles through their own filter conditions.
        for (int i = 5; i < 30; i++)
        {
            if (!DataShortcut.M_SuperTeamDressUpData.IsHideSmallType(i)
                && i != (int)PlayerPart.Rider
                && i != (int)PlayerPart.Wing)
            {
                decorations.Add((PlayerPart)i);
            }
        }
        m_PlayerParts = decorations.ToArray();
    }

    void OnFilterFinish(params object[] objs)
    {
        List<int> items = (List<int>)objs[0];
        acn.RefreshItemList(items);
    }

    void SetFilterByItemType(params PlayerPart[] types)
    {
        for (int i = 0; i < types.Length; i++)
        {
            // Turns on one condition for each given part type.
            itemFilter.SetConditionByAvatarSmallType(types[i], true);
        }
    }

    void OnGetActionAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        // Success needs no action here; a non-zero code shows its error string.
        if (nRet == 0)
        {
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    void PropertyChange(params object[] objs)
    {
        // objs[0] is the property kind and objs[1] its new amount.
        int property = (int)objs[0];
        int num = (int)objs[1];

        acn.RefreshMoney((userProperty)property, num);
    }

    void OnHelpClick(params object[] objs)
    {
        string message = UserMgr.getInstance.languageReader["SUPERTEAM_SHOP_HELP_CONTENT2"];
        GameMainControl.instance.GetTipsSystem().ShowTips(string.Empty, message);
    }

    void OnCommitClick(params object[] objs)
    {
        SuperTeamDressUpData data = DataShortcut.M_SuperTeamDressUpData;
        // Motions are sent as a deduplicated list taken from the selected motion map.
        SuperGroupMessage.OnSGMemberSaveAvatarActionReq(data.M_SelectSlot, data.M_RoleAvatarInfo.GetDefaultParts(), data.M_RoleAvatarInfo.GetEquipItemsDic(), data.GetSelectCurMotions());
    }

    void MemberSaveAvatarMotionAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        // Success shows a prompt and closes the editor; the entry control also listens for this
        // reply and refreshes its slot list.
        if (nRet == 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPERTEAMDRESSUP_SAVE_SUCCESS"], -250f);
            acn.CloseView();
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    void OnFilterQualityClick(params object[] objs)
    {
        int index = (int)objs[0];
        bool isSelect = (bool)objs[1];
        // index must be 0–5, because it picks the BAGQUALITY condition and is also the states
        // slot; a larger value throws on the states write.
        switch (index)
        {
            case 0:
                itemFilter.SetCondition(FilterType.BAGQUALITY1, isSelect);
                break;
            case 1:
                itemFilter.SetCondition(FilterType.BAGQUALITY2, isSelect);
                break;
            case 2:
                itemFilter.SetCondition(FilterType.BAGQUALITY3, isSelect);
                break;
            case 3:
                itemFilter.SetCondition(FilterType.BAGQUALITY4, isSelect);
                break;
            case 4:
                itemFilter.SetCondition(FilterType.BAGQUALITY5, isSelect);
                break;
            case 5:
                itemFilter.SetCondition(FilterType.BAGQUALITY6, isSelect);
                break;
        }
        states[index] = isSelect;
    }

    void OnFilterKeyWordSubmit(params object[] objs)
    {
        string keyword = (string)objs[0];

        // Only stores the keyword; the list changes when a filter confirm or finish event arrives.
        itemFilter.SetKeyword(keyword);
    }

    void OnFilterConfirmClick(params object[] objs)
    {
        acn.RefreshItemList(itemFilter.GetResult());
    }

    void OnEvolveClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        // Works only when the item has a next evolution and the filter is still at its initial
        // state, which is the case where each chain shows one entry.
        if (!DataShortcut.M_BagData.CanChangeToNextEvolveItem(itemCode) || !itemFilter.IsInitFilterData(m_InitItemFilterValue))
        {
            return;
        }
        int newItemCode = DataShortcut.M_BagData.GetNextEvolveItemCode(itemCode);
        AvatarInfo avatarInfo = DataShortcut.GetMyDatail().GetAvatarInfo();
        RefreshItemFilter(itemCode, newItemCode);
        // If the old item was worn, the new code goes through OnItemSelect, which checks
        // permissions and equips the new code if it is not already worn.
        if (DataShortcut.M_SuperTeamDressUpData.M_RoleAvatarInfo.IsEquip(itemCode))
        {
            OnItemSelect(newItemCode);
        }
        // Shows the updated filter result.
        OnFilterConfirmClick();
    }

    public void RefreshItemFilter(int oldItemCode, int newItemCode)
    {
        AvatarEvolveData evolveData = DataShortcut.M_AvatarEvolveData;
        // Both codes must be known evolve items; otherwise the list is left as it is.
        if (evolveData.ContainsEvloveItem(oldItemCode) && evolveData.ContainsEvloveItem(newItemCode))
        {
            List<int> items = itemFilter.GetResult();
            int index = items.FindIndex((int s) =>
            {
                return s == oldItemCode;
            });
            // The new code takes the old one's position, so [10, 20, 30] with 20 becoming 21 gives
            // [10, 21, 30]. If the old code is not in the result, nothing changes.
            if (index != -1)
            {
                items.Remove(oldItemCode);
                items.Insert(index, newItemCode);
                itemFilter.SetDataSource(items);
            }
        }
    }
}
