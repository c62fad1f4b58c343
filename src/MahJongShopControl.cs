/*
 * Controller for the mahjong shop view (acn). On init it refreshes the money labels, requests the
 * player's hand and stage bag items, builds a preview hand and selects the first tab. A tab index
 * maps through types to a MahJongShopType. That value divided by ten gives the item big type, and
 * together with its last digit it filters the shop's item codes and chooses how the preview
 * updates. Cell clicks toggle the selected item code and preview it. Buy and use replies refresh
 * the cells, and successful buys also update the coin display.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MahJongShopControl : BaseViewControl<MahJongShopView> {
    private MahJongShopType m_MahJongShopType;
    /// <summary>
    /// Indexed by the tab number the view sends, which is the button index plus one, so index 1
    /// (Hand) is the first tab. The order must match the tab buttons. Each value's tens digit is
    /// compared with an item big type elsewhere in this class.
    /// </summary>
    private MahJongShopType[] types = {
            MahJongShopType.None,
            MahJongShopType.Hand,
            MahJongShopType.Finger,
            MahJongShopType.Shouwan,
            MahJongShopType.CardBack,
            MahJongShopType.Table,
            MahJongShopType.Font,
            MahJongShopType.Best
        };

    // Hand
    private MJHandAvatarInfo handInfo;

    protected override void OnInit(){
    }

    protected override void AddEvent(){
        AddCreateViewEvent(GameEvent.MAHJONGSHOP_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MAHJONGSHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MAHJONGSHOP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK,new EventHandler(OnShopListCellClick));
        AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, new EventHandler(OnBuyItemAck));
        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, new EventHandler(OnListBuyClick));
        AddSingleViewEvent(GameEvent.MAHJONGSHOP_TYPEBTN_CLICK, new EventHandler(OnTypeBtnClick));
        AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK, new EventHandler(OnRefreshViewAck));
        AddSingleViewEvent(GameEvent.MAHJONGSHOP_USE_CLICK, new EventHandler(OnUseItemReq));
        AddSingleViewEvent(GameEvent.BACKPACK_DBLCLICK_ACK, new EventHandler(OnUseItemAck));
        AddSingleViewEvent(GameEvent.MAHJONGLOBBY_REFRESH_RELAXATIONCOIN, new EventHandler(RefreshRelaxation));
    }

    protected override void OnCreateView(params object[] objs){
    }

    protected override void OnInitView(params object[] objs){
        // acn is the bound view. Without it nothing is initialised and only an error is logged.
        if (acn != null) {
            OnRefreshMoney();
            //Init
            m_MahJongShopType = MahJongShopType.Hand;
            // -1 means nothing is selected, so no cell shows the selection mask when the shop
            // reopens.
            DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
            BackPackMessage.OnGetItemsByTypeReq((byte)ItemBigType.MJHand);
            BackPackMessage.OnGetItemsByTypeReq((byte)ItemBigType.MJStage);

            // The preview gets its own MJHandAvatarInfo built from the lobby's hand avatar.
            // OnRefreshPreview equips and unequips items on this object.
            handInfo = new MJHandAvatarInfo(DataShortcut.M_MahjongLobbyData.GetHandAvatar());
            acn.CreateMJHand(handInfo);
            // Selects the first tab through the same handler a click uses. That fills the grid and
            // updates the preview before the hand preview is shown.
            OnTypeBtnClick(new object[] { 1 });
            acn.ShowPreView(m_MahJongShopType);

        } else {
            Singleton<LogManager>.instance.DebugLogError("MahJongShop View Missing!");
        }
    }

    private void OnRefreshMoney(){
        UserDetail tempUserDetail = DataShortcut.GetMyDetail();
        MahjongLobbyData lobbyData = DataShortcut.M_MahjongLobbyData;
        // The two ticket labels show the bag's small and big deduction counts.
        acn.InitMoney(tempUserDetail.M_RelaxationCoin, tempUserDetail.M_DiamondCash, DataShortcut.M_BagData.GetSmallDeductionCount(), DataShortcut.M_BagData.GetBigDeductionCount());              
    }

    private void RefreshRelaxation(params object[] objs) {
        acn.RefreshRelaxation(DataShortcut.GetMyDetail().M_RelaxationCoin);
    }

    private void OnRefreshViewAck(params object[] objs){
        //刷新缓存
        acn.RefreshCell();
    }

    // 点击大类型按钮
    private void OnTypeBtnClick(params object[] objs){
        MahjongLobbyData lobbyData = DataShortcut.M_MahjongLobbyData;
        // objs[0] must be a boxed int inside the range of types. The view sends the button index
        // plus one.
        m_MahJongShopType = types[(int)objs[0]];
        acn.RefreshItems(SortByType(m_MahJongShopType));
        // Integer tens digit of the shop type: a value of 23 gives 2.3, which floors to big type
        // 2. Hand tabs preview with item code 0. Stage tabs preview the item currently dressed for
        // this shop type.
        int bigType = (int)Math.Floor((float)m_MahJongShopType/10f);
        if (bigType == (uint)ItemBigType.MJHand){
            OnRefreshPreview(0,false);
        }else if (bigType == (uint)ItemBigType.MJStage) {
            OnRefreshPreview(lobbyData.GetMyDressUp().GetItemCodeByMahJongShopType(m_MahJongShopType), false);
        }
    }

    // 点击Cell
    private void OnShopListCellClick(params object[] objs){
        int itemCode = (int) objs[0];
        // Clicking the selected cell again clears the selection to -1, and any other cell becomes
        // selected. The preview still runs with the clicked code, so for hand parts a second click
        // unequips the item again.
        DataShortcut.M_ShopData.m_ItemCodeSelected = DataShortcut.M_ShopData.m_ItemCodeSelected == itemCode ? -1 : itemCode;
        acn.RefreshCell();
        OnRefreshPreview(itemCode,true); 
    }

    private void OnRefreshPreview(int itemCode, bool isClickCell) {
        Singleton<LogManager>.instance.DebugLogError("itemCode is " + itemCode);
        //switch off Font
        if (m_MahJongShopType != MahJongShopType.Font) {
            acn.StopAllCoroutines();
        }
        switch (m_MahJongShopType) {
            case MahJongShopType.Hand:
                // Hand, Finger and Shouwan share one toggle. An equipped item is unequipped,
                // passing the lobby avatar's equipped items; otherwise the item is equipped. The
                // avatar is redrawn only for a real item code, not for the 0 used on tab switches.
                if (handInfo.IsEquip(itemCode)){
                    handInfo.UnEquipItem(itemCode, DataShortcut.M_MahjongLobbyData.GetHandAvatar().GetEquipItems());
                }else{
                    handInfo.EquipItem(itemCode,0);
                }
                if (itemCode != 0) acn.UpdateAvatar();
                break;
            case MahJongShopType.Finger:
                if (handInfo.IsEquip(itemCode)) {
                    handInfo.UnEquipItem(itemCode, DataShortcut.M_MahjongLobbyData.GetHandAvatar().GetEquipItems());
                } else {
                    handInfo.EquipItem(itemCode, 0);
                }
                if (itemCode != 0) acn.UpdateAvatar();
                break;
            case MahJongShopType.Shouwan:
                if (handInfo.IsEquip(itemCode)){
                    handInfo.UnEquipItem(itemCode, DataShortcut.M_MahjongLobbyData.GetHandAvatar().GetEquipItems());
                }else{
                    handInfo.EquipItem(itemCode,0);
                }
                if (itemCode != 0) acn.UpdateAvatar();
                break;
            case MahJongShopType.Table:
                // Table and CardBack hide their background, record the type on the view, then load
                // a material by name and show the background again in the callback. SetType must
                // come first, because the view's LoadFinish reads that type to choose which
                // renderer gets the material.
                acn.SetTableObjActive(false);
                acn.SetType(MahJongShopType.Table);
                acn.LoadDesk("table" + itemCode, () => {
                    acn.SetTableObjActive(true);
                    Singleton<LogManager>.instance.DebugLogError("table" + itemCode);
                }); 
                break;
            case MahJongShopType.CardBack:
                acn.SetCardObjActive(false);
                acn.SetType(MahJongShopType.CardBack);
                acn.LoadDesk(itemCode +"_both_mahjong", () => {
                    acn.SetCardObjActive(true);
                    Singleton<LogManager>.instance.DebugLogError(itemCode + "_both_mahjong");
                });
                break;
            case MahJongShopType.Font:
                // Code 0 (a tab switch) falls back to the configured default font.
                itemCode = itemCode == 0 ? MahjongConfig.MJ_MOREN_FONT : itemCode;
                acn.RefreshFont(itemCode);
                acn.OpenCoroutine();
                break;
            case MahJongShopType.Best:
                // The best-hand card changes only on a cell click, so tab switches leave it as it
                // was. The item information is looked up with the raw code, before the 0 fallback.
                if (isClickCell) {
                    ItemInformationManager.ItemInformation tempItemInformation = Singleton<ItemInformationManager>.instance[itemCode];
                    itemCode = itemCode == 0 ? MahjongConfig.MJ_MOREN_BEST : itemCode;
                    acn.RefreshBest(itemCode, tempItemInformation.itemName);
                }
                break;
        }
        acn.ShowPreView(m_MahJongShopType);
    }

    // 购买立即使用的物品
    private void OnListBuyClick(params object[] objs) {
        // Clears the selection before opening the shared purchase panel. The panel gets the
        // current shop type, the byte 1 and the title key "Notice".
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        var itemCode = (int) objs[0];
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(itemCode, DataShortcut.M_ShopData.M_ShopType, (byte)1, "Notice");
    }

    private void OnBuyItemAck(params object[] objs){
        acn.RefreshCell();
        // objs[0] is the result code, and 0 is success. Only then is objs[1] read as the shop id.
        var unusedResult = (int) objs[0];
        if (unusedResult == 0) {
            var shopId = (int) objs[1];
            var itemCode = (Singleton<ShopInformationManager>.instance[shopId]).itemCode;
            var cost = Singleton<ShopInformationManager>.instance[shopId].costMoney;
            MahjongLobbyData lobbyData = DataShortcut.M_MahjongLobbyData;
            //buy item
            State curState = Singleton<SwitchSceneManager>.instance.GetCurState();
            // Outside the mahjong scene the coin cost is deducted locally from the player's coin count.
            if (Singleton<ShopInformationManager>.instance[shopId].costType == (int)CostType.MAHJONG_COIN && curState != State.StateMahjong){
                DataShortcut.GetMyDetail().AddRelaxationCoin(-cost);
            }
            // Redraws all four amounts, then raises the coin refresh event, which this controller
            // also handles in RefreshRelaxation.
            OnRefreshMoney();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGLOBBY_REFRESH_RELAXATIONCOIN);
        }
    }

    private void OnUseItemReq(params object[] objs){
        // Sends a put-on request for the item code. The reply comes back as BACKPACK_DBLCLICK_ACK
        // and is handled by OnUseItemAck.
        BackPackMessage.HODblClickReq((int)objs[0],(int) BagHOType.Put_On);
    }

    private void OnUseItemAck(params object[] objs){
        var result = (int) objs[0];
        // Results -15 and -16 show their language-table prompts. Any other result just refreshes
        // the cells.
        if (result == -15) {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MahJongShopNOBODY"], "Notice");
        } else if (result == -16) {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MahJongShopNOBODY2"], "Notice");
        } else {
            acn.RefreshCell();
        }
    }
    

    /// <summary>
    /// Sets the shop data's current shop type to MahJong before reading the mahjong shop item
    /// codes. The returned list keeps the shop's order.
    /// </summary>
    private List<int> SortByType(MahJongShopType MahJongShopType){
        DataShortcut.M_ShopData.SetShopType(ShopType.MahJong);
        List<int> list = new List<int>();
        List<int> temp = DataShortcut.M_ShopData.GetItemCodesByShop(ShopType.MahJong);
        Gender myGender = DataShortcut.GetMyDatail().M_Gender;
        for (int i = 0; i < temp.Count; i++) {
            var tempItemInformation = Singleton<ItemInformationManager>.instance[temp[i]];
            // Big and small type depend only on the parameter, so they are the same on every pass.
            int bigType = (int)Math.Floor((float)MahJongShopType/10f);
            int smallType = CommonUtil.GetLastInt((int) MahJongShopType);
            if (temp[i] == 520091){
                Debug.Log("");
            }
            if(tempItemInformation.bigType == bigType){
                if (tempItemInformation.bigType == (uint)ItemBigType.MJHand){
                    // A hand item matches when smallType % 100 equals the tab's small type, or
                    // when this is the Hand tab and the item's value is 1 to 5. Example: small
                    // type 103 gives 3. Hand items also need the player's gender or Gender._NONE.
                    if (tempItemInformation.smallType%100 == smallType || (smallType == (uint)MahJongShopType.Hand%10 && tempItemInformation.smallType%100 >= 1 && tempItemInformation.smallType%100 <= 5)){
                        if (tempItemInformation.M_Gender == myGender || tempItemInformation.M_Gender == Gender._NONE){
                            list.Add(temp[i]);
                        }
                    }
                }else if(tempItemInformation.bigType == (uint)ItemBigType.MJStage && tempItemInformation.smallType%100 == smallType){
                    list.Add(temp[i]);
                }
            }
        }
        return list;
    }

    protected override void OnUpdate(){
    }

    public override void Reset(){
        // Destroys the preview hand and stops the font cycle. The next OnInitView builds a new
        // hand.
        acn.DeleteHand();
        acn.StopAllCoroutines();
    }
}
