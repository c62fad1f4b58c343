/*
 * Runs the month-card screen. Opening the view requests card info from the server and refreshes
 * the view from current data, and the refresh event redraws the end days and button state from
 * PayData. A button click acts on the card state: 0 requests the prize, 1 only logs, and any other
 * value starts a platform recharge. The reward event credits each card item locally and then shows
 * the reward popup. Recharge packs user, server and price fields into JSON for the platform and
 * sends the amount to the server before and after that call.
 */
using LitJson;

using System.Collections.Generic;

using UnityEngine;

public class MonthCardControl : BaseViewControl<MonthCardView>
{
    /// <summary>
    /// Read once when the control is constructed. OnButtonClick and OnGetReward read
    /// DataShortcut.M_PayData again instead.
    /// </summary>
    PayData payData = DataShortcut.M_PayData;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MONTHCARD_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MONTHCARD_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MONTHCARD_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.MONTHCARD_REFRESH_VIEW, new EventHandler(OnGetMonthCardInfoACK));
        AddSingleViewEvent(GameEvent.MONTHCARD_BUTTON_CLICK, new EventHandler(OnButtonClick));

        AddSingleViewEvent(GameEvent.MONTHCARD_GET_REWARD, new EventHandler(OnGetReward));
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            PayMessage.GET_MONTH_CARD_INFO_REQ();
            acn.RefreshMonthCardData();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MonthCard View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// 重置
    /// </summary>
    public override void Reset()
    {
    }

    #region 向Server请求

    /// <summary>
    /// 获取到月卡的信息
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetMonthCardInfoACK(params object[] objs)
    {
        // The reply ends the waiting indicator before the state and remaining days are read from
        // PayData.
        SingletonBehaviour<GameMainControl>.instance.HideWaiting();
        byte state = payData.GetMonthCardState();

        int endDays = payData.GetMonthCardEndDays();

        acn.RefreshEndTime(endDays, state);

        acn.RefreshUI(state);
    }

    /// <summary>
    /// 点击领取按钮
    /// </summary>
    /// <param name="objs"></param>
    private void OnButtonClick(params object[] objs)
    {
        byte state = DataShortcut.M_PayData.GetMonthCardState();

        if (state == 0)
        {
            PayMessage.GET_MONTH_CARD_PRIZE_REQ();
        }
        else if (state == 1)
        {
            Singleton<LogManager>.instance.DebugLogError("已经领取过了");
        }
        else
        {
            // No authorization data is passed, so the request holds only the fields built inside
            // Recharge.
            Recharge(null);
        }
    }

    /// <summary>
    /// 领取月卡奖励动画表现
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetReward(params object[] objs)
    {
        RewardItemData rd = DataShortcut.M_RewardItemData;

        PayData pData = DataShortcut.M_PayData;
        foreach (KeyValuePair<int, MonthCardInfo> item in pData.GetMonthCardData())
        {
            int itemcode = item.Value.GetItemCode();

            // GetTimes returns a string. int.Parse throws FormatException if it is not a whole
            // number, which stops the loop before the popup is shown.
            int count = int.Parse(item.Value.GetTimes());
            //领取红钻
            if (itemcode == 2)
            {
                // Item code 2 goes straight to diamond cash, while 900001 also updates the bag and
                // the chat speaker count. Every item, including these two, is queued for the
                // popup.
                DataShortcut.GetMyDetail().AddDiamondCash(count);
            } 
            //领取小喇叭
            else if (itemcode == 900001)
            {
                // num is the new bag total (held plus received): 5 held and 3 received gives 8,
                // which is passed both to the bag and to SpeakersChanged.
                int num = DataShortcut.M_BagData.GetItemTimes(itemcode) + count;
                DataShortcut.M_BagData.AddItemToBag(itemcode, num);
                Singleton<ChatManager>.instance.SpeakersChanged(num);
            }
            rd.AddRewardItem(itemcode, count);
        }
        //奖励物品panel弹出
        SingletonBehaviour<GameMainControl>.instance.GetRewardItemSystem().ShowRewardItems(null);
    }

    #endregion

    #region 向Platform发送

    private void Recharge(Dictionary<string, object> authorization)
    {
        var data = new Dictionary<string, object>();

        if (authorization != null)
        {
            foreach (var key in authorization.Keys)
            {
                data[key] = authorization[key];
            }
        }

        UserDetail detail = DataShortcut.GetMyDatail();
        // uid keeps only the text after the first underscore: "abc_123" gives IndexOf 3 and
        // Substring(4, 3), which is "123". An id with no underscore is used whole.
        int length = detail.strUserId.IndexOf("_");
        // productId is fixed at 11, so productName always takes the month-card text branch.
        int productId = 11;


        data["uid"] = length == -1 ? detail.strUserId : detail.strUserId.Substring(length + 1, (detail.strUserId.Length - length - 1));
        data["userId"] = detail.strUserId;
        data["userName"] = detail.M_NickName;
        data["coins"] = acn.m_DiamondCount;
        data["money"] = acn.m_RMB;
        data["productId"] = productId;
        // One platform name gets a prefix before the product name; all others get none.
        data["productName"] = (Singleton<Platform>.instance.platform.platformName == "OPPO" ? " x" : string.Empty) +
                              (productId == 11 ? UserMgr.getInstance.languageReader[LanguageKey.RCHG_CRD_M] : (acn.m_DiamondCount + UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_DIALOG_TIP1]));

        if (Singleton<Platform>.instance.platform.platformName == "WoGame")
        {
            // extInfo is the server address, a user identifier and 2, joined by asterisks. One
            // platform gets the numeric userIndex; the others get the string user id.
            data["extInfo"] = ModelLocator.getInstance.strIpPort + "*" + detail.userIndex + "*2";
        }
        else
        {
            data["extInfo"] = ModelLocator.getInstance.strIpPort + "*" + detail.strUserId + "*2";
        }
        string[] portStr;
        // strIpPort must be in host:port form; without a colon, portStr[1] throws
        // IndexOutOfRangeException.
        portStr = ModelLocator.getInstance.strIpPort.Split(':');

        data["dbAddress"] = portStr[0];
        data["dbPort"] = portStr[1];
        data["rechargeFlag"] = "0";
        data["serverName"] = Msg.name;
        data["level"] = detail.M_Level;
        data["openId"] = ModelLocator.getInstance.openappid;
        data["accessToken"] = ModelLocator.getInstance.refreshToken;

        data["notify_ip"] = Singleton<ServerManager>.instance.GetNotifyAddress();
        UserMgr.getInstance.rechargeMoney = acn.m_RMB;
        // The amount is sent to the server before the platform call and again after it. The second
        // send unboxes data["money"] as int, so acn.m_RMB must be an int.
        Singleton<ClientSocket>.instance.SendMessage(5000, 66, data["money"]);

        Singleton<Platform>.instance.platform.recharge(JsonMapper.ToJson(data));

        UICamera.selectedObject = null;

        // background is set on the socket before the second server message is sent.
        Singleton<ClientSocket>.instance.background = true;

        Singleton<ClientSocket>.instance.SendMessage(5000, 76, (int)data["money"]);
    }

    #endregion
}
