/*
 * Drives the gift-sending panel. It takes the target dynamic id and member id at creation, fills
 * the view with the gift-shop item codes, and reacts to item clicks, count changes and the send
 * button. Each selection or count change recomputes the diamond price from how many of that item
 * the bag already holds. Sending greys the send button until the reply event restores it. A
 * successful reply writes the returned diamond balance and item count back into local data, shows
 * a prompt and asks the comment list to refresh.
 */
using UnityEngine;

public class FriendsGiftSendControl : BaseViewControl<FriendsGiftSendView>
{
    private int m_count;             //购买物品数量
    private int m_selectItemCode;    //选中道具的itemCode
    /// <summary>
    /// Holds the shop row of the selected item and is set on every item click. SetBuyInfo and
    /// FriendsSendGift both read it, so an item must be selected before either runs.
    /// </summary>
    private ShopInformationManager.ShopInformation m_shopInformation;

    private int m_dynamicId = -1;            //赠送的动态id
    private long m_memberID = -1;          //赠送对象的memberid

    protected override void OnInit()
    {
        DataShortcut.M_FriendsGiftSendData.SetItemCodes();
    }

    //objs 参数 依次为，动态ID 送礼对象的memberid
    protected override void OnCreateView(params object[] objs)
    {
        // Callers must pass an int and then a long, in this order. Any other boxed type makes
        // these casts throw.
        m_dynamicId = (int)objs[0];
        m_memberID = (long)objs[1];
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRIENDSGIFT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSGIFT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSGIFT_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, OnShopListCellClick);
        AddSingleViewEvent(GameEvent.FRIENDSGIFT_VIEW_CHANGEBUYCOUNT, OnChangeBuyCount);
        AddSingleViewEvent(GameEvent.FRIENDSGIFT_VIEW_SENDCLICK, OnSendGiftClick);
        AddSingleViewEvent(GameEvent.FRIENDSGIFT_VIEW_SENDGIFT_ACK, OnSendGiftAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            //设置shopType 发消息时使用
            DataShortcut.M_ShopData.SetShopType(ShopType.FriendsGift);

            // RefreshItems reads the list that OnInit filled. Its first entry is also selected
            // below, so the gift shop must list at least one item.
            acn.RefreshItems(DataShortcut.M_FriendsGiftSendData.M_ItemCodes);

            //设置对方userName
            acn.SetReceiverName(DataShortcut.M_FriendsBlogUserData.GetInformation(m_memberID).NickName);

            acn.SetDiamondCount(DataShortcut.GetMyDatail().M_DiamondCash);

            //默认展示第一个道具
            OnShopListCellClick(DataShortcut.M_FriendsGiftSendData.M_ItemCodes[0]);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsGift View Missing!");
        }
    }

    //点击道具 收到消息 
    private void OnShopListCellClick(params object[] objs)
    {
        m_selectItemCode = (int)objs[0];
        DataShortcut.M_ShopData.m_ItemCodeSelected = m_selectItemCode;

        int productId = DataShortcut.M_ShopData.GetDefaultProductId(m_selectItemCode);
        // The shop row comes from the item code's default product. SetBuyInfo shows the weight and
        // message of this same product.
        m_shopInformation = Singleton<ShopInformationManager>.instance[productId];

        // Each new selection resets the count to one, dropping any count typed for the previous
        // item.
        SetBuyInfo(1);

        // Every cell reruns its display, so only the newly selected one shows its price and owned
        // count.
        acn.RefreshCell();
    }

    private void SetBuyInfo(int cnt)
    {
        m_count = cnt;
        int productId = DataShortcut.M_ShopData.GetDefaultProductId(m_selectItemCode);

        int weight = Singleton<FriendsGiftInfoModel>.instance.GetWeight(productId.ToString());
        int times = DataShortcut.M_BagData.GetItemTimes(m_shopInformation.itemCode);

        // Owned items are spent first and only the shortfall is priced. Owning 2 and sending 5 at
        // cost 10 gives (5 - 2) * 10 = 30, while owning 5 and sending 3 gives 0.
        int price = (times >= m_count) ? 0 : (m_count - times) * m_shopInformation.cost;

        string message = Singleton<FriendsGiftInfoModel>.instance.GetMessage(productId.ToString());
        acn.SetBuyInfo(price, weight * m_count, m_count, message);
    }

    //修改购买数量 收到消息 
    private void OnChangeBuyCount(params object[] objs)
    {
        int cnt = (int)objs[0];
        SetBuyInfo(cnt);
    }

    //点击赠送 点击赠送按钮 发送消息
    private void OnSendGiftClick(params object[] objs)
    {
        string message = (string)objs[0];
        FriendsSendGift(message);
    }

    //赠送回应
    private void OnSendGiftAck(params object[] objs)
    {
        // Re-enables the send button greyed by FriendsSendGift, whatever the result code is.
        acn.SetSendState(true);

        // Zero means success. Any other value is shown through the error string lookup.
        int ret = (int)objs[0];
        if (ret == 0)
        {
            // On success, the payload carries the new diamond balance, the product id and the
            // remaining item count at indexes 1 to 3.
            int retDiamond = (int)objs[1];
            int productId = (int)objs[2];
            int retTimes = (int)objs[3];

            DataShortcut.GetMyDatail().SetDiamondCash(retDiamond);
            acn.SetDiamondCount(retDiamond);

            ShopInformationManager.ShopInformation shopBase = Singleton<ShopInformationManager>.instance[productId];
            ItemInformationManager.ItemInformation itemBase = Singleton<ItemInformationManager>.instance[shopBase.itemCode];

            //更新背包信息
            BagInformation bagBase = DataShortcut.M_BagData.GetBagInfoByItemcode(shopBase.itemCode);
            // With no bag entry for the item, the returned count is not stored locally.
            if (bagBase != null)
            {
                bagBase.SetTimes(retTimes);
            }

            //弹出赠送成功窗口
            string info = UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_SENDGIFT_SUCCESS];
            PromptDlg.getInstance.initSimple(info, -250);

            //刷新评论列表
            if (m_dynamicId != 0)
            {
                // Skipped only when the dynamic id is exactly 0. The -1 left by Reset is not 0, so
                // it still fires the refresh.
                Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDSBLOGCOMMENTLIST_REFRESHAFTERSEND, m_dynamicId, CommentType.Gift);
            } 
        }
        else
        {
            //赠送失败
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(ret), -250);
        }
    }


    //发送赠送消息
    private void FriendsSendGift(string message)
    {
        //如果正在发送中 拒绝操作
        if (DataShortcut.M_FriendsGiftSendData.M_IsWaitAck)
        {
            return;
        }

        int times = DataShortcut.M_BagData.GetItemTimes(m_shopInformation.itemCode);
        // Diamonds are checked only when the bag lacks enough items, and only against the
        // shortfall times costMoney. Owning 2 and sending 5 needs 3 * costMoney.
        if (times < m_count && DataShortcut.GetMyDatail().M_DiamondCash < m_shopInformation.costMoney * (m_count - times))
        {
            //钻石不足
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_34, -250);
            return;
        }
        // Greys the button so the send cannot be clicked again until OnSendGiftAck restores it.
        acn.SetSendState(false);

        // Sends the selected product, count, dynamic id, member id and typed message.
        FriendsBlogMsg.SendGift(m_shopInformation.productID, m_count, m_dynamicId, m_memberID, message);
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        // Returns both ids to -1, so a later open must supply fresh ones through OnCreateView.
        m_memberID = -1;
        m_dynamicId = -1;
    }
}
