/*
 * Controller for the current-season reward screen. When the view announces itself open, OnInitView
 * fills the rank lists, requests friend ranks, and writes each product of the current season's
 * shop into its slot along with price, limits and owned state. Selecting a slot stores its index
 * and may show the avatar wearing the item. Exchange is checked against that index and the coin
 * balance, then confirmed and sent. Acks, coin changes and rank updates refresh the bag data,
 * owned marks, coin label and animations.
 */
using UnityEngine;

public class ActiveCurrentSeasonControl : BaseViewControl<ActiveCurrentSeasonView>
{
    private RoleInfo m_RoleInfo;
    /// <summary>
    /// Index of the selected slot in m_ShopSeasonInfo.M_ShopProductInfo, or -1 when none is
    /// selected.
    /// </summary>
    private int m_ProductIndex = -1;
    /// <summary>
    /// Current season's shop, cached in OnInitView and read by slot index for selection, exchange
    /// and refreshes.
    /// </summary>
    private ActiveRewardData.ShopSeasonInfo m_ShopSeasonInfo;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ACTIVECURRENTSEASON_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ACTIVECURRENTSEASON_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ACTIVECURRENTSEASON_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.ACTIVECURRENTSEASON_REWARD_CHECK, OnRewardCellClick);
        AddSingleViewEvent(GameEvent.ACTIVECURRENTSEASON_EXCHANGE_CLICK, OnExchangeClick);
        AddSingleViewEvent(GameEvent.DAILYTASK_EXCHANGE_ACK, OnDailyTaskExchangeAck);
        AddSingleViewEvent(GameEvent.ACTIVETASK_ACTIVECOIN_CHANGE,OnActiveCoinChange);
        AddSingleViewEvent(GameEvent.DAILYTASK_FRIENDRANK_INFO,OnRankInfoChange);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.SetRankListDataCollection(DataShortcut.M_ActiveRewardData.GetRankListDataCollection());
            ActiveTaskMessage.DailyTaskFriendRankReq();

            // With no current season the method stops here, leaving the slots, owned marks and
            // coin label unset.
            m_ShopSeasonInfo = DataShortcut.M_ActiveRewardData.GetCurrentSeasonShopInfo();
            if (m_ShopSeasonInfo == null)
            {
                return;
            }

            for (int i = 0; i < m_ShopSeasonInfo.M_ShopProductInfo.Count; i++)
            {
                ActiveShopProductInfo shopProductInfo = m_ShopSeasonInfo.M_ShopProductInfo[i];
                ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[shopProductInfo.GetProductIDByGender(DataShortcut.GetMyDatail().M_Gender)];
                int rewardTimes = 0;
                string itemName = Singleton<ItemInformationManager>.instance[shopInfo.itemCode].itemName;

                // The count shown under the item is zero when both limits are -1. Otherwise it is
                // the quantity times the day limit if that is positive, else times the times
                // limit. Quantity 2 with dayLimit 7 gives 14, and with dayLimit -1 and timesLimit
                // 3 it gives 6.
                if (shopInfo.dayLimit == -1 && shopInfo.timesLimit == -1)
                {
                    rewardTimes = 0;
                }
                else
                {
                    rewardTimes = shopProductInfo.m_Quantity * (shopInfo.dayLimit > 0 ? shopInfo.dayLimit : shopInfo.timesLimit);
                }
                acn.SetActiveReward(i, shopProductInfo.GetItemCodeByGender(DataShortcut.GetMyDatail().M_Gender), rewardTimes, shopProductInfo.m_OriginalPrice, shopInfo.M_DaysLimit, itemName);

                BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(shopInfo.itemCode);
                // A slot is marked owned only when the bag holds the item with the forever flag
                // set.
                bool isOwn = bagInfo != null && bagInfo.M_IsForever;
                acn.SetRewardOwnState(i, isOwn);
            }

            OnActiveCoinChange();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ActiveCurrentSeason View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        m_ProductIndex = -1;
    }

    /// <summary>
    /// objs holds the slot index and the checkbox's new state; unchecking a slot clears the
    /// selection.
    /// </summary>
    private void OnRewardCellClick(params object[] objs)
    {
        int cellIndex = (int)objs[0];
        bool isSelected = (bool)objs[1];
        if (isSelected)
        {
            m_ProductIndex = cellIndex;
            ActiveShopProductInfo shopProduct = m_ShopSeasonInfo.M_ShopProductInfo[m_ProductIndex];
            int itemCode = shopProduct.GetItemCodeByGender(DataShortcut.GetMyDatail().M_Gender);

            int bigType = Singleton<ItemInformationManager>.instance[shopProduct.GetItemCodeByGender(DataShortcut.GetMyDatail().M_Gender)].bigType;
            // Only items with bigType 0 are tried on: the player's role info equips the item and
            // the view shows that avatar.
            if (bigType == 0)
            {
                RoleInfo roleInfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
                roleInfo.EquipMainRolePart(itemCode, 0, 0);
                acn.ShowAvatar(roleInfo);
            }
        }
        else
        {
            m_ProductIndex = -1;
        }
    }

    private void OnExchangeClick(params object[] objs)
    {
        // With nothing selected the player only sees a notice, and no request is sent.
        if (m_ProductIndex == -1)
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["ACTIVETASK_NOREWARDSELECTED"]);
            return;
        }

        ActiveShopProductInfo productInfo = m_ShopSeasonInfo.M_ShopProductInfo[m_ProductIndex];
        // Compares the original price with the active coin balance; equal values pass.
        if (productInfo.m_OriginalPrice > DataShortcut.M_ActiveRewardData.M_ActiveCoin)
        {
            acn.SetPanelActiveCoinNotEnoughActive(true);
        }
        else
        {
            int productID = productInfo.GetProductIDByGender(DataShortcut.GetMyDatail().M_Gender);
            string reward = CommonUtil.GetRewardMessage(productID, productInfo.m_Quantity);
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, string.Format(UserMgr.getInstance.languageReader["ACTIVETASK_EXCHANGE_CONFIRM"], reward, productInfo.m_OriginalPrice), delegate ()
            {
                // The callback reads m_ProductIndex when the player confirms, not when the dialog
                // opens. It sends that index as a byte along with the season ID.
                ActiveTaskMessage.DailyTaskExchangeReq(DataShortcut.M_ActiveRewardData.M_CurrentSeasonID, (byte)m_ProductIndex);
            }, null, true);
        }
    }

    private void OnDailyTaskExchangeAck(params object[] objs)
    {
        // objs carries the result, the reward item code, the type and the quality, in that order.
        // Result 0 means success; any other result is shown as an error string.
        int result = (int)objs[0];
        if (result == 0)
        {
            int reward = (int)objs[1];
            int type = (int)objs[2];
            int quality = (int)objs[3];
            ResolveItemInfo resolveInfo = null;
            // Resolve info is looked up only when type and quality are both -1. A resolve entry
            // with a non-zero item code records the reward with that code and its times, without
            // adding to the bag. Otherwise the item goes into the bag and into the reward list.
            if (type == -1 && quality == -1)
            {
                resolveInfo = DataShortcut.M_BagData.GetResolveInfoByItemCode(reward);
            }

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

            SetRewardAniState();

            // Owned marks are recomputed for every slot after the bag changes.
            for (int i = 0; i < m_ShopSeasonInfo.M_ShopProductInfo.Count; i++)
            {
                ActiveShopProductInfo shopProductInfo = m_ShopSeasonInfo.M_ShopProductInfo[i];
                ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance[shopProductInfo.GetProductIDByGender(DataShortcut.GetMyDatail().M_Gender)];

                BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(shopInformation.itemCode);
                bool isOwn = bagInfo != null && bagInfo.M_IsForever;
                acn.SetRewardOwnState(i, isOwn);
            }
            SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems(null, false);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
        }
    }

    private void OnActiveCoinChange(params object[] objs)
    {
        acn.SetMyActiveCoin(DataShortcut.M_ActiveRewardData.M_ActiveCoin);
        SetRewardAniState();
    }

    private void OnRankInfoChange(params object[] objs)
    {
        // Rank data is recomputed first, so the label shows the fresh rank and coin.
        DataShortcut.M_ActiveRewardData.FriendRankInfoChange();
        acn.SetMyRank(DataShortcut.GetMyDatail().M_NickName, DataShortcut.M_ActiveRewardData.M_MyRank, DataShortcut.M_ActiveRewardData.M_MyRankActiveCoin);
    }

    /// <summary>
    /// Plays the highlight tween on each slot whose original price fits within the balance and
    /// stops it on the others. A price of 300 stops with 250 coins and plays with 300.
    /// </summary>
    private void SetRewardAniState()
    {
        if (m_ShopSeasonInfo == null)
        {
            return;
        }

        for (int i = 0; i < m_ShopSeasonInfo.M_ShopProductInfo.Count; i++)
        {
            ActiveShopProductInfo shopProductInfo = m_ShopSeasonInfo.M_ShopProductInfo[i];
            bool isPlay = shopProductInfo.m_OriginalPrice <= DataShortcut.M_ActiveRewardData.M_ActiveCoin;
            acn.SetRewardAniState(i, isPlay);
        }
    }
}
