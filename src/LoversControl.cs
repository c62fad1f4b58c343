/*
 * Runs the marriage screen by reacting to game events registered in AddEvent. Opening the view
 * hides all panels, sends a socket message, requests the player's detail and asks the server for
 * the wedding-room status. The replies pick a panel by couple state: 1 shows the marrying panel
 * and 2 the married panel. Buying a commemorative coin is a chain: a diamond check, then a shop
 * purchase, then using the item, then entering the wedding room. The isInitStatus flag marks a
 * check-room request that came from a button press, so only that reply enters a room, shows a tip
 * or offers a purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net.Sockets;



public class LoversControl : BaseViewControl<MarryView>
{
    /// <summary>
    /// Set by the create and re-wedding clicks. OnCheckRoomFinished clears it after acting when the
    /// couple state is 1 or 2; in any other state it stays set until a later reply.
    /// </summary>
    private bool isInitStatus = false;

    public LoversControl()
        : base()
    {
    }

    protected override void OnInit()
    {
    }

    /// <summary>
    /// 添加View层事件监听
    /// </summary>
    protected override void AddEvent()
    {
        // Open and close go through base-class helpers. Each other event is bound with
        // AddSingleViewEvent, and its handler casts the object array by position.
        AddOpenViewEvent(GameEvent.LOVERS_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.LOVERS_VIEW_CLOSE);
        // 购买纪念币（直接购买）
        AddSingleViewEvent(GameEvent.MARRIAGE_BUY_COMMEMORATIVE_COIN, OnBuyCommemorativeCoin);
        // 购买纪念币成功
        AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, OnBuyCommemorativeCoinSucceed);
        // 结婚转离婚
        AddSingleViewEvent(GameEvent.LOVERS_DIVORCE, OnDivorceClicked);
        // 显示tips信息
        AddSingleViewEvent(GameEvent.LOVERS_SHOW_INFO, ShowInfo);
        // 显示升级戒指成功
        AddSingleViewEvent(GameEvent.WERRINGRING_UPDATE_SUCCEED, OnUpgradeRingSucceed);
        // 出逃信息
        AddSingleViewEvent(GameEvent.LOVERS_ESCAPE, OnEscape);
        // 出逃按钮点击
        AddSingleViewEvent(GameEvent.LOVERS_ESCAPE_CLICKED, OnEscapeClicked);
        // 在页面中点击婚礼按钮
        AddSingleViewEvent(GameEvent.LOVERS_CREATE_BUTTON_CLICKED, OnCreateWeddingButtonClicked);
        // 重新婚礼按钮点击
        AddSingleViewEvent(GameEvent.LOVERS_REWEDDING_BUTTON_CLICKED, OnReWeddingButtonClicked);
        // 获得玩家详细成功返回
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);
        // 购买纪念币按钮点击
        AddSingleViewEvent(GameEvent.LOVERS_BUY_COMMEMORATIVE_COIN, OnBuyCommemorativeCoinClicked);
        // 马上离婚按钮点击
        AddSingleViewEvent(GameEvent.LOVERS_DIVROCE_IMMEDIACY_CLICKED, OnDivroceImmediacyClicked);
        // 戒指升级按钮点击
        AddSingleViewEvent(GameEvent.LOVERS_SHOW_UPDATE_RING, OnShowUpdateRingButtonClicked);
        // 婚礼房间创建成功
        AddSingleViewEvent(GameEvent.WEDDING_ROOM_HAS_CREATED, OnWeddingRoomHasCreated);
        // 使用纪念币返回
        AddSingleViewEvent(GameEvent.LOVERS_USE_COMMEMORATIVE_CION_SUCCEED, OnUseCommemorativeCoinSucceed);
        // 离婚成功
        AddSingleViewEvent(GameEvent.LOVERS_ON_DIVORCE_SUCCEED, OnDivorceSucceed);
        // 创建按钮状态改变
        AddSingleViewEvent(GameEvent.LOVERS_ON_CHECKROOM_FINISHED, OnCheckRoomFinished);
        // 更新戒指信息
        AddSingleViewEvent(GameEvent.WERRINGRING_REFRESH_RINGINFO, OnRefreshRingInfo);
        // 刷新婚礼经验数据
        AddSingleViewEvent(GameEvent.MARRIAGE_REFRESH_COUPLE_VALUE, OnRefreshCoupleValue);
    }

    private void AddViewEvent()
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        AddViewEvent();
        acn.HideAllPanel();
        Singleton<ClientSocket>.instance.SendMessage(700, 118, 5);
        UserDetail userDetail = DataShortcut.GetMyDatail();
        // The request carries this controller as a tag. OnUserDetailAck compares objs[1] with this
        // and drops replies raised for other requesters.
        UserDetailTaskData data = new UserDetailTaskData();
        data.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, userDetail.M_NickName, this, true, false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, data);

        // Sent while isInitStatus is false, so the reply only sets the start and join buttons and
        // never enters a room.
        LoversMessage.MG_CHECK_ROOM_REQ();

    }
    public override void Reset()
    {
    }
    protected override void OnUpdate()
    { 
    }

    /// <summary>
    /// 拿到玩家详细数据返回
    /// </summary>
    private void OnUserDetailAck(params object[] objs)
    {
        // objs[0] lists two nicknames, in the order their models are built, and objs[1] is the
        // requester tag. A list of fewer than two names or a tag other than this is ignored.
        List<string> nameList = (List<string>)(objs[0]);
        object uid = objs[1];
        if (uid != this || nameList.Count < 2)
            return;
        if (acn)
        {
            acn.CreatePlayerModel(DataShortcut.M_UserData.GetRoleInfoByNickName(nameList[0]), DataShortcut.M_UserData.GetRoleInfoByNickName(nameList[1]));
            UserDetail userDetail = DataShortcut.GetMyDatail();
            // State 1 shows the marrying panel with both players' head time, index and head-frame
            // item code as a string. State 2 shows the married panel through SetCoupleValue. Any
            // other state changes no panel.
            int state = userDetail.GetCoupleState();
            UserDetail coupleDetail = DataShortcut.M_UserData.GetUserDetail(userDetail.coupleName);
            if (state == 1)
            {
                acn.HideMarriedPanel();
                acn.ShowMarryingPanel(userDetail.coupleName, userDetail.M_NickName, userDetail.strHeadTime, coupleDetail.strHeadTime, userDetail.userIndex, coupleDetail.userIndex, userDetail.GetDressItemCodeByType(DressUpType.HeadFrame).ToString(), coupleDetail.GetDressItemCodeByType(DressUpType.HeadFrame).ToString());
            }
            else if (state == 2)
            {
                SetCoupleValue();
            }
        }

        HideSceneLoad.ShowScene = true;
    }

    /// <summary>
    /// 购买纪念币
    /// </summary>
    protected void OnBuyCommemorativeCoin(params object[] obj)
    {
        // Expects a shop product id, as raised by OnBuyCommemorativeCoinClicked. The three
        // trailing zero arguments are passed unchanged.
        int productID = (int)obj[0];
        ShopMessage.SHBuyItemReq(productID, 0, 0, 0);
    }

    /// <summary>
    /// 购买纪念币成功
    /// </summary>
    protected void OnBuyCommemorativeCoinSucceed(params object[] obj)
    {
        // objs[0] is the shop result and objs[1] the product id. Only result 0 goes on: it maps
        // the product to its item code and asks to use one unit with HODblClickReq.
        int result = (int)obj[0];
        if (result == 0)
        {
            int productID = (int)obj[1];
            int itemCode = Singleton<ShopInformationManager>.instance[productID].itemCode;
            BackPackMessage.HODblClickReq(itemCode, 1);
        }
    }

    /// <summary>
    /// 使用纪念币成功
    /// </summary>
    protected void OnUseCommemorativeCoinSucceed(params object[] obj)
    {
        // Only result 0 acts. The room name fills the localized template with the player's own
        // nickname first and the couple name second. Other results do nothing.
        int result = (int)obj[0];
        if (result == 0)
        {
            UserDetail userDetail = DataShortcut.GetMyDatail();

            //发送进入婚礼房间消息
            string roomName = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDINGROOMNAME], userDetail.M_NickName, userDetail.coupleName);
            SceneEnterParams enterParams = new SceneEnterParams();
            enterParams.CreateBaseRoom(roomName, string.Empty, ROOM_TYPE.WEDDING);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateWedding, enterParams);
        }
        else
        {
        }
    }

    /// <summary>
    /// 离婚
    /// </summary>
    protected void OnDivorceClicked(params object[] obj)
    {
        // The cast needs a boxed byte. A boxed int here would throw InvalidCastException on
        // unboxing.
        byte divorceType = (byte)obj[0];
        LoversMessage.MG_MRGDIV_REQ(divorceType);
    }

    /// <summary>
    /// 显示提示信息
    /// </summary>
    protected void ShowInfo(params object[] obj)
    {
        string info = (string)obj[0];
        if (acn)
        {
            acn.ShowTipsInfo(info);
        }
    }

    /// <summary>
    /// 升级戒指成功
    /// </summary>
    protected void OnUpgradeRingSucceed(params object[] obj)
    {
        // Needs a boxed byte, which MG_CHANGERING_ACK supplies when it raises this event.
        byte level = (byte)obj[0];
        if (acn)
        {
            acn.UpdateRing(level);
        }
    }

    /// <summary>
    /// 尝试逃跑按钮点击
    /// </summary>
    protected void OnEscapeClicked(params object[] obj)
    {
        // The reply comes back through MG_ESCAPE_ACK as LOVERS_ESCAPE, which OnEscape handles.
        LoversMessage.MG_ESCAPE_REQ();
    }

    /// <summary>
    /// 逃跑返回
    /// </summary>
    protected void OnEscape(params object[] obj)
    {
        // Result 0 clears the couple state locally, shows a tip and schedules the move to the
        // community. Results 1 and 2 each show their own tip, and any other value is silent.
        int result = (int)obj[0];

        if (result == 0)
        {
            DataShortcut.GetMyDatail().SetCoupleState(0);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_ESCAPE_ACK_TIP]);
            //2s后进入社区
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(GoToCommunity());
        }
        else if (result == 1)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_460]);
        }
        else if (result == 2)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_461]);
        }
    }
    
    /// <summary>
    /// Started on GameMainControl. WaitForSeconds counts 2 seconds of scaled game time, then
    /// ROOM_GOTO is raised for community room 0 with an empty second argument.
    /// </summary>
    IEnumerator GoToCommunity()
    {
        yield return new WaitForSeconds(2.0f);
        SceneEnterParams enterParams = new SceneEnterParams();
        enterParams.EnterRoom(0, string.Empty);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateInterActiveCommunity, enterParams);
    }

    /// <summary>
    /// 创建婚礼按钮点击
    /// </summary>
    protected void OnCreateWeddingButtonClicked(object[] objs)
    {
        // The flag must be set before the request so the reply treats the check as user-started.
        // The re-wedding click takes the same path.
        isInitStatus = true;
        LoversMessage.MG_CHECK_ROOM_REQ();
    }

    /// <summary>
    /// 重新婚礼按钮点击
    /// </summary>
    protected void OnReWeddingButtonClicked(object[] objs)
    {
        isInitStatus = true;
        LoversMessage.MG_CHECK_ROOM_REQ();
    }

    /// <summary>
    /// 购买纪念币按钮点击
    /// </summary>
    private void OnBuyCommemorativeCoinClicked(object[] objs)
    {
        // Compares diamonds with the configured coin price. On a shortfall it closes the buy panel
        // and shows the tip without contacting the server.
        if (DataShortcut.GetMyDatail().M_DiamondCash < Singleton<GlobalManager>.instance.CommemorativeCoin)
        {
            // 钻石不够，请先充值
            acn.HideBuyCommemorativeCoinPanel();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.MARRY_NOENOUGH_DIAMOND]);
        }
        else
        {
            int itemCode = Singleton<GlobalManager>.instance.CommemorativeCoinItemCode;
            ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
            // Picks the default normal-shop product for the coin item. The
            // MARRIAGE_BUY_COMMEMORATIVE_COIN event then reaches OnBuyCommemorativeCoin, which
            // sends the purchase.
            int productID = DataShortcut.M_ShopData.GetDefaultProductId(itemCode, ShopType.Normal);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_BUY_COMMEMORATIVE_COIN, productID);
            acn.HideBuyCommemorativeCoinPanel();
        }
    }

    /// <summary>
    /// 显示马上离婚界面按钮点击
    /// </summary>
    private void OnDivroceImmediacyClicked(object[] objs)
    {
        string info = string.Empty;
        // FreeMarry and NotFree get the tip with divorce_cost filled in. Every other free state
        // gets the alternate tip with no cost.
        if (DataShortcut.GetMyDatail().GetUserCoupleFreeState() == UserCoupleFreeState.FreeMarry || DataShortcut.GetMyDatail().GetUserCoupleFreeState() == UserCoupleFreeState.NotFree)
        {
            info = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_DIV_MARRY_TIP], Singleton<GlobalManager>.instance.divorce_cost);
        }
        else
        {
            info = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_DIV_MARRY_TIP_1]);
        }

        acn.ShowDivroceImmediacyInfo(info);
    }

    /// <summary>
    /// 戒指升级按钮点击
    /// </summary>
    private void OnShowUpdateRingButtonClicked(object[] objs)
    {
        // Only a level above RingModel's maximum shows the tip. A level equal to the maximum still
        // opens the upgrade panel.
        if (DataShortcut.GetMyDatail().ringLevel > Singleton<RingModel>.instance.GetMaxLevel())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_CHANGERING_REQ_TIP]);
            return;
        }

        acn.ShowUpdateRingInfo();
    }

    /// <summary>
    /// 婚礼房间创建成功
    /// </summary>
    private void OnWeddingRoomHasCreated(params object[] objs)
    {
        // The arguments arrive as room id, area id and hall id, but UpdateChaseRoomAck takes them
        // in the order area, room, hall.
        int roomId = (int)objs[0];
        int areaId = (int)objs[1];
        int hallId = (int)objs[2];
        ChaseRoomData crdata = DataShortcut.M_ChaseRoomData;
        crdata.UpdateChaseRoomAck(areaId, roomId, hallId, false);
        crdata.SetRoomType(ChaseRoomType.BaseRoom);
        // Raised with result 0 after the room data is stored, so its listeners read the updated
        // values.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_MSG_XG_USER_CHASE_CHAR_ROOM_ACK, 0);
    }

    /// <summary>
    /// 离婚成功
    /// </summary>
    private void OnDivorceSucceed(params object[] objs)
    {
        // The move to community room 0 happens only when acn is not null.
        if (acn != null)
        {
            SceneEnterParams enterParams = new SceneEnterParams();
            enterParams.EnterRoom(0, string.Empty);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateInterActiveCommunity, enterParams);
        }
    }

    /// <summary>
    /// CheckRoom返回
    /// </summary>
    private void OnCheckRoomFinished(params object[] objs)
    {
        // State 1 drives the start/join buttons and state 2 the re-start/re-join buttons. The join
        // variant is chosen when a wedding room already exists.
        UserDetail selfDetail = DataShortcut.GetMyDatail();
        int coupleState = selfDetail.GetCoupleState();
        if (coupleState == 1)
        {
            if (DataShortcut.M_WeddingData.M_IsWeddingRoomCreated)
            {
                RefreshMarryingJoinButton();
            }
            else
            {
                RefreshMarryingStartButton();
            }

            if (isInitStatus)
            {
                if (!DataShortcut.M_WeddingData.M_IsWeddingRoomCreated)
                {
                    string tips = string.Empty;
                    // Free types 0 and 1 only show a tip, and type 1 fills in wedding_cost. Any
                    // other free type enters the wedding room at once, clears the flag and returns
                    // early.
                    if (DataShortcut.M_WeddingData.GetFreeType() == 0)
                    {
                        tips = UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_PARASE_MARRY_ROOM_TIP_1];
                    }
                    else if (DataShortcut.M_WeddingData.GetFreeType() == 1)
                    {
                        tips = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_PARASE_MARRY_ROOM_TIP], Singleton<GlobalManager>.instance.wedding_cost);
                    }
                    else
                    {
                        string roomName = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDINGROOMNAME], selfDetail.M_NickName, selfDetail.coupleName);
                        SceneEnterParams enterParams = new SceneEnterParams();
                        enterParams.CreateBaseRoom(roomName, string.Empty, ROOM_TYPE.WEDDING);
                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateWedding, enterParams);
                        isInitStatus = false;
                        return;
                    }

                    if (acn)
                    {
                        acn.ShowCreateTips(tips);
                    }
                }
                else
                {
                    // The room already exists; it is entered with the same name template and
                    // CreateBaseRoom parameters as a new room.
                    string roomName = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDINGROOMNAME], selfDetail.M_NickName, selfDetail.coupleName);
                    SceneEnterParams enterParams = new SceneEnterParams();
                    enterParams.CreateBaseRoom(roomName, string.Empty, ROOM_TYPE.WEDDING);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateWedding, enterParams);
                }
                isInitStatus = false;
            }
        }
        else if (coupleState == 2)
        {
            if (DataShortcut.M_WeddingData.M_IsWeddingRoomCreated)
            {
                RefreshMarriedJointButton();
            }
            else
            {
                RefreshMarriedStartButton();
            }

            if (isInitStatus)
            {
                // 如果已创建过婚礼房间或可免费创建，则直接进入婚礼房间
                if (DataShortcut.M_WeddingData.M_IsWeddingRoomCreated
                    || DataShortcut.M_WeddingData.M_IsFreeCreate)
                {
                    string roomName = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDINGROOMNAME], selfDetail.M_NickName, selfDetail.coupleName);
                    SceneEnterParams enterParams = new SceneEnterParams();
                    enterParams.CreateBaseRoom(roomName, string.Empty, ROOM_TYPE.WEDDING);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateWedding, enterParams);
                }
                // 否则检查背包里是否存在纪念币
                else
                {
                    // If the bag holds a coin, one unit is used through HODblClickReq. If not, the
                    // buy panel opens, but only when acn exists.
                    int itemCode = Singleton<GlobalManager>.instance.CommemorativeCoinItemCode;
                    BagInformation commemorativeCoinBagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
                    if (commemorativeCoinBagInfo != null)
                    {
                        BackPackMessage.HODblClickReq(itemCode, 1);
                    }
                    else if (acn)
                    {
                        acn.ShowBuyCommemorativeCoinPanel();
                    }
                }
                isInitStatus = false;
            }
        }
    }
    /// <summary>
    /// Each of the four helpers turns one button of its pair on and the other off, so start and
    /// join are never both shown.
    /// </summary>
    private void RefreshMarryingStartButton()
    {
        acn.RefreshStartButton(true);
        acn.RefreshJointButton(false);
    }

    private void RefreshMarryingJoinButton()
    {
        acn.RefreshStartButton(false);
        acn.RefreshJointButton(true);
    }

    private void RefreshMarriedStartButton()
    {
        acn.RefreshReStartButton(true);
        acn.RefreshReJointButton(false);
    }
    private void RefreshMarriedJointButton()
    {
        acn.RefreshReStartButton(false);
        acn.RefreshReJointButton(true);
    }

    /// <summary>
    /// 刷新戒指数据
    /// </summary>
    private void OnRefreshRingInfo(params object[] objs)
    {
        acn.RefreshRingInfo();
    }

    /// <summary>
    /// 刷新婚礼数据
    /// </summary>
    private void OnRefreshCoupleValue(params object[] objs)
    {
        // Only state 2 refreshes the married panel. Updates in other states are ignored.
        if (DataShortcut.GetMyDatail().GetCoupleState() == 2)
        {
            SetCoupleValue();
        }
    }

    /// <summary>
    /// Fills the married panel. With 30 current exp and 120 for the next level, countValue is 0.25
    /// and the text is "30/120". When GetNextLvCoupleValue returns 0, the bar is set full (1) and
    /// the localized tip replaces the numbers.
    /// </summary>
    private void SetCoupleValue()
    {
        acn.HideMarryingPanel();
        float countValue = 0;
        string valueInfo = string.Empty;     

        if (DataShortcut.GetMyDatail().GetNextLvCoupleValue() == 0)
        {
            countValue = 1;
            valueInfo = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP3];
        }
        else
        {
            // Multiplying by 1.0f forces float division; with integer division, any exp below the
            // divisor would give 0.
            countValue = (DataShortcut.GetMyDatail().GetCurrentCoupleExp())  / (DataShortcut.GetMyDatail().GetNextLvCoupleExp() * 1.0f);
            valueInfo = DataShortcut.GetMyDatail().GetCurrentCoupleExp().ToString() + "/" + DataShortcut.GetMyDatail().GetNextLvCoupleExp().ToString();
        }
        // The ring level is padded to two digits, so 3 becomes "03". It is passed as the type name
        // along with the raw level.
        string typeName = DataShortcut.GetMyDatail().ringLevel.ToString().PadLeft(2, '0');
        acn.ShowMarriedPanel(typeName, DataShortcut.GetMyDatail().ringLevel, countValue, valueInfo);
    }    
}
