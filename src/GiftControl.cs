/*
 * Specializes the room shop controller for the gift shop. It registers the gift view's create,
 * open and close events and the send-present reply. When the view initializes it builds the gift
 * titles, and it turns buy and use actions into a present request for the currently selected room
 * slot. Each override acts only when the active shop type is Gift. Buying and using each show a
 * confirmation dialog unless the player ticked that dialog's hint box, which is stored in
 * GiftData. A successful buy goes straight on to sending the bought item.
 */
using System;
using UnityEngine;

/// <summary>
/// 礼物商店界面管理器
/// </summary>
public class GiftControl : RoomShopControl
{
    protected override void OnInit() { }

    protected override void AddEvent()
    {
        // The base events are registered first so the shared shop events stay active alongside the
        // gift-specific ones.
        base.AddEvent();
        AddCreateViewEvent(GameEvent.GIFT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.GIFT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.GIFT_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SEND_PRESENT_ACK, OnSendPresentAck);
    }

    protected override void OnCreateView(params object[] objs) { }

    protected override void OnInitView(params object[] objs)
    {
        // acn is the bound view; when it is null the titles cannot be built, so only an error is
        // logged.
        if (acn != null)
            InitTitlesByShopType(ShopType.Gift);
        else
            Singleton<LogManager>.instance.DebugLogError("Gift View Missing!");
    }

    protected override void OnUpdate() { }

    public override void Reset() { }

    protected override void RefreshTitle(int title)
    {
        if (m_CurActivityShopType == ShopType.Gift)
        {
            RoomShopData shopData = DataShortcut.M_RoomShopData;
            string titleName = shopData.GetTypeTitleName(title);
            // When the title matches the one recorded as waiting to open, the selection and both
            // list refreshes are skipped.
            if (shopData.M_WaitOpenTitle != titleName)
            {
                // The selection is stored before RefreshTypeList so the type list can read the new
                // value; then the item list is replaced by that title's items.
                DataShortcut.M_RoomShopData.SetTypeSelected(m_CurActivityShopType, title);
                acn.RefreshTypeList();
                acn.SetItemList(DataShortcut.M_RoomShopData.GetItemsByType(m_CurActivityShopType, title));
            }
        }
    }

    protected override void OnBuyNoticeDlg(ItemInformationManager.ItemInformation itemInfo, ShopInformationManager.ShopInformation shopInfo)
    {
        if (m_CurActivityShopType == ShopType.Gift)
        {
            if (!DataShortcut.M_GiftData.M_BuyHint)
            {
                // The format arguments are the cost, a currency name chosen by costType (0 picks
                // the first language key, any other value the second), the item name and the
                // nickname in the selected slot.
                string tips = string.Format(UserMgr.getInstance.languageReader["GIFT_BUY_TIPS"], shopInfo.cost.ToString(), (shopInfo.costType == 0) ? UserMgr.getInstance.languageReader["LANGUUAGE_KEY_12"] : UserMgr.getInstance.languageReader["LANGUUAGE_KEY_13"], itemInfo.itemName, DataShortcut.M_RoomData.GetNickName(DataShortcut.M_RoomData.M_SlotSelected));
                // productID travels as the dialog's string parameter and comes back to
                // OnBuyConfirmClick; ticking the box calls OnBuyHintCheck, so later buys skip the
                // dialog.
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, tips, OnBuyConfirmClick, null, false, shopInfo.productID.ToString(), string.Empty, string.Empty, OnBuyHintCheck);
            }
            else
                OnBuyConfirmClick(shopInfo.productID.ToString());
        }
    }

    protected override void OnUseNoticeDlg(ItemInformationManager.ItemInformation itemInfo, ShopInformationManager.ShopInformation shopInfo)
    {
        if (m_CurActivityShopType == ShopType.Gift)
        {
            if (!DataShortcut.M_GiftData.M_UseHint)
            {
                string tips = string.Format(UserMgr.getInstance.languageReader["GIFT_USE_TIPS"], DataShortcut.M_RoomData.GetNickName(DataShortcut.M_RoomData.M_SlotSelected), itemInfo.itemName);
                // itemCode is passed as the dialog parameter so that OnUseConfirmClick can parse
                // it back into an int.
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, tips, OnUseConfirmClick, null, false, shopInfo.itemCode.ToString(), string.Empty, string.Empty, OnUseHintCheck);
            }
            else
                OnUseConfirmClick(shopInfo.itemCode.ToString());
        }
    }

    protected override void OnUseConfirmClick(string param)
    {
        if (m_CurActivityShopType == ShopType.Gift)
        {
            // Int32.Parse throws on text that is not a number; every caller in this class passes
            // an int's ToString.
            int itemCode = Int32.Parse(param);
            // The slot index is cast to byte for the request, so only values 0 to 255 survive
            // unchanged.
            GiftMessage.SendPresentReq((byte)DataShortcut.M_RoomData.M_SlotSelected, itemCode);
        }
    }

    protected override void OnBuyItemSuccess(params object[] objs)
    {
        if (m_CurActivityShopType == ShopType.Gift)
        {
            // objs[0] is a shop index whose itemCode is sent at once, so a bought gift is
            // presented without a second confirmation.
            int selected = (int)objs[0];
            int itemCode = Singleton<ShopInformationManager>.instance[selected].itemCode;
            OnUseConfirmClick(itemCode.ToString());
        }
    }

    private void OnSendPresentAck(params object[] objs)
    {
        // The payload order (errCode, slot, count) matches the TriggerEvent in
        // GiftMessage.SendPresentAck.
        int errCode = (int)objs[0];
        byte slot = (byte)objs[1];
        int count = (int)objs[2];
        // A zero error code passes the server's count to RefreshCount; any other code shows the
        // matching error string in a prompt.
        if (errCode == 0)
            RefreshCount(count);
        else
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errCode), -250f);
    }

    private void OnBuyHintCheck(bool check)
    {
        DataShortcut.M_GiftData.SetBuyHint(check);
    }

    private void OnUseHintCheck(bool check)
    {
        DataShortcut.M_GiftData.SetUseHint(check);
    }
}
