using System.Collections.Generic;

/// <summary>
/// Ladder (ranked match) messages under LM_BASE (major 20000): the start view, the two-player team,
/// matching, the ranking, season rewards and the ladder tasks. Replies fill LadderData,
/// LadderRankModel and LadderTaskData and raise the ladder's GameEvents.
/// A team member on the wire: string nickname, int gsCode, byte gender, byte part count, int parts.
/// </summary>
public class LadderMessage
{
    private const int m_Major = (int)Major.LM_BASE;

    private static void Send(LM_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, (int)minor, args);
    }

    private static void Trigger(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    private static void ShowError(int result)
    {
        PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), "Notice");
    }

    #region start view and team
    public static void LM_STARTVIEW_REQ()
    {
        Send(LM_BASE.LM_STARTVIEW_REQ);
    }

    /// <summary>
    /// int season id, int next season id, byte season mode (SeasonType), byte games started,
    /// int seconds to the start, int my score, int my rank.
    /// </summary>
    public static void LM_STARTVIEW_ACK(Message msg)
    {
        msg.Clear();
        int seasonID = 0;
        int nextSeasonID = 0;
        byte mode = 0;
        byte gameStart = 0;
        int leftStartTime = 0;
        int score = 0;
        int rank = 0;
        msg.Pop(ref seasonID).Pop(ref nextSeasonID).Pop(ref mode).Pop(ref gameStart).Pop(ref leftStartTime).Pop(ref score).Pop(ref rank);
        LadderData data = DataShortcut.M_LadderData;
        data.SetSeasonInfo(seasonID, nextSeasonID, (SeasonType)mode, gameStart != 0, leftStartTime);
        data.SetMyScore(score, rank);
        Trigger(GameEvent.LADDER_INTRO_MSG_STARTVIEW);
    }

    public static void LM_CREATEM_TEAM_REQ()
    {
        Send(LM_BASE.LM_CREATEM_TEAM_REQ);
    }

    /// <summary>
    /// int result; 0 makes this player the team's master in slot 0.
    /// </summary>
    public static void LM_CREATEM_TEAM_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            LadderData data = DataShortcut.M_LadderData;
            data.Reset();
            data.SetPlayerInfo(0, DataShortcut.GetMyDatail().M_NickName, DataShortcut.GetMyDatail().M_GSCode, DataShortcut.M_UserData.GetMyRoleInfo());
            data.SetMasterSlot(0);
        }
        else
        {
            ShowError(result);
        }
        Trigger(GameEvent.LADDER_INTRO_MSG_CREATETEAM, result);
    }

    public static void LM_INVITE_TEAM_MEM_REQ()
    {
        Send(LM_BASE.LM_INVITE_TEAM_MEM_REQ);
    }

    /// <summary>
    /// int result of the invitation sent.
    /// </summary>
    public static void LM_INVITE_TEAM_MEM_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// string inviter nickname, int team id: someone asks this player into a team.
    /// </summary>
    public static void LM_INVITE_TEAM_ADD_NTF(Message msg)
    {
        msg.Clear();
        string nickname = string.Empty;
        int teamId = 0;
        msg.Pop(ref nickname).Pop(ref teamId);
        DataShortcut.M_LadderData.SetInviter(nickname, teamId);
        Trigger(GameEvent.LADDER_INVITE_MSG_TEAM_ADD, nickname);
    }

    /// <summary>
    /// answer 0 accepts, 1 declines the invitation into team teamId.
    /// </summary>
    public static void LM_INVITE_TEAM_ACCEPT_REQ(byte answer, int teamId)
    {
        Send(LM_BASE.LM_INVITE_TEAM_ACCEPT_REQ, answer, teamId);
    }

    /// <summary>
    /// int result; the team itself follows in LM_TEAM_ENTER_ACK.
    /// </summary>
    public static void LM_INVITE_TEAM_ACCEPT_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// byte slot, then the member who joined.
    /// </summary>
    public static void LM_TEAM_EMBER_ADD_NTF(Message msg)
    {
        msg.Clear();
        byte slot = 0;
        msg.Pop(ref slot);
        PopMember(msg, slot);
        Trigger(GameEvent.LADDER_MSG_PLAYER_REFRESH, (int)slot);
    }

    /// <summary>
    /// byte master slot, byte member count, the members in slot order.
    /// </summary>
    public static void LM_TEAM_ENTER_ACK(Message msg)
    {
        msg.Clear();
        byte masterSlot = 0;
        byte count = 0;
        msg.Pop(ref masterSlot).Pop(ref count);
        LadderData data = DataShortcut.M_LadderData;
        data.Reset();
        for (int i = 0; i < count; i++)
        {
            PopMember(msg, i);
        }
        data.SetMasterSlot(masterSlot);
        Trigger(GameEvent.LADDERMSGRefreshAllPlayer);
    }

    public static void LM_TEAM_LEAVE_REQ()
    {
        Send(LM_BASE.LM_TEAM_LEAVE_REQ);
    }

    /// <summary>
    /// string nickname of the member who left.
    /// </summary>
    public static void LM_TEAM_LEAVE_ACK(Message msg)
    {
        msg.Clear();
        string nickname = string.Empty;
        msg.Pop(ref nickname);
        Trigger(GameEvent.LADDER_SCENCE_LEAVE_TEAM, nickname);
    }

    private static void PopMember(Message msg, int slot)
    {
        string nickname = string.Empty;
        int gsCode = 0;
        byte gender = 0;
        byte partCount = 0;
        msg.Pop(ref nickname).Pop(ref gsCode).Pop(ref gender).Pop(ref partCount);
        List<int> parts = new List<int>();
        for (int i = 0; i < partCount; i++)
        {
            int part = 0;
            msg.Pop(ref part);
            parts.Add(part);
        }
        RoleInfo roleInfo = new RoleInfo();
        roleInfo.InitMainRoleInfo((int)gender, nickname);
        roleInfo.EquipMainRoleDefaultParts(parts);
        DataShortcut.M_LadderData.SetPlayerInfo(slot, nickname, gsCode, roleInfo);
    }
    #endregion

    #region matching
    public static void LM_START_MATCH_REQ()
    {
        Send(LM_BASE.LM_START_MATCH_REQ);
    }

    /// <summary>
    /// int result; 0: the team is matching.
    /// </summary>
    public static void LM_START_MATC_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            Trigger(GameEvent.LM_START_MSG_MATCH_BEGIN);
        }
        else
        {
            ShowError(result);
        }
    }

    public static void LM_STOP_MATCH_REQ()
    {
        Send(LM_BASE.LM_STOP_MATCH_REQ);
    }

    /// <summary>
    /// int result; 0: matching stopped.
    /// </summary>
    public static void LM_STOP_MATCH_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            Trigger(GameEvent.LM_START_MSG_MATCH_CANCLE);
        }
        else
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// int error code; when 0: byte score mode, byte player count, then per player string nickname,
    /// int score, int rank, int team, int gsCode. LADDER_START_ACK carries the error code.
    /// </summary>
    public static void OnLMBattleStartACK(Message msg)
    {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0)
        {
            LadderData data = DataShortcut.M_LadderData;
            byte scoreMode = 0;
            byte count = 0;
            msg.Pop(ref scoreMode).Pop(ref count);
            data.SetLadderScoreMode(scoreMode != 0);
            data.ClearMatchInfo();
            for (int i = 0; i < count; i++)
            {
                LadderMatchInfo info = new LadderMatchInfo();
                msg.Pop(ref info.nickname).Pop(ref info.score).Pop(ref info.rank).Pop(ref info.team).Pop(ref info.GSCode);
                data.AddMatchInfo(info);
            }
        }
        Trigger(GameEvent.LADDER_START_ACK, errorCode);
    }

    /// <summary>
    /// The ladder round's result: byte win flag, int extra gold, int extra exp, int score and rank
    /// before, int score and rank now. The dance scene's result screen gets the bonuses first
    /// (DanceEvent.StatisDance), then the change of level (LadderStatisEvent.StatisDance).
    /// </summary>
    public static void OnLMBattleEndNTF(Message msg)
    {
        msg.Clear();
        byte winFlag = 0;
        int extGold = 0;
        int extExp = 0;
        int lastScore = 0;
        int lastRank = 0;
        int curScore = 0;
        int curRank = 0;
        msg.Pop(ref winFlag).Pop(ref extGold).Pop(ref extExp).Pop(ref lastScore).Pop(ref lastRank).Pop(ref curScore).Pop(ref curRank);
        DataShortcut.M_LadderData.SetMyScore(curScore, curRank);
        DanceControl dance = EventControl<DanceControl, int>.instance;
        if (dance == null)
        {
            return;
        }
        MyJSON.JsonData scoreData = new MyJSON.JsonData();
        scoreData["win_flag"] = (int)winFlag;
        scoreData["ext_gold"] = extGold;
        scoreData["ext_exp"] = extExp;
        dance.TriggerEvent(DanceEvent.StatisDance, scoreData.ToJson());
        MyJSON.JsonData ladderData = new MyJSON.JsonData();
        ladderData["last_score"] = lastScore;
        ladderData["last_rank"] = lastRank;
        ladderData["cur_score"] = curScore;
        ladderData["cur_rank"] = curRank;
        dance.TriggerEvent(LadderStatisEvent.StatisDance, ladderData.ToJson());
    }
    #endregion

    #region ranking and rewards
    /// <summary>
    /// season 0 asks for the current season's ranking, 1 for the season before.
    /// </summary>
    public static void LM_RANKLIST_REQ(byte season)
    {
        Send(LM_BASE.LM_RANKLIST_REQ, season);
    }

    /// <summary>
    /// int count, then per entry the fields of LadderRankModelNode in order.
    /// </summary>
    public static void LM_RANKLIST_ACK(Message msg)
    {
        msg.Clear();
        Singleton<LadderRankModel>.instance.Clear();
        Singleton<LadderRankModel>.instance.ParseMessage(msg);
        Trigger(GameEvent.LADDER_RANK_LIST_CHANGE);
    }

    public static void LM_REWARD_REQ()
    {
        Send(LM_BASE.LM_REWARD_REQ);
    }

    /// <summary>
    /// int result; 0: the season reward was given.
    /// </summary>
    public static void LM_REWARD_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            Trigger(GameEvent.LADDER_INTRO_MSG_REWARD_SUCCESS);
        }
        else
        {
            ShowError(result);
        }
    }
    #endregion

    #region tasks
    public static void OnLadderTaskReq()
    {
        Send(LM_BASE.LM_TASK_INTO_SCREEN_REQ);
    }

    /// <summary>
    /// int ladder score, int refreshes left, byte task count, then per task int id, int done count,
    /// byte status (LadderTaskInfo.TaskStatus).
    /// </summary>
    public static void OnLadderTasksACK(Message msg)
    {
        msg.Clear();
        int score = 0;
        int refreshCnt = 0;
        byte count = 0;
        msg.Pop(ref score).Pop(ref refreshCnt).Pop(ref count);
        LadderTaskData data = DataShortcut.M_LadderTaskData;
        data.Reset();
        for (int i = 0; i < count; i++)
        {
            int taskId = 0;
            int curNum = 0;
            byte status = 0;
            msg.Pop(ref taskId).Pop(ref curNum).Pop(ref status);
            LadderTaskInfo task = new LadderTaskInfo();
            task.SetInfo(taskId, curNum, (LadderTaskInfo.TaskStatus)status);
            data.AddTask(task);
        }
        data.SetRefreshCnt(refreshCnt);
        data.SetLadderScore(score);
        Trigger(GameEvent.LADDERTASK_REFRESH_ACK);
        Trigger(GameEvent.LADDERTASK_REDPOINT_CHECK);
    }

    public static void OnLadderRefreshTaskReq(int taskId)
    {
        Send(LM_BASE.LM_TASK_REFRESH_REQ, taskId);
    }

    /// <summary>
    /// int result; when 0: int new task id, int refreshes left. The new task takes the selected
    /// task's place.
    /// </summary>
    public static void OnLadderRefreshTaskACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int taskId = 0;
            int refreshCnt = 0;
            msg.Pop(ref taskId).Pop(ref refreshCnt);
            LadderTaskData data = DataShortcut.M_LadderTaskData;
            data.UpdateTask(data.GetSelectIndex(), new LadderTaskInfo(taskId));
            data.SetRefreshCnt(refreshCnt);
            Trigger(GameEvent.LADDERTASK_REFRESH_ACK);
        }
        else
        {
            ShowError(result);
        }
    }

    /// <summary>
    /// Claims a finished task's score with the multiplier picked.
    /// </summary>
    public static void OnLadderTaskGetScoreReq(int taskId, int multiple)
    {
        Send(LM_BASE.LM_TASK_GET_REWARD_REQ, taskId, multiple);
    }

    /// <summary>
    /// int result; when 0: int ladder score after the claim. The selected task is then claimed.
    /// </summary>
    public static void OnLadderTaskGetScoreACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            int score = 0;
            msg.Pop(ref score);
            LadderTaskData data = DataShortcut.M_LadderTaskData;
            data.UpdateTaskStatus(data.GetSelectIndex(), LadderTaskInfo.TaskStatus.GetScore);
            data.SetLadderScore(score);
            Trigger(GameEvent.LADDERTASKGETSCORE_BTN_ACK);
            Trigger(GameEvent.LADDERTASK_REFRESH_ACK);
            Trigger(GameEvent.LADDERTASK_REDPOINT_CHECK);
        }
        else
        {
            ShowError(result);
        }
    }
    #endregion
}
