/*
 * Controller for the season reward shop list. On open it binds the seasons collection, resets the
 * view and builds a preview role from the player's role info. Clicking a product cell moves the
 * selection to that row and either tries the item on the preview or shows its tips. Clicking a
 * cell's exchange button checks the current price against the coin balance, confirms, then sends
 * the request. The exchange ack updates the bag and reward data, refreshes the list and shows the
 * rewards.
 */
using UnityEngine;

public class ActiveRewardControl : BaseViewControl<ActiveRewardView>
{
    private RoleInfo m_RoleInfo;

    /// <summary>
    /// Item code the preview currently wears as a try-on, or -1.
    /// </summary>
    private int lastItemCode = -1;
    /// <summary>
    /// Season row index of the last selection, or -1.
    /// </summary>
    private int lastIndex = -1;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ACTIVEREWARD_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ACTIVEREWARD_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ACTIVEREWARD_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.ACTIVEREWARD_CELLEXCHANGE_CLICK, OnCellExchangeClick);
        AddSingleViewEvent(GameEvent.DAILYTASK_EXCHANGE_ACK, OnExchangeAck);
        AddSingleViewEvent(GameEvent.ACTIVEREWARD_CELLBG_CLICK, OnCellProductClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.SetListDataCollection(DataShortcut.M_ActiveRewardData.GetShopSeasonDataCollection());
            acn.RestView();

            m_RoleInfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
            acn.CreatRole(m_RoleInfo);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ActiveReward View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        // Clears the highlighted product in the last row. The preview's worn item is not removed
        // here, only forgotten.
        if(lastIndex != -1)
        DataShortcut.M_ActiveRewardData.GetShopSeasonDataCollection().GetDataValueAt(lastIndex).SetSelect(-1);

        lastIndex = -1;
        lastItemCode = -1;
    }

    private void OnCellProductClick(params object[] objs)
    {
        // The previous row's highlight is cleared first, because selection is stored per row and a
        // new click may land in another row.
        if (lastIndex != -1)
        DataShortcut.M_ActiveRewardData.GetShopSeasonDataCollection().GetDataValueAt(lastIndex).SetSelect(-1);
        // objs holds the season row index and the product index within that row.
        int seasonNo = (int)objs[0];
        int index = (int)objs[1];
        AvatarInfo mainAvatar = DataShortcut.GetMyDatail().GetAvatarInfo();
        int seasonID = DataShortcut.M_ActiveRewardData.GetShopSeasonDataCollection().GetDataValueAt(seasonNo).M_SeasonID;
        int itemCode = DataShortcut.M_ActiveRewardData.GetSeasonShopInfo(seasonID).M_ShopProductInfo[index].GetItemCodeByGender(DataShortcut.GetMyDatail().M_Gender);

        DataShortcut.M_ActiveRewardData.GetShopSeasonDataCollection().GetDataValueAt(seasonNo).SetSelect(index);
        DataShortcut.M_ActiveRewardData.GetShopSeasonDataCollection().AcceptChanges();

        // Decides whether the clicked item is put on. It becomes false only when the clicked item
        // is the one being taken off, so clicking a worn item again removes it.
        bool isAbandonItem = true;

        if (lastIndex != -1 && lastItemCode != -1)
        {
            ItemInformationManager.ItemInformation lastItem = Singleton<ItemInformationManager>.instance[lastItemCode];
            if (lastItem.bigType == 0)
            {
                m_RoleInfo.M_MainAvatar.UnEquipItem(lastItemCode, mainAvatar.GetEquipItemsDic());
                isAbandonItem = lastItemCode != itemCode;
                lastItemCode = -1;
            }
        }

        lastIndex = seasonNo;
        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
        // Trace: clicking wearable A puts it on and remembers it. Clicking A again removes it and
        // shows its tips, and a third click puts it on again. A non-wearable item always shows its
        // tips.
        if (item.bigType == 0 && isAbandonItem)
        {
            lastItemCode = itemCode;
            m_RoleInfo.EquipMainRolePart(itemCode, Singleton<ItemInformationManager>.instance[itemCode].quality, 0);
        }
        else
        {
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice", 0f);
        }

        // The avatar is refreshed in every case, so a removed try-on disappears even when tips are
        // shown instead.
        acn.RefreshRoleAvatar(m_RoleInfo.M_MainAvatar);
    }

    private void OnCellExchangeClick(params object[] objs)
    {
        ActiveRewardData.ShopSeasonInfo seasonInfo = DataShortcut.M_ActiveRewardData.GetShopSeasonDataCollection().GetDataValueAt((int)objs[0]);
        int seasonID = seasonInfo.M_SeasonID;
        ActiveShopProductInfo productInfo = seasonInfo.M_ShopProductInfo[(int)objs[1]];
        // This screen compares m_CurrentPrice with the balance; equal values pass.
        if (productInfo.m_CurrentPrice > DataShortcut.M_ActiveRewardData.M_ActiveCoin)
        {
            acn.SetPanelActiveCoinNotEnoughActive(true);
        }
        else
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, string.Format(UserMgr.getInstance.languageReader["ACTIVETASK_EXCHANGE_CONFIRM"], CommonUtil.GetRewardMessage(productInfo.GetProductIDByGender(DataShortcut.GetMyDatail().M_Gender), productInfo.m_Quantity), productInfo.m_CurrentPrice), delegate ()
            {
                // objs and seasonID are captured, so the request uses the season ID and product
                // index from the click.
                ActiveTaskMessage.DailyTaskExchangeReq(seasonID, (byte)(int)objs[1]);
            }, null, true);
        }
    }

    private void OnExchangeAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            int reward = (int)objs[1];
            int quality = (int)objs[3];
            int type = (int)objs[2];
            ResolveItemInfo resolveInfo = null;
            if(type == -1 && quality == -1)
            {
                resolveInfo = DataShortcut.M_BagData.GetResolveInfoByItemCode(reward);
            }
            
            // Same reward routing as the current-season screen: resolve info applies only when
            // type and quality are both -1.
            if (resolveInfo != null && resolveInfo.itemCode != 0)
            {
                DataShortcut.M_RewardItemData.AddRewardItem(reward, type, quality, resolveInfo.itemCode, resolveInfo.times);
            }
            else
            {
                DataShortcut.M_BagData.AddItemToBag(reward, type, 0, string.Empty, 0, 0, 0);
                DataShortcut.M_BagData.AddReward(reward, type, quality);
                DataShortcut.M_RewardItemData.AddRewardItem(reward, type, quality, 0, 0);
            }

            // Called after the bag and reward data change, so the list refresh sees the new state.
            DataShortcut.M_ActiveRewardData.GetShopSeasonDataCollection().AcceptChanges();
            SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems(null, false);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
        }
    }
}
