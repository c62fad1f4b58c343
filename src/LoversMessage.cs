/*
 * Static senders and reply parsers for divorce, ring upgrade, wedding-room check, escape and
 * commemoration records. Each request writes a socket message. Each ack pops fields in the order
 * the server writes them, chaining Pop calls. Fields after the result are read only for results
 * that carry them. Each ack then updates DataShortcut data and raises a GameEvent, which
 * LoversControl or other listeners handle.
 */
using UnityEngine;


public class LoversMessage
{
    #region  离婚CC_DISPOSE_REQ
    /// <summary>
    /// 创建离婚
    /// </summary>
    /// <param name="divorceType">离婚类型，0 民政局离婚（冷却1天），1 马上离婚</param>
    public static void MG_MRGDIV_REQ(byte divorceType)
    {
        Singleton<ClientSocket>.instance.SendMessage(3000, 2, divorceType);
    }

    public static void MSG_MG_MRGDIV_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;
        byte divorceType = 0;
        byte leftFreeDivorceCount = 0;

        // divorceType is read for every result, but the free-divorce count follows only for a
        // successful type-0 divorce.
        msg.Pop(ref result).Pop(ref divorceType);
        if (0 == result)
        {
            // An immediate divorce clears the couple state and moves the free state forward. It
            // then refreshes diamonds, shows a tip and raises LOVERS_ON_DIVORCE_SUCCEED, which
            // sends LoversControl to the community.
            if (1 == divorceType)
            {
                DataShortcut.GetMyDatail().SetCoupleState(0);

                UserCoupleFreeState userCoupleFreeState = DataShortcut.GetMyDatail().GetUserCoupleFreeState();
                // The not-free state is left as it is; otherwise free-marry becomes free-married
                // and any other state becomes married-free.
                if (userCoupleFreeState != UserCoupleFreeState.NotFree)
                {
                    DataShortcut.GetMyDatail().SetUserCoupleFreeState(userCoupleFreeState == UserCoupleFreeState.FreeMarry ? UserCoupleFreeState.FreeMarried : UserCoupleFreeState.MarriedFree);
                }

                // 更新自己的钻石值
                GameCommonMessage.XG_GET_NOW_MB_REQ();

                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_447]);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_ON_DIVORCE_SUCCEED);
            }
            else if (0 == divorceType)
            {
                // Shows a tip only when no free divorces remain; otherwise it stays silent.
                msg.Pop(ref leftFreeDivorceCount);
                if (0 == leftFreeDivorceCount)
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_MRGDIV_ACK_TIP]);
                }
            }
        }
        else if (1 == result)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_448]);
        }
        else if (2 == result)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_449]);
        }
    }
    #endregion

    #region  改变戒指CC_DISPOSE_REQ

    /// <summary>
    /// 升级戒指
    /// </summary>
    public static void MG_CHANGERING_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(3000, 6);
    }

    public static void MG_CHANGERING_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;
        byte level = 0;
        int diamondCash = 0;
        int goldCash = 0;

        // level is read before the result check so that result 1 can use it: the tip shows (level
        // + 1) * 5, which for level 2 gives 15.
        msg.Pop(ref result).Pop(ref level);
        if (0 == result)
        {
            // Cash values follow only on success. Both the player's ring level and the couple's
            // ring level are set before WERRINGRING_UPDATE_SUCCEED is raised.
            msg.Pop(ref diamondCash).Pop(ref goldCash);

            DataShortcut.GetMyDatail().SetDiamondCash(diamondCash);
            DataShortcut.GetMyDatail().SetGoldCash(goldCash);

            DataShortcut.GetMyDatail().ringLevel = level;
            DataShortcut.GetMyDatail().SetCoupleRingLevel(level);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WERRINGRING_UPDATE_SUCCEED, level);
        }
        else if (1 == result)
        {
            string info = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_CHANGERING_ACK_TIP2], (level + 1) * 5);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, info);
        }
        else if (2 == result)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_SHOW_INFO, UserMgr.getInstance.languageReader[LanguageKey.STATE_MARRY_MG_CHANGERING_ACK_TIP3]);
        }
    }
    #endregion

    #region  创建婚礼按钮CC_DISPOSE_REQ
    /// <summary>
    /// 创建婚礼按钮请求
    /// </summary>
    public static void MG_CHECK_ROOM_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(3000, 10);
    }

    /// <summary>
    /// 创建婚礼按钮返回
    /// </summary>
    public static void MSG_MG_CHECK_ROOM_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;
        byte maxFreeCoupleLv = 0;
        byte curCoupleState = 0;
        bool isFree = false;
        byte level = 0;

        // Result 0 carries three bytes and marks the room not free, while result 1 carries none
        // and marks it free. Other results keep the defaults. maxFreeCoupleLv is popped but not
        // stored.
        msg.Pop(ref result);

        if (0 == result)
        {
            msg.Pop(ref maxFreeCoupleLv).Pop(ref curCoupleState).Pop(ref level);
            isFree = false;
        }
        else if (1 == result)
        {
            isFree = true;
        }
        else
        {
        }

        // Stored for every result, so after result 1 the state and level are 0. Then
        // LOVERS_ON_CHECKROOM_FINISHED drives OnCheckRoomFinished.
        DataShortcut.M_WeddingData.SetWeddingRoomStatus(curCoupleState, isFree, level);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_ON_CHECKROOM_FINISHED);
    }
    #endregion

    #region  出逃CC_DISPOSE_REQ
    /// <summary>
    /// 出逃按钮点击
    /// </summary>
    public static void MG_ESCAPE_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage(3000, 8);
    }

    /// <summary>
    /// 出逃返回
    /// </summary>
    public static void MG_ESCAPE_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;

        msg.Pop(ref result);
        // Passes the raw result on, and OnEscape interprets 0, 1 and 2.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOVERS_ESCAPE, result);
    }
    #endregion

    #region  纪念册这礼讯息CC_DISPOSE_REQ
    /// <summary>
    /// 纪念册这礼讯息
    /// </summary>
    public static void MR_CHECK_RECORD_REQ(int currentpage)
    {
        Singleton<ClientSocket>.instance.SendMessage(57000, 20, currentpage);
    }

    public static void MR_CHECK_RECORD_ACK(Message msg)
    {
        msg.Clear();

        int result = 0;
        int totalpage = 0;
        int currentpage = 0;
        string groomName = string.Empty;
        string brideName = string.Empty;
        int messageListCount = 0;

        msg.Pop(ref result);

        if (0 == result)
        {
            // Groom and bride names come once per page and are shared by every entry. Each entry
            // then carries a date string and an index.
            msg.Pop(ref totalpage).Pop(ref currentpage).Pop(ref groomName).Pop(ref brideName).Pop(ref messageListCount);
            DataShortcut.M_WeddingCommemorativeData.SetPageInfo(currentpage, totalpage, messageListCount);

            for (int i = 0; i < messageListCount; i++)
            {
                string weddingDate = string.Empty;
                int index = 0;
                msg.Pop(ref weddingDate).Pop(ref index);
                Commemorative commemorative = new Commemorative();
                commemorative.SetCommemorativeInfo(groomName, brideName, weddingDate, index);
                // Entries are appended to the existing list; this method does not clear it.
                DataShortcut.M_WeddingCommemorativeData.AddWeddingCommemorativeList(commemorative);
            }
        }

        // Raised for every result, failures included, with the result attached so listeners can
        // tell them apart.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGCOMMEMORATIVE_ON_GETDATA_FINISHED, result);
    }
    #endregion
}
