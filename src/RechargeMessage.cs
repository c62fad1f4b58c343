/*
 * Builds client requests and parses server replies for the recharge VIP ladder, payment order
 * checks, SDK and App Store payment results, and membership info. Each Req method sends a numeric
 * message pair through the shared ClientSocket. Each Ack method pops fields from the incoming
 * Message in the order they were written, updates shared state such as VipRechargeData and the
 * player detail, then raises a GameEvent so controllers such as VipRechargeControl can redraw.
 * Fields are read by position, so every count-driven loop must consume its entries even when the
 * values are thrown away; otherwise every later field would be misread.
 */
using System.Collections.Generic;

/// <summary>
/// 充值|VIP相关消息处理
/// </summary>
public class RechargeMessage
{
    #region 快速充值
    /// <summary>
    /// 获取充值VIP信息请求
    /// </summary>
    public static void OnGetRechargeVipInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(4800, 14);
    }

    /// <summary>
    /// 获取充值VIP信息应答
    /// </summary>
    /// <param name="msg"></param>
    public static void OnGetRechargeVipInfoAck(Message msg)
    {
        msg.Clear();
        int rechargeTotalExperience = 0;    // 充值经验
        int vipNum = 0;                     // VIP信息条数
        int vipLevel = 0;                   // VIP等级
        byte vipState = 0;                  // vip信息状态
        int itemNum = 0;                    // 物品信息条数
        int itemCode = 0;                   // 物品编码
        int itemTimes = 0;                  // 次数
        int itemDays = 0;                   // 天数
        // Total recharge experience comes first, followed by the number of VIP entries that drives
        // the outer loop.
        msg.Pop(ref rechargeTotalExperience).Pop(ref vipNum);
        VipRechargeData vipRechargeData = DataShortcut.M_VipRechargeData;
        // The claimable count is reset here because SetState adds one for each qualifying entry
        // below; without the reset, each reply would add onto the last total.
        vipRechargeData.ClearRewardCount();
        // The VIP level is derived from experience and stored before the loop, because SetState
        // compares each entry against this stored level when it counts claimable rewards.
        DataShortcut.GetMyDetail().SetVIPLevel(vipRechargeData.GetRechargeLevelByExp(rechargeTotalExperience));
        for (int i = 0; i < vipNum; i++)
        {
            // Each entry carries a level, a state byte and an item count; vipLevel is read, but
            // the entry is stored under the loop index i, so the server's entry order sets the
            // key.
            msg.Pop(ref vipLevel).Pop(ref vipState).Pop(ref itemNum);
            List<ItemInfo> listItems = new List<ItemInfo>();
            for (int j = 0; j < itemNum; j++)
            {
                // Each item is a code, times and days triple; ItemInfo.SetInfo picks its display
                // text from which of times and days is -1.
                msg.Pop(ref itemCode).Pop(ref itemTimes).Pop(ref itemDays);
                ItemInfo itemInfo = new ItemInfo();
                itemInfo.SetInfo(itemCode, itemTimes, itemDays);
                listItems.Add(itemInfo);
            }
            // A new list is built for each entry, so each level keeps its own reward list.
            vipRechargeData.AddReward(i, listItems);
            vipRechargeData.SetState(i, vipState);
        }
        // The experience value travels with the event; VipRechargeControl.RefreshVIPInfoACK casts
        // objs[0] back to int.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_VIP_DATA_REFRESH, rechargeTotalExperience);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MENU_STATU_VIP_REFRESH);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RECHARGEENTRY_RED_POINT_REFRESH);
    }
    /// <summary>
    /// 获取充值VIP奖励请求
    /// </summary>
    public static void OnGetRechargeRewardReq(int level)
    {
        Singleton<ClientSocket>.instance.SendMessage(4800, 16, level);
    }
    /// <summary>
    /// 获取充值VIP奖励应答
    /// </summary>
    /// <param name="msg"></param>
    public static void OnGetRechargeRewardAck(Message msg)
    {
        msg.Clear();
        int result = 0;     // 0成功，1未领取，2VIP等级不足
        int vipLv = 0;
        msg.Pop(ref result);
        // The level follows the result only on success; on any other result vipLv stays 0 in the
        // event.
        if (result == 0)
        {
            msg.Pop(ref vipLv);
        }
        // VipRechargeControl.OnGetRewardAck reads result and vipLv as objs[0] and objs[1], so this
        // argument order must stay.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.VIPRECHARGE_GET_REWARD_ACK, result, vipLv);
    }
    #endregion

    #region 充值
    /// <summary>
    /// 检查后台该订单信息是否存入数据库请求
    /// </summary>
    public static void OnPayOrderCheckReq(string appid, string extInfo, string ext1, string ext2, string ext3)
    {
        Singleton<ClientSocket>.instance.SendMessage(700, 123, appid, extInfo, ext1, ext2, ext3);
    }

    /// <summary>
    /// 支付前告知服务器该笔订单数据
    /// </summary>
    /// <param name="money"></param>
    public static void OnPayBeforeReq(int money)
    {
        Singleton<ClientSocket>.instance.SendMessage(5000, 66, money);
    }

    public static void OnClickChangeRangeReq(int money)
    {
        // The socket's background flag is set before this request is sent, unlike the other
        // requests here.
        Singleton<ClientSocket>.instance.background = true;
        Singleton<ClientSocket>.instance.SendMessage(5000, 76, money);
    }
    /// <summary>
    /// 检查后台该订单信息是否存入数据库应答
    /// </summary>
    /// <param name="message"></param>
    public static void OnXGPayOrderCheckAck(Message message)
    {
        message.Clear();
        int isOK = 0;
        message.Pop(ref isOK);
        string appId = string.Empty;
        string extInfo = string.Empty;
        // appId and extInfo are read only when isOK is 0; otherwise the event carries empty
        // strings.
        if (isOK == 0)
        {
            message.Pop(ref appId).Pop(ref extInfo);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RECHARGE_PAY_ORDER_CHECK_ACK, isOK, appId, extInfo);
    }
    /// <summary>
    /// AppStore应用商店支付应答消息
    /// </summary>
    /// <param name="message"></param>
    public static void OnXGAppStorePayAck(Message message)
    {
        message.Clear();
        int isOK = 0;
        message.Pop(ref isOK);
        // Only values 0 to 2 show a prompt; any other value shows none, but the completion event
        // below still fires.
        switch (isOK)
        {
            case 0:
                // 充值成功，刷新元宝信息
                Singleton<ClientSocket>.instance.SendMessage(700, 113);
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_XG_APP_STORE_PAY_ACK_TIP1], -250);
                break;
            case 1:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_XG_APP_STORE_PAY_ACK_TIP2], -250);
                break;
            case 2:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_XG_APP_STORE_PAY_ACK_TIP3], -250);
                break;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RECHARGE_APPSTORE_PAY_OK_ACK);
    }
    /// <summary>
    /// SDK支付成功应答
    /// </summary>
    /// <param name="message"></param>
    public static void OnSDKPayOKAck(Message message)
    {
        message.Clear();
        int isOK = 0;
        byte count = 0;
        byte angle = 0;
        int cash = 0;
        message.Pop(ref isOK);
        if (isOK == 0)
        {
            // The angle bytes are read and discarded only so the read position reaches the cash
            // field that follows them.
            message.Pop(ref count);
            for (int i = 0; i < count; i++)
            {
                message.Pop(ref angle);
            }
            message.Pop(ref cash);
            // Cash is stored on the player detail before the follow-up request is sent and the
            // event fires.
            DataShortcut.GetMyDatail().SetDiamondCash(cash);
            Singleton<ClientSocket>.instance.SendMessage(5000, 0);
        }
        // Raised on success and failure alike, with no arguments.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RECHARGE_SDK_PAY_OK_ACK);
    }
    #endregion

    #region 会员
    public static void GetVIPInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(4800, 0);
    }

    /// <summary>
    /// /VIP信息
    /// </summary>
    /// <param name="msg"></param>
    public static void GetVIPInfoAck(Message msg)
    {
        msg.Clear();
        byte level = 0;
        // 会员学名
        string major = string.Empty;
        byte vipType = 0;
        byte max = 0;
        int day = 0;
        int r = 0;
        int g = 0;
        int deadTime = 0;
        byte isOpenYYB = 0;
        byte isUC4 = 0;
        byte isOpenXGUC = 0;
        byte XG = 0;
        byte UC4 = 0;
        // Fields are popped in a fixed order: level, expiry time, name, type, then a counted list
        // of day, r, g triples.
        msg.Pop(ref level);
        msg.Pop(ref deadTime);
        msg.Pop(ref major);
        msg.Pop(ref vipType);
        msg.Pop(ref max);
        DataShortcut.GetMyDetail().SetMemberLevel(level);
        // These triples are read only to advance the position; day, r and g are overwritten on
        // each pass and not used.
        for (int i = 0; i < max; i++)
        {
            msg.Pop(ref day).Pop(ref r).Pop(ref g);
        }
        msg.Pop(ref isOpenYYB);
        msg.Pop(ref isOpenXGUC);
        // When isOpenXGUC is 0 the UC VIP flag is cleared. Otherwise it follows isOpenYYB, where
        // only 1 and 2 change it and any other value leaves the previous setting in place.
        if (isOpenXGUC == 0)
        {
            DataShortcut.GetMyDetail().SetUCVip(0);
        }
        else
        {
            if (isOpenYYB == 1)
            {
                DataShortcut.GetMyDetail().SetUCVip(1);
            }
            else if (isOpenYYB == 2)
            {
                DataShortcut.GetMyDetail().SetUCVip(2);  
            }
        }

        // Three more blocks follow, each a flag byte and a counted triple list. max is reused as
        // the count for each block, and the flags UC4, isUC4 and XG are read but not used.
        msg.Pop(ref UC4);
        msg.Pop(ref max);
        for (int i = 0; i < max; i++)
        {
            msg.Pop(ref day).Pop(ref r).Pop(ref g);
        }
        msg.Pop(ref isUC4);
        msg.Pop(ref max);
        for (int i = 0; i < max; i++)
        {
            msg.Pop(ref day).Pop(ref r).Pop(ref g);
        }
        msg.Pop(ref XG);
        msg.Pop(ref max);
        for (int i = 0; i < max; i++)
        {
            msg.Pop(ref day).Pop(ref r).Pop(ref g);
        }
        // Only level and deadTime leave this handler, as event arguments.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MEMBER_INFO_ACK, level, deadTime);
    }
    #endregion

    #region 开启充值页面
    public static void OnOpenChargePageReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(5000, 74);
    }
    #endregion
}
