/*
 * Runs the membership purchase panel. Checkbox events from the view set the selected tier. The
 * recharge click checks the recharge switch and the player's current tier, and OpenSDK then picks
 * a payment path by platform name. Some platforms first send an order-check request, and its reply
 * comes back through PayOrderCheckFinish carrying an order and a signature. Other platforms go
 * straight to Recharge, which builds one JSON payload and passes it to the platform's recharge
 * call. VIPSelect is shared state set by MemberTypeSelect and read by MemberRecharge, OpenSDK and
 * Recharge, so a tier has to be selected before recharging.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class MemberRechargeControl : BaseViewControl<MemberRechargeView>
{
    /// <summary>
    /// Tier from the last MEMBERRECHARGE_MEMBER_TYPE_SELECT event. It is used 1-based for
    /// m_MemberDesCount and the reward panels, but directly as an index into m_VIPName.
    /// </summary>
    private int VIPSelect;
    /// <summary>
    /// Remaining days from the last MemberInfoAck.
    /// </summary>
    private int nleftDay;
    private bool _purchase = false;
    
    #region base method

    public MemberRechargeControl()
    {
    }

    /// <summary>
    /// create data progress
    /// </summary>
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MEMBERRECHARGE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MEMBERRECHARGE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MEMBERRECHARGE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.MEMBERRECHARGE_MEMBER_TYPE_SELECT, MemberTypeSelect);
        AddSingleViewEvent(GameEvent.MEMBERRECHARGE_RECHARGE_CLICK, MemberRecharge);
        // This reply closes the loop opened by the OnPayOrderCheckReq calls in OpenSDK.
        AddSingleViewEvent(GameEvent.RECHARGE_PAY_ORDER_CHECK_ACK, PayOrderCheckFinish);
        AddSingleViewEvent(GameEvent.MEMBER_ENTER_UCSDK, enterUCVIP);
        AddSingleViewEvent(GameEvent.MEMBER_INFO_ACK, MemberInfoAck);
        AddSingleViewEvent(GameEvent.RECHARGE_APPSTORE_PAY_OK_ACK, OnXGAppStorePayOKAck);
        AddSingleViewEvent(GameEvent.RECHARGE_ON_PAUSE, RechargeOnPause);
        
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        // acn is the bound view. Without it nothing is initialized and only an error is logged.
        if (acn != null)
        {
            acn.InitNormalPanel(DataShortcut.GetMyDatail().M_NickName, DataShortcut.GetMyDetail().M_Membership);

            //再次请求vip信息，刷新气泡
            RechargeMessage.GetVIPInfoReq();
            RechargeMessage.OnOpenChargePageReq();

            // Reloads tier names and description counts from the language table. MemberTypeSelect
            // indexes both arrays; before this runs the counts read as 0 and the names as null.
            DataShortcut.M_RechargeData.Init();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MemberRecharge View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
    #endregion

    //appStore回调
    private void OnXGAppStorePayOKAck(params object[] objs)
    {
        acn.ChangePanelWaitingState(false);
    }

    //支持平台年费 充值回调
    private void purchaseFailed(string error)
    {
        // Failure, cancel and success all only hide the waiting overlay. None of them reads the
        // error, the receipt or the quantity.
        acn.ChangePanelWaitingState(false);
    }

    private void purchaseCancelled(string error)
    {
       acn.ChangePanelWaitingState(false);
    }

    private void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
    {
        acn.ChangePanelWaitingState(false);
    }

    private void MemberTypeSelect(params object[] objs)
    {
        // objs[0] must be a boxed int, which is what the view's checkbox handlers send.
        VIPSelect = (int)objs[0];

        // Stored on the shared RechargeData as well, because MemberDesCell reads m_MemberType when
        // it builds its text keys.
        DataShortcut.M_RechargeData.m_MemberType = VIPSelect;

        int curVipLevel = DataShortcut.GetMyDetail().M_Membership;
        string price = string.Empty;
        string btnDes = string.Empty;

        price = string.Empty;
        btnDes = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP8];
        
        // The count uses a 1-based lookup, so tier 2 reads m_MemberDesCount[1]. The price label is
        // always set to empty here.
        acn.ShowMemberInfo(VIPSelect, price, btnDes, DataShortcut.M_RechargeData.m_MemberDesCount[VIPSelect-1]);
    }

    private void MemberRecharge(params object[] objs)
    {
        //先做充值开关判定
        if (!Singleton<RechargeSwitch>.instance.IsRechargeOpen())
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PLATFORM_NOT_PAY], -250);
            return;
        }

        // Selecting tier 4 never reaches payment.
        if (VIPSelect == 4)
        {
            return;
        }

        // For an existing member, only the same tier goes on to payment (renewal). A lower tier
        // shows a prompt, and a higher tier does nothing.
        if (DataShortcut.GetMyDetail().M_Membership != 0)
        { //玩家本来就是会员
            if (VIPSelect > DataShortcut.GetMyDetail().M_Membership)
            {//购买高级别
            }
            else if (VIPSelect == DataShortcut.GetMyDetail().M_Membership)
            {//续费购买
                OpenSDK();
            }
            else
            {//不能购买低vip
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_TOP_UP_TOP2], -250);
            }
        }
        else if (DataShortcut.GetMyDetail().M_Membership > VIPSelect)
        { //不能购买低vip
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_TOP_UP_TOP2], -250);
        }
        else
        { //非会员，VIP大于0即可
            // A non-member who reaches this point goes on to payment for the selected tier.
            OpenSDK();
        }
    }

    private void OpenSDK()
    {
        //Platform接口判定
        //360不走后台权限校验
        if (Singleton<Platform>.instance.platform.platformName == "360")
        {
            // 360 skips the server order check and calls Recharge directly with the refresh token
            // as accessToken. Recharge later writes the same value under that key again.
            Dictionary<string, object> authorization = new Dictionary<string, object>();
            authorization["accessToken"] = ModelLocator.getInstance.refreshToken;
            Recharge(authorization);
        }
        else if (Singleton<Platform>.instance.IsPayRequestPlatform())
        {
            // Each platform listed here sends the same order-check request with its own argument
            // layout. The server's answer returns as RECHARGE_PAY_ORDER_CHECK_ACK.
            if (Singleton<Platform>.instance.platform.platformName == "XMW")
            {
                RechargeMessage.OnPayOrderCheckReq(Singleton<AndroidPlatform>.instance.appId, ModelLocator.getInstance.strIpPort + "*" + DataShortcut.GetMyDatail().strUserId + "*1",
                    ModelLocator.getInstance.refreshToken, "VIP" + VIPSelect, 0.ToString());
            }
            else if (Singleton<Platform>.instance.platform.platformName == "Amigo")
            {
                RechargeMessage.OnPayOrderCheckReq(Singleton<AndroidPlatform>.instance.appId, ModelLocator.getInstance.strIpPort + "*" + DataShortcut.GetMyDatail().strUserId + "*1",
                    DataShortcut.M_RechargeData.m_VIPName[VIPSelect], DataShortcut.M_RechargeData.m_VIPName[VIPSelect], 0 + ".00");
            }
            else if (Singleton<Platform>.instance.platform.platformName == "Vivo")
            {
                RechargeMessage.OnPayOrderCheckReq(Singleton<AndroidPlatform>.instance.appId, ModelLocator.getInstance.strIpPort.Replace(":", "_") + "_" + DataShortcut.GetMyDatail().strUserId + "_1_3.0.1",
                    "VIP" + VIPSelect, "VIP" + VIPSelect, 0 + "00");
            }
            else if (Singleton<Platform>.instance.platform.platformName == "NEWMZ")
            {
                // The third argument is the same product number Recharge uses. For example,
                // VIPSelect 2 gives "8".
                RechargeMessage.OnPayOrderCheckReq(Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort + "*" + DataShortcut.GetMyDatail().strUserId + "*1",
                                                            (7 + (VIPSelect - 1)).ToString(), 0.ToString(), 0.ToString());
            }
            else if (Singleton<Platform>.instance.platform.platformName == "yktx")
            {
                RechargeMessage.OnPayOrderCheckReq(Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort + "*" + DataShortcut.GetMyDatail().strUserId + "*1",
                                                            DataShortcut.M_RechargeData.m_VIPName[VIPSelect], DataShortcut.M_RechargeData.m_VIPName[VIPSelect], 0 + ".00");
            }
            else if (Singleton<Platform>.instance.platform.platformName == "yktx2")
            {
                RechargeMessage.OnPayOrderCheckReq(Singleton<Platform>.instance.platform.appId, ModelLocator.getInstance.strIpPort + "*" + DataShortcut.GetMyDatail().strUserId + "*1",
                                                            DataShortcut.M_RechargeData.m_VIPName[VIPSelect], DataShortcut.M_RechargeData.m_VIPName[VIPSelect], 0 + ".00");
            }
            else
            {
                RechargeMessage.OnPayOrderCheckReq(Singleton<Platform>.instance.platform.appId, 
                    ModelLocator.getInstance.strIpPort.Replace(":","_")+"_"+DataShortcut.GetMyDatail().strUserId + "_1",
                    DataShortcut.M_RechargeData.m_VIPName[VIPSelect], DataShortcut.M_RechargeData.m_VIPName[VIPSelect], 0 + ".00");
            }
        }
        else
        {
            // Platforms outside both checks pay with no extra authorization fields.
            Recharge();
        }
    }

    //充值方式结束 解锁输入框
    private void OnRechargeFinish()
    {
        acn.ChangePanelWaitingState(false);
    }

    private void PayOrderCheckFinish(params object[] objs)
    {
        int type = (int)objs[0];

        // Only type 0 continues to payment. Any other value shows a failure prompt and the flow
        // stops.
        if (type == 0)
        {
            Dictionary<string, object> authorization = new Dictionary<string, object>();
            authorization["order"] = (string)objs[1];
            authorization["signature"] = (string)objs[2];
            authorization["subtime"] = (string)objs[2];

            Recharge(authorization);    //有权限之后弹出游戏内支付SDK
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_XG_PAY_ORDER_CHECK_ACK_TIP], -250);
        }

    }

    private void Recharge()
    {
        Recharge(null);
    }
    private void Recharge(Dictionary<string, object> authorization)
    {
        Dictionary<string, object> jsonData = new Dictionary<string, object>();

        //mac加密后的字符渠道商鉴权校验
        if (authorization != null)
        {
            // Authorization entries are copied first, so any later fixed key with the same name
            // overwrites them.
            foreach (string key in authorization.Keys)
            {
                jsonData[key] = authorization[key];
            }
        }

        string userId = DataShortcut.GetMyDatail().strUserId;
        int startInx = userId.IndexOf("_");
        
        // uid is the text after the first underscore. "s1_12345" gives "12345", and an id with no
        // underscore is used whole.
        jsonData["uid"] = startInx == -1 ? userId : userId.Substring(startInx + 1, userId.Length - startInx - 1);       
        jsonData["userId"] = DataShortcut.GetMyDatail().strUserId;//角色id
        jsonData["userName"] = DataShortcut.GetMyDatail().M_NickName;//角色名
        jsonData["coins"] = 0;  //金币数量
        jsonData["money"] = 0;   //钻石数量
        // Maps tiers 1 to 4 onto product numbers 7 to 10.
        jsonData["productId"] = 7 + (VIPSelect - 1);  //商品ID （对应shop表中vipproduct）
        jsonData["productName"] = DataShortcut.M_RechargeData.m_VIPName[VIPSelect];
        // WoGame puts userIndex into extInfo. Every other platform puts strUserId there, in the
        // "ip:port*id*1" form.
        if (Singleton<Platform>.instance.platform.platformName == "WoGame")
        {
            jsonData["extInfo"] = ModelLocator.getInstance.strIpPort + "*" + DataShortcut.GetMyDatail().userIndex + "*1";  //扩展参数
        }
        else
        {
            jsonData["extInfo"] = ModelLocator.getInstance.strIpPort + "*" + DataShortcut.GetMyDatail().strUserId + "*1";  //扩展参数
        }
        // strIpPort must contain ':'. Without it, reading _Ip_Port[1] throws
        // IndexOutOfRangeException.
        string[] _Ip_Port = ModelLocator.getInstance.strIpPort.Split(':');
        jsonData["dbAddress"] = _Ip_Port[0];   //数据库地址
        jsonData["dbPort"] = _Ip_Port[1];      //数据库端口
        jsonData["rechargeFlag"] = "1";  //充值标记，1正常充值
        jsonData["serverName"] = Msg.name;
        jsonData["level"] = DataShortcut.GetMyDatail().M_Level;

        jsonData["openId"] = ModelLocator.getInstance.openappid;
        jsonData["accessToken"] = ModelLocator.getInstance.refreshToken;
        jsonData["notify_ip"] = Singleton<ServerManager>.instance.GetNotifyAddress();

        // Resets the tracked amount and sends the pay-before notice before the platform call, so
        // the server hears of the payment before the SDK opens.
        UserMgr.getInstance.rechargeMoney = 0;
        RechargeMessage.OnPayBeforeReq(0);
        Singleton<Platform>.instance.platform.recharge(JsonMapper.ToJson(jsonData));

        // Sets the socket's background flag after handing off to the platform.
        Singleton<ClientSocket>.instance.background = true;
        RechargeMessage.OnClickChangeRangeReq(0);
    }

    private void enterUCVIP(params object[] objs)
    {
        if (Singleton<Platform>.instance.platform.platformName == "UC")
        {
            // The cast to AndroidPlatform relies on the UC platform being an AndroidPlatform, and
            // it throws if that is not so.
            AndroidPlatform adp = (AndroidPlatform)Singleton<Platform>.instance.platform;
            adp.InvokeMethod("enterVIP");
        }
    }

    private void MemberInfoAck(params object[] objs)
    {
        byte result = (byte)objs[0];
        nleftDay = (int)objs[1];
        // A nonzero result shows the day count followed by a localized suffix, e.g. 30 plus the
        // suffix text. Zero clears the label.
        if (result != 0)
        {
            acn.ChangeTimeLimit(nleftDay + UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP6]);
        }
        else
        {
            acn.ChangeTimeLimit(string.Empty);
        }
    }

    private void RechargeOnPause(params object[] objs)
    {
        if (!_purchase)
            return;

        bool onPause = (bool)objs[0];

        acn.ChangePanelWaitingState(!onPause);
    }
}
