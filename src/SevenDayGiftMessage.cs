/*
 * Builds the seven-day gift requests and parses their replies, all sent with 5000 as the first
 * argument and 6, 8, 10 or 12 as the second for info, sign, resign and final reward. Each reply
 * parser updates SevenDayGiftData and then raises the matching game event with the result code.
 * Requests carry 1-based days while the client keeps 0-based indices: the sign and resign requests
 * add 1, and the resign reply subtracts 1. Failure codes show a localized notice and leave data
 * untouched, but the event still fires so the controls react either way.
 */
using UnityEngine;

public class SevenDayGiftMessage{

    public SevenDayGiftMessage(){
    }

    public static void SevenDayGetInfoReq(){
        Singleton<ClientSocket>.instance.SendMessage(5000, 6);
    }

    /// <summary>
    /// Clears the list before reading the result, so a reply outside 1 to 7 (0 included) leaves it
    /// empty. Each day is laid out as index, state, cost and reward count, then per reward its
    /// code, times limit and days limit. The popped index is discarded, and loop position i becomes
    /// the key.
    /// </summary>
    public static void SevenDayGetInfoAck(Message msg){
        int resultType = 0;
        int count = 0;

        msg.Clear();
        DataShortcut.M_SevenGiftRewardData.ClearListData();
        msg.Pop(ref resultType);

        if(resultType > 0 && resultType < 8){
            msg.Pop(ref count);
            for(int i = 0; i < count; i ++){
                SevenDayGiftInfo giftInfo = new SevenDayGiftInfo();
                int index = 0, day = 0, state = 0, rCount = 0, itemCode = 0, timeLimit = 0, dayLimit = 0, cost = 0;
                msg.Pop(ref index);
                msg.Pop(ref day);
                msg.Pop(ref cost);
                msg.Pop(ref rCount);
                giftInfo.SetResignCost(cost);
                // The second field popped, held in day, is what becomes the gift state.
                giftInfo.SetGiftState(day);
                // A reward count above 4 makes SetReward throw on the fifth item.
                for(int j = 0; j < rCount; j ++){
                    msg.Pop(ref itemCode);
                    msg.Pop(ref timeLimit);
                    msg.Pop(ref dayLimit);
                    giftInfo.SetReward(j, itemCode, timeLimit, dayLimit);
                }
                DataShortcut.M_SevenGiftRewardData.AddDayInfo(i, giftInfo);
            }

            //大厅七日登入无法使用，将次大礼包添加至第八项
            int hall_day = 0; int hall_rCount = 0, itemCode1 = 0, timeLimit1 = 0, dayLimit1 = 0;
            // After the daily entries comes the hall gift: a flag, then rewards in the same
            // three-field layout. Flag 0 becomes NotSigned and anything else NoSign. It is stored
            // at index 7 whatever the daily count was, so with seven days the keys run 0 to 7.
            msg.Pop(ref hall_day); //0:Today 1:NotSign
            msg.Pop(ref hall_rCount);
            SevenDayGiftInfo giftHall = new SevenDayGiftInfo();
            giftHall.SetGiftState(hall_day == 0 ? (int)SevenDayGiftData.SevenDayGiftState.NotSigned : (int)SevenDayGiftData.SevenDayGiftState.NoSign);
            for(int i = 0; i < hall_rCount; i ++){
                msg.Pop(ref itemCode1);
                msg.Pop(ref timeLimit1);
                msg.Pop(ref dayLimit1);
                giftHall.SetReward(i, itemCode1, timeLimit1, dayLimit1);
            }
            DataShortcut.M_SevenGiftRewardData.AddDayInfo(7, giftHall);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAY_GET_INFO_ACK, resultType);
    }

    //签到请求，dayIndex为0~6
    public static void SevenDaySignReq(int dayIndex){
        // Sends the day 1-based; for example, index 0 goes out as 1.
        Singleton<ClientSocket>.instance.SendMessage(5000, 8,
                                                     dayIndex + 1);
    }

    /// <summary>
    /// On success, marks the day held in M_DaySent as Signed, relying on the click handler having
    /// set it first. Codes 1 to 3 show notices, and any other code changes nothing before the
    /// event.
    /// </summary>
    public static void OnSevenDaySignAck(Message msg){
        msg.Clear();
        int resultType = 0;
        msg.Pop(ref resultType);
        if(resultType == 0){
            DataShortcut.M_SevenGiftRewardData.SetGiftState(DataShortcut.M_SevenGiftRewardData.M_DaySent, (int)SevenDayGiftData.SevenDayGiftState.Signed);
        }else if(resultType == 1){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_SIGN_ACK_TIP1], "Notice");
        }else if(resultType == 2){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_SIGN_ACK_TIP2], "Notice");
        }else if(resultType == 3){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_SIGN_ACK_TIP3], "Notice");
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAY_SIGN_ACK, resultType);
    }

    //补签请求，dayIndex为0~6
    public static void SevenDayAddSignReq(int dayIndex){
        Singleton<ClientSocket>.instance.SendMessage(5000, 10,
                                                     dayIndex + 1);
    }

    /// <summary>
    /// A success reply also carries the 1-based day and the new gold cash; day 3 marks index 2 as
    /// Signed. XG_GET_NOW_MB_REQ is then sent. Codes 1 to 4 show notices.
    /// </summary>
    public static void OnSevenDayAddSignAck(Message msg){
        msg.Clear();
        int resultType = 0, dayIndex = 0, goldCash = 0;
        msg.Pop(ref resultType);
        if(resultType == 0){
            msg.Pop(ref dayIndex);
            msg.Pop(ref goldCash);
            DataShortcut.GetMyDatail().SetGoldCash(goldCash);
            DataShortcut.M_SevenGiftRewardData.SetGiftState(dayIndex - 1, (int)SevenDayGiftData.SevenDayGiftState.Signed);
            GameCommonMessage.XG_GET_NOW_MB_REQ();
        }else if(resultType == 1){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_ADD_SIGN_ACK_TIP1], "Notice");
        }else if(resultType == 2){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_ADD_SIGN_ACK_TIP2], "Notice");
        }else if(resultType == 3){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_ADD_SIGN_ACK_TIP3], "Notice");
        }else if(resultType == 4){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_ADD_SIGN_ACK_TIP4], "Notice");
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAY_RESIGN_ACK, resultType);
    }

    //奖励请求 点击确定后
    public static void SevenDayGetRewardReq(){
        // Sent by the reward panel's confirm after the seventh day's sign.
        Singleton<ClientSocket>.instance.SendMessage(5000, 12);
    }

    /// <summary>
    /// Success marks index 7, the hall gift, as Signed, which is the entry IsAllSigned checks.
    /// </summary>
    public static void OnSevenDayGetRewardAck(Message msg){
        msg.Clear();
        int resultType = 0;
        msg.Pop(ref resultType);
        if(resultType == 0){
            DataShortcut.M_SevenGiftRewardData.SetGiftState(7, (int)SevenDayGiftData.SevenDayGiftState.Signed);
        }else if(resultType == 1){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_GET_REWARD_ACK_TIP1], "Notice");
        }else if(resultType == 2){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_GET_REWARD_ACK_TIP2], "Notice");
        }else if(resultType == 3){
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_SEVEN_DAY_GET_REWARD_ACK_TIP3], "Notice");
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAY_GETREWARD_ACK, resultType);
    }
}
