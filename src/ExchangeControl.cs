/*
 * Controller for the exchange-code view, wired through GameEventControl events. A click on the
 * view sends the entered code to the server through ExchangeMessage. The reply shows either the
 * prize name or an error text chosen by return code, and on success it requests the activity
 * reward state again. A VIP info reply is passed to the view together with the user's membership
 * and UC VIP values.
 */
using UnityEngine;

public class ExchangeControl : BaseViewControl<ExchangeView> 
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // create event
        AddCreateViewEvent(GameEvent.EXCHANGE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.EXCHANGE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.EXCHANGE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.EXCHANGE_USER_GET_PRAISE_CLICK, OnUserGetPraiseClick);
        AddSingleViewEvent(GameEvent.EXCHANGE_GET_VIP_INFO_ACK, OnGetVipInfoAck);
        AddSingleViewEvent(GameEvent.EXCHANGE_USER_GET_PRAISE_ACK, OnUserGetPraiseAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Exchange View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnUserGetPraiseClick(params object[] objs)
    {
        string exchangeCode = (string)objs[0];
        ExchangeMessage.OnUserGetPrizeReq(exchangeCode);
    }

    private void OnUserGetPraiseAck(params object[] objs)
    {
        // The order follows ExchangeMessage.OnUserGetPrizeAck: return code first, then prize code,
        // which stays 0 when the return code is nonzero.
        int retCode = (int)objs[0];
        int prizeCode = (int)objs[1];
        // Zero means success; any other code selects the language key EXCHANGE_ERROR_ plus the
        // number, so code 3 gives EXCHANGE_ERROR_3.
        if (retCode == 0)
        {
            /* 
             * 成功
             */

            #region 通知
            ItemInformationManager.ItemInformation itemInfo = ItemInformationManager.instance[prizeCode];
            string tips = string.Empty;
            // A prize code missing from ItemInformationManager shows no notice, but the reward
            // refresh below still runs.
            if (itemInfo != null)
            {
                tips = string.Format(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_1], itemInfo.itemName);
                PromptDlg.getInstance.initSimple(tips, -250f);
            }
            #endregion

            #region 刷新小红点
            ActivityMessage.OnActivityHavaRewardReq();
            #endregion
        }
        else
        {
            /*
             * 失败
             */

            #region 通知
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["EXCHANGE_ERROR_" + retCode], -250f);
            #endregion
        }
    }

    private void OnGetVipInfoAck(params object[] objs)
    {
        // Both values must arrive as boxed bytes, as ExchangeMessage raises them; any other type
        // throws on the cast.
        byte memberShip = (byte)objs[0];
        byte vipRewardState = (byte)objs[1];
        acn.OnRefreshWidget(DataShortcut.GetMyDetail().M_Membership, memberShip, DataShortcut.GetMyDetail().GetUCVip(), vipRewardState);
    }


}
