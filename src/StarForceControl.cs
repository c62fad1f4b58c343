/*
 * Drives the star-force (upgrade) screen. On view init it creates the item filter, shows the
 * avatar star count, loads the hair list and sets the compose button from config. Choosing a type
 * drops non-permanent items and runs the list through the filter; choosing an item stores it in
 * M_StarForceData and computes gold and material costs from global config. The force button sends
 * the selected code to the server, and the ack either refreshes the stars and backpack data or
 * shows a localized error. Filter option handlers only change conditions; the list is redrawn on
 * FILTER_CONFIRM.
 */
using System.Collections.Generic;

public class StarForceControl : BaseViewControl<StarForceView>
{
    StarForceView _view { get { return acn; } }
    /// <summary>
    /// The current tab, kept so OnHOWardRobeAck can rerun the same type selection.
    /// </summary>
    DisplayType m_CurDisplayType;
    /// <summary>
    /// Created only in OnInitView, so every filter and type handler depends on the view having been
    /// initialised first.
    /// </summary>
    GameItemFilter itemFilter;

    protected override void OnInit()
    {

    }
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.STARFORCE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.STARFORCE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK, OnHOWardRobeAck);
        AddSingleViewEvent(GameEvent.BAG_ITEM_SELECT, OnItemSelect);
        AddSingleViewEvent(GameEvent.BACKPACK_TYPE_SELECT, OnTypeSelect);

        AddSingleViewEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, OnFilterQualityClick);
        AddSingleViewEvent(GameEvent.SHOPFILTERFOREVER_CLICK, OnFilterForeverClick);
        AddSingleViewEvent(GameEvent.SHOPFILTERTEMPORARY_CLICK, OnFilterTemporaryClick);
        AddSingleViewEvent(GameEvent.SHOP_SEARCH_SUBMIT, OnFilterKeyWordSubmit);
        AddSingleViewEvent(GameEvent.FILTER_CONFIRM, OnFilterConfirmClick);
        AddSingleViewEvent(GameEvent.STARFORCE_BTNFORCE_CLICK, OnButtonForceClick);
        AddSingleViewEvent(GameEvent.HO_FORCEITEM_ACK, OnHoForceItemAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (_view != null)
        {
            itemFilter = new GameItemFilter();
            m_CurDisplayType = DisplayType.Hair;
            _view.SetStarFashion(DataShortcut.GetMyDetail().GetAvatarStar());
            itemFilter.SetDataSource(DataShortcut.M_BagData.GetCurFilterListByDisplayType(m_CurDisplayType, true, false, false));
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
            // The compose button is enabled only when the config value is exactly 1.
            bool open = GlobalManager.instance.M_StarComposeOpen == 1;
            _view.RefreshStarComposeBtn(open);
        }
        else
        {
            LogManager.instance.DebugLogError("StarForce View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    void OnButtonForceClick(params object[] objs)
    {
        // A code of 0 means nothing is selected, so no request is sent.
        if (DataShortcut.M_StarForceData.M_ItemCodeSelected != 0)
        {
            StarForceMessage.HoForceItemReq(DataShortcut.M_StarForceData.M_ItemCodeSelected);
        }
    }

    void OnHoForceItemAck(params object[] objs)
    {
        // objs[0] is the server result code. On 0 (success), objs[1] carries the new star count;
        // any other code comes alone.
        int num = (int)objs[0];
        if (num == 0)
        {
            int star = (int)objs[1];
            _view.SetStarFashion(DataShortcut.GetMyDetail().GetAvatarStar());
            _view.ShowForceAnima(string.Format(UserMgr.getInstance.languageReader[LanguageKey.STAR_ERROR_KEY1], star));
            GameCommonMessage.XG_GET_NOW_MB_REQ();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
        }
        else
        {
            // The error text key is built from the code plus one. For example, num 2 looks up
            // "STAR_ERROR3".
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STAR_ERROR" + (num + 1)], "Notice");
        }
    }

    void OnHOWardRobeAck(params object[] objs)
    {
        // Rerunning type and item selection with the remembered values rebuilds both the list and
        // the cost panel from the updated backpack.
        OnTypeSelect(m_CurDisplayType);
        OnItemSelect(DataShortcut.M_StarForceData.M_ItemCodeSelected);
    }

    void OnTypeSelect(params object[] objs)
    {
        m_CurDisplayType = (DisplayType)objs[0];
        List<int> temp = DataShortcut.M_BagData.GetCurFilterListByDisplayType(m_CurDisplayType, true, false, false);
        //去掉限时道具
        BagInformation temp_binfo;
        // i advances only when nothing was removed, because RemoveAt moves the next element into
        // slot i. For example, with [a temporary, b temporary, c permanent], i stays 0 while a and
        // then b are removed, and c is kept.
        for (int i = 0; i < temp.Count;)
        {
            temp_binfo = DataShortcut.M_BagData.GetBagInfoByItemcode(temp[i]);
            // Bag info is used without a null check, so every code in the list must have an entry.
            if (!temp_binfo.M_IsForever)
            {
                temp.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);

        itemFilter.SetDataSource(temp);
        // GetResult's list arrives in OnFilterFinish as objs[0] and must be a List<int>.
        this.OnFilterFinish(itemFilter.GetResult());
    }

    void OnFilterFinish(params object[] objs)
    {
        List<int> _dataSource = (List<int>)objs[0];
        _view.RefreshItemList(_dataSource);
    }

    void OnItemSelect(params object[] objs)
    {
        // The panel is cleared before the selection is stored, so selecting 0 leaves an empty
        // panel and returns.
        _view.ResetMatPanel();
        DataShortcut.M_StarForceData.SetItemCodeSelected((int)objs[0]);

        if (DataShortcut.M_StarForceData.M_ItemCodeSelected == 0)
        {
            return;
        }
        DataShortcut.M_StarForceData.M_QualitySelected = DataShortcut.M_BagData.GetItemQuality(DataShortcut.M_StarForceData.M_ItemCodeSelected);
        _view.SetItem(DataShortcut.M_StarForceData.M_ItemCodeSelected, DataShortcut.M_StarForceData.M_QualitySelected, ItemInformationManager.instance[DataShortcut.M_StarForceData.M_ItemCodeSelected].starArray(DataShortcut.M_StarForceData.M_QualitySelected));
        // Quality 6 items cannot be forced further, so the panel shows no-force and the button is
        // disabled.
        if (DataShortcut.M_BagData.GetItemQuality(DataShortcut.M_StarForceData.M_ItemCodeSelected) != 6) //不是金色道具
        {
            int mat1 = ItemHelper.GetMat1ItemCode(DataShortcut.M_StarForceData.M_ItemCodeSelected, DataShortcut.M_StarForceData.M_QualitySelected);
            int mat1cost = 0;
            int mat2 = ItemHelper.GetMat2ItemCode(DataShortcut.M_StarForceData.M_QualitySelected);
            int mat2cost = 0;
            int goldcost = GetForceGoldCount(DataShortcut.M_StarForceData.M_QualitySelected);
            _view.SetForceGoldCost(goldcost, DataShortcut.GetMyDetail().M_GoldCash >= goldcost);

            int[] parts = AvatarUtil.GetParts(DataShortcut.M_StarForceData.M_ItemCodeSelected);
            // A multi-part item splits the material cost in two, and mat1 takes the larger half
            // when the cost is odd. For example, 7 gives mat1 4 and mat2 3, while 8 gives 4 and 4.
            // A single-part item puts the whole cost on mat1 with mat2 at 0.
            if (parts.Length > 1) //多部位
            {
                mat1cost = GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) % 2 == 0 ? GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) / 2 : (GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) + 1) / 2;
                mat2cost = GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) % 2 == 0 ? GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) / 2 : (GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) - 1) / 2;
            }
            else
            {
                mat1cost = GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected);
                mat2cost = 0;
            }
            _view.SetMat1Cost(ItemInformationManager.instance[mat1].itemName, mat1cost, DataShortcut.M_BagData.GetItemTimes(mat1));
            _view.SetMat2Cost(ItemInformationManager.instance[mat2].itemName, mat2cost, DataShortcut.M_BagData.GetItemTimes(mat2));
            // The button is enabled only when gold and both materials cover their costs. A zero
            // mat2 cost passes whenever the held count is not negative.
            _view.SetForceButtonActive(DataShortcut.GetMyDetail().M_GoldCash >= GetForceGoldCount(DataShortcut.M_StarForceData.M_QualitySelected)
                                    && DataShortcut.M_BagData.GetItemTimes(mat1) >= mat1cost
                                    && DataShortcut.M_BagData.GetItemTimes(mat2) >= mat2cost);
        }
        else
        {
            _view.SetNoForce();
            _view.SetForceButtonActive(false);
        }
    }

    private int GetForceGoldCount(int quality)
    {
        // The config key is built from quality, so quality 3 reads "Strengthen_gold_3". A missing
        // entry yields 999, and a non-numeric value makes int.Parse throw.
        GlobalManager.GlobalData baseData = GlobalManager.instance["Strengthen_gold_" + quality];
        return baseData != null ? int.Parse(baseData.value) : 999;
    }

    private int GetMatCost(int quality)
    {
        // Same scheme under "Strengthen_soul_": a missing entry gives 999, which in practice
        // blocks the button.
        GlobalManager.GlobalData baseData = GlobalManager.instance["Strengthen_soul_" + quality];
        return baseData != null ? int.Parse(baseData.value) : 999;
    }

    void OnFilterQualityClick(params object[] objs)
    {
        int index = (int)objs[0];
        bool isChecked = (bool)objs[1];
        // Indexes 0 to 5 map to BAGQUALITY1 to BAGQUALITY6; any other index changes nothing.
        switch (index)
        {
            case 0:
                itemFilter.SetCondition(FilterType.BAGQUALITY1, isChecked);
                break;
            case 1:
                itemFilter.SetCondition(FilterType.BAGQUALITY2, isChecked);
                break;
            case 2:
                itemFilter.SetCondition(FilterType.BAGQUALITY3, isChecked);
                break;
            case 3:
                itemFilter.SetCondition(FilterType.BAGQUALITY4, isChecked);
                break;
            case 4:
                itemFilter.SetCondition(FilterType.BAGQUALITY5, isChecked);
                break;
            case 5:
                itemFilter.SetCondition(FilterType.BAGQUALITY6, isChecked);
                break;
        }
    }

    /// <summary>
    /// Only the condition is stored here; the list stays as it is until FILTER_CONFIRM runs
    /// OnFilterConfirmClick.
    /// </summary>
    void OnFilterTemporaryClick(params object[] objs)
    {
        bool isChecked = (bool)objs[0];
        itemFilter.SetCondition(FilterType.TEMPORARY, isChecked);
    }

    void OnFilterForeverClick(params object[] objs)
    {
        bool isChecked = (bool)objs[0];
        itemFilter.SetCondition(FilterType.FOREVER, isChecked);
    }

    void OnFilterKeyWordSubmit(params object[] objs)
    {
        string _keyWord = objs[0].ToString();
        // The keyword is stored like the other conditions and applied on the next confirm.
        itemFilter.SetKeyword(_keyWord);
    }

    void OnFilterConfirmClick(params object[] objs)
    {
        OnFilterFinish(itemFilter.GetResult());
    }
}
