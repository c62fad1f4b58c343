/*
 * Runs the dress-up screen. On view init it refreshes money, opens the ChatExpression category,
 * clears the shop selection and requests the player's detail, and the reply builds the preview
 * role. Category clicks set m_DressUpType, refilter the DressUp shop list and preview the worn
 * item, while cell clicks toggle the shared selected item code in M_ShopData and preview that
 * item. Buying opens the purchase panel, and the buy ack refreshes money and cells. The use ack
 * either shows a notice or fires the chat bubble and head frame events that DressUpSpecificControl
 * handles.
 */
using System.Collections.Generic;
public class DressUpControl : BaseViewControl<DressUpView>
{
    /// <summary>
    /// Current category, read by OnRefreshViewAck and OnRefreshPreview to pick the list filter and
    /// the preview branch.
    /// </summary>
    DressUpType m_DressUpType;
    public DressUpControl()
    { }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // The first three calls register the view lifecycle events. Each later call routes one
        // event to a handler here, whose objs come from whoever triggers it.
        AddCreateViewEvent(GameEvent.DRESSUP_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.DRESSUP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.DRESSUP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, OnShopListCellClick);
        AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, OnBuyItemAck);
        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, OnListBuyClick);
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);
        AddSingleViewEvent(GameEvent.DRESSUP_TYPEBTN_CLICK, OnTypeBtnClick);
        AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK, OnRefreshViewAck);
        AddSingleViewEvent(GameEvent.DRESSUP_USE_CLICK, OnUseItemReq);
        AddSingleViewEvent(GameEvent.BACKPACK_DBLCLICK_ACK, OnUseItemAck);
        AddSingleViewEvent(GameEvent.SHOP_GET_TIME_PRODUCT_ACK, OnGetTimeProductIdAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        // With no acn, only the error is logged and none of the setup below runs.
        if (acn != null)
        {
            OnRefreshMoney();
            // Opening always starts on ChatExpression, and -1 means no shop cell is selected.
            OnTypeBtnClick(DressUpType.ChatExpression);
            DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
            OnGetUserDetail();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("DressUp View Missing!");
        }
    }

    private void OnRefreshMoney()
    {
        UserDetail ud = DataShortcut.GetMyDetail();
        acn.InitMoney(ud.M_GoldCash, ud.M_DiamondCash);
    }

    private void OnRefreshViewAck(params object[] objs)
    {
        acn.RefreshItems(SortByType(m_DressUpType));
    }

    private void OnGetTimeProductIdAck(params object[] objs)
    {
        // Asks the backpack for items of type 18; nothing on the view changes here.
        BackPackMessage.OnGetItemsByTypeReq(18);
    }

    private void OnTypeBtnClick(params object[] objs)
    {
        // objs[0] is unboxed as int, so the trigger must pass an int or a value of this enum.
        m_DressUpType = (DressUpType)(int)objs[0];
        acn.RefreshItems(SortByType(m_DressUpType));
        // Previews the item already worn in this category. isClickCell is false, so the popup
        // branches (emoji tips, person info) are skipped.
        OnRefreshPreview(DataShortcut.GetMyDatail().GetDressItemCodeByType(m_DressUpType), false);
    }

    private void OnShopListCellClick(params object[] objs)
    {
        int id = (int)objs[0];
        // Clicking the selected cell again deselects it. With 1203 selected, clicking 1203 gives
        // -1 and clicking 1205 gives 1205. The preview below still uses the clicked id either way.
        DataShortcut.M_ShopData.m_ItemCodeSelected = DataShortcut.M_ShopData.m_ItemCodeSelected == id ? -1 : id;
        acn.RefreshCell();
        OnRefreshPreview(id, true);
    }

    /// <summary>
    /// 刷新界面展示
    /// </summary>
    /// <param name="itemCode"></param>
    private void OnRefreshPreview(int itemCode, bool isClickCell)
    {
        // The preview panel for the category is shown first, and the default branch replaces it
        // with None. An item code of 0 stands for nothing worn in the branches that check it.
        acn.ShowPreView(m_DressUpType);
        switch (m_DressUpType)
        {
            case DressUpType.HeadFrame:
                // The item code itself is the head frame sprite name, so 3001 gives "3001".
                acn.ChangeHeadFrame(itemCode.ToString());
                acn.UpdataHeadIcon(DataShortcut.GetMyDatail().strHeadTime);
                break;
            case DressUpType.ChatBubble:
                if (itemCode == 0) {
                    acn.SetDefaultChatBubbleSprite();
                } else {
                    acn.ChangeChatBubbleSprite(Singleton<ItemInformationManager>.instance[itemCode].icon);
                }
                break;

            case DressUpType.ChatExpression:
                // Emoji tips open only on a cell click. The first entry of the item's emoji pack
                // supplies the tip type, and an empty pack opens nothing.
                if (isClickCell) {
                    List<int> modelItemCodes = Singleton<ChatEmojiModel>.instance.GetEmojiPack(itemCode);
                    if (modelItemCodes.Count > 0) {
                        int emjioModelID = modelItemCodes[0];
                        ChatEmojiInfo info = Singleton<ChatEmojiModel>.instance[emjioModelID];
                        acn.OpenEmmojiTips(info.type, itemCode);
                    }
                }
                break;

            case DressUpType.EntryRoom:
                PlayEntryMotion(itemCode);
                PlayEntryMusic(itemCode);
                break;

            case DressUpType.PeopleInformation:
                // On a click, the chosen item and the currently worn head frame are stored in
                // M_DressUpData before the player info view is created for the own nickname, so
                // that view can read them. The role is shown on every path.
                if (isClickCell) {
                    DataShortcut.M_DressUpData.SetPersonInfo(itemCode);
                    DataShortcut.M_DressUpData.SetHeadFrame(DataShortcut.GetMyDatail().GetDressItemCodeByType(DressUpType.HeadFrame));
                    DataShortcut.M_DressUpData.SetShowDressUp(true);
                    Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, DataShortcut.GetMyDatail().M_NickName);
                    acn.OpenPersonInfoPopup();
                }
                acn.ShowPlayerRole();
                break;
            default:
                acn.ShowPreView(DressUpType.None);
                break;
        }
    }

    private void OnListBuyClick(params object[] objs)
    {
        // Selection is cleared before the purchase panel opens for the clicked item in the current
        // shop type.
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        int itemCode = (int)objs[0];
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(itemCode, DataShortcut.M_ShopData.M_ShopType,
        PanelBuySystem.PanelBuyType.BuyOnly, "Dialog1", null);
    }

    private void OnBuyItemAck(params object[] objs)
    {
        //刷新自己的数据
        OnRefreshMoney();
        //刷新界面展开不展开和数量的变化
        acn.RefreshCell();
        int result = (int)objs[0];
        if (result == 0)
        {
            int slotitemCode = (int)objs[1];
            int itemCode = Singleton<ShopInformationManager>.instance[slotitemCode].itemCode;
            // An item of ItemClass.道具 with ItemType.改名卡 is used right away with count 1, through
            // the same request as OnUseItemReq.
            if (Singleton<ItemInformationManager>.instance[itemCode].bigType == (int)ItemClass.道具
                && Singleton<ItemInformationManager>.instance[itemCode].smallType == (int)ItemType.改名卡)
            {
                BackPackMessage.HODblClickReq(itemCode, 1);
            }
        }
    }

    private void OnUseItemReq(params object[] objs)
    {
        BackPackMessage.HODblClickReq((int)objs[0], 1);
    }

    private void OnUseItemAck(params object[] objs)
    {
        // Codes -15 and -16 each show their own language-table notice. Any other code fires the
        // chat bubble refresh for the own room slot and the head frame refresh for the own
        // nickname, then redraws the cells.
        switch ((int)objs[0])
        {
            case -15:
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["DRESSUPNOBODY"], "Notice");
                break;
            case -16:
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["DRESSUPNOBODY2"], "Notice");
                break;
            default:
                Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_CHATBUBBLE_ACK, DataShortcut.M_RoomData.GetMySlot());
                Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_HEADFRAME_REFRESH, DataShortcut.GetMyDatail().M_NickName);
                acn.RefreshCell();
                break;
        }
    }

    /// <summary>
    /// 根据枚举类型来分类
    /// </summary>
    /// <param name="dressUpType"></param>
    /// <returns></returns> 
    private List<int> SortByType(DressUpType dressUpType)
    {
        // Also sets the shared shop type to DressUp as a side effect. Items are kept in source
        // order when their smallType equals the enum value and their gender matches the player's
        // or is _NONE. For a male player, [A(type, male), B(type, _NONE), C(other type)] gives [A,
        // B].
        DataShortcut.M_ShopData.SetShopType(ShopType.DressUp);
        List<int> result = new List<int>();
        List<int> source = DataShortcut.M_ShopData.GetItemCodesByShop(ShopType.DressUp);
        Gender gender = DataShortcut.GetMyDatail().M_Gender;
        for (int i = 0; i < source.Count; i++)
        {
            ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[source[i]];
            if (info.smallType == (int)dressUpType)
            {
                if (info.M_Gender == gender || info.M_Gender == Gender._NONE)
                {
                    result.Add(source[i]);
                }
            }
        }
        return result;
    }

    protected void OnGetUserDetail()
    {
        UserDetailTaskData data = new UserDetailTaskData();
        // Passes this as the requester so OnUserDetailAck can tell its own reply apart.
        data.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, DataShortcut.M_UserData.M_MyNickName, this);
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, data);
    }

    /// <summary>
    /// 明细拿到：新建小人，把小人放到相应位置
    /// </summary>
    /// <param name="objs"></param>
    private void OnUserDetailAck(params object[] objs)
    {
        List<string> listnicknames = (List<string>)objs[0];
        object requester = this;
        // This is a reference comparison, so replies for other requesters and empty name lists are
        // dropped. Only the first nickname is used.
        if (objs[1] != requester || listnicknames.Count == 0) { return; }
        string nickName = listnicknames[0];
        RoleInfo roleInfo = DataShortcut.M_UserData.GetRoleInfoByNickName(nickName);
        // A role with no baby gets one initialised from the player's gender and an empty string
        // before the role is created.
        if (!roleInfo.HasBaby())//没有小孩  
        {
            roleInfo.InitBabyInfo((int)DataShortcut.GetMyDatail().M_Gender, string.Empty);
        }
        acn.CreatRole(roleInfo);
    }

    private void PlayEntryMotion(int itemCode)
    {
        if (itemCode != 0)
        {
            acn.PlayEntryMotion(itemCode);
        }
    }

    private void PlayEntryMusic(int itemCode)
    {
        // A nonzero code stops all sounds and plays the code. Code 0 plays "VIPMusic" only for
        // membership above Normal, without stopping other sounds.
        if (itemCode != 0)
        {
            SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().StopAll();
            SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play(itemCode);
        }
        else
        {
            if (DataShortcut.GetMyDatail().M_Membership > (int)MembershipDefine.Normal)
            {
                SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().Play("VIPMusic", "Music");
            }
        }

    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        acn.DeleteRole();
    }
}
