/*
 * Sends and parses the client's super-group network messages: group membership, applications,
 * praise, rankings, the team show room, dress-up, the fashion manual and reward sharing. Each
 * request method calls ClientSocket.SendMessage with major code 23000, a minor code and its
 * arguments in wire order. Each matching handler reads a leading int result and, when it is zero,
 * pops a fixed sequence of fields into shared DataShortcut stores (M_SuperGroupData,
 * M_StateRankData, M_SuperTeamShowData and others). It then triggers a GameEvent so views can
 * refresh. The Pop order is the message layout, so any reordering or skipped Pop misreads every
 * later field. Non-zero results mostly go to MSGErrorCodeDialog, while the later handlers pass the
 * result code inside their event.
 */
using System.Collections.Generic;

public class SuperGroupMessage
{
  private const int m_Major = 23000;

  /// <summary>
  /// Generic sender that casts the SUPER_GROUP_BASE value to int for the minor code and forwards
  /// the params array unchanged. In the code shown, only OnSGRoomSendGiftReq uses it; the other
  /// requests pass their minor code as a literal.
  /// </summary>
  public static void Send(SUPER_GROUP_BASE minor, params object[] args) => Singleton<ClientSocket>.instance.SendMessage(23000, (int) minor, args);

  public static void OnSuperGroupInitReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 0);

  /// <summary>
  /// Handles the init reply. On result 0 it reads my group id, last group id and a flag byte, and
  /// stores both ids in M_SuperGroupData. The ids default to -1, so a log line shows -1 if popping
  /// leaves them untouched.
  /// </summary>
  public static void OnSuperGroupInitAck(Message msg)
  {
    // Every public handler calls Clear before its first Pop, and the leading int popped next is
    // the result code that decides whether any payload follows.
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupInitAck ret :" + (object) ret);
    if (ret == 0)
    {
      int myGroupId = -1;
      int lastGroupId = -1;
      byte flag = 0;
      msg.Pop<int>(ref myGroupId).Pop<int>(ref lastGroupId).Pop<byte>(ref flag);
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupInitAck myGroupId :" + (object) myGroupId + ",lastGroupId:" + (object) lastGroupId);
      // The popped order is myGroupId then lastGroupId, but OnInitBaseGroupID takes them the other
      // way round, last week's id first.
      DataShortcut.M_SuperGroupData.OnInitBaseGroupID(lastGroupId, myGroupId);
      // The event carries a bool that is true only when the flag byte is exactly 1; a value of 2
      // gives false.
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_INIT_ACK, (object) (bool) (flag == (byte) 1));
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  public static void OnSuperGroupLastWeekReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 34);

  /// <summary>
  /// Handles last week's group reply. The lastGroupId gate decides whether anything else is read.
  /// The event fires on every successful reply, even when no group block follows.
  /// </summary>
  public static void OnSuperGroupLastWeekAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupLastWeekAck ret :" + (object) ret);
    if (ret == 0)
    {
      int lastGroupId = -1;
      msg.Pop<int>(ref lastGroupId);
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupLastWeekAck lastGroupId:" + (object) lastGroupId);
      SuperGroupData shortcutSuperGroupData = DataShortcut.M_SuperGroupData;
      // A negative id, for example -1, means the message ends here, so no name, members or replay
      // fields are popped and the stored last-week data is left as it was.
      if (lastGroupId >= 0)
      {
        string groupName = string.Empty;
        int sceneID = 0;
        int replayNum = 0;
        msg.Pop<string>(ref groupName).Pop<int>(ref sceneID).Pop<int>(ref replayNum);
        shortcutSuperGroupData.OnInitLastWeekGroupInfo(lastGroupId, groupName, sceneID);
        // replayNum members follow, each as slot byte, nick index int, nick name and cloth string.
        // Fields the message does not carry are passed as zero to AddLastWeekGroupInfo.
        for (int i = 0; i < replayNum; ++i)
        {
          byte slot = 0;
          int nickNameIndex = 0;
          string nickName = string.Empty;
          string clothAvatarinfo = string.Empty;
          msg.Pop<byte>(ref slot).Pop<int>(ref nickNameIndex).Pop<string>(ref nickName).Pop<string>(ref clothAvatarinfo);
          shortcutSuperGroupData.AddLastWeekGroupInfo(slot, nickName, nickNameIndex, 0, clothAvatarinfo, 0, 0);
        }
        string replay = string.Empty;
        byte matchState = 0;
        int matchTime = 0;
        string replayFile = string.Empty;
        // The replay block comes after all member records, so it can be read only once the loop
        // has consumed exactly replayNum entries.
        msg.Pop<string>(ref replay).Pop<byte>(ref matchState).Pop<int>(ref matchTime).Pop<string>(ref replayFile);
        shortcutSuperGroupData.SetLastWeekTeamShowStatus(replay, matchState, matchTime, replayFile);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupLastWeekAck lastGroupName :" + groupName + ",sceneID :" + (object) sceneID + " ,nMemCount :" + (object) replayNum + " ,replay : " + replayFile);
      }
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_LAST_WEEK_ACK);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  public static void OnSuperGroupSelfInitReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 32);

  /// <summary>
  /// Handles the reply describing the player's own group. It reads a group header, the members, the
  /// shared team-show block through SetTeamShowStatus, and then the timing fields and a trailing
  /// code byte.
  /// </summary>
  public static void OnSuperGroupSelfInitAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupSelfInitAck ret :" + (object) ret);
    if (ret == 0)
    {
      int groupIndex = -1;
      // code is popped only inside the groupIndex >= 0 branch. When the player has no group it
      // keeps 0 and the final event carries false.
      byte code = 0;
      msg.Pop<int>(ref groupIndex);
      SuperGroupData shortcutSuperGroupData = DataShortcut.M_SuperGroupData;
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupSelfInitAck groupId :" + (object) groupIndex);
      if (groupIndex >= 0)
      {
        int memberCount = 0;
        string groupName = string.Empty;
        int masterNickIndex = 0;
        int masterUserIndex = 0;
        msg.Pop<string>(ref groupName).Pop<int>(ref masterUserIndex).Pop<int>(ref masterNickIndex).Pop<int>(ref memberCount);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupSelfInitAck groupId :" + (object) groupIndex + " ,masterIndex :" + (object) masterNickIndex + " ,count " + (object) memberCount);
        // RESET_VIEW is fired before InitMyGroup and the member updates, so listeners reset before
        // the new group data is written.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_RESET_VIEW);
        shortcutSuperGroupData.InitMyGroup(groupIndex, groupName, masterUserIndex, masterNickIndex);
        // Each member record is popped as slot, nick index, nick name, position, praise count,
        // praise info, richman index and ownCpt. clothInfo and curWeekCount are passed with their
        // declared values because this record carries no field for them.
        for (int index = 0; index < memberCount; ++index)
        {
          byte slot = 0;
          int nickNameIndex = 0;
          string nickName = string.Empty;
          byte position = 0;
          byte getPraiseCount = 0;
          string praiseInfo = string.Empty;
          int richmanIndex = 0;
          int ownCpt = 0;
          string clothInfo = string.Empty;
          int curWeekCount = 0;
          msg.Pop<byte>(ref slot).Pop<int>(ref nickNameIndex).Pop<string>(ref nickName).Pop<byte>(ref position).Pop<byte>(ref getPraiseCount).Pop<string>(ref praiseInfo).Pop<int>(ref richmanIndex).Pop<int>(ref ownCpt);
          shortcutSuperGroupData.UpdateMyGroupInfo(groupIndex, slot, nickName, nickNameIndex, getPraiseCount, praiseInfo, richmanIndex, ownCpt, clothInfo, curWeekCount, position);
        }
        // The team-show block sits between the member list and the timing fields in this message,
        // so this call has to come after the loop and before the timing Pops.
        SuperGroupMessage.SetTeamShowStatus(msg);
        int matchFiltrateTimeTime = 0;
        int nextApplyTime = 0;
        string matchTips = string.Empty;
        // The trailing code byte is read after the tips string; the event below turns it into true
        // only when it equals 1.
        msg.Pop<int>(ref matchFiltrateTimeTime).Pop<int>(ref nextApplyTime).Pop<string>(ref matchTips).Pop<byte>(ref code);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupSelfInitAck matchFiltrateTimeTime :" + (object) matchFiltrateTimeTime + " ,nextApplyTime :" + (object) nextApplyTime);
        shortcutSuperGroupData.SetTeamTime(matchFiltrateTimeTime, nextApplyTime, matchTips);
      }
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_SELF_ACK, (object) (bool) (code == (byte) 1));
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Sends the new group's name as the only argument.
  /// </summary>
  public static void OnSuperGroupCreateReq(string groupName) => Singleton<ClientSocket>.instance.SendMessage(23000, 4, (object) groupName);

  /// <summary>
  /// Handles the create reply. It reads the new group header and a short team-show state, clears
  /// the cached super-team rank data, resets views, and stores the name, show status and timing.
  /// Then it announces the creation with the player's slot, name and edit flag.
  /// </summary>
  public static void OnSuperGroupCreateAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupCreateAck ret :" + (object) ret);
    if (ret == 0)
    {
      string groupName = string.Empty;
      int groupIndex = 0;
      byte userSlot = 0;
      int groupEditFlag = 0;
      byte matchState = 0;
      byte teamState = 0;
      int matchTime = 0;
      // Two Pop statements read one continuous layout: name, index, slot byte, edit flag int, then
      // match time int, team state byte and match state byte.
      msg.Pop<string>(ref groupName).Pop<int>(ref groupIndex).Pop<byte>(ref userSlot).Pop<int>(ref groupEditFlag);
      msg.Pop<int>(ref matchTime).Pop<byte>(ref teamState).Pop<byte>(ref matchState);
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupCreateAck groupName :" + groupName + " ,groupId :" + (object) groupIndex + " ,slot " + (object) userSlot);
      SuperGroupData shortcutSuperGroupData = DataShortcut.M_SuperGroupData;
      // Cached super-team rank data is dropped here. The same call follows the other membership
      // and praise changes in this class.
      DataShortcut.M_StateRankData.ClearSuperTeamData();
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_RESET_VIEW);
      shortcutSuperGroupData.OnInitMyGroupName(groupIndex, groupName);
      // Uses the three-argument SetTeamShowStatus on the data store, not the private helper,
      // because this reply carries only match state, time and team state.
      shortcutSuperGroupData.SetTeamShowStatus(matchState, matchTime, teamState);
      int matchFiltrateTimeTime = 0;
      int nextApplyTime = 0;
      string matchTips = string.Empty;
      msg.Pop<int>(ref matchFiltrateTimeTime).Pop<int>(ref nextApplyTime).Pop<string>(ref matchTips);
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupCreateAck matchFiltrateTimeTime :" + (object) matchFiltrateTimeTime + " ,nextApplyTime :" + (object) nextApplyTime);
      shortcutSuperGroupData.SetTeamTime(matchFiltrateTimeTime, nextApplyTime, matchTips);
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPCREATE_CREATE_ACK, (object) userSlot, (object) groupName, (object) groupEditFlag);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Requests details for the group id passed in. The reply is parsed by OnSuperGroupInfoAck into
  /// the "selected group" slots of M_SuperGroupData, not into the player's own group.
  /// </summary>
  public static void OnSuperGroupInfoReq(int groupID) => Singleton<ClientSocket>.instance.SendMessage(23000, 2, (object) groupID);

  /// <summary>
  /// Fills the selected-group view: the header, memberCount member records, the shared team-show
  /// block and a trailing flag byte that the event passes on unchanged.
  /// </summary>
  public static void OnSuperGroupInfoAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupBaseInfoAck ret :" + (object) ret);
    if (ret == 0)
    {
      int groupId = -1;
      string groupName = string.Empty;
      int groupEditFlag = 0;
      int masterIndex = 0;
      int memberCount = 0;
      byte flag = 0;
      msg.Pop<int>(ref groupId).Pop<string>(ref groupName).Pop<int>(ref groupEditFlag).Pop<int>(ref masterIndex).Pop<int>(ref memberCount);
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupBaseInfoAck groupId :" + (object) groupId + " ,masterIndex :" + (object) masterIndex + " ,count " + (object) memberCount);
      SuperGroupData shortcutSuperGroupData = DataShortcut.M_SuperGroupData;
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_RESET_VIEW);
      // InitSelectGroupInfo runs after RESET_VIEW and before any AddSelectUserInfo, so the member
      // records are added to a freshly initialised selection.
      shortcutSuperGroupData.InitSelectGroupInfo(groupId, groupName, groupEditFlag, masterIndex);
      for (int index = 0; index < memberCount; ++index)
      {
        byte slot = 0;
        int nickNameIndex = 0;
        string nickName = string.Empty;
        byte position = 0;
        string clothAvatarInfo = string.Empty;
        int ownCpt = 0;
        int richmanIndex = 0;
        // The member layout here differs from the own-group reply: cloth info string, ownCpt and
        // richmanIndex follow position, and there are no praise fields.
        msg.Pop<byte>(ref slot).Pop<int>(ref nickNameIndex).Pop<string>(ref nickName).Pop<byte>(ref position).Pop<string>(ref clothAvatarInfo).Pop<int>(ref ownCpt).Pop<int>(ref richmanIndex);
        shortcutSuperGroupData.AddSelectUserInfo(slot, nickName, nickNameIndex, position, clothAvatarInfo, ownCpt, richmanIndex);
      }
      // The team-show block follows the members here too, so the trailing flag can be read only
      // after this helper has consumed its seven fields.
      SuperGroupMessage.SetTeamShowStatus(msg);
      msg.Pop<byte>(ref flag);
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_GROUP_INFO_ACK, (object) flag);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Reads the seven-field team-show block that the self-init and group-info replies share: team
  /// state byte, replay string, match state byte, match time int, win streak int, slot byte and
  /// replay file string. It stores them with one SetTeamShowStatus call. The callers must position
  /// the message at this block before calling.
  /// </summary>
  private static void SetTeamShowStatus(Message msg)
  {
    byte teamState = 0;
    string replay = string.Empty;
    byte matchState = 0;
    int matchTime = 0;
    int winStreak = 0;
    byte slot = 0;
    string replayFile = string.Empty;
    msg.Pop<byte>(ref teamState).Pop<string>(ref replay).Pop<byte>(ref matchState).Pop<int>(ref matchTime).Pop<int>(ref winStreak).Pop<byte>(ref slot).Pop<string>(ref replayFile);
    Singleton<LogManager>.instance.DebugLog("----------------------------------SetTeamShowStatus  matchState :" + (object) slot + ",teamState " + (object) teamState + " ,matchTime : " + (object) winStreak + " ,replay : " + replayFile);
    // The data store takes the arguments in its own order (replay first, then teamState and
    // winStreak before matchState), which is not the pop order.
    DataShortcut.M_SuperGroupData.SetTeamShowStatus(replay, teamState, winStreak, matchState, matchTime, slot, replayFile);
  }

  public static void OnSuperGroupApplyListReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 8);

  /// <summary>
  /// Handles the pending application list: count records of nick name, user index, group user count
  /// and ownCpt, each added with AddApplyDataInfo. It then sets the dot state and refreshes the
  /// list view.
  /// </summary>
  public static void OnSuperGroupApplyListAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      int count = 0;
      msg.Pop<int>(ref count);
      SuperGroupData shortcutSuperGroupData = DataShortcut.M_SuperGroupData;
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyAck count :" + (object) count);
      for (int index = 0; index < count; ++index)
      {
        string nickName = string.Empty;
        int userIndex = 0;
        int groupUserCount = 0;
        int ownCpt = 0;
        msg.Pop<string>(ref nickName).Pop<int>(ref userIndex).Pop<int>(ref groupUserCount).Pop<int>(ref ownCpt);
        shortcutSuperGroupData.AddApplyDataInfo(userIndex, nickName, groupUserCount, ownCpt);
      }
      // The dot state is 0 when at least one application arrived and 1 when the list is empty; for
      // example, count 3 gives 0 and count 0 gives 1.
      DataShortcut.M_SuperGroupData.SetApplyDotState(count > 0 ? (byte) 0 : (byte) 1);
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_REFRESH_LIST);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Applies to join the group with the given id.
  /// </summary>
  public static void OnSuperGroupApplyReq(int groupID) => Singleton<ClientSocket>.instance.SendMessage(23000, 6, (object) groupID);

  /// <summary>
  /// On success it passes the returned group index in SUPERTEAMRANK_APPLY_ACK and then shows the
  /// SUPER_GROUP_APPLY_TO prompt; failures go to the shared error dialog.
  /// </summary>
  public static void OnSuperGroupApplyAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyAck ret :" + (object) ret);
    if (ret == 0)
    {
      int groupIndex = 0;
      msg.Pop<int>(ref groupIndex);
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_APPLY_ACK, (object) groupIndex);
      PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_APPLY_TO);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Sends a single application decision: the oper byte followed by the applicant's user index. The
  /// reply echoes both back.
  /// </summary>
  public static void OnSuperGroupApplyOperReq(byte oper, int userIndex) => Singleton<ClientSocket>.instance.SendMessage(23000, 10, (object) oper, (object) userIndex);

  /// <summary>
  /// Applies one decision echoed by the server. For oper 0 it reads a slot and position, adds the
  /// user to my group, and marks the change accepted. For oper 1 it removes the application. For
  /// any other oper value it changes no data and only fires the event.
  /// </summary>
  public static void OnSuperGroupApplyOperAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyOperAck ret :" + (object) ret);
    if (ret == 0)
    {
      byte oper = 0;
      int userIndex = 0;
      msg.Pop<byte>(ref oper).Pop<int>(ref userIndex);
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyOperAck oper :" + (object) oper);
      if (oper == (byte) 0)
      {
        byte slot = 0;
        byte position = 0;
        msg.Pop<byte>(ref slot).Pop<byte>(ref position);
        SuperGroupData shortcutSuperGroupData = DataShortcut.M_SuperGroupData;
        shortcutSuperGroupData.AddApplyMyGroupInfo(slot, userIndex, position);
        shortcutSuperGroupData.MyUserInfoChangeAccept();
        // Clearing the cached rank data happens only on the accept path, since only that path
        // changes membership.
        DataShortcut.M_StateRankData.ClearSuperTeamData();
      }
      else if (oper == (byte) 1)
        DataShortcut.M_SuperGroupData.RemoveApplyDataInfo(userIndex);
      // The event carries oper and userIndex for every oper value, including ones that changed no
      // data.
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_APPLY_OPER_ACK, (object) oper, (object) userIndex);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Sends one decision byte for all pending applications at once; there is no per-user argument.
  /// </summary>
  public static void OnSuperGroupApplyOperAllReq(byte oper) => Singleton<ClientSocket>.instance.SendMessage(23000, 12, (object) oper);

  /// <summary>
  /// Applies a decision made for all applications at once. Only oper 0 carries a list of accepted
  /// users, and the apply list is cleared whatever oper is.
  /// </summary>
  public static void OnSuperGroupApplyOperAllAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyOperAllAck nRet :" + (object) ret);
    if (ret == 0)
    {
      byte oper = 0;
      int count = 0;
      msg.Pop<byte>(ref oper);
      SuperGroupData shortcutSuperGroupData = DataShortcut.M_SuperGroupData;
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyOperAllAck oper :" + (object) oper);
      string str = string.Empty;
      if (oper == (byte) 0)
      {
        // The count and the user records are present only for oper 0. For other values the message
        // ends after oper and str stays empty.
        msg.Pop<int>(ref count);
        for (int index = 0; index < count; ++index)
        {
          int userIndex = 0;
          byte slot = 0;
          byte position = 0;
          msg.Pop<int>(ref userIndex).Pop<byte>(ref slot).Pop<byte>(ref position);
          shortcutSuperGroupData.AddApplyMyGroupInfo(slot, userIndex, position);
          // Builds a comma-separated list of the accepted users' nicknames, with a comma only
          // before the second and later names. For example, users named A then B give "A,B".
          str = index > 0 ? str + "," + shortcutSuperGroupData.GetNickname(userIndex) : str + shortcutSuperGroupData.GetNickname(userIndex);
        }
        shortcutSuperGroupData.MyUserInfoChangeAccept();
        DataShortcut.M_StateRankData.ClearSuperTeamData();
      }
      // This runs after the oper branch for every oper value, so pending applications are removed
      // both when accepting and when refusing all.
      shortcutSuperGroupData.RemoveAllApplyDataInfo();
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_APPLY_OPER_ALL_ACK, (object) oper, (object) str);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Sends the group id, target user index and praise type byte; the reply's layout depends on the
  /// same type value.
  /// </summary>
  public static void OnSuperGroupPraiseReq(int groupID, int userIndex, byte type) => Singleton<ClientSocket>.instance.SendMessage(23000, 14, (object) groupID, (object) userIndex, (object) type);

  /// <summary>
  /// Applies a praise result. The common header is group id, richman index, type, praise value and
  /// received-praise count. The type byte then selects which counter and balance fields follow.
  /// </summary>
  public static void OnSuperGroupPraiseAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupPraiseAck ret :" + (object) ret);
    if (ret == 0)
    {
      int groupId = -1;
      int richmanIndex = 0;
      byte type = 0;
      int praiseValue = 0;
      int getPraiseCount = 0;
      msg.Pop<int>(ref groupId).Pop<int>(ref richmanIndex).Pop<byte>(ref type).Pop<int>(ref praiseValue).Pop<int>(ref getPraiseCount);
      switch (type)
      {
        // Type 0 carries the remaining free praise and the count for value-1 praise; the
        // free-praise value is stored on M_UserData.
        case 0:
          int freePraise = 0;
          int praised1Count = 0;
          msg.Pop<int>(ref freePraise).Pop<int>(ref praised1Count);
          DataShortcut.M_UserData.SetSuperGroupFreePraise(freePraise);
          DataShortcut.M_SuperGroupData.UpdatePraisedValue1Cnt(praised1Count);
          break;
        // Type 1 sends the diamond balance before the value-10 praise count, the reverse of the
        // local declaration order, so the Pop order must stay diamond first.
        case 1:
          int praised10Count = 0;
          int diamondCount = 0;
          msg.Pop<int>(ref diamondCount).Pop<int>(ref praised10Count);
          DataShortcut.GetMyDetail().SetDiamondCash(diamondCount);
          DataShortcut.M_SuperGroupData.UpdatePraisedValue10Cnt(praised10Count);
          break;
        // Any other type carries only the new diamond balance, which replaces the player's diamond
        // cash.
        default:
          int diamondCount1 = 0;
          msg.Pop<int>(ref diamondCount1);
          DataShortcut.GetMyDetail().SetDiamondCash(diamondCount1);
          break;
      }
      // These steps run for every type after the switch, so the praise value, rank cache clear and
      // event do not depend on which branch read the tail.
      DataShortcut.M_SuperGroupData.UpdatePraiseValue(praiseValue);
      DataShortcut.M_StateRankData.ClearSuperTeamData();
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_ACK, (object) type, (object) praiseValue, (object) getPraiseCount);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Requests one page of the total group ranking; the same method is handed to the paging helpers
  /// as the callback for later pages.
  /// </summary>
  public static void OnSuperGroupRankListReq(int page) => Singleton<ClientSocket>.instance.SendMessage(23000, 16, (object) page);

  /// <summary>
  /// Parses one page of the total group ranking. The header is page, page count and rank flag. Page
  /// 0 adds an optional self entry, and then come rankCount group rows.
  /// StateRankMessage.CheckIsContinueReq gets the request method so it can fetch further pages.
  /// </summary>
  public static void OnSuperGroupRankListAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupRankListAck ret :" + (object) ret);
    if (ret == 0)
    {
      int pageCount = 0;
      int page = 0;
      int selfRank = -1;
      int rankFlag = 0;
      msg.Pop<int>(ref page).Pop<int>(ref pageCount).Pop<int>(ref rankFlag);
      DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.SuperTeam;
      // If CheckLstNeedRefresh returns true the handler stops before SetPage and reads nothing
      // more. The callback lets that check issue its own request for the list.
      if (DataShortcut.M_StateRankData.CheckLstNeedRefresh(StateRankData.RankSort.Total, rankFlag, page, new System.Action<int>(SuperGroupMessage.OnSuperGroupRankListReq)))
        return;
      DataShortcut.M_StateRankData.SetPage(page, pageCount, StateRankData.RankSort.Total);
      // Only page 0 carries a self-rank int. On later pages selfRank keeps its -1 default, so the
      // self block below is skipped and no self fields are popped.
      if (page == 0)
        msg.Pop<int>(ref selfRank);
      if (selfRank >= 0)
      {
        int groupIndex1 = 0;
        string groupName1 = string.Empty;
        string masterName = string.Empty;
        byte masterLv = 0;
        int nationalFlag = 0;
        byte ownerNationFlag = 0;
        string clothInfo1 = string.Empty;
        msg.Pop<int>(ref groupIndex1).Pop<string>(ref groupName1).Pop<string>(ref masterName).Pop<byte>(ref masterLv).Pop<int>(ref nationalFlag).Pop<byte>(ref ownerNationFlag).Pop<string>(ref clothInfo1);
        // The fourth display column is "<masterLv>/<member max>" built with string.Concat; for
        // example, masterLv 5 with a maximum of 20 gives "5/20".
        DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, groupIndex1, 0, 0, masterName, Singleton<ServerManager>.instance.M_MyGSCode, (object) string.Concat((object) masterLv, (object) "/", (object) Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount), (object) groupName1, (object) nationalFlag, (object) ownerNationFlag, (object) selfRank, (object) false, (object) clothInfo1);
      }
      int rankCount = 0;
      msg.Pop<int>(ref rankCount);
      for (int index = 0; index < rankCount; ++index)
      {
        int slot = 0;
        int groupIndex2 = 0;
        string groupName2 = string.Empty;
        string masterName = string.Empty;
        byte memberCount = 0;
        int nationalFlag = 0;
        byte ownerNationFlag = 0;
        string clothInfo2 = string.Empty;
        msg.Pop<int>(ref groupIndex2).Pop<int>(ref slot).Pop<string>(ref groupName2).Pop<string>(ref masterName).Pop<byte>(ref memberCount).Pop<int>(ref nationalFlag).Pop<byte>(ref ownerNationFlag).Pop<string>(ref clothInfo2);
        // The last bool is true only when the group is below the member maximum and the player has
        // no group of their own. For example, 19 of 20 members with no own group gives true, and
        // 20 of 20 gives false.
        DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, (byte) 0, (byte) 0, masterName, Singleton<ServerManager>.instance.M_MyGSCode, (object) string.Concat((object) memberCount, (object) "/", (object) Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount), (object) groupName2, (object) nationalFlag, (object) ownerNationFlag, (object) groupIndex2, memberCount < Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount && !DataShortcut.M_SuperGroupData.HasMyGroup(), (object) clothInfo2);
      }
      StateRankMessage.CheckIsContinueReq(new System.Action<int>(SuperGroupMessage.OnSuperGroupRankListReq), StateRankData.RankSort.Total);
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, (object) page);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Requests one page of the weekly group ranking; it is also the callback used for refreshing and
  /// continuing the week list.
  /// </summary>
  public static void OnSuperGroupWeekRankListReq(int page) => Singleton<ClientSocket>.instance.SendMessage(23000, 18, (object) page);

  /// <summary>
  /// Same parsing as the total-ranking handler, but stored under RankSort.Week and using the week
  /// request as the paging callback. This handler writes no log line for its result code.
  /// </summary>
  public static void OnSuperGroupWeekRankListAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      int pageCount = 0;
      int page = 0;
      int selfRank = -1;
      int rankFlag = 0;
      msg.Pop<int>(ref page).Pop<int>(ref pageCount).Pop<int>(ref rankFlag);
      DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.SuperTeam;
      // A true result ends handling before SetPage, leaving the week list to the refresh the check
      // started.
      if (DataShortcut.M_StateRankData.CheckLstNeedRefresh(StateRankData.RankSort.Week, rankFlag, page, new System.Action<int>(SuperGroupMessage.OnSuperGroupWeekRankListReq)))
        return;
      DataShortcut.M_StateRankData.SetPage(page, pageCount, StateRankData.RankSort.Week);
      // As with the total list, a self-rank int appears only on page 0.
      if (page == 0)
        msg.Pop<int>(ref selfRank);
      if (selfRank >= 0)
      {
        int groupIndex1 = 0;
        string groupName1 = string.Empty;
        string masterName = string.Empty;
        byte masterLv = 0;
        int nationalFlag = 0;
        byte ownerNationFlag = 0;
        string clothInfo1 = string.Empty;
        msg.Pop<int>(ref groupIndex1).Pop<string>(ref groupName1).Pop<string>(ref masterName).Pop<byte>(ref masterLv).Pop<int>(ref nationalFlag).Pop<byte>(ref ownerNationFlag).Pop<string>(ref clothInfo1);
        DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Week, groupIndex1, 0, 0, masterName, Singleton<ServerManager>.instance.M_MyGSCode, (object) string.Concat((object) masterLv, (object) "/", (object) Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount), (object) groupName1, (object) nationalFlag, (object) ownerNationFlag, (object) selfRank, (object) false, (object) clothInfo1);
      }
      int rankCount = 0;
      msg.Pop<int>(ref rankCount);
      for (int index = 0; index < rankCount; ++index)
      {
        int slot = 0;
        int groupIndex2 = 0;
        string groupName2 = string.Empty;
        string masterName = string.Empty;
        byte memberCount = 0;
        int nationalFlag = 0;
        byte ownerNationFlag = 0;
        string clothInfo2 = string.Empty;
        msg.Pop<int>(ref groupIndex2).Pop<int>(ref slot).Pop<string>(ref groupName2).Pop<string>(ref masterName).Pop<byte>(ref memberCount).Pop<int>(ref nationalFlag).Pop<byte>(ref ownerNationFlag).Pop<string>(ref clothInfo2);
        // Row layout and the joinable test match the total ranking; only the RankSort.Week
        // argument differs.
        DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, (byte) 0, (byte) 0, masterName, Singleton<ServerManager>.instance.M_MyGSCode, (object) string.Concat((object) memberCount, (object) "/", (object) Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount), (object) groupName2, (object) nationalFlag, (object) ownerNationFlag, (object) groupIndex2, memberCount < Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount && !DataShortcut.M_SuperGroupData.HasMyGroup(), (object) clothInfo2);
      }
      StateRankMessage.CheckIsContinueReq(new System.Action<int>(SuperGroupMessage.OnSuperGroupWeekRankListReq), StateRankData.RankSort.Week);
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, (object) page);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Requests one user's super-group details by user index.
  /// </summary>
  public static void OnSuperGroupUserDetailReq(int userIndex) => Singleton<ClientSocket>.instance.SendMessage(23000, 20, (object) userIndex);

  /// <summary>
  /// Stores one user's detail. The user index and group id are always present. The remaining fields
  /// are present only when the group id is non-negative.
  /// </summary>
  public static void OnSuperGroupUserDetailAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupUserDetailAck ret :" + (object) ret);
    if (ret == 0)
    {
      int groupId = -1;
      int userIndex = 0;
      msg.Pop<int>(ref userIndex).Pop<int>(ref groupId);
      string groupName = string.Empty;
      int clothGroup = 0;
      int nationalFlag = 0;
      int charisma = 0;
      int dailyCharisma = 0;
      int weeklyCharisma = 0;
      string channelName = string.Empty;
      int freePraiseValue = 0;
      byte vipState = 0;
      // With a negative group id none of the detail fields are popped. They stay 0 or empty, and
      // those defaults are still written below, so free praise is set to 0.
      if (groupId >= 0)
        msg.Pop<string>(ref groupName).Pop<int>(ref clothGroup).Pop<int>(ref charisma).Pop<int>(ref dailyCharisma).Pop<int>(ref weeklyCharisma).Pop<int>(ref nationalFlag).Pop<string>(ref channelName).Pop<int>(ref freePraiseValue).Pop<byte>(ref vipState);
      DataShortcut.M_UserData.SetSuperGroupFreePraise(freePraiseValue);
      DataShortcut.M_SuperGroupData.SetSelectUserInfo(groupId, userIndex, clothGroup, charisma, dailyCharisma, weeklyCharisma, nationalFlag, channelName, vipState);
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_USERDETAIL_ACK, (object) groupId, (object) groupName, (object) nationalFlag);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Sends the request that the reply handler answers by clearing the player's group; it carries no
  /// arguments.
  /// </summary>
  public static void OnSuperGroupExistReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 22);

  /// <summary>
  /// On success it clears the cached rank data and the player's group in M_SuperGroupData and fires
  /// SUPERGROUPINFO_EXIST_ACK. The reply carries no fields after the result.
  /// </summary>
  public static void OnSuperGroupExistAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      DataShortcut.M_StateRankData.ClearSuperTeamData();
      DataShortcut.M_SuperGroupData.ClearMyGroup();
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_EXIST_ACK);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Sends the user index to remove from the group.
  /// </summary>
  public static void OnSuperGroupRemoveReq(int userIndex) => Singleton<ClientSocket>.instance.SendMessage(23000, 24, (object) userIndex);

  /// <summary>
  /// Member removal: the server echoes the removed user index, and the handler drops that user from
  /// my group and shows the generic operation prompt.
  /// </summary>
  public static void OnSuperGroupRemoveAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupRemoveAck nRet :" + (object) ret);
    if (ret == 0)
    {
      int userIndex = 0;
      msg.Pop<int>(ref userIndex);
      DataShortcut.M_StateRankData.ClearSuperTeamData();
      Singleton<LogManager>.instance.DebugLog("OnSuperGroupRemoveAck userIndex :" + (object) userIndex);
      DataShortcut.M_SuperGroupData.RemoveMyUser(userIndex);
      PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Sends the current slot and the target slot, in that order.
  /// </summary>
  public static void OnSuperGroupMoveReq(byte curSlot, byte moveSlot) => Singleton<ClientSocket>.instance.SendMessage(23000, 28, (object) curSlot, (object) moveSlot);

  /// <summary>
  /// Moves a member between the two echoed slots in M_SuperGroupData after clearing the cached rank
  /// data, then shows the operation prompt.
  /// </summary>
  public static void OnSuperGroupMoveAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupMoveAck nRet :" + (object) ret);
    if (ret == 0)
    {
      byte curSlot = 0;
      byte moveSlot = 0;
      msg.Pop<byte>(ref curSlot).Pop<byte>(ref moveSlot);
      DataShortcut.M_StateRankData.ClearSuperTeamData();
      DataShortcut.M_SuperGroupData.Move(curSlot, moveSlot);
      PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Sends the user index that should receive group leadership.
  /// </summary>
  public static void OnSuperGroupTransferReq(int userIndex) => Singleton<ClientSocket>.instance.SendMessage(23000, 30, (object) userIndex);

  /// <summary>
  /// Transfers the master role to the echoed user. Unlike removal and move, it also fires
  /// SUPERGROUPINFO_TRANSFER_ACK after the prompt.
  /// </summary>
  public static void OnSuperGroupTransferAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupTransferAck nRet :" + (object) ret);
    if (ret == 0)
    {
      int userIndex = 0;
      msg.Pop<int>(ref userIndex);
      DataShortcut.M_StateRankData.ClearSuperTeamData();
      DataShortcut.M_SuperGroupData.TransferMaster(userIndex);
      PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER);
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_TRANSFER_ACK);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// Sends the target user index followed by the new title string.
  /// </summary>
  public static void OnSuperGroupChangeTitleReq(int userIndex, string title) => Singleton<ClientSocket>.instance.SendMessage(23000, 26, (object) userIndex, (object) title);

  /// <summary>
  /// Applies the echoed title to the echoed user through ChangeAppellation, after clearing the
  /// cached rank data.
  /// </summary>
  public static void OnSuperGroupChangeTitleAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    Singleton<LogManager>.instance.DebugLog("OnSuperGroupChangeTitleAck nRet :" + (object) ret);
    if (ret == 0)
    {
      int userIndex = 0;
      string title = string.Empty;
      msg.Pop<int>(ref userIndex).Pop<string>(ref title);
      DataShortcut.M_StateRankData.ClearSuperTeamData();
      DataShortcut.M_SuperGroupData.ChangeAppellation(userIndex, title);
      PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER);
    }
    else
      SuperGroupMessage.MSGErrorCodeDialog(ret);
  }

  /// <summary>
  /// These two notification handlers only call Clear and read no fields.
  /// </summary>
  public static void OnSuperGroupRemoveMemberNtf(Message msg) => msg.Clear();

  public static void OnSuperGroupAddMemberNtf(Message msg) => msg.Clear();

  /// <summary>
  /// Sends the request whose reply fills M_SuperTeamShowInfoDailogData with match timing and the
  /// current list of teams.
  /// </summary>
  public static void SGMatchEnterReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 72);

  /// <summary>
  /// Loads the match entry screen: timing fields, current screen and count team records. Each team
  /// record holds id, name, icon, score, its member names and an audience count. The event fires
  /// whether or not the result was 0 and carries the result code.
  /// </summary>
  public static void SGMatchEnterAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      byte isNextMatchTime = 0;
      int timePast = 0;
      int lefTime = 0;
      byte count = 0;
      byte curScreen = 0;
      // The pop order is flag, time past, time left, current screen, then count, which differs
      // from the declaration order above.
      msg.Pop<byte>(ref isNextMatchTime).Pop<int>(ref timePast).Pop<int>(ref lefTime).Pop<byte>(ref curScreen).Pop<byte>(ref count);
      DataShortcut.M_SuperTeamShowInfoDailogData.SetIsNextMatchTime(isNextMatchTime);
      DataShortcut.M_SuperTeamShowInfoDailogData.SetTimeLeft(lefTime);
      DataShortcut.M_SuperTeamShowInfoDailogData.SetTimePast(timePast);
      DataShortcut.M_SuperTeamShowInfoDailogData.SetCurScreen(curScreen);
      // The team list is cleared before the loop, so the dialog data holds only the teams from
      // this reply. A count of 0 leaves it empty.
      DataShortcut.M_SuperTeamShowInfoDailogData.ClearTeamInfos();
      for (int index = 0; index < (int) count; ++index)
      {
        int groupIndex = 0;
        string groupName = string.Empty;
        string icon = string.Empty;
        int score = 0;
        byte cMemberCount = 0;
        msg.Pop<int>(ref groupIndex).Pop<string>(ref groupName).Pop<string>(ref icon).Pop<int>(ref score).Pop<byte>(ref cMemberCount);
        SuperTeamShowInfoDailogData.TeamInfo team = new SuperTeamShowInfoDailogData.TeamInfo(groupIndex);
        team.SetTeamName(groupName);
        team.SetTeamIcon(icon);
        team.SetTeamScore(score);
        // cMemberCount nick names follow the team's score, and the audience count byte comes after
        // all of them, so the member loop must finish before it is read.
        for (int nIndex = 0; nIndex < (int) cMemberCount; ++nIndex)
        {
          string nickName = string.Empty;
          msg.Pop<string>(ref nickName);
          team.AddTeamMember(nickName);
        }
        byte audCount = 0;
        msg.Pop<byte>(ref audCount);
        team.SetAudienceCount(audCount);
        DataShortcut.M_SuperTeamShowInfoDailogData.AddTeamInfo(team);
      }
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SGMATCHEnNTERAck, (object) ret);
  }

  /// <summary>
  /// Local-only: sets HelpPlay mode and raises PLAYBACK_CALL with the file name, without any
  /// network message.
  /// </summary>
  public static void SGHelpReq(string playbackFile)
  {
    DataShortcut.M_SuperTeamShowData.SetPlayback(SuperTeamShowData.PlayMode.HelpPlay);
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYBACK_CALL, (object) playbackFile);
  }

  /// <summary>
  /// The NormalPlay mode is set before the request goes out, so it is already in place when
  /// SGEnterRoomAck fills the show data.
  /// </summary>
  public static void SGEnterRoomReq(int teamID)
  {
    DataShortcut.M_SuperTeamShowData.SetPlayback(SuperTeamShowData.PlayMode.NormalPlay);
    Singleton<ClientSocket>.instance.SendMessage(23000, 76, (object) teamID);
  }

  /// <summary>
  /// Local-only like SGHelpReq, but with BackPlay mode.
  /// </summary>
  public static void SGPlaybackReq(string playbackFile)
  {
    DataShortcut.M_SuperTeamShowData.SetPlayback(SuperTeamShowData.PlayMode.BackPlay);
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYBACK_CALL, (object) playbackFile);
  }

  /// <summary>
  /// Fills the team show room from the enter-room reply. It reads timing and team name, then music
  /// codes, then role records (defaults, avatars, actions), then the optional seat block. It fires
  /// SG_ENTERROOM_ACK at the end. An error result shows a "Notice" prompt with the error string
  /// instead of the shared dialog.
  /// </summary>
  public static void SGEnterRoomAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      byte isFinish = 0;
      DataShortcut.M_SuperTeamShowData.M_ShowStatus = (ShowStatus) isFinish;
      if ((int) isFinish == 1)
      {
        return;
      }
      else
      {
        int score = 0;
        msg.Pop<int>(ref score);
        // The first int after the result is stored as M_FinishActionTime.
        DataShortcut.M_SuperTeamShowData.M_FinishActionTime = score;
        int timePast = 0;
        int lefTime = 0;
        int enterTeamGroupFlag = 0;
        string enterTeamName = string.Empty;
        int curShow = 0;
        int curAgreeNum = 0;
        // curShow is popped here and passed to InitCurrentShow before the team name and times are
        // set.
        msg.Pop<int>(ref timePast).Pop<int>(ref lefTime).Pop<int>(ref enterTeamGroupFlag).Pop<string>(ref enterTeamName).Pop<int>(ref curShow).Pop<int>(ref curAgreeNum);
        DataShortcut.M_SuperTeamShowData.InitCurrentShow(curShow);
        DataShortcut.M_SuperTeamShowData.SetTeamName(enterTeamGroupFlag, enterTeamName);
        DataShortcut.M_SuperTeamShowData.SetTimePast(timePast);
        DataShortcut.M_SuperTeamShowData.SetTimeLeft(lefTime);
        byte musicCount = 0;
        msg.Pop<byte>(ref musicCount);
        for (int index = 0; index < (int) musicCount; ++index)
        {
          int code = 0;
          byte type = 0;
          // Each music entry carries a code int and a type byte; both must be popped to keep
          // alignment, but only the code is stored.
          msg.Pop<int>(ref code).Pop<byte>(ref type);
          DataShortcut.M_SuperTeamShowData.AddMusic(code);
        }
        byte count1 = 0;
        msg.Pop<byte>(ref count1);
        // count1 role records follow. Each is nick index, name and gender byte, then a
        // byte-counted list of default codes, a byte-counted list of avatar triples and a
        // byte-counted list of action codes.
        for (int index1 = 0; index1 < (int) count1; ++index1)
        {
          int nickIndex = 0;
          string nickName = string.Empty;
          byte gender = 0;
          msg.Pop<int>(ref nickIndex).Pop<string>(ref nickName).Pop<byte>(ref gender);
          byte countEx = 0;
          msg.Pop<byte>(ref countEx);
          List<int> defaultCodes = new List<int>();
          for (int index2 = 0; index2 < (int) countEx; ++index2)
          {
            int item = 0;
            msg.Pop<int>(ref item);
            defaultCodes.Add(item);
          }
          byte countEx1 = 0;
          msg.Pop<byte>(ref countEx1);
          List<TeamShowAvatarInfo> avatarInfos = new List<TeamShowAvatarInfo>();
          for (int index3 = 0; index3 < (int) countEx1; ++index3)
          {
            int itemCode = 0;
            int effectCode = 0;
            int quality = 0;
            // Avatar triples arrive as item code, quality, effect code, matching the
            // TeamShowAvatarInfo constructor order.
            msg.Pop<int>(ref itemCode).Pop<int>(ref quality).Pop<int>(ref effectCode);
            avatarInfos.Add(new TeamShowAvatarInfo(itemCode, quality, effectCode));
          }
          byte actionCount = 0;
          msg.Pop<byte>(ref actionCount);
          List<int> actionCodes = new List<int>();
          for (int index4 = 0; index4 < (int) actionCount; ++index4)
          {
            int item = 0;
            msg.Pop<int>(ref item);
            actionCodes.Add(item);
          }
          UGCRoleInfo roleinfo = new UGCRoleInfo();
          // The loop index becomes the role's index in both SetData and AddNewRole. Gender byte 1
          // maps to Gender value 1 and every other byte maps to 0.
          roleinfo.SetData(index1, (Gender) ((int) gender == 1 ? 1 : 0), nickName, nickIndex, avatarInfos, defaultCodes, actionCodes);
          DataShortcut.M_SuperTeamShowData.AddRoleInfo(roleinfo);
          DataShortcut.M_SuperTeamShowData.AddNewRole(index1, nickIndex, nickName, (Gender) ((int) gender == 1 ? 1 : 0), defaultCodes, avatarInfos, actionCodes);
        }
        // AddCurtainShow receives the agree count popped with the header; the seat block below may
        // pop a second value into the same variable.
        DataShortcut.M_SuperTeamShowData.AddCurtainShow(curAgreeNum);
        byte hasSeatInfo = 1;
        // The seat block is present only when this byte is 1. The initial value of 1 is
        // overwritten by the Pop.
        msg.Pop<byte>(ref hasSeatInfo);
        if ((int) hasSeatInfo == 1)
        {
          byte count2 = 0;
          msg.Pop<byte>(ref count2);
          for (int index = 0; index < (int) count2; ++index)
          {
            byte seat = 0;
            int seatLength = 0;
            int haveRole = 0;
            // Each seat has a seat byte, a length int passed to UpdateSeatPrice, and a haveRole
            // int. Role fields follow only when haveRole is non-zero, so the following seats stay
            // aligned either way.
            msg.Pop<byte>(ref seat).Pop<int>(ref seatLength).Pop<int>(ref haveRole);
            DataShortcut.M_SuperTeamShowSeatData.UpdateSeatPrice(seat, seatLength);
            if (haveRole != 0)
            {
              string seatNickName = string.Empty;
              byte seatGender = 0;
              string seatMotion = string.Empty;
              int avatarCount = 0;
              // The seat role layout differs from the main role layout: the motion string and a
              // byte-counted motion list come before the avatars, and the avatar count is an int,
              // not a byte.
              msg.Pop<string>(ref seatNickName).Pop<byte>(ref seatGender).Pop<string>(ref seatMotion);
              byte actionCount = 0;
              msg.Pop<byte>(ref actionCount);
              List<int> seatMotionCodes = new List<int>();
              for (int index5 = 0; index5 < (int) actionCount; ++index5)
              {
                int item = 0;
                msg.Pop<int>(ref item);
                seatMotionCodes.Add(item);
              }
              List<TeamShowAvatarInfo> seatAvatarInfos = new List<TeamShowAvatarInfo>();
              msg.Pop<int>(ref avatarCount);
              for (int index6 = 0; index6 < avatarCount; ++index6)
              {
                int itemCode = 0;
                int effectCode = 0;
                int quality = 0;
                msg.Pop<int>(ref itemCode).Pop<int>(ref quality).Pop<int>(ref effectCode);
                seatAvatarInfos.Add(new TeamShowAvatarInfo(itemCode, quality, effectCode));
              }
              // The seat gender byte is cast to Gender directly, unlike the main roles, which map
              // only 1 to 1 and anything else to 0.
              DataShortcut.M_SuperTeamShowSeatData.UpdateSeatRoleInfo(seat, haveRole, seatMotionCodes, seatAvatarInfos, seatNickName, (Gender) seatGender, seatMotion);
            }
          }
          string customCoverhapshotDir = string.Empty;
          // When seat info is present, curAgreeNum is read again and replaces the earlier value
          // for M_AgreeNum. The string that follows becomes UserMgr's upload path.
          msg.Pop<int>(ref curAgreeNum).Pop<string>(ref customCoverhapshotDir);
          DataShortcut.M_SuperTeamShowData.M_AgreeNum = curAgreeNum;
          UserMgr.getInstance.strUploadPath = customCoverhapshotDir;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SG_ENTERROOM_ACK, (object) ret);
      }
    }
    else
      PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(ret), "Notice");
  }

  /// <summary>
  /// Shared failure path for the handlers above. A result of 0 shows nothing, and any other value
  /// shows the text MessageErrorHandler maps it to in a simple prompt.
  /// </summary>
  public static void MSGErrorCodeDialog(int nRet)
  {
    if (nRet == 0)
      return;
    PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(nRet));
  }

  /// <summary>
  /// Sends the sign-up request with no arguments; the reply's status byte is stored by
  /// OnSGSignUpAck.
  /// </summary>
  public static void OnSGSignUpReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 38);

  /// <summary>
  /// On success the single status byte becomes my group's status. The event carries the result code
  /// in both cases, so listeners handle failures themselves.
  /// </summary>
  public static void OnSGSignUpAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      byte code = 0;
      msg.Pop<byte>(ref code);
      DataShortcut.M_SuperGroupData.SetMyGroupStatus(code);
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_SIGN_UP_ACK, (object) ret);
  }

  public static void OnSGGetActionReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 40);

  /// <summary>
  /// Rebuilds the shared action list from the reply, keeping only codes whose item gender suits the
  /// player. The event fires with the result code either way.
  /// </summary>
  public static void OnSGGetActionAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      SuperTeamDressUpData shortcutSuperTeamDressUpData = DataShortcut.M_SuperTeamDressUpData;
      // The list is cleared before reading, so a failed result leaves the old list in place, while
      // a success replaces it fully.
      shortcutSuperTeamDressUpData.ClearShareAction();
      byte count = 0;
      msg.Pop<byte>(ref count);
      for (byte index = 0; (int) index < (int) count; ++index)
      {
        int code = 0;
        msg.Pop<int>(ref code);
        // A code is kept when its item gender byte is 0, when the player's gender is 0 and the
        // item's is 2, or when the player is Gender.Male and the item's is 1. For example, an item
        // with gender 2 is dropped for a Male player.
        if (Singleton<ItemInformationManager>.instance[code].gender == (byte) 0 || (int) DataShortcut.GetMyDatail().M_Gender == 0 && (int) Singleton<ItemInformationManager>.instance[code].gender == 2 || DataShortcut.GetMyDatail().M_Gender == Gender.Male && (int) Singleton<ItemInformationManager>.instance[code].gender == 1)
          shortcutSuperTeamDressUpData.AddShareAction(code);
      }
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_GET_ACTION_ACK, (object) ret);
  }

  /// <summary>
  /// Serialises one slot's dress-up into a flat argument array. The layout is slot, default count,
  /// the default codes, avatar count, one key, quality and effect-code triple per avatar, action
  /// count and the action codes.
  /// </summary>
  public static void OnSGMemberSaveAvatarActionReq(
    byte slot,
    List<int> defalutCode,
    Dictionary<int, ItemProperty> avatarItems,
    List<int> actionCode)
  {
    // The array size is the element count plus four slots for the slot byte and the three counts.
    // For example, 2 defaults, 1 avatar and 3 actions give 2 + 3 + 3 + 4 = 12.
    int length = defalutCode.Count + avatarItems.Count * 3 + actionCode.Count + 4;
    object[] os = new object[length];
    os[0] = (object) slot;
    os[1] = (object) (byte) defalutCode.Count;
    // index1 starts at 1 because positions 0 and 1 are already written, and each pre-increment
    // writes the next free position. In the example above, the defaults go to 2 and 3, the avatar
    // count to 4, the triple to 5 to 7, the action count to 8 and the actions to 9 to 11.
    int index1 = 1;
    for (int index2 = 0; index2 < defalutCode.Count; ++index2)
      os[++index1] = (object) defalutCode[index2];
    os[++index1] = (object) (byte) avatarItems.Count;
    foreach (KeyValuePair<int, ItemProperty> avatarItem in avatarItems)
    {
      os[++index1] = (object) avatarItem.Key;
      os[++index1] = (object) avatarItem.Value.m_Quality;
      os[++index1] = (object) avatarItem.Value.m_EffectItemcode;
    }
    os[++index1] = (object) (byte) actionCode.Count;
    for (int index3 = 0; index3 < actionCode.Count; ++index3)
      os[++index1] = (object) actionCode[index3];
    Singleton<ClientSocket>.instance.SendMessage(23000, 42, os);
  }

  /// <summary>
  /// On success it reads one dress-up record in the same layout AddAvatarActionInfo expects; the
  /// event always carries the result code.
  /// </summary>
  public static void OnSGMemberSaveAvatarActionAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      SuperTeamDressUpData shortcutSuperTeamDressUpData = DataShortcut.M_SuperTeamDressUpData;
      SuperGroupMessage.AddAvatarActionInfo(msg);
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_SAVE_AVATAR_MOTION_ACK, (object) ret);
  }

  /// <summary>
  /// Sends the slot whose saved dress-up should be deleted; the reply echoes the slot, which is
  /// then removed locally.
  /// </summary>
  public static void OnSGMemberDelAvatarActionReq(byte slot) => Singleton<ClientSocket>.instance.SendMessage(23000, 44, (object) slot);

  public static void OnSGMemberDelAvatarActionAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      byte slot = 0;
      msg.Pop<byte>(ref slot);
      DataShortcut.M_SuperTeamDressUpData.RemoveInfo(slot);
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_DEL_AVATAR_MOTION_ACK, (object) ret);
  }

  public static void OnSGMemberGetAvatarActionReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 46);

  /// <summary>
  /// Loads every saved dress-up: a commit flag byte, then count records, each parsed by
  /// AddAvatarActionInfo in sequence so each call starts where the previous one stopped.
  /// </summary>
  public static void OnSGMemberGetAvatarActionAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      byte commitFlag = 0;
      msg.Pop<byte>(ref commitFlag);
      DataShortcut.M_SuperTeamDressUpData.SetCommitFlag(commitFlag);
      byte count = 0;
      msg.Pop<byte>(ref count);
      for (int index = 0; index < (int) count; ++index)
        SuperGroupMessage.AddAvatarActionInfo(msg);
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_GET_AVATAR_MOTION_ACK, (object) ret);
  }

  /// <summary>
  /// Reads one dress-up record and stores it under its slot: slot byte, byte-counted default codes,
  /// byte-counted avatar triples and byte-counted motion codes. InitDressUp runs first, so the
  /// slot's entries are written after it is reset.
  /// </summary>
  private static void AddAvatarActionInfo(Message msg)
  {
    byte slot = 0;
    msg.Pop<byte>(ref slot);
    SuperTeamDressUpData shortcutSuperTeamDressUpData = DataShortcut.M_SuperTeamDressUpData;
    shortcutSuperTeamDressUpData.InitDressUp(slot);
    byte count1 = 0;
    msg.Pop<byte>(ref count1);
    List<int> defaultCodes = new List<int>();
    for (int index = 0; index < (int) count1; ++index)
    {
      int item = 0;
      msg.Pop<int>(ref item);
      defaultCodes.Add(item);
    }
    // The default avatar is applied with the player's own gender from GetMyDetail, whichever
    // member the slot belongs to.
    shortcutSuperTeamDressUpData.SetDefalutAvatar(slot, defaultCodes, DataShortcut.GetMyDetail().M_Gender);
    int groupFlag = 0;
    byte count2 = 0;
    msg.Pop<byte>(ref count2);
    for (int index1 = 0; index1 < (int) count2; ++index1)
    {
      int itemCode = 0;
      int effectCode = 0;
      // Reply triples are item code, group flag, effect code. The middle field is passed to
      // AddAvatar as groupFlag, where the request sent quality in that position.
      msg.Pop<int>(ref itemCode).Pop<int>(ref groupFlag).Pop<int>(ref effectCode);
      shortcutSuperTeamDressUpData.AddAvatar(slot, itemCode, groupFlag, effectCode);
    }
    byte motionCount = 0;
    msg.Pop<byte>(ref motionCount);
    for (int index2 = 0; index2 < (int) motionCount; ++index2)
    {
      int motion = 0;
      msg.Pop<int>(ref motion);
      shortcutSuperTeamDressUpData.AddMotion(slot, motion);
    }
  }

  /// <summary>
  /// Sends the commit request; on success the reply handler only calls SetCommitFlagEnd, as the
  /// reply carries no fields after the result.
  /// </summary>
  public static void OnSGMemberComitAvatarActionReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 48);

  public static void OnSGMemberComitAvatarActionAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
      DataShortcut.M_SuperTeamDressUpData.SetCommitFlagEnd();
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_COMIT_AVATAR_MOTION_ACK, (object) ret);
  }

  public static void SGFashionManualReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 95);

  /// <summary>
  /// Loads the fashion manual level state: level, score and a byte count of claimed reward levels.
  /// Each claimed level is marked true after the earlier marks are cleared.
  /// </summary>
  public static void SGFashionManualAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      byte level = 0;
      int score = 0;
      byte rewardCount = 0;
      byte reward = 0;
      msg.Pop<byte>(ref level).Pop<int>(ref score).Pop<byte>(ref rewardCount);
      // The old reward marks are cleared before the loop, so only the levels listed in this reply
      // end up marked as claimed.
      DataShortcut.M_FashionMaualData.ClearRewardLevels();
      UnityEngine.Debug.Log((object) ("rewardCount = " + (object) rewardCount));
      for (int index = 0; index < (int) rewardCount; ++index)
      {
        msg.Pop<byte>(ref reward);
        UnityEngine.Debug.Log((object) ("rewardlevel = " + (object) reward));
        DataShortcut.M_FashionMaualData.SetRewardState(reward, true);
      }
      // Level and score are stored after the reward marks, although they were popped first.
      DataShortcut.M_FashionMaualData.SetCurrentLevel(level, score);
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_FASHIONMANUAL_ACK, (object) ret);
  }

  public static void SGAchievementReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 97);

  /// <summary>
  /// Pops sixteen achievement counters straight into FashionMaualData's public fields through ref
  /// arguments. On a non-zero result it returns without any event or dialog.
  /// </summary>
  public static void SGAchievementAck(Message msg)
  {
    msg.Clear();
    FashionMaualData shortcutM_FashionMaualData = DataShortcut.M_FashionMaualData;
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret != 0)
      return;
    // Each Pop writes its field as the chain runs, so the field order here must match the message
    // exactly.
    msg.Pop<int>(ref shortcutM_FashionMaualData.m_GetLike).Pop<int>(ref shortcutM_FashionMaualData.m_Score).Pop<int>(ref shortcutM_FashionMaualData.m_GetGift).Pop<int>(ref shortcutM_FashionMaualData.m_GetBarrage).Pop<int>(ref shortcutM_FashionMaualData.m_DecoSelected).Pop<int>(ref shortcutM_FashionMaualData.m_GroupMember).Pop<int>(ref shortcutM_FashionMaualData.m_GetChampion).Pop<int>(ref shortcutM_FashionMaualData.m_GetSecondPlace).Pop<int>(ref shortcutM_FashionMaualData.m_GetThirdPlace).Pop<int>(ref shortcutM_FashionMaualData.m_PurchasedScene).Pop<int>(ref shortcutM_FashionMaualData.m_PurchasedMotion).Pop<int>(ref shortcutM_FashionMaualData.m_SendGift).Pop<int>(ref shortcutM_FashionMaualData.m_SendLike).Pop<int>(ref shortcutM_FashionMaualData.m_VIPSeat).Pop<int>(ref shortcutM_FashionMaualData.m_Mark).Pop<int>(ref shortcutM_FashionMaualData.m_SendBarrage);
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_ACHIEVEMENT_ACK);
  }

  public static void SGFashionManualGetPrizeReq(int level) => Singleton<ClientSocket>.instance.SendMessage(23000, 99, (object) level);

  /// <summary>
  /// Marks a claimed reward level. The success event has three arguments (result, level and a bool
  /// true only when the count byte is 1), while the failure event carries only the result, so
  /// listeners must accept both shapes.
  /// </summary>
  public static void SGFashionManualGetPrizeAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    byte level = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      byte count = 0;
      msg.Pop<byte>(ref level).Pop<byte>(ref count);
      DataShortcut.M_FashionMaualData.SetRewardState(level, true);
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_GETPRIZE_ACK, (object) ret, (object) level, (object) (bool) ((int) count == 1));
    }
    else
      Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_GETPRIZE_ACK, (object) ret);
  }

  /// <summary>
  /// Uploads the file name for the team flag; the reply returns the stored flag string.
  /// </summary>
  public static void OnSGUploadGuidonReq(string filename) => Singleton<ClientSocket>.instance.SendMessage(23000, 74, (object) filename);

  /// <summary>
  /// On success the returned string is saved as the team flag; the event carries the result code in
  /// either case.
  /// </summary>
  public static void OnSGUploadGuidonAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      string guidon = string.Empty;
      msg.Pop<string>(ref guidon);
      DataShortcut.M_SuperGroupData.SetTeamFlag(guidon);
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMFLAG_UPLOAD_GUIDON_ACK, (object) ret);
  }

  /// <summary>
  /// Handles a match-start broadcast with a group id. It shows a notice whose confirm button enters
  /// that group's show room, unless the player is in one of the listed game states.
  /// </summary>
  public static void OnBroadCastMatchStartAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    int groupid = 0;
    msg.Pop<int>(ref ret);
    if (ret != 0)
      return;
    msg.Pop<int>(ref groupid);
    State curState = Singleton<SwitchSceneManager>.instance.GetCurState();
    // The popup is skipped in any of these six states, and the broadcast is then dropped; it is
    // not queued for later.
    if (curState == State.StateBattleGame || curState == State.StateClubGame || curState == State.StateGame || curState == State.StateLadderGame || curState == State.StateRiftGame || curState == State.StateGuideGame)
      return;
    // The lambda captures groupid, so pressing the button calls SGEnterRoomReq with the id from
    // this broadcast, which sets NormalPlay and sends the enter-room request.
    SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["SUPERTEAMSHOW_INFO2"], (NoticeDlgControl.NoticeBtnClick) (() => SuperGroupMessage.SGEnterRoomReq(groupid)), (NoticeDlgControl.NoticeBtnClick) null);
  }

  public static void SGGetMatchStatusReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 108);

  /// <summary>
  /// Stores the match status byte on success. The status is also written through DebugLogError, and
  /// the event carries the result code either way.
  /// </summary>
  public static void SGGetMatchStatusAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    if (ret == 0)
    {
      byte status = 0;
      msg.Pop<byte>(ref status);
      DataShortcut.M_SuperGroupData.SetMatchStatus(status);
      Singleton<LogManager>.instance.DebugLogError("matchStatus " + (object) status);
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_MATCH_STATUS_ACK, (object) ret);
  }

  public static void OnSGCurRankReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 70);

  /// <summary>
  /// Builds the current show ranking as a single week page without reading a result code. Each of
  /// the count rows becomes a rank entry, and a row whose group index equals my group id is also
  /// added as the self entry.
  /// </summary>
  public static void OnSGCurRankAck(Message msg)
  {
    msg.Clear();
    DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.SuperTeamShow;
    // SetPage(0, 1, ...) treats the whole list as one page, so no further page requests follow.
    DataShortcut.M_StateRankData.SetPage(0, 1, StateRankData.RankSort.Week);
    int myGroupId = DataShortcut.M_SuperGroupData.GetMyGroupID();
    int count = 0;
    msg.Pop<int>(ref count);
    Singleton<LogManager>.instance.DebugLogError("OnSGCurRankAck  count: " + (object) count);
    for (int index = 0; index < count; ++index)
    {
      byte slot = 0;
      string groupName = string.Empty;
      int groupIndex = 0;
      string clothInfo = string.Empty;
      string masterName = string.Empty;
      byte winCount = 0;
      byte failCount = 0;
      int totalScore = 0;
      string replay = string.Empty;
      msg.Pop<byte>(ref slot).Pop<string>(ref groupName).Pop<int>(ref groupIndex).Pop<string>(ref clothInfo).Pop<string>(ref masterName).Pop<byte>(ref winCount).Pop<byte>(ref failCount).Pop<int>(ref totalScore).Pop<string>(ref replay);
      // The display column is "wins/losses"; for example, 5 wins and 2 losses give "5/2".
      string rankInfo = (object) winCount + "/" + (object) failCount;
      DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, 0, 0, masterName, Singleton<ServerManager>.instance.M_MyGSCode, (object) rankInfo, (object) groupName, (object) totalScore, (object) replay, (object) groupIndex, clothInfo);
      Singleton<LogManager>.instance.DebugLogError("OnSGCurRankAck  groupName: " + groupName + " ,masterName " + masterName + " ,score: " + (object) totalScore + ",replay: " + replay);
      // My group's row is added twice: once as a normal row and once as self data, with the row's
      // slot byte in the second argument.
      if (groupIndex == myGroupId)
        DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Week, slot, 0, 0, masterName, Singleton<ServerManager>.instance.M_MyGSCode, (object) rankInfo, (object) groupName, (object) totalScore, (object) replay, (object) groupIndex, clothInfo);
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, (object) 0);
  }

  public static void OnSGMatchTotalRankReq(int page) => Singleton<ClientSocket>.instance.SendMessage(23000, 118, (object) page);

  /// <summary>
  /// Parses one page of the total show-match ranking. There is no result code, so the message
  /// starts directly with page, page count and rank flag, followed by an optional page-0 self entry
  /// and rankCount rows.
  /// </summary>
  public static void OnSGMatchTotalRankAck(Message msg)
  {
    msg.Clear();
    int page = 0;
    int pageCount = 0;
    int rankFlag = 0;
    msg.Pop<int>(ref page);
    msg.Pop<int>(ref pageCount);
    msg.Pop<int>(ref rankFlag);
    DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.SuperTeamShow;
    // The refresh check and the continue request use OnSGMatchTotalRankReq, so later pages are
    // fetched with message 118.
    if (DataShortcut.M_StateRankData.CheckLstNeedRefresh(StateRankData.RankSort.Total, rankFlag, page, new System.Action<int>(SuperGroupMessage.OnSGMatchTotalRankReq)))
      return;
    DataShortcut.M_StateRankData.SetPage(page, pageCount, StateRankData.RankSort.Total);
    int selfRank = -1;
    // As in the group rankings, only page 0 carries a self-rank int; otherwise it stays -1 and the
    // self block is not read.
    if (page == 0)
      msg.Pop<int>(ref selfRank);
    if (selfRank >= 0)
    {
      int groupIndex1 = 0;
      string groupName1 = string.Empty;
      string clothInfo1 = string.Empty;
      string masterName = string.Empty;
      int winStreak = 0;
      int firstWeekWinStreak = 0;
      string replay = string.Empty;
      msg.Pop<int>(ref groupIndex1).Pop<string>(ref groupName1).Pop<string>(ref clothInfo1).Pop<string>(ref masterName).Pop<int>(ref winStreak).Pop<int>(ref firstWeekWinStreak);
      DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Total, groupIndex1, 0, 0, masterName, Singleton<ServerManager>.instance.M_MyGSCode, (object) winStreak, (object) groupName1, (object) firstWeekWinStreak, (object) replay, (object) selfRank, (object) clothInfo1);
    }
    int rankCount = 0;
    msg.Pop<int>(ref rankCount);
    Singleton<LogManager>.instance.DebugLogError("OnSGMatchTotalRankAck  perPageount: " + (object) rankCount);
    for (int index = 0; index < rankCount; ++index)
    {
      int groupIndex2 = 0;
      string groupName2 = string.Empty;
      int firstWeekWinStreak = 0;
      string clothInfo2 = string.Empty;
      string masterName = string.Empty;
      int winStreak = 0;
      int nationalFlag = 0;
      string replay = string.Empty;
      // Row layout is group index, name, first-week win streak, cloth, master name, win streak and
      // national flag; the Pop order must follow it exactly.
      msg.Pop<int>(ref groupIndex2).Pop<string>(ref groupName2).Pop<int>(ref firstWeekWinStreak).Pop<string>(ref clothInfo2).Pop<string>(ref masterName).Pop<int>(ref winStreak).Pop<int>(ref nationalFlag);
      DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, (byte) 0, (byte) 0, masterName, Singleton<ServerManager>.instance.M_MyGSCode, (object) winStreak, (object) groupName2, (object) nationalFlag, (object) replay, (object) firstWeekWinStreak, (object) clothInfo2);
    }
    StateRankMessage.CheckIsContinueReq(new System.Action<int>(SuperGroupMessage.OnSGMatchTotalRankReq), StateRankData.RankSort.Total);
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, (object) page);
  }

  public static void SGGetAllRewardsReq() => Singleton<ClientSocket>.instance.SendMessage(23000, 115);

  /// <summary>
  /// Replaces the match reward list: it is cleared, then count triples of reward count, match id
  /// and result id are added. The event carries the result code.
  /// </summary>
  public static void SGGetAllRewardsAck(Message message)
  {
    message.Clear();
    int ret = 0;
    message.Pop<int>(ref ret);
    if (ret == 0)
    {
      int count = 0;
      message.Pop<int>(ref count);
      // The clear happens only on success, so a failed reply keeps the previous reward list.
      DataShortcut.M_RewardDistributionData.ClearMatchRewardInfo();
      for (int i = 0; i < count; ++i)
      {
        int reconunt = 0;
        int matchid = 0;
        int resultid = 0;
        message.Pop<int>(ref reconunt).Pop<int>(ref matchid).Pop<int>(ref resultid);
        DataShortcut.M_RewardDistributionData.AddMatchRewardInfo(reconunt, matchid, resultid);
      }
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REWARDDISTRIBUTION_GETALLREWARD_ACK, (object) ret);
  }

  /// <summary>
  /// Sends a reward split for one match. The member list is flattened to alternating member id and
  /// diamond count, so two members give four ints, and their number is sent as a byte before the
  /// list.
  /// </summary>
  public static void SGRoomDistributionReq(
    int matchID,
    List<RewardDistributionData.MemberRewardInfo> listRewardInfos)
  {
    List<int> intList = new List<int>();
    foreach (RewardDistributionData.MemberRewardInfo listRewardInfo in listRewardInfos)
    {
      intList.Add(listRewardInfo.memberID);
      intList.Add(listRewardInfo.diamondCount);
    }
    // The int list is passed as one argument object after the byte count, not expanded into
    // separate arguments.
    Singleton<ClientSocket>.instance.SendMessage(23000, 105, (object) matchID, (object) (byte) listRewardInfos.Count, (object) intList);
  }

  /// <summary>
  /// The reply carries only the result code, which goes straight into the event.
  /// </summary>
  public static void SGRoomDistributionAck(Message message)
  {
    message.Clear();
    int ret = 0;
    message.Pop<int>(ref ret);
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.REWARDDISTRIBUTION_ROOMDISTRIBUTION_ACK, (object) ret);
  }

  public static void OnSGRoomSendGiftReq(int productId, int userIndex, byte sendType, int GroupId) => SuperGroupMessage.Send(SUPER_GROUP_BASE.SG_ROOM_SEND_GIFT_REQ, (object) productId, (object) userIndex, (object) sendType, (object) GroupId);

  /// <summary>
  /// On success it updates the player's diamond cash and reads the discount cost. On failure
  /// disCost stays 0, and the event carries the result and that cost either way.
  /// </summary>
  public static void OnSGRoomSendGiftAck(Message msg)
  {
    msg.Clear();
    int ret = 0;
    msg.Pop<int>(ref ret);
    int disCost = 0;
    if (ret == 0)
    {
      int diamondCash = 0;
      msg.Pop<int>(ref diamondCash).Pop<int>(ref disCost);
      DataShortcut.GetMyDetail().SetDiamondCash(diamondCash);
    }
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMGIFT_SEND_ACK, (object) ret, (object) disCost);
  }

  /// <summary>
  /// Room-wide gift broadcast with no result code: receiver name, sender name, product id, icon and
  /// count, forwarded in that order as the push event's arguments.
  /// </summary>
  public static void OnSGRoomBoardcastGiftAck(Message msg)
  {
    msg.Clear();
    string tosendNickName = string.Empty;
    string sendNickName = string.Empty;
    int productid = 0;
    string icon = string.Empty;
    int sendNum = 0;
    msg.Pop<string>(ref tosendNickName).Pop<string>(ref sendNickName).Pop<int>(ref productid).Pop<string>(ref icon).Pop<int>(ref sendNum);
    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMGIFT_SEND_PUSH, (object) tosendNickName, (object) sendNickName, (object) productid, (object) icon, (object) sendNum);
  }
}
