/*
 * Controls the compose screen. It creates the product slots once, requests reward info when the
 * view opens, and builds a preview of the player's avatar. Each server reply arrives as a (result,
 * protocol) event: ShowMessage turns the result into a prompt from that reply's table, a result of
 * 0 rebuilds the selected product's condition texts and redraws, and some failure codes send a new
 * info or refresh request. Selecting a product either toggles its item on the preview avatar or
 * starts an exchange. Refresh and one-key completion costs are confirmed in a dialog before the
 * request goes out.
 */
using UnityEngine;

public class ComposeControl : BaseViewControl<ComposeView>
{
    #region overideMethod
    protected override void OnInit()
    {
        // Creates the slot objects that later replies fill. Until this runs, every slot is null.
        DataShortcut.M_ComposeData.InitComposeProducts();
    }
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.COMPOSE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.COMPOSE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.COMPOSE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.COMPOSE_EXCHANGE, ComposeExchangeClick);
        AddSingleViewEvent(GameEvent.COMPOSE_REWARD_GET_INFO_INFO, ComposeRewardGetInfoAck);
        AddSingleViewEvent(GameEvent.COMPOSE_GET_REWARD_ACK, GetRewardAck);
        AddSingleViewEvent(GameEvent.COMPOSE_ONEKEY_COMPELECT, OneKeyCompelect);
        AddSingleViewEvent(GameEvent.COMPOSE_REFRESH_TIME, RefreshTime);
        AddSingleViewEvent(GameEvent.COMPOSE_SELECT_PRODUCT, OnSelectProduct);
        AddSingleViewEvent(GameEvent.COMPOSE_COMPELECT_ALL_TASK_ACK, ComposeCompleteAllTaskAck);
        AddSingleViewEvent(GameEvent.COMPOSE_REFRESH_TIME_ACK, RefreshTimeAck);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, USER_PROPERTY_CHANGE);
    }
    protected override void OnCreateView(params object[] objs)
    {
        // Shows the help dialog only on the first entry to this scene.
        if (DataShortcut.M_GetGameSettingData.IsFirstEnter(GameHelpScene.DressMaker))
        {
            acn.OpenHelpDlg();
        }
    }
    protected override void OnInitView(params object[] objs)
    {
        if (null != acn)
        {
            ComposeMessage.OnComposeRewardGetInfoReq();
            // Sets the achievement manager's default type to 5 while this screen is open; Reset
            // puts it back to byte.MaxValue.
            Singleton<AchieveManager>.instance.defalutTypeOpening = 5;
            // Builds the preview avatar that OnSelectProduct equips items onto and that
            // ComposeCell checks for the selected marker.
            DataShortcut.M_ComposeData.InitRoleInfo();
            CreateMyPlayer();
            RefreshMoneyLabel();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Compose View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        Singleton<AchieveManager>.instance.defalutTypeOpening = byte.MaxValue;
    }
    #endregion

    private void RefreshMoneyLabel()
    {
        acn.M_GoldLabel = DataShortcut.GetMyDatail().M_GoldCash;
        acn.M_DiamondLabel = DataShortcut.GetMyDatail().M_DiamondCash;
    }

    private void ComposeExchangeClick(params object[] objs)
    {
        ComposeMessage.OnComposeGetRewardReq();
    }
    private void ComposeRewardGetInfoAck(params object[] objs)
    {
        ComposeData data = DataShortcut.M_ComposeData;
        acn.RefreshTime(data.M_RefreshTime);
        acn.RefreshProducts(data.GetComposeProductsLength());
        // Makes the scene visible after the view has its refresh time and its product grid.
        HideSceneLoad.ShowScene = true;
    }
    private void GetRewardAck(params object[] objs)
    {
        int result = (int)objs[0];
        int protocol = (int)objs[1];
        // The table is indexed by result code: 0 is the success notice and 1 to 4 are errors. A
        // code of 5 or more is only logged by ShowMessage.
        LanguageKey[] notices ={ LanguageKey.COMPOSE_DES_00, LanguageKey.COMPOSE_ERR_01, LanguageKey.COMPOSE_ERR_02, LanguageKey.COMPOSE_ERR_00, LanguageKey.COMPOSE_ERR_12 };
        ShowMessage(result, protocol, notices);
        if (result == 0)
        {
            int productId = DataShortcut.M_ComposeData.M_SelectProductID;
            ComposeData data = DataShortcut.M_ComposeData;
            ComposeData.ComposeProductInfo composeProduct = data.GetComposeProductByProductId(productId);
            ComposeInformationModel.ComposeInformation composeInformation = Singleton<ComposeInformationModel>.instance[productId];
            SetProductCondition(composeProduct, composeInformation);
            acn.RefreshView(composeProduct, composeInformation);
            acn.RefreshProducts(data.GetComposeProductsLength());
        }
        else if (result == 3)
        {
            // Result 3 is shown as COMPOSE_ERR_00 and sends a refresh request instead of
            // redrawing.
            ComposeMessage.OnComposeRefreshReq();
        }
    }
    private void OneKeyCompelect(params object[] objs)
    {
        // The cost is 0 when the model returns no row for the selected id or the price is 0, and
        // then no dialog opens.
        if (DataShortcut.M_ComposeData.M_SelectedProductCost > 0)
        {
            string input = UserMgr.getInstance.languageReader[LanguageKey.COMPOSE_COMPLETE];
            string notice = string.Format(input, DataShortcut.M_ComposeData.M_SelectedProductCost);
            // The confirm button calls OnComposeCompleteAllTaskReq, which checks the cost again
            // before sending.
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, notice, OnComposeCompleteAllTaskReq);
        }
    }
    void SendMessage(OTHER_BASE minor_protocol, params object[] args)
    {
        // Sends on main protocol 5000, passing the minor protocol as an int along with the
        // arguments.
        Singleton<ClientSocket>.instance.SendMessage(5000, (int)minor_protocol, args);
    }
    public void OnComposeCompleteAllTaskReq()
    {
        if (DataShortcut.M_ComposeData.M_SelectedProductCost > 0)
        {
            ComposeMessage.OnComposeCompelectAllTaskReq();
        }
    }
    private void ComposeCompleteAllTaskAck(params object[] objs)
    {
        int result = (int)objs[0];
        int protocol = (int)objs[1];
        // In this table, result 4 maps to COMPOSE_ERR_00, and that result also re-requests reward
        // info.
        LanguageKey[] notices ={ LanguageKey.COMPOSE_DES_02, LanguageKey.COMPOSE_ERR_11, LanguageKey.COMPOSE_ERR_06, LanguageKey.COMPOSE_ERR_07, LanguageKey.COMPOSE_ERR_00 };
        ShowMessage(result, protocol, notices);
        if (result == 0)
        {
            int productId = DataShortcut.M_ComposeData.M_SelectProductID;
            ComposeData data = DataShortcut.M_ComposeData;
            ComposeData.ComposeProductInfo composeProduct = data.GetComposeProductByProductId(productId);
            ComposeInformationModel.ComposeInformation composeInformation = Singleton<ComposeInformationModel>.instance[productId];
            SetProductCondition(composeProduct, composeInformation);
            acn.RefreshView(composeProduct, composeInformation);
            acn.RefreshProducts(data.GetComposeProductsLength());
        }
        else if (result == 4)
        {
            ComposeMessage.OnComposeRewardGetInfoReq();
        }
    }

    private void RefreshTimeAck(params object[] objs)
    {
        int result = (int)objs[0];
        int protocol = (int)objs[1];
        LanguageKey[] notices ={ LanguageKey.COMPOSE_DES_01, LanguageKey.COMPOSE_ERR_03, LanguageKey.COMPOSE_ERR_00, LanguageKey.COMPOSE_ERR_04, LanguageKey.COMPOSE_ERR_10 };
        ShowMessage(result, protocol, notices);
        // Result 2 re-requests reward info. Result 0 rebuilds the player model from the stored
        // role info and refreshes the view.
        if (result == 2)
        {
            ComposeMessage.OnComposeRewardGetInfoReq();
        }
        if (result == 0)
        {
            acn.CreateMyPlayer(DataShortcut.M_UserData.GetMyRoleInfo(false));
            acn.Refresh();
        }
    }
    private void RefreshTime(params object[] objs)
    {

        string input = UserMgr.getInstance.languageReader[LanguageKey.COMPOSE_REFRESH];
        string notice = string.Format(input, DataShortcut.M_ComposeData.M_RefreshCost);
        // The refresh request is sent only if the player confirms the dialog that shows
        // M_RefreshCost.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, notice, ComposeMessage.OnComposeRefreshReq);
    }
    private void OnSelectProduct(params object[] objs)
    {
        ComposeData data = (ComposeData)DataShortcut.M_ComposeData;
        // objs[0] chooses between trying the item on (true) and starting an exchange (false);
        // objs[1] is the grid index.
        bool exchange = (bool)objs[0];
        int index = (int)objs[1];
        int productId = data.GetComposeProductIdByIndex(index);
        // Recorded first, so later replies and M_SelectedProductCost refer to this product.
        data.SetSelectProductId(productId);
        ComposeData.ComposeProductInfo productInfo = data.GetComposeProductByIndex(index);
        ComposeInformationModel.ComposeInformation composeInformation = Singleton<ComposeInformationModel>.instance[productId];
        // The product id is used directly as the shop table key to find the item code.
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[productId];
        SetProductCondition(productInfo, composeInformation);
        acn.RefreshView(productInfo, composeInformation);
        if (exchange)
        {
            int itemCode = shopInfo.itemCode;
            AvatarInfo avatarID = data.M_AvatarInfoRole;
            AvatarInfo avatarInfo = DataShortcut.GetMyDatail().GetAvatarInfo();
            // Works as a toggle. An item already on the preview avatar is unequipped, with the
            // player's own equipped-items dictionary passed along; otherwise the item is equipped
            // with both extra arguments set to 0.
            if (avatarID.IsEquip(itemCode))
            {
                avatarID.UnEquipItem(itemCode, avatarInfo.GetEquipItemsDic());
            }
            else
            {
                avatarID.EquipItem(itemCode, 0, 0);
            }
            acn.RefreshRoleEquip(avatarID);
        }
        else
        {
            acn.OnComposeExchangeClick();
        }
    }
    private void SetProductCondition(ComposeData.ComposeProductInfo composeProduct, ComposeInformationModel.ComposeInformation composeInformation)
    {

        // Builds each of the six condition texts as "label(colour progress/target[-])", green once
        // progress has reached the parameter and red otherwise. For example, progress 3 of 5 gives
        // "label([FF0000]3/5[-])".
        for (int i = 0; i < ComposeData.ComposeProductInfo.PRODUCT_CONDITION_ARRAY_LENGTH; i++)
        {
            string input = UserMgr.getInstance.languageReader[composeInformation.GetConditionLanguage(i)];
            string color = composeProduct.GetProgress(i) >= composeInformation.GetParam(i) ? "[00FF00]" : "[FF0000]";
            string condition = input + "(" + color + composeProduct.GetProgress(i) + "/" + composeInformation.GetParam(i) + "[-])";
            composeProduct.SetCondition(i, condition);
        }
    }
    private void CreateMyPlayer()
    {
        RoleInfo myRoleInfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
        acn.CreateMyPlayer(myRoleInfo);
    }
    private void ShowMessage(int result, int protocol, LanguageKey[] notices)
    {
        // The result indexes the notice table directly. Results at or past the table's length are
        // logged with the protocol instead of shown as a prompt.
        if (result < notices.Length)
            PromptDlg.getInstance.initSimpleByTag(notices[result], -250f);
        else
        {
            Singleton<LogManager>.instance.DebugLogWarning("Unhandled Protocol " + protocol + " result code: " + result);
        }
    }
    private void USER_PROPERTY_CHANGE(params object[] objs)
    {
        RefreshMoneyLabel();
    }
}
