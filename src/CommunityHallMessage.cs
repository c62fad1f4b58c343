/*
 * Static request and reply handlers for monthly sign-in. Requests go out as raw socket messages;
 * replies are unpacked, stored in the daily sign data and announced as game events.
 */
using UnityEngine;

public class CommunityHallMessage
{
    public static void MONTH_GIFT_GET_INGO_REQ() 
    {
        Singleton<ClientSocket>.instance.SendMessage(5000, 28);
    }

    public static void MONTH_GIFT_GET_INGO_ACK(Message msg) 
    {
        msg.Clear();
        int nCurYear = 0;
        int nCurMonth = 0;
        int nCurDay = 0;
        byte flag = 0;
        byte nSignCnt=0;
        byte nSignTotalCnt = 0;
        // Fields are read in wire order: three Int32 values for year, month and day, then three
        // bytes for flag, sign count and total sign count.
        msg.Pop(ref nCurYear)
           .Pop(ref nCurMonth)
           .Pop(ref nCurDay)
           .Pop(ref flag)
           .Pop(ref nSignCnt)
           .Pop(ref nSignTotalCnt);

        DataShortcut.M_DailySignData.SetSignCnt(nSignCnt);
        DataShortcut.M_DailySignData.SetTotalSignCnt(nSignTotalCnt);
        DataShortcut.M_DailySignData.SetDaiySignDate(nCurYear,nCurMonth,nCurDay);


        // CommunityHallControl.OnNewGuildFinish sets this flag; while it is true the reply takes
        // the new-guide path instead of raising GET_MONTH_SING_ACK.
        if (SingletonBehaviour<NewPlayerGuideManager>.instance.isNewGuildFinishSend)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYHALL_NEW_GUILD_ACK);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_MONTH_SING_ACK, nCurYear, nCurMonth, nCurDay, flag);
        }

        // Raised on every reply, carrying whether the stored current day can still be signed.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DAILYSIGN_VIEW_REDPOINT, 
            DataShortcut.M_DailySignData.CheckCanSignByDay(nCurDay));
    }

    /// <summary>
    /// 签到请求
    /// </summary>
    public static void MONTH_GIFT_GET_REWARD_REQ() 
    {
        // Sends the year, month and day stored by the last MONTH_GIFT_GET_INGO_ACK, so that reply
        // must have arrived first.
        Singleton<ClientSocket>.instance.SendMessage(5000, 30,
            DataShortcut.M_DailySignData.M_CurYear,
            DataShortcut.M_DailySignData.M_CurMonth,
            DataShortcut.M_DailySignData.M_CurDay
        );
    }

    public static void MONTH_GIFT_GET_REWARD_ACK(Message msg) 
    {
        int nRet = 0;
        msg.Clear();
        msg.Pop(ref nRet);

        // A zero result means the sign-in succeeded; any other result only shows a prompt.
        if (nRet == 0)
        {
            //发送请求，刷新签到日(考虑签到还需要与page记录值进行比较判断差值，所以需要之前的值，而同时新的recorde也需要刷新，不能在signContinueRewardPanel中控制刷新，signdata中没有存储，只能在此处)
            GameCommonMessage.XG_GET_NOW_MB_REQ();

            //如果每日任务存在则刷新界面红点
            MenuMessage.RequestTaskRedPoint();

            //签到奖励增加充值返利
            int increaseCount = DataShortcut.M_DailySignData.GetNowDayDailyInfo().M_IsVip &&
                                DataShortcut.GetMyDetail().M_Membership != 0 ? 2 : 1;
            // increaseCount is 2 when today's entry is marked VIP and the player's membership is
            // nonzero, otherwise 1. The old count is read before SetSignCnt so the event can carry
            // increaseCount minus that old value.
            int presignCount = DataShortcut.M_DailySignData.M_SignCnt;
            DataShortcut.M_DailySignData.SetSignCnt(increaseCount);
            //刷新走马灯:走马灯的和
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>
                .instance.TriggerEvent(GameEvent.DAILYSIGN_GETREWARD_ACK, increaseCount - presignCount);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
                .TriggerEvent(GameEvent.DAILYSIGN_VIEW_REDPOINT, false);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.CHECK_MONTH_DLG_GIFT_GET_REWARD_ACK_TIP2, -250);
        }


    }
}
