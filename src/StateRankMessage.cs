/*
 * Sends page requests for the ranking lists over ClientSocket and parses the matching replies into
 * DataShortcut.M_StateRankData. Each paged ack reads a header of current page, page count and
 * server refresh stamp through SavePreDataAndCheckRefreshData, which can end the handler early. On
 * page 0 a self-rank entry may follow, then a row count and that many rows. After storing rows,
 * CheckIsContinueReq asks for the next page while a target page is pending, and
 * STATERANK_REFRESH_ACK is raised with the page just handled. OnRKGetTotalRankFirstAck instead
 * reads one optional leading name per list and raises its own event.
 */
using System;
using UnityEngine;

public class StateRankMessage
{
    #region NewMessage

    /// <summary>
    /// Every request goes out under message id 2000. The second argument differs per list, and the
    /// page number is the only payload.
    /// </summary>
    public static void OnRKLvReq(int page)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 0, new object[] { page });
    }

    public static void OnRKFlowerCharmReq(int page)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 4, new object[] { page });
    }

    public static void OnRKSongStarReq(int page)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 6, new object[] { page });
    }

    public static void OnRKCoupleValueReq(int page)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 10, new object[] { page });
    }

    public static void OnRKConsumptionReq(int page)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 12, new object[] { page });
    }

    public static void OnRkWeddingReq(int page)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 28, new object[] { page });
    }

    public static void OnRkHornReq(int page)
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 34, new object[] { page });
    }

    /// <summary>
    /// Carries no page. The reply holds one optional leading name for each ranking list.
    /// </summary>
    public static void OnRKGetTotalRankFirstReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 32, new object[0]);
    }

    #region Horn

    public static void OnRKHornACK(Message message)
    {
        int curPage = 0;

        // Returns false when the stored list must be refreshed for this stamp or the page is
        // rejected. Nothing after the header is read in that case.
        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Speak, OnRkHornReq, out curPage))
            return;

        int count = 0;
        string strName = string.Empty;
        byte vip = 0;
        byte member = 0;
        int gsCode = 0;
        string headTime = string.Empty;
        int headFrame = 0;
        // The self entry exists only in page 0 replies and starts with the rank. A rank of -1
        // means no self fields follow.
        if (curPage == 0)
        {
            int selfRank = -1;
            message.Pop(out selfRank);
            if (selfRank > -1)
            {
                // The wire order here is name, member, vip, server code, head time, head frame.
                // The popped server code is passed after the player's own code M_MyGSCode.
                message.Pop(out strName).Pop(out member).Pop(out vip).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);

                DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, selfRank, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
                gsCode, headTime, headFrame, StateRankData.ICON_HORN);
            }
        }

        // Rows use the same field order as the self entry. The loop counts from 1 only so that it
        // runs count times.
        message.Pop(out count);
        for (int i = 1; i <= count; i++)
        {
            message.Pop(out strName).Pop(out member).Pop(out vip).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
            gsCode, headTime, headFrame, StateRankData.ICON_HORN);
        }

        // Runs after the rows are stored, so the next request is based on the page just accepted.
        CheckIsContinueReq(OnRkHornReq);

        // Listeners receive the page that was just loaded.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }

    #endregion Horn

    #region Rich

    public static void OnRKLvACK(Message message)
    {
        int curPage = 0;

        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.LV, OnRKLvReq, out curPage))
            return;

        int count = 0;
        string strName = string.Empty;
        byte vip = 0;
        byte member = 0;
        ushort level = 0;
        int gsCode = 0;
        string headTime = string.Empty;
        int headFrame = 0;
        if (curPage == 0)
        {
            int selfRank = -1;
            message.Pop(out selfRank);
            if (selfRank > -1)
            {
                // This list adds a ushort level before the server code, passed on as text such as
                // "Lv.12".
                message.Pop(out strName).Pop(out member).Pop(out vip).Pop(out level).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);

                DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, selfRank, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
                "Lv." + level, headTime, headFrame, StateRankData.ICON_LV);
            }
        }

        message.Pop(out count);
        for (int i = 1; i <= count; i++)
        {
            message.Pop(out strName).Pop(out member).Pop(out vip).Pop(out level).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
            "Lv." + level, headTime, headFrame, StateRankData.ICON_LV);
        }

        CheckIsContinueReq(OnRKLvReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }

    #endregion Rich

    #region Charm

    public static void OnRKFlowerCharmAck(Message message)
    {
        int curPage = 0;

        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Charm, OnRKFlowerCharmReq, out curPage))
            return;

        int count = 0;
        string strName = string.Empty;
        byte vip = 0;
        byte member = 0;
        byte level = 0;
        ushort titleIndex = 0;
        int gsCode = 0;
        string headTime = string.Empty;
        int headFrame = 0;
        if (curPage == 0)
        {
            int selfRank = -1;
            message.Pop(out selfRank);
            if (selfRank > -1)
            {
                // In this list vip is popped before member, followed by a title index and a byte
                // level. The title index is read only to move past it.
                message.Pop(out strName).Pop(out vip).Pop(out member).Pop(out titleIndex).Pop(out level).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);

                DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, selfRank, member, vip, strName,
                Singleton<ServerManager>.instance.M_MyGSCode,
                "Lv." + level, headTime, headFrame, StateRankData.ICON_CHARM);
            }
        }

        message.Pop(out count);
        for (int i = 1; i <= count; i++)
        {
            message.Pop(out strName).Pop(out vip).Pop(out member).Pop(out titleIndex).Pop(out level).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, member, vip, strName,
            Singleton<ServerManager>.instance.M_MyGSCode,
            "Lv." + level, headTime, headFrame, StateRankData.ICON_CHARM);
        }

        CheckIsContinueReq(OnRKFlowerCharmReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }

    #endregion Charm

    #region CoupleValue

    public static void OnRKCoupleACK(Message message)
    {
        int curPage = 0;

        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Couple, OnRKCoupleValueReq, out curPage))
            return;

        int count = 0;
        string strName = string.Empty;
        byte vip = 0;
        byte member = 0;
        string strName1 = string.Empty;
        byte vip1 = 0;
        byte member1 = 0;
        ushort level = 0;
        string headTime = string.Empty;
        string headTime1 = string.Empty;
        int gsCode = 0;
        int selfgsCode = 0;
        if (curPage == 0)
        {
            int selfRank = -1;
            message.Pop(out selfRank);
            if (selfRank > -1)
            {
                // Couple entries carry both partners' name, vip and member, one level, two head
                // times and two server codes, with no head frame. Level 3 becomes "Lv.3".
                message.Pop(out strName).Pop(out vip).Pop(out member).Pop(out strName1).Pop(out vip1)
                       .Pop(out member1).Pop(out level).Pop(out headTime).Pop(out headTime1).Pop(out gsCode).Pop(out selfgsCode) ;

                DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, selfRank, member, vip, strName, Singleton<ServerManager>.instance.M_MyGSCode,
                strName1, "Lv." + level, headTime, gsCode, headTime1, selfgsCode);
            }
        }

        message.Pop(out count);
        for (int i = 1; i <= count; i++)
        {
            message.Pop(out strName).Pop(out vip).Pop(out member).Pop(out strName1).Pop(out vip1).
            Pop(out member1).Pop(out level).Pop(out headTime).Pop(out headTime1).Pop(out gsCode).Pop(out selfgsCode);

            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, member, vip, strName, Singleton<ServerManager>.instance.M_MyGSCode,
            strName1, "Lv." + level, headTime, gsCode, headTime1, selfgsCode);
        }

        CheckIsContinueReq(OnRKCoupleValueReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }

    #endregion CoupleValue

    #region Consumption

    public static void OnRKConsumeACK(Message message)
    {
        int curPage = 0;

        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Consumption, OnRKConsumptionReq, out curPage))
            return;

        int count = 0;
        string strName = string.Empty;
        byte vip = 0;
        byte member = 0;
        ushort level = 0;
        int gsCode = 0;
        string headTime = string.Empty;
        int headFrame = 0;
        if (curPage == 0)
        {
            int selfRank = -1;
            message.Pop(out selfRank);
            if (selfRank > -1)
            {
                // Same layout as the level list, but the server code is passed on instead of the
                // level.
                message.Pop(out strName).Pop(out member).Pop(out vip).Pop(out level).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);

                DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, selfRank, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
                gsCode, headTime, headFrame, StateRankData.ICON_CONSUME);
            }
        }

        message.Pop(out count);
        for (int i = 1; i <= count; i++)
        {
            message.Pop(out strName).Pop(out member).Pop(out vip).Pop(out level).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
            gsCode, headTime, headFrame, StateRankData.ICON_CONSUME);
        }

        CheckIsContinueReq(OnRKConsumptionReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }

    #endregion Consumption

    #region SongStar

    public static void OnRKSongStarAck(Message message)
    {
        int curPage = 0;

        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.SongStar, OnRKSongStarReq, out curPage))
            return;

        int count = 0;
        string strName = string.Empty;
        byte vip = 0;
        byte member = 0;
        byte havestart = 0;
        int gsCode = 0;
        string headTime = string.Empty;
        int headFrame = 0;
        if (curPage == 0)
        {
            int selfRank = -1;
            message.Pop(out selfRank);
            if (selfRank > -1)
            {
                // The byte popped after vip keeps the read position aligned with the fields that
                // follow.
                message.Pop(out strName).Pop(out member).Pop(out vip).Pop(out havestart).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);

                DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, selfRank, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
                "Lv." + gsCode, headTime, headFrame, StateRankData.ICON_SKILL);
            }
        }

        message.Pop(out count);
        for (int i = 1; i <= count; i++)
        {
            message.Pop(out strName).Pop(out member).Pop(out vip).Pop(out havestart).Pop(out gsCode).Pop(out headTime).Pop(out headFrame);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
            "Lv." + gsCode, headTime, headFrame, StateRankData.ICON_SKILL);
        }

        CheckIsContinueReq(OnRKSongStarReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }

    #endregion SongStar

    #region Wedding

    public static void OnRkWeddingAck(Message message)
    {
        int curPage = 0;

        if (!SavePreDataAndCheckRefreshData(message, StateRankData.RankListType.Wedding, OnRkWeddingReq, out curPage))
            return;

        int count = 0;
        string strName = string.Empty;
        string otherName = string.Empty;
        string otherIconType = string.Empty;
        int otherVipType = 0;
        byte priceTemplateId = 0;
        string priceJob = string.Empty;
        string weddingTime = string.Empty;
        int headFrameType = 0;
        int weddingGsCode = 0;
        if (curPage == 0)
        {
            int selfRank = -1;
            message.Pop(out selfRank);
            if (selfRank > -1)
            {
                // Wedding entries carry name, partner name, partner vip type, partner icon string,
                // a template byte, a text field, wedding time, head frame type and server code.
                // Vip and member are passed as 0.
                message.Pop(out strName).Pop(out otherName).Pop(out otherVipType).Pop(out otherIconType).
                       Pop(out priceTemplateId).Pop(out priceJob).Pop(out weddingTime).Pop(out headFrameType).Pop(out weddingGsCode);
                // Pads the template id to two digits: 5 gives "05", and 12 stays "12".
                string priceTag = priceTemplateId > 9 ? priceTemplateId.ToString() : "0" + priceTemplateId;

                DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, selfRank, 0, 0, strName, Singleton<ServerManager>.instance.M_MyGSCode,
                otherName, otherVipType, priceTag, otherIconType, priceJob, headFrameType, weddingTime, weddingGsCode);
            }
        }

        message.Pop(out count);
        for (int i = 1; i <= count; i++)
        {
            message.Pop(out strName).Pop(out otherName).Pop(out otherVipType).Pop(out otherIconType).
                       Pop(out priceTemplateId).Pop(out priceJob).Pop(out weddingTime).Pop(out headFrameType).Pop(out weddingGsCode);
            string priceTag = priceTemplateId > 9 ? priceTemplateId.ToString() : "0" + priceTemplateId;
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, 0, 0, strName, Singleton<ServerManager>.instance.M_MyGSCode,
            otherName, otherVipType, priceTag, otherIconType, priceJob, headFrameType, weddingTime, weddingGsCode);
        }

        CheckIsContinueReq(OnRkWeddingReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }

    #endregion Wedding

    #region AllFirstPlay

    public static void OnRKGetTotalRankFirstAck(Message message)
    {
        // This reply has no page header. It holds seven flag-prefixed sections in the fixed order
        // LV, SongStar, Consumption, Charm, Couple, Wedding, Speak, and must be read in that
        // order.
        message.Clear();

        // Runs before any AddFirstName, so a list whose flag is -1 gets no name from this reply.
        DataShortcut.M_StateRankData.ClearFirstName();
        int has = -1;
        string firstName = string.Empty;
        string otherName = string.Empty;
        // The reply carries no server code, so every name is stored under the player's own server
        // code.
        int allRankSerId = Singleton<ServerManager>.instance.M_MyGSCode;
        message.Pop(out has);
        // A flag above -1 means a name follows. The Couple and Wedding sections carry a second
        // name after it.
        if (has > -1)
        {
            message.Pop(out firstName);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.LV, allRankSerId, firstName, string.Empty);
        }

        message.Pop(out has);
        if (has > -1)
        {
            message.Pop(out firstName);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.SongStar, allRankSerId, firstName, string.Empty);
        }

        message.Pop(out has);
        if (has > -1)
        {
            message.Pop(out firstName);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Consumption, allRankSerId, firstName, string.Empty);
        }

        message.Pop(out has);
        if (has > -1)
        {
            message.Pop(out firstName);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Charm, allRankSerId, firstName, string.Empty);
        }

        message.Pop(out has);
        if (has > -1)
        {
            message.Pop(out firstName);
            message.Pop(out otherName);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Couple, allRankSerId, firstName, otherName);
        }

        message.Pop(out has);
        if (has > -1)
        {
            message.Pop(out firstName);
            message.Pop(out otherName);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Wedding, allRankSerId, firstName, otherName);
        }

        message.Pop(out has);
        if (has > -1)
        {
            message.Pop(out firstName);
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Speak, allRankSerId, firstName, string.Empty);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_ALLFIRSTROLE_ACK);
    }

    #endregion AllFirstPlay

    #region NewCommonUse

    /// <summary>
    /// Shared header reader for the handlers that take an Action&lt;int&gt;. It records which list
    /// is current, clears the message, then pops current page, page count and refresh stamp in that
    /// order.
    /// </summary>
    private static bool SavePreDataAndCheckRefreshData(Message message, StateRankData.RankListType _type, Action<int> _Del, out int curPage)
    {
        DataShortcut.M_StateRankData.CurRankType = _type;

        message.Clear();
        int curPageReceived = 0;
        int maxPageCount = 0;
        int serviceRefreshTime = 0;
        message.Pop(out curPageReceived).Pop(out maxPageCount).Pop(out serviceRefreshTime);

        curPage = curPageReceived;

        // When the stored list needs a refresh for this stamp, the handler returns without reading
        // any rows. The request method for this list is passed to CheckLstNeedRefresh.
        if (DataShortcut.M_StateRankData.CheckLstNeedRefresh(StateRankData.RankSort.Total, serviceRefreshTime, curPage, _Del))
        {
            return false;
        }

        // A rejected page also stops the handler, so rows are appended only after SetPage accepts
        // the page.
        if (!DataShortcut.M_StateRankData.SetPage(curPage, maxPageCount, StateRankData.RankSort.Total))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// This overload has no Clear. OnRKNewRankInfoAck clears the message and pops the type byte
    /// before calling it, and popping continues from there.
    /// </summary>
    private static bool SavePreDataAndCheckRefreshData(Message message, StateRankData.RankListType _type, Action<StateRankData.RankListType, int> _Del, out int curPage)
    {
        DataShortcut.M_StateRankData.CurRankType = _type;

        int curPageReceived = 0;
        int maxPageCount = 0;
        int serviceRefreshTime = 0;
        message.Pop(out curPageReceived).Pop(out maxPageCount).Pop(out serviceRefreshTime);

        curPage = curPageReceived;

        if (DataShortcut.M_StateRankData.CheckLstNeedRefresh(StateRankData.RankSort.Total, serviceRefreshTime, curPage, _Del))
        {
            return false;
        }

        if (!DataShortcut.M_StateRankData.SetPage(curPage, maxPageCount, StateRankData.RankSort.Total))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Chains page requests toward TargetPage. With current page 1 and TargetPage 3, page 2 is
    /// requested. When page 2 arrives, page 3 is requested and TargetPage becomes -1. After page 3,
    /// -1 is not above 3, so the chain stops.
    /// </summary>
    public static void CheckIsContinueReq(Action<int> _del, StateRankData.RankSort _rankSort = StateRankData.RankSort.Total)
    {
        int curPage = DataShortcut.M_StateRankData.GetCurPage(_rankSort);
        if (DataShortcut.M_StateRankData.TargetPage > curPage)
        {
            _del(curPage + 1);
            if (curPage + 1 == DataShortcut.M_StateRankData.TargetPage)
            {
                DataShortcut.M_StateRankData.TargetPage = -1;
            }
        }
    }

    /// <summary>
    /// Same chaining for lists requested by type. The type sent is CurRankType, which the header
    /// reader set for the reply just handled.
    /// </summary>
    public static void CheckIsContinueReq(Action<StateRankData.RankListType, int> _del, StateRankData.RankSort _rankSort = StateRankData.RankSort.Total)
    {
        int curPage = DataShortcut.M_StateRankData.GetCurPage(_rankSort);

        if (DataShortcut.M_StateRankData.TargetPage > curPage)
        {
            _del(DataShortcut.M_StateRankData.CurRankType, curPage + 1);
            if (curPage + 1 == DataShortcut.M_StateRankData.TargetPage)
            {
                DataShortcut.M_StateRankData.TargetPage = -1;
            }
        }
    }

    #endregion NewCommonUse

    #endregion NewMessage

    #region OldMessage

    public static void OnStarRankReq(int page)
    {
        // Same request scheme as the new lists, with its own second argument.
        Singleton<ClientSocket>.instance.SendMessage(2000, 26, new object[] { page });
    }

    public static void OnStarRankACK(Message msg)
    {
        int curPage = 0;

        if (!SavePreDataAndCheckRefreshData(msg, StateRankData.RankListType.Star, OnStarRankReq, out curPage))
            return;

        int rankLength = 0;
        string strName = string.Empty;
        byte vip = 0;
        byte member = 0;
        int star = 0;
        string headTime = string.Empty;
        int headFrame = 0;
        msg.Pop(out rankLength);
        // This reply has no self entry. Rows start straight after the header, are counted from 0,
        // and their star count is passed as an int.
        for (int i = 0; i < rankLength; i++)
        {
            msg.Pop(out strName).Pop(out member).Pop(out vip).Pop(out star).Pop(out headTime).Pop(out headFrame);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
            star, headTime, headFrame, StateRankData.ICON_STAR);
        }

        UserDetail user = DataShortcut.GetMyDatail();
        // The self row is built from local user data instead, only on page 0 and only when the
        // star rank display isn't -1. It is added after the rows, and the display value minus 1 is
        // passed as the rank, so 5 becomes 4.
        if (curPage == 0 && user.GetAvatarStarRankDisplay() != -1)
        {
            DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, user.GetAvatarStarRankDisplay() - 1, user.M_VIPLevel, user.M_Membership, user.M_NickName,
                                                     Singleton<ServerManager>.instance.M_MyGSCode, user.GetAvatarStar(),
                                                     user.strHeadTime, user.GetDressItemCodeByType(DressUpType.HeadFrame), StateRankData.ICON_STAR);
        }

        CheckIsContinueReq(OnStarRankReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }

    #endregion OldMessage

    public static void OnRKNewRankInfoReq(StateRankData.RankListType type, int page)
    {
        // Sends the list type as a byte ahead of the page. OnRKNewRankInfoAck reads that byte back
        // first.
        Singleton<ClientSocket>.instance.SendMessage(2000, 38, new object[] { (byte)type, page });
    }

    public static void OnRKNewRankInfoAck(Message msg)
    {
        msg.Clear();
        byte type = 0;
        // The type byte comes before the usual header, so it is popped first and decides which
        // list CurRankType records.
        msg.Pop(out type);

        int curPage = 0;

        if (!SavePreDataAndCheckRefreshData(msg, (StateRankData.RankListType)type, OnRKNewRankInfoReq, out curPage))
            return;

        int count = 0;
        string strName = string.Empty;
        byte vip = 0;
        byte member = 0;
        ushort level = 0;
        int gsCode = 0;
        string headTime = string.Empty;
        int headFrame = 0;
        if (curPage == 0)
        {
            int selfRank = -1;
            msg.Pop(out selfRank);
            if (selfRank > -1)
            {
                // The field order here is name, vip, member, level, head time, head frame, server
                // code. The level is passed as a number, not as text.
                msg.Pop(out strName).Pop(out vip).Pop(out member).Pop(out level).Pop(out headTime).Pop(out headFrame).Pop(out gsCode);

                DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, selfRank, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
                gsCode, level, headTime, headFrame);
            }
        }

        msg.Pop(out count);
        for (int i = 1; i <= count; i++)
        {
            msg.Pop(out strName).Pop(out vip).Pop(out member).Pop(out level).Pop(out headTime).Pop(out headFrame).Pop(out gsCode);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, vip, member, strName, Singleton<ServerManager>.instance.M_MyGSCode,
            gsCode, level, headTime, headFrame);
        }

        // This resolves to the typed overload, which resends CurRankType with the next page.
        CheckIsContinueReq(OnRKNewRankInfoReq);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, curPage);
    }
}
