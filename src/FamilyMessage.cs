using System.Collections.Generic;

/// <summary>
/// Family (clan) requests and replies, under the FAMILY_BASE major with the FAMILY_BASE minors.
/// Every reply starts with an int result; the fields after it are read in the order listed at each
/// Ack and stored in FamilyData before the event goes out, so the listeners read fresh data.
/// </summary>
public class FamilyMessage
{
    static void Send(FAMILY_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.FAMILY_BASE, (int)minor, args);
    }

    static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    static int PopResult(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        return result;
    }

    #region Rank list, search, invite list
    public static void FamilyGetFamilyListReq(int page)
    {
        Send(FAMILY_BASE.FAMILY_GET_FAMILY_LIST_REQ, page);
    }

    /// <summary>
    /// result, page, pageCount, refresh flag; on page 0 the own rank (int, -1 for none) and, when
    /// ranked, the own family row; then the row count and the rows. A row is familyID, name,
    /// masterName, level, memberCount, memberLimit, applyState (byte), insignia (byte).
    /// </summary>
    public static void FamilyGetFamilyListAck(Message msg)
    {
        int result = PopResult(msg);
        if (result != 0)
        {
            return;
        }
        int page = 0;
        int pageCount = 0;
        int refreshFlag = 0;
        msg.Pop(ref page).Pop(ref pageCount).Pop(ref refreshFlag);
        StateRankData rankData = DataShortcut.M_StateRankData;
        rankData.CurRankType = StateRankData.RankListType.Family;
        if (rankData.CheckLstNeedRefresh(StateRankData.RankSort.Total, refreshFlag, page, new System.Action<int>(FamilyGetFamilyListReq)))
        {
            return;
        }
        rankData.SetPage(page, pageCount, StateRankData.RankSort.Total);
        int selfRank = -1;
        if (page == 0)
        {
            msg.Pop(ref selfRank);
        }
        if (selfRank >= 0)
        {
            AddFamilyRow(msg, selfRank);
        }
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            AddFamilyRow(msg, -1);
        }
        StateRankMessage.CheckIsContinueReq(new System.Action<int>(FamilyGetFamilyListReq), StateRankData.RankSort.Total);
        Trigger(GameEvent.STATERANK_REFRESH_ACK, page);
    }

    /// <summary>
    /// Reads one family row; a rank of 0 or more makes it the player's own row.
    /// </summary>
    static void AddFamilyRow(Message msg, int selfRank)
    {
        int familyID = 0;
        string familyName = string.Empty;
        string masterName = string.Empty;
        int level = 0;
        int memberCount = 0;
        int memberLimit = 0;
        byte applyState = 0;
        byte insignia = 0;
        msg.Pop(ref familyID).Pop(ref familyName).Pop(ref masterName).Pop(ref level).Pop(ref memberCount).Pop(ref memberLimit).Pop(ref applyState).Pop(ref insignia);
        // Values: member count "count/limit", name, level, apply state, family id, whether the
        // player may apply (no family yet and room left), insignia.
        bool canApply = !DataShortcut.GetMyDetail().HasFamily() && memberCount < memberLimit;
        int gsCode = Singleton<ServerManager>.instance.M_MyGSCode;
        if (selfRank >= 0)
        {
            DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, selfRank, 0, 0, masterName, gsCode, memberCount + "/" + memberLimit, familyName, level, applyState, familyID, canApply, insignia);
        }
        else
        {
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, 0, 0, masterName, gsCode, memberCount + "/" + memberLimit, familyName, level, applyState, familyID, canApply, insignia);
        }
    }

    public static void OnFamliySearchReq(string keyword)
    {
        Send(FAMILY_BASE.FAMILY_INFO_SEARCH_REQ, keyword);
    }

    /// <summary>
    /// result, found flag (byte); when found, one family row as in the rank list, which replaces
    /// the listed rows.
    /// </summary>
    public static void OnFamilySearchAck(Message msg)
    {
        int result = PopResult(msg);
        byte found = 0;
        if (result == 0)
        {
            msg.Pop(ref found);
        }
        if (found > 0)
        {
            DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Family;
            DataShortcut.M_StateRankData.ClearData(StateRankData.RankSort.Total, StateRankData.RankListType.Family);
            AddFamilyRow(msg, -1);
            DataShortcut.M_StateRankData.AcceptChangeAll(StateRankData.RankSort.Total);
        }
        Trigger(GameEvent.FAMILY_SEARCH_ACK, found);
    }

    public static void OnFamilyInviteListReq()
    {
        Send(FAMILY_BASE.FAMILY_GET_INVITE_LIST_REQ);
    }

    /// <summary>
    /// result, count, then per family: familyID, name, rank, masterName, level, memberCount,
    /// memberLimit, applyState (byte).
    /// </summary>
    public static void OnFamilyInviteListAck(Message msg)
    {
        int result = PopResult(msg);
        FamilyData data = DataShortcut.M_FamilyData;
        if (result == 0)
        {
            data.GetInviteColletion().Clear();
            int count = 0;
            msg.Pop(ref count);
            for (int i = 0; i < count; i++)
            {
                int familyID = 0;
                string familyName = string.Empty;
                int rank = 0;
                string masterName = string.Empty;
                int level = 0;
                int memberCount = 0;
                int memberLimit = 0;
                byte applyState = 0;
                msg.Pop(ref familyID).Pop(ref familyName).Pop(ref rank).Pop(ref masterName).Pop(ref level).Pop(ref memberCount).Pop(ref memberLimit).Pop(ref applyState);
                data.AddInviteCollInfo(familyID, familyName, rank, masterName, level, memberCount, memberLimit, applyState);
            }
            data.GetInviteColletion().AcceptChanges();
        }
        Trigger(GameEvent.FAMILY_INVITE_LIST_ACK, result);
    }
    #endregion

    #region Join, create, invite
    public static void OnFamilyQuickApplyReq()
    {
        Send(FAMILY_BASE.FAMILY_QUICK_APPLY_REQ);
    }

    /// <summary>
    /// result, auto-refuse flag (byte), family name; on success also familyID and level, which
    /// make the player a member.
    /// </summary>
    public static void OnFamilyQuickApplyAck(Message msg)
    {
        int result = PopResult(msg);
        byte autoRefuse = 0;
        string familyName = string.Empty;
        msg.Pop(ref autoRefuse).Pop(ref familyName);
        if (result == 0 && autoRefuse == 0)
        {
            JoinFamily(msg, familyName);
        }
        Trigger(GameEvent.FAMILY_QUICK_ENTER_ACK, result, autoRefuse, familyName);
    }

    /// <summary>
    /// Reads familyID and level and sets them on the player.
    /// </summary>
    static void JoinFamily(Message msg, string familyName)
    {
        int familyID = 0;
        int level = 0;
        msg.Pop(ref familyID).Pop(ref level);
        DataShortcut.GetMyDetail().SetFamilyInfo(familyID, familyName, level);
    }

    public static void OnFamilyApplyReq(int familyID)
    {
        Send(FAMILY_BASE.FAMILY_APPLY_REQ, familyID);
    }

    /// <summary>
    /// result, type (byte: 0 own application, 1 answer to an invitation), state (byte: 1 joined at
    /// once); when joined also the family name, familyID and level.
    /// </summary>
    public static void OnFamilyApplyAck(Message msg)
    {
        int result = PopResult(msg);
        byte type = 0;
        byte state = 0;
        msg.Pop(ref type).Pop(ref state);
        if (result == 0 && state == 1)
        {
            string familyName = string.Empty;
            msg.Pop(ref familyName);
            JoinFamily(msg, familyName);
        }
        Trigger(GameEvent.FAMILYINVITE_APPLY_ACK, result, type, state);
    }

    public static void OnFamilyCreateReq(string familyName, byte insignia)
    {
        Send(FAMILY_BASE.FAMILY_CREATE_REQ, familyName, insignia);
    }

    /// <summary>
    /// result; on success familyID, family name, level and the cost paid (int, gold).
    /// </summary>
    public static void OnFamilyCreateAck(Message msg)
    {
        int result = PopResult(msg);
        if (result == 0)
        {
            int familyID = 0;
            string familyName = string.Empty;
            int level = 0;
            int cost = 0;
            msg.Pop(ref familyID).Pop(ref familyName).Pop(ref level).Pop(ref cost);
            DataShortcut.GetMyDetail().SetFamilyInfo(familyID, familyName, level);
            DataShortcut.M_FamilyData.SetFamilyCost(cost);
        }
        Trigger(GameEvent.FAMILYCREATE_ACK, result);
    }

    public static void FAMILY_INVITE_REQ(string nickName)
    {
        Send(FAMILY_BASE.FAMILY_INVITE_REQ, nickName);
    }

    /// <summary>
    /// result only; a failed invitation shows the general error.
    /// </summary>
    public static void FAMILY_INVITE_ACK(Message msg)
    {
        int result = PopResult(msg);
        Singleton<LogManager>.instance.DebugLog("FAMILY_INVITE_ACK result:" + result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
        }
    }

    /// <summary>
    /// Sent by the server to the invited player, with no result: familyID, name, rank,
    /// inviter index, inviter name, level, memberCount, memberLimit, insignia (byte). The room
    /// opens its invitation popup, which shows this family.
    /// </summary>
    public static void FAMILY_INVITE_NOTICE(Message msg)
    {
        msg.Clear();
        int familyID = 0;
        string familyName = string.Empty;
        int rank = 0;
        int masterIndex = 0;
        string masterName = string.Empty;
        int level = 0;
        int memberCount = 0;
        int memberLimit = 0;
        byte insignia = 0;
        msg.Pop(ref familyID).Pop(ref familyName).Pop(ref rank).Pop(ref masterIndex).Pop(ref masterName).Pop(ref level).Pop(ref memberCount).Pop(ref memberLimit).Pop(ref insignia);
        DataShortcut.M_FamilyData.AddInviteFamilyInfo(familyID, familyName, rank, masterIndex, masterName, level, memberCount, memberLimit, insignia);
        Trigger(GameEvent.FAMILY_POPUP_INVITE_CLICK);
    }

    public static void FAMILY_ACCEPT_INVITE_REQ(int familyID)
    {
        Send(FAMILY_BASE.FAMILY_ACCEPT_INVITE_REQ, familyID);
    }

    /// <summary>
    /// result; on success the family name, familyID and level.
    /// </summary>
    public static void FAMILY_ACCEPT_INVITE_ACK(Message msg)
    {
        int result = PopResult(msg);
        if (result == 0)
        {
            string familyName = string.Empty;
            msg.Pop(ref familyName);
            JoinFamily(msg, familyName);
        }
        Trigger(GameEvent.FAMILYRANK_ACCEPT_INVITE_ACK, result);
    }

    public static void IN_TOP_FAMILY_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.IN_TOP_FAMILY_REQ);
    }

    /// <summary>
    /// One byte: the chat colour flag that members of a top family send with; RoomListMessage
    /// reads it.
    /// </summary>
    public static void IN_TOP_FAMILY_ACK(Message msg)
    {
        RoomListMessage.IN_TOP_FAMILY_ACK(msg);
    }
    #endregion

    #region Own family
    public static void OnFamilyBaseInfoReq(int familyID)
    {
        Send(FAMILY_BASE.FAMILY_BASE_INFO_REQ, familyID);
    }

    /// <summary>
    /// result, familyID; on success name, notice, rank, masterIndex, masterName, exp, memberCount,
    /// memberLimit, transferUserIndex, transferMinutes, insignia (byte), applyState (byte), level,
    /// curMaxExp. The event carries (result, familyID).
    /// </summary>
    public static void OnFamilyBaseInfoAck(Message msg)
    {
        int result = PopResult(msg);
        int familyID = 0;
        msg.Pop(ref familyID);
        if (result == 0)
        {
            string familyName = string.Empty;
            string notice = string.Empty;
            int rank = 0;
            int masterIndex = 0;
            string masterName = string.Empty;
            int exp = 0;
            int memberCount = 0;
            int memberLimit = 0;
            int transferUserIndex = 0;
            int transferMinutes = 0;
            byte insignia = 0;
            byte applyState = 0;
            int level = 0;
            int curMaxExp = 0;
            msg.Pop(ref familyName).Pop(ref notice).Pop(ref rank).Pop(ref masterIndex).Pop(ref masterName).Pop(ref exp);
            msg.Pop(ref memberCount).Pop(ref memberLimit).Pop(ref transferUserIndex).Pop(ref transferMinutes);
            msg.Pop(ref insignia).Pop(ref applyState).Pop(ref level).Pop(ref curMaxExp);
            DataShortcut.M_FamilyData.AddFamilyInfo(familyID, familyName, notice, rank, masterIndex, masterName, exp, memberCount, memberLimit, transferUserIndex, transferMinutes, insignia, applyState, level, curMaxExp);
        }
        Trigger(GameEvent.FAMILY_BASE_INFO, result, familyID);
    }

    public static void OnFamilyGetMemberListReq(int familyID)
    {
        Send(FAMILY_BASE.FAMILY_GET_MEMBER_LIST_REQ, familyID);
    }

    /// <summary>
    /// result, familyID, count, then per member: memberShip, vipLevel, gender (bytes), userIndex,
    /// nickName, userExp, duty (byte), donate, yesterday's donate, online state (byte), minutes
    /// offline. The list replaces the stored one; the event carries the familyID.
    /// </summary>
    public static void OnFamilyGetMemberListAck(Message msg)
    {
        int result = PopResult(msg);
        if (result != 0)
        {
            return;
        }
        int familyID = 0;
        int count = 0;
        msg.Pop(ref familyID).Pop(ref count);
        FamilyData data = DataShortcut.M_FamilyData;
        data.InitUserColletion(familyID);
        data.ClearUserColletion(familyID);
        for (int i = 0; i < count; i++)
        {
            byte memberShip = 0;
            byte vipLevel = 0;
            byte gender = 0;
            int userIndex = 0;
            string nickName = string.Empty;
            int userExp = 0;
            byte duty = 0;
            int donate = 0;
            int yestodayDonate = 0;
            byte onlineState = 0;
            int minutes = 0;
            msg.Pop(ref memberShip).Pop(ref vipLevel).Pop(ref gender).Pop(ref userIndex).Pop(ref nickName).Pop(ref userExp);
            msg.Pop(ref duty).Pop(ref donate).Pop(ref yestodayDonate).Pop(ref onlineState).Pop(ref minutes);
            data.AddFamilyMemberInfo(familyID, memberShip, vipLevel, gender, userIndex, nickName, userExp, duty, donate, yestodayDonate, onlineState, minutes);
        }
        data.UserColletionSort(familyID);
        if (familyID == DataShortcut.GetMyDetail().GetFamilyID())
        {
            data.UpdateManagerColletion();
        }
        Trigger(GameEvent.FAMILY_MEMBER_ACK, familyID);
    }

    public static void OnFamilyGetSignStateReq()
    {
        Send(FAMILY_BASE.FAMILY_GET_SIGN_STATE_REQ);
    }

    /// <summary>
    /// result, signed flag (byte), pending apply count (int).
    /// </summary>
    public static void OnFamilyGetSignStateAck(Message msg)
    {
        int result = PopResult(msg);
        byte signed = 0;
        int applyCount = 0;
        msg.Pop(ref signed).Pop(ref applyCount);
        Trigger(GameEvent.MYFAMILY_GET_SIGN_ACK, result, signed, applyCount);
    }

    public static void OnFamilySignReq()
    {
        Send(FAMILY_BASE.FAMILY_SIGN_REQ);
    }

    /// <summary>
    /// result; on success the family's exp, max exp and level after signing.
    /// </summary>
    public static void OnFamilySignAck(Message msg)
    {
        int result = PopResult(msg);
        if (result == 0)
        {
            PopFamilyExp(msg);
        }
        Trigger(GameEvent.MYFAMILY_SIGN_ACK, result);
    }

    static void PopFamilyExp(Message msg)
    {
        int exp = 0;
        int maxExp = 0;
        int level = 0;
        msg.Pop(ref exp).Pop(ref maxExp).Pop(ref level);
        DataShortcut.M_FamilyData.AddFamilyExp(exp, maxExp, level);
    }

    public static void OnFamilyAlterMedalReq(byte medal)
    {
        Send(FAMILY_BASE.FAMILY_ALTER_MEDAL_REQ, medal);
    }

    /// <summary>
    /// result, medal (byte); codes 0 and 1 store the new medal.
    /// </summary>
    public static void OnFamilyAlterMedalAck(Message msg)
    {
        int result = PopResult(msg);
        byte medal = 0;
        msg.Pop(ref medal);
        if (result == 0 || result == 1)
        {
            DataShortcut.M_FamilyData.ChangeMedal(medal);
        }
        Trigger(GameEvent.MYFAMILY_ALTER_MEDAL_ACK, result);
    }

    public static void OnFamilyAlterNoticeReq(string notice)
    {
        Send(FAMILY_BASE.FAMILY_ALTER_NOTICE_REQ, notice);
    }

    /// <summary>
    /// result, notice; codes 0 to 2 store the notice.
    /// </summary>
    public static void OnFamilyAlterNoticeAck(Message msg)
    {
        int result = PopResult(msg);
        string notice = string.Empty;
        msg.Pop(ref notice);
        if (result >= 0 && result <= 2)
        {
            DataShortcut.M_FamilyData.ChangeNotice(notice);
        }
        Trigger(GameEvent.MYFAMILY_ALTER_NOTICE_ACK, result, notice);
    }

    public static void OnFamilyDonateReq(byte type, int num)
    {
        Send(FAMILY_BASE.FAMILY_DONATE_REQ, type, num);
    }

    /// <summary>
    /// result, type (byte), num; on success the contribution gained and the family's exp, max
    /// exp and level.
    /// </summary>
    public static void OnFamilyDonateAck(Message msg)
    {
        int result = PopResult(msg);
        byte type = 0;
        int num = 0;
        msg.Pop(ref type).Pop(ref num);
        if (result == 0)
        {
            int contribution = 0;
            msg.Pop(ref contribution);
            DataShortcut.M_FamilyData.AddFamilyContribution(contribution);
            PopFamilyExp(msg);
        }
        Trigger(GameEvent.MYFAMILY_DONATE_ACK, result, type, num);
    }

    public static void OnFamilyDismissReq()
    {
        Send(FAMILY_BASE.FAMILY_DISMISS_REQ);
    }

    public static void OnFamilyDismissAck(Message msg)
    {
        int result = PopResult(msg);
        if (result == 0)
        {
            LeaveFamily();
        }
        Trigger(GameEvent.MYFAMILY_DISMISS_ACK, result);
    }

    public static void OnFamilyQuitReq()
    {
        Send(FAMILY_BASE.FAMILY_QUIT_REQ);
    }

    public static void OnFamilyQuitAck(Message msg)
    {
        int result = PopResult(msg);
        if (result == 0)
        {
            LeaveFamily();
        }
        Trigger(GameEvent.MYFAMILY_QUIT_ACK, result);
    }

    static void LeaveFamily()
    {
        int familyID = DataShortcut.GetMyDetail().GetFamilyID();
        DataShortcut.M_FamilyData.ClearUserColletion(familyID);
        DataShortcut.GetMyDetail().ClearFamilyInfo();
    }
    #endregion

    #region Applications
    public static void OnFamilyApplyListReq()
    {
        Send(FAMILY_BASE.FAMILY_APPLY_LIST_REQ);
    }

    /// <summary>
    /// result, auto-pass flag (byte), memberCount, memberLimit, count, then per applicant:
    /// gender (byte), userIndex, nickName, userExp.
    /// </summary>
    public static void OnFamilyApplyListAck(Message msg)
    {
        int result = PopResult(msg);
        byte autoPass = 0;
        if (result == 0)
        {
            int memberCount = 0;
            int memberLimit = 0;
            int count = 0;
            msg.Pop(ref autoPass).Pop(ref memberCount).Pop(ref memberLimit).Pop(ref count);
            FamilyData data = DataShortcut.M_FamilyData;
            data.SetFamilyMemberCount(memberCount, memberLimit);
            data.ClearApplyCollection();
            for (int i = 0; i < count; i++)
            {
                byte gender = 0;
                int userIndex = 0;
                string nickName = string.Empty;
                int userExp = 0;
                msg.Pop(ref gender).Pop(ref userIndex).Pop(ref nickName).Pop(ref userExp);
                data.AddApplyInfo(gender, userIndex, nickName, userExp);
            }
        }
        Trigger(GameEvent.MYFAMILY_APPLY_LIST_ACK, result, autoPass);
    }

    /// <summary>
    /// refuse is false to accept the applicant.
    /// </summary>
    public static void OnFamilyApplyCheckReq(bool accept, string nickName)
    {
        Send(FAMILY_BASE.FAMILY_APPLY_CHECK_REQ, (byte)(accept ? 0 : 1), nickName);
    }

    /// <summary>
    /// result, type (byte: 0 accepted, 1 refused), nickName; on success the applicant leaves the
    /// apply list, and an accepted one comes with the new memberCount and memberLimit.
    /// </summary>
    public static void OnFamilyApplyCheckAck(Message msg)
    {
        int result = PopResult(msg);
        byte type = 0;
        string nickName = string.Empty;
        msg.Pop(ref type).Pop(ref nickName);
        if (result == 0)
        {
            DataShortcut.M_FamilyData.ApplyRemoveInfo(nickName);
            if (type == 0)
            {
                int memberCount = 0;
                int memberLimit = 0;
                msg.Pop(ref memberCount).Pop(ref memberLimit);
                DataShortcut.M_FamilyData.SetFamilyMemberCount(memberCount, memberLimit);
            }
        }
        Trigger(GameEvent.MYFAMILY_APPLY_CHECK_ACK, result, type);
    }

    /// <summary>
    /// refuse is true to refuse every applicant, false to accept them all.
    /// </summary>
    public static void OnFamilyAllApplyCheckReq(bool refuse)
    {
        Send(FAMILY_BASE.FAMILY_ALL_APPLY_CHECK_REQ, (byte)(refuse ? 1 : 0));
    }

    /// <summary>
    /// result, type (byte: 0 all accepted, 1 all refused); on success the apply list empties.
    /// </summary>
    public static void OnFamilyAllApplyCheckAck(Message msg)
    {
        int result = PopResult(msg);
        byte type = 0;
        msg.Pop(ref type);
        if (result == 0)
        {
            DataShortcut.M_FamilyData.ClearApplyCollection();
            DataShortcut.M_FamilyData.ApplyAcceptChanges();
        }
        Trigger(GameEvent.MYFAMILY_ALL_APPLY_CHECK_ACK, result, type);
    }

    public static void OnFamilySetAutoPassReq(bool autoPass)
    {
        Send(FAMILY_BASE.FAMILY_SET_AUTO_PASS_REQ, (byte)(autoPass ? 1 : 0));
    }

    public static void OnFamilySetAutoPassAck(Message msg)
    {
        int result = PopResult(msg);
        Trigger(GameEvent.MYFAMILY_SET_AUTO_PASS_ACK, result);
    }
    #endregion

    #region Management
    public static void OnFamilTransferMasterReq(int userIndex)
    {
        Send(FAMILY_BASE.FAMILY_TRANSFER_MASTER_REQ, userIndex);
    }

    public static void OnFamilTransferMasterAck(Message msg)
    {
        Trigger(GameEvent.MYFAMILY_TRANSFER_MASTER_ACK, PopResult(msg));
    }

    public static void OnFamilCancelTransferReq()
    {
        Send(FAMILY_BASE.FAMILY_CANCEL_TRANSFER_REQ);
    }

    public static void OnFamilCancelTransferAck(Message msg)
    {
        Trigger(GameEvent.MYFAMILY_CANCEL_TRANSFER_ACK, PopResult(msg));
    }

    public static void OnFamilyPromotedToManagerReq(int userIndex)
    {
        Send(FAMILY_BASE.FAMILY_PROMOTED_TO_MANAGER_REQ, userIndex);
    }

    /// <summary>
    /// result, userIndex, new duty (byte); on success the member's duty changes.
    /// </summary>
    public static void OnFamilyPromotedToManagerAck(Message msg)
    {
        int result = PopDutyChange(msg);
        Trigger(GameEvent.MYFAMILY_PROMOTED_TO_MANAGER_ACK, result);
    }

    public static void OnFamilyReduceedToMemberReq(int userIndex)
    {
        Send(FAMILY_BASE.FAMILY_REDUCEED_TO_MEMBER_REQ, userIndex);
    }

    /// <summary>
    /// Same layout as the promotion reply.
    /// </summary>
    public static void OnFamilyReduceedToMemberAck(Message msg)
    {
        int result = PopDutyChange(msg);
        Trigger(GameEvent.MYFAMILY_REDUCEED_TO_MEMBER_ACK, result);
    }

    static int PopDutyChange(Message msg)
    {
        int result = PopResult(msg);
        int userIndex = 0;
        byte duty = 0;
        msg.Pop(ref userIndex).Pop(ref duty);
        if (result == 0)
        {
            DataShortcut.M_FamilyData.ChangeDuty(userIndex, duty);
        }
        return result;
    }

    public static void OnFamilyKickMemberReq(int userIndex)
    {
        Send(FAMILY_BASE.FAMILY_KICK_MEMBER_REQ, userIndex);
    }

    public static void OnFamilyKickMemberAck(Message msg)
    {
        Trigger(GameEvent.MYFAMILY_KICK_MEMBER_ACK, PopResult(msg));
    }
    #endregion

    #region Family task
    public static void FAMILY_TASK_INIT_REQ()
    {
        Send(FAMILY_BASE.FAMILY_TASK_INIT_REQ);
    }

    /// <summary>
    /// result, family count, activity, max activity, shown box (byte), got box (byte), the three
    /// box flags (bytes, eBoxRewardFlag), task count, then per task: taskID, state (byte,
    /// eTaskFlag), current count. Task texts come from the FamilyTaskManager table.
    /// </summary>
    public static void FAMILY_TASK_INIT_ACK(Message msg)
    {
        int result = PopResult(msg);
        if (result != 0)
        {
            return;
        }
        FamilyData data = DataShortcut.M_FamilyData;
        int familyNum = 0;
        int minActivity = 0;
        int maxActivity = 0;
        byte showBox = 0;
        byte getBox = 0;
        msg.Pop(ref familyNum).Pop(ref minActivity).Pop(ref maxActivity).Pop(ref showBox).Pop(ref getBox);
        data.SetFamilyNum(familyNum);
        data.AddData(minActivity, maxActivity, showBox, getBox);
        for (int i = 0; i < 3; i++)
        {
            byte boxRewardFlag = 0;
            msg.Pop(ref boxRewardFlag);
            data.M_DicReward[i] = (FamilyData.eBoxRewardFlag)boxRewardFlag;
        }
        int count = 0;
        msg.Pop(ref count);
        data.ClearTaskFinishCurCountDic();
        for (int i = 0; i < count; i++)
        {
            int taskID = 0;
            byte state = 0;
            int curCount = 0;
            msg.Pop(ref taskID).Pop(ref state).Pop(ref curCount);
            FamilyTaskManager.FamilyTaskInformation task = Singleton<FamilyTaskManager>.instance[taskID];
            FamilyTaskDataCollection.FamilyTaskDataInfo info = new FamilyTaskDataCollection.FamilyTaskDataInfo();
            info.ID = taskID;
            info.State = (FamilyData.eTaskFlag)state;
            if (task != null)
            {
                info.Content = task.desc;
                info.Activity = task.act.ToString();
                info.Contribute = task.contribute.ToString();
                info.ItemCode = task.itemID.ToString();
                info.ItemNum = task.itemnum.ToString();
            }
            data.SetTaskFinishCurCount(taskID, curCount);
            data.AddFamilyTaskDataCollectionInfo(taskID, info);
        }
        Trigger(GameEvent.RECEIVE_MSG_FAMILY_TASK_INIT_ACK);
    }

    public static void FAMILY_TASK_BOX_REWARD_REQ()
    {
        Send(FAMILY_BASE.FAMILY_TASK_BOX_REWARD_REQ);
    }

    /// <summary>
    /// result, box index (byte), item count, then per item: itemID, count. The box is marked as
    /// rewarded.
    /// </summary>
    public static void FAMILY_TASK_BOX_REWARD_ACK(Message msg)
    {
        int result = PopResult(msg);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
            return;
        }
        FamilyData data = DataShortcut.M_FamilyData;
        byte boxIndex = 0;
        int count = 0;
        msg.Pop(ref boxIndex).Pop(ref count);
        data.M_byGetBoxIndex = boxIndex;
        data.M_DicReward[boxIndex] = FamilyData.eBoxRewardFlag.eBoxReward_Reward;
        data.ClearDicItemData();
        for (int i = 0; i < count; i++)
        {
            ItemData item = new ItemData();
            msg.Pop(ref item.itemId).Pop(ref item.timeslimit);
            data.AddDicItemData(item.itemId, item);
        }
        Trigger(GameEvent.RECEIVE_MSG_FAMILY_TASK_BOX_REWARD_ACK);
    }

    public static void FAMILY_TASK_TASKREWARD_REQ(int taskID)
    {
        Send(FAMILY_BASE.FAMILY_TASK_TASKREWARD_REQ, taskID);
    }

    /// <summary>
    /// result, taskID, activity, contribution, itemID, item count, the family activity now, then
    /// the family's exp, max exp and level. The task is marked as rewarded.
    /// </summary>
    public static void FAMILY_TASK_TASKREWARD_ACK(Message msg)
    {
        int result = PopResult(msg);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
            return;
        }
        FamilyData data = DataShortcut.M_FamilyData;
        int taskID = 0;
        int act = 0;
        int cont = 0;
        int itemID = 0;
        int itemCount = 0;
        int activity = 0;
        msg.Pop(ref taskID).Pop(ref act).Pop(ref cont).Pop(ref itemID).Pop(ref itemCount).Pop(ref activity);
        data.SetTaskReward(act, cont, itemID, itemCount);
        data.SetTaskDataInfo(taskID, FamilyData.eTaskFlag.eTaskFlag_Reward);
        data.M_iMinActivity = activity;
        data.AddFamilyContribution(cont);
        PopFamilyExp(msg);
        Trigger(GameEvent.RECEIVE_MSG_FAMILY_TASK_TASKREWARD_ACK);
    }
    #endregion
}
