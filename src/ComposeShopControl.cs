/*
 * Drives the compose shop screen: it registers the view's GameEvents, loads the Compose item list
 * into the shared filter and tracks the selected product in m_CurPId, which is -1 when nothing is
 * selected. Selecting an item asks ComposeShopData to rebuild the material list for that item's
 * default product, which also recomputes whether it can be bought. The view's material grid and
 * confirm button are then refreshed from that result. Bag material counts are copied into
 * ComposeShopData before any such rebuild. After a successful purchase they are read again, so the
 * selection is re-evaluated against the new counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComposeShopControl : ShopControl<ComposeShopView>
{
    /// <summary>
    /// Taken once when the control is constructed, so it keeps pointing at the same data object.
    /// </summary>
    private ComposeShopData m_Data = DataShortcut.M_ComposeShopData;
    private int m_CurPId;
    // Use this for initialization
    protected override void OnInit()
    {
        m_Data.Init();
    }

    protected override void OnAddShopEvent()
    {
        AddCreateViewEvent(GameEvent.COMPOSESHOP_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.COMPOSESHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.COMPOSESHOP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.COMPOSESHOP_CONFIG_BUY, OnConfigBuyClick);
        AddSingleViewEvent(GameEvent.COMPOSESHOP_SEND_MESSAGE, OnSendComposeReq);
        AddSingleViewEvent(GameEvent.BACKPACK_GET_ITEMS_ACK, OnBuySuccessAck);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, USER_PROPERTY_CHANGE);
        AddSingleViewEvent(GameEvent.COMPOSESHOP_MAT_ITEM_CLICK, OnMatItemClick);
    }

    protected override void OnInitShop()
    {
        // acn is the view reference the base shop control holds. Without it the shop cannot be set
        // up, and only an error is logged.
        if (acn != null)
        {
            Reset();
            ShopData shopData = DataShortcut.M_ShopData;
            shopData.SetShopType(ShopType.Compose);
            itemFilter.SetDataSource(shopData.GetItemCodesByShop());
            OnItemTypeAllClick();
            // Material counts must be recorded before any product is selected, because
            // ComposeShopData reads them to decide whether an item can be bought.
            RefreshMatCount();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
            // The reply arrives in OnGetTimeProductIdAck, which filters the list again with the
            // updated shop data.
            base.OnGetTimeProductIdReq(shopData.M_ShopType);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("NewComposeShop View Missing!");
        }
    }

    protected override void OnCreateView(params object[] objs)
    {
        if (DataShortcut.M_GetGameSettingData.IsFirstEnter(GameHelpScene.ComposeShop))
        {
            acn.OpenGameHelp();
        }
    }

    protected override void OnUpdate()
    {
    }

    protected override void OnGetTimeProductIdAck(params object[] objs)
    {
        ShopData shopData = DataShortcut.M_ShopData;
        itemFilter.SetDataSource(shopData.GetItemCodesByShop());
        OnFilterFinish(itemFilter.GetResult());
    }

    protected override void RefreshShopList(List<int> itemInList)
    {
        base.RefreshShopList(itemInList);
        // Rebuilding the list drops any previous selection, so the material view never describes
        // an item that is no longer shown.
        ClearSelectedData();
    }

    protected override void OnListCellClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        // Clicking the selected item again deselects it; the preview below runs in either case.
        if (DataShortcut.M_ShopData.m_ItemCodeSelected == itemCode)
        {
            ClearSelectedData();
        }
        else //未选中左侧选项, 选中他
        {
            DataShortcut.M_ShopData.m_ItemCodeSelected = itemCode;
            LoadSelectedData(itemCode);
        }

        //预览道具
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        // Only items with bigType 0 go on the preview avatar, and an item that is already worn is
        // not equipped twice.
        if (itemInfo.bigType == 0)
        {
            if (DataShortcut.M_ShopData.M_AvatarInfoRole.IsEquip(itemCode))
            {
                //Null Do
            }
            else
            {
                DataShortcut.M_ShopData.M_AvatarInfoRole.EquipItem(itemCode, itemInfo.quality);
            }
            RefreshRoleAvatar(DataShortcut.M_ShopData.M_AvatarInfoRole);
        }
        RefreshShopCells();
    }

    private void LoadSelectedData(int itemCode)
    {
        m_CurPId = DataShortcut.M_ShopData.GetDefaultProductId(itemCode);
        // GetMatListCountByPId rebuilds the material list and the can-buy flag, so it must run
        // before GetCanBuyCurItem is read.
        acn.ShowMatView(m_Data.GetMatListCountByPId(m_CurPId));
        acn.RefreshConfigButton(m_Data.GetCanBuyCurItem());
    }

    private void RefreshSelectedData()
    {
        acn.ShowMatView(m_Data.GetMatListCountByPId(m_CurPId));
        acn.RefreshConfigButton(m_Data.GetCanBuyCurItem());
    }

    private void ClearSelectedData()
    {
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        // -1 marks that nothing is selected; OnConfigBuyClick and OnBuySuccessAck check for it.
        m_CurPId = -1;
        acn.ShowMatView(0);
        acn.RefreshConfigButton(false);
    }

    private void RefreshMatCount()
    {
        string[] matItemCode = Singleton<GlobalManager>.instance.M_ComposeShopMatItemCode;
        BagData bag = DataShortcut.M_BagData;
        int itemCode;
        BagInformation bagInfo;
        int count = 0;
        foreach (string s in matItemCode)
        {
            itemCode = int.Parse(s);
            bagInfo = bag.GetBagInfoByItemcode(itemCode);
            // A material missing from the bag counts as zero. A code that is not an integer makes
            // int.Parse throw.
            count = bagInfo == null ? 0 : bagInfo.GetTimes();
            m_Data.SetMatCountByItemCode(itemCode, count);
        }
        RefreshMoneyLabel();
    }

    private void RefreshMoneyLabel()
    {
        acn.M_GoldLabel = DataShortcut.GetMyDatail().M_GoldCash;
        acn.M_DiamondLabel = DataShortcut.GetMyDatail().M_DiamondCash;
    }
    private void OnConfigBuyClick(params object[] objs)
    {
        if (!m_Data.GetCanBuyCurItem() || m_CurPId == -1)
        {
            return;
        }
        string content = string.Empty;
        int index = 1;
        // The list still holds the current product's materials from the last rebuild. Each line
        // gets a 1-based number, so two materials are numbered 1 and 2.
        foreach (ComposeMatCellInfo info in m_Data.GetCurDataDic())
        {
            content += string.Format(UserMgr.getInstance.languageReader["COMPOSESHOP_DIALOG_CONTENT"], index, info.Name, info.NeedCount);
            index++;
        }
        acn.ShowConfigDialog(content);
    }

    private void OnSendComposeReq(params object[] objs)
    {
        ShopMessage.OnComposeReq(m_CurPId);
    }

    private void OnBuySuccessAck(params object[] objs)
    {
        RefreshShopCells();
        // Counts are refreshed before RefreshSelectedData so the rebuilt material list and buy
        // button reflect the items just spent or gained.
        RefreshMatCount();
        if (m_CurPId != -1)
        {
            RefreshSelectedData();
        }
    }

    private void USER_PROPERTY_CHANGE(params object[] objs)
    {
        RefreshMoneyLabel();
    }

    private void OnMatItemClick(params object[] objs)
    {
        int index = (int)objs[0];
        ComposeMatCellInfo composeMatCellInfo = DataShortcut.M_ComposeShopData.GetComposeMatCellInfoByIndex(index);
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(composeMatCellInfo.ItemCode, "Notice", 0);
    }

    protected override void OnBtnRevertClick(params object[] objs)
    {
        base.OnBtnRevertClick(objs);
        ClearSelectedData();
        RefreshShopCells();
    }
}
