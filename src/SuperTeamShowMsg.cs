/*
 * Static handlers for the team-show network protocol. Each Req method sends a command under main
 * id 23000 with its own sub id. Each Ack or BroadCast method reads the reply field by field,
 * stores the values in the shared data holders reached through DataShortcut, and raises a
 * GameEvent so views can refresh. Fields are read strictly in sequence, so each Pop chain must
 * match the wire order exactly; one missing or extra Pop shifts every later field. Several
 * handlers show a nonzero error code in a prompt, while some only read it.
 */
using System.Collections.Generic;

public class SuperTeamShowMsg {
    public static void OnExitReq() {
        Singleton<ClientSocket>.instance.SendMessage(23000, 78);
    }

    public static void OnExitAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        // The reply carries only an error code; it is read and nothing else follows.
        msg.Pop(ref errorCode);
    }

    public static void OnBarrageReq(string content, int receiveid) {
        // The barrage text is sent first, then the receiver index.
        Singleton<ClientSocket>.instance.SendMessage(23000, 82, content, receiveid);
    }

    public static void OnBarrageAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0) {
            // On success the shared show data starts the barrage cooldown.
            DataShortcut.M_SuperTeamShowData.SetDanMuCd();
        }
        else {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), "Notice");
        }
    }

    public static void OnBroadCastBarrageAck(Message msg) {
        msg.Clear();
        string content = string.Empty;
        msg.Pop(ref content);
        // The broadcast holds only the barrage text, which is forwarded unchanged in the event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BARRAGE_ADD_ACK, content);
    }

    public static void OnBroadCastGradSeatAck(Message msg) {
        msg.Clear();
        byte seatid = 0;
        int cost = 0;
        string name = string.Empty;
        int userindex = 0;
        byte gender = 0;
        string aboutMe = string.Empty;
        int avatarlen = 0;
        // Wire order is seat id (byte), cost, user index, name, gender (byte), about-me text. The
        // user index comes before the name even though the locals are declared the other way
        // round.
        msg.Pop(ref seatid).Pop(ref cost).Pop(ref userindex).Pop(ref name).Pop(ref gender).Pop(ref aboutMe);
        byte musiclen = 0;
        // The music count is a byte, but the avatar count read below is an int, so the two lengths
        // take different sizes on the wire.
        msg.Pop(ref musiclen);
        List<int> musiclist = new List<int>();
        for (int i = 0; i < musiclen; ++i) {
            int id = 0;
            msg.Pop(ref id);
            musiclist.Add(id);
        }
        List<TeamShowAvatarInfo> avatarlist = new List<TeamShowAvatarInfo>();
        msg.Pop(ref avatarlen);
        for (int i = 0; i < avatarlen; ++i) {
            int avatarid, color, effectItemCode;
            avatarid = color = effectItemCode = 0;
            // Each avatar entry is id, color, effect item code, in that order.
            msg.Pop(ref avatarid).Pop(ref color).Pop(ref effectItemCode);
            avatarlist.Add(new TeamShowAvatarInfo(avatarid, color, effectItemCode));
        }
        // FindRoleIndexByName returns -1 when no role has this name. Otherwise the entry already
        // holding that name is cleared and a removal event is raised before seatid is filled, so
        // the name is not listed twice.
        int index = DataShortcut.M_SuperTeamShowSeatData.FindRoleIndexByName(name);
        if (index != -1) {
            DataShortcut.M_SuperTeamShowSeatData.ClearRoleInfo(index);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWSEAT_REMOVESEATROLE_ACK, index);
        }
        DataShortcut.M_SuperTeamShowSeatData.UpdateSeatPrice(seatid, cost);
        // The gender byte is cast straight to Gender here, while OnNextShowBroadCast maps 1 to
        // Male and anything else to Female.
        DataShortcut.M_SuperTeamShowSeatData.UpdateSeatRoleInfo(seatid, userindex, musiclist, avatarlist, name, (Gender)gender, aboutMe);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWSEAT_ADDSEATROLE_ACK, seatid);
    }

    public static void OnSeatReq(int slot) {
        // Sends the requested slot together with the local user's own index.
        Singleton<ClientSocket>.instance.SendMessage(23000, 103, slot, DataShortcut.M_UserData.M_MyDetail.userIndex);
    }

    public static void OnSeatAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        int diamond = 0;
        if (errorCode == 0) {
            // The diamond balance is present only on success and replaces the stored cash value.
            msg.Pop(ref diamond);
            DataShortcut.GetMyDatail().SetDiamondCash(diamond);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWSEAT_MARKTIP_ACK);
        }
        else {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), "Notice");
        }
    }

    public static void OnRoomMarkReq(int score) {
        Singleton<ClientSocket>.instance.SendMessage(23000, 93, score);
    }

    public static void OnRoomMarkAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
    }

    public static void OnRoomGetScoreReq() {
        Singleton<ClientSocket>.instance.SendMessage(23000, 101);
    }

    public static void OnRoomGetScoreAck(Message msg) {
        msg.Clear();
        byte totalteamnum = 0;
        byte curteamnum = 0;
        string name = string.Empty;
        int score = 0;
        // Only a byte team count is read; totalteamnum is never popped.
        msg.Pop(ref curteamnum);
        List<ScoreInfo> scoreInfoList = new List<ScoreInfo>();
        for (int i = 0; i < curteamnum; ++i) {
            // name and score are reused on every pass; each value is copied into a new ScoreInfo
            // before the next Pop overwrites it.
            msg.Pop(ref name).Pop(ref score);
            ScoreInfo scoreInfo = new ScoreInfo();
            scoreInfo.m_groupName = name;
            scoreInfo.m_score = score;
            scoreInfoList.Add(scoreInfo);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_GETROOMSCOREACK, scoreInfoList);
    }

    public static void OnHistoryScoreReq() {
        Singleton<ClientSocket>.instance.SendMessage(23000, 112);
    }

    public static void OnHistoryScoreAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0) {
            byte rank = 0;
            string name = string.Empty;
            int score = 0;
            int rateScore = 0;
            int times = 0;
            int idx = 0;
            int finishTime = 0;
            // The success body is the finish time, a byte entry count, then per entry name, score,
            // rate score, index, times.
            msg.Pop(ref finishTime).Pop(ref rank);
            SuperTeamShowScoreData data = DataShortcut.M_SuperTeamShowScoreData;
            // Old entries are cleared first, so each reply fully replaces the list.
            data.Clear();
            data.SetFinishTime(finishTime);
            for (int i = 0; i < rank; ++i) {
                msg.Pop(ref name).Pop(ref score).Pop(ref rateScore).Pop(ref idx).Pop(ref times);
                // Ranks passed in are 1-based, following message order (i + 1). The later Sort may
                // reorder them.
                data.AddInformation(i + 1, name, score, idx, rateScore, times);
            }
            data.Sort();
            data.GetDataCollection().AcceptChanges();
        }
        else {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), "Notice");
        }
        // This event fires whether the request succeeded or failed.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWSCORE_GETSCORE_ACK);
    }

    public static void OnRoomClickAgreeReq(int memberindex) {
        Singleton<ClientSocket>.instance.SendMessage(23000, 80, memberindex);
    }

    public static void OnRoomClickAgreeAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0) {
            // On success the agree cooldown starts in the shared show data.
            DataShortcut.M_SuperTeamShowData.SetAgreeCD();
        }
        else {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), "Notice");
        }
    }

    public static void OnRoomClickAgreeBroadCast(Message msg) {
        msg.Clear();
        int agreenum = 0;
        msg.Pop(ref agreenum);
        // The broadcast total overwrites the stored agree count rather than adding to it.
        DataShortcut.M_SuperTeamShowData.M_AgreeNum = agreenum;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_CLICKAGREE_BROAD);
    }

    public static void OnNextShowBroadCast(Message msg) {
        msg.Clear();
        int timepast = 0;
        int timeleft = 0;
        string teamname = string.Empty;
        int memberindex = 0;
        int hot = 0;
        int teamIndex = 0;
        // Header order is elapsed time, remaining time, team index, team name, member index, hot
        // value.
        msg.Pop(ref timepast).Pop(ref timeleft).Pop(ref teamIndex).Pop(ref teamname).Pop(ref memberindex).Pop(ref hot);
        SuperTeamShowData superTeamShowData = DataShortcut.M_SuperTeamShowData;
        // Reset runs before any new values are set, so nothing from the previous show carries
        // over.
        superTeamShowData.Reset();
        superTeamShowData.InitCurrentShow(memberindex);
        superTeamShowData.SetTeamName(teamIndex, teamname);
        superTeamShowData.SetTimePast(timepast);
        superTeamShowData.SetTimeLeft(timeleft);
        byte musiclen = 0;
        msg.Pop(ref musiclen);
        for (int i = 0; i < musiclen; ++i) {
            int id = 0;
            byte active = 0;
            // Each music entry carries an active byte that is read only to stay aligned; only the
            // id is stored.
            msg.Pop(ref id).Pop(ref active);
            superTeamShowData.AddMusic(id);
        }
        byte roleInfoBuffLen = 0;
        msg.Pop(ref roleInfoBuffLen);
        // Each role is user index, name, gender byte, then a byte-counted avatar id list, a
        // byte-counted list of avatar entries (id, color, effect), and a byte-counted music id
        // list. A gender of 1 maps to Male; any other value maps to Female.
        for (int i = 0; i < roleInfoBuffLen; ++i) {
            int playuserIndex = 0;
            string name = string.Empty;
            byte gender = 0;
            msg.Pop(ref playuserIndex).Pop(ref name).Pop(ref gender);
            byte avatarlen = 0;
            msg.Pop(ref avatarlen);
            List<int> avatarList = new List<int>();
            for (int j = 0; j < avatarlen; ++j) {
                int avatarid = 0;
                msg.Pop(ref avatarid);
                avatarList.Add(avatarid);
            }
            byte avatarInfoBuffLen = 0;
            msg.Pop(ref avatarInfoBuffLen);
            List<TeamShowAvatarInfo> avatarInfoBuffList = new List<TeamShowAvatarInfo>();
            for (int j = 0; j < avatarInfoBuffLen; ++j) {
                int id, color, effectItemCode;
                id = color = effectItemCode = 0;
                msg.Pop(ref id).Pop(ref color).Pop(ref effectItemCode);
                avatarInfoBuffList.Add(new TeamShowAvatarInfo(id, color, effectItemCode));
            }
            byte musicLen = 0;
            msg.Pop(ref musicLen);
            List<int> musicList = new List<int>();
            for (int j = 0; j < musicLen; ++j) {
                int id = 0;
                msg.Pop(ref id);
                musicList.Add(id);
            }
            UGCRoleInfo info = new UGCRoleInfo();
            // The role position i is its order in the message.
            info.SetData(i, gender == 1 ? Gender.Male : Gender.Female, name, playuserIndex, avatarInfoBuffList, avatarList, musicList);
            superTeamShowData.AddRoleInfo(info);
            superTeamShowData.AddNewRole(i, playuserIndex, name, gender == 1 ? Gender.Male : Gender.Female, avatarList, avatarInfoBuffList, musicList);
        }
        superTeamShowData.AddCurtainShow(hot);

        int cost = 0;
        // A single cost follows all the roles and is written to every seat, so all seat prices
        // become equal at each new show.
        msg.Pop(ref cost);
        for (int i = 0; i < DataShortcut.M_SuperTeamShowSeatData.GetSeatCount(); ++i) {
            DataShortcut.M_SuperTeamShowSeatData.UpdateSeatPrice(i, cost);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_NEXTSHOW_ACK);
    }

    public static void OnAwardBroadCast(Message msg) {
        int seq = 0;
        byte matchNum = 0;
        // Payload is a sequence number (read but not used afterwards), then a byte match count.
        // Each match is an id string, side, group index and a byte team count. Each team is room
        // index, group name, marked byte, then byte-counted music ids, avatar entries and avatar
        // ids. This is the same layout as the success body of OnAwardInfoAck.
        msg.Pop(ref seq).Pop(ref matchNum);
        for (int j = 0; j < matchNum; ++j) {
            string mid = string.Empty;
            int side = 0;
            int groupIndex = 0;
            msg.Pop(ref mid).Pop(ref side).Pop(ref groupIndex);
            byte teamLen = 0;
            msg.Pop(ref teamLen);
            List<SuperTeamAwardsRankInfo> teamInfoList = new List<SuperTeamAwardsRankInfo>();
            for (int i = 0; i < teamLen; ++i) {
                SuperTeamAwardsRankInfo teamInfo = new SuperTeamAwardsRankInfo();
                int roomIndex = 0;
                string groupName = string.Empty;
                byte isMarked = 0;
                msg.Pop(ref roomIndex).Pop(ref groupName).Pop(ref isMarked);
                byte musicLen = 0;
                msg.Pop(ref musicLen);
                List<int> musicList = new List<int>();
                for (int k = 0; k < musicLen; ++k) {
                    int musicId = 0;
                    msg.Pop(ref musicId);
                    musicList.Add(musicId);
                }
                //avatar
                byte avatarInfoLen = 0;
                msg.Pop(ref avatarInfoLen);
                List<TeamShowAvatarInfo> avatarInfoList = new List<TeamShowAvatarInfo>();
                for (int k = 0; k < avatarInfoLen; ++k) {
                    int avatarId = 0;
                    int effectItemCode = 0;
                    int color = 0;
                    // Reads avatarId, then color, then effectItemCode, although the locals are declared in
                    // another order.
                    msg.Pop(ref avatarId).Pop(ref color).Pop(ref effectItemCode);
                    avatarInfoList.Add(new TeamShowAvatarInfo(avatarId, color, effectItemCode));
                }
                byte avatarIdLen = 0;
                msg.Pop(ref avatarIdLen);
                List<int> avatarIdList = new List<int>();
                for (int k = 0; k < avatarIdLen; ++k) {
                    int id = 0;
                    msg.Pop(ref id);
                    avatarIdList.Add(id);
                }
                teamInfo.AddInfo(roomIndex, groupName, isMarked, musicList, avatarInfoList, avatarIdList);
                teamInfoList.Add(teamInfo);
            }
            // Teams are added per match; nothing is cleared beforehand in this handler.
            DataShortcut.M_SuperTeamShowScoreData.AddTeamInfo(side, groupIndex, mid, teamInfoList);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_PAIMINGANIM_FINISH);
    }

    public static void OnAwardInfoReq() {
        Singleton<ClientSocket>.instance.SendMessage(23000, 122);
    }

    public static void OnAwardInfoAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0) {
            int seq = 0;
            byte matchNum = 0;
            // After the error code, the body has the same layout as OnAwardBroadCast.
            msg.Pop(ref seq).Pop(ref matchNum);
            for (int j = 0; j < matchNum; ++j) {
                string mid = string.Empty;
                int side = 0;
                int groupIndex = 0;
                msg.Pop(ref mid).Pop(ref side).Pop(ref groupIndex);
                byte teamLen = 0;
                msg.Pop(ref teamLen);
                List<SuperTeamAwardsRankInfo> teamInfoList = new List<SuperTeamAwardsRankInfo>();
                for (int i = 0; i < teamLen; ++i) {
                    SuperTeamAwardsRankInfo teamInfo = new SuperTeamAwardsRankInfo();
                    int roomIndex = 0;
                    string groupName = string.Empty;
                    byte isMarked = 0;
                    msg.Pop(ref roomIndex).Pop(ref groupName).Pop(ref isMarked);
                    byte musicLen = 0;
                    msg.Pop(ref musicLen);
                    List<int> musicList = new List<int>();
                    for (int k = 0; k < musicLen; ++k) {
                        int musicId = 0;
                        msg.Pop(ref musicId);
                        musicList.Add(musicId);
                    }
                    //avatar
                    byte avatarInfoLen = 0;
                    msg.Pop(ref avatarInfoLen);
                    List<TeamShowAvatarInfo> avatarInfoList = new List<TeamShowAvatarInfo>();
                    for (int k = 0; k < avatarInfoLen; ++k) {
                        int avatarId = 0;
                        int effectItemCode = 0;
                        int color = 0;
                        msg.Pop(ref avatarId).Pop(ref color).Pop(ref effectItemCode);
                        avatarInfoList.Add(new TeamShowAvatarInfo(avatarId, color, effectItemCode));
                    }
                    byte avatarIdLen = 0;
                    msg.Pop(ref avatarIdLen);
                    List<int> avatarIdList = new List<int>();
                    for (int k = 0; k < avatarIdLen; ++k) {
                        int id = 0;
                        msg.Pop(ref id);
                        avatarIdList.Add(id);
                    }
                    teamInfo.AddInfo(roomIndex, groupName, isMarked, musicList, avatarInfoList, avatarIdList);
                    teamInfoList.Add(teamInfo);
                }
                DataShortcut.M_SuperTeamShowScoreData.AddTeamInfo(side, groupIndex, mid, teamInfoList);
            }
        }
        else {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), "Notice");
        }
        // The show-top event fires whether or not the request succeeded.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_SHOWTOP_ACK);
    }

    public static void OnNextShowTrailerReq() {
        Singleton<ClientSocket>.instance.SendMessage(23000, 124);
    }

    public static void OnNextShowTrailerAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0) {
            byte matchNum = 0;
            int randSeq = 0;
            string url = string.Empty;
            // The success body is a byte match count, a random sequence number and a url string.
            msg.Pop(ref matchNum).Pop(ref randSeq).Pop(ref url);
            // The event is raised only when exactly one match is reported. Other counts, and
            // errors, produce no event and no prompt.
            if (matchNum == 1) {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_NEXTSHOWTRAILER_ACK, randSeq, url);
            }
        }
    }

    public static void OnCommitMemberReq() {
        Singleton<ClientSocket>.instance.SendMessage(23000, 126);
    }

    public static void OnCommitMemberAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0) {
            byte memberCount = 0;
            msg.Pop(ref memberCount);
            DataShortcut.M_SuperTeamShowLeaderData.ClearUserInfo();
            for (int i = 0; i < memberCount; ++i) {
                int userindex = 0;
                string name = string.Empty;
                // Each member is an index and a name; only the index is stored, and the name is
                // popped just to advance the reader.
                msg.Pop(ref userindex).Pop(ref name);
                DataShortcut.M_SuperTeamShowLeaderData.AddUserName(userindex);
            }
            // The first entry is selected even when the list is empty, but the follow-up event for
            // index 0 is raised only when at least one member arrived.
            DataShortcut.M_SuperTeamShowLeaderData.SetUserNameSelect(0);
            DataShortcut.M_SuperTeamShowLeaderData.GetUserNameDataCollection().AcceptChanges();
            if (memberCount > 0) {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_GETAVATARBYNAME_CLICK, 0);
            }
        }
        else {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), "Notice");
        }
    }

    public static void OnMatchPlanReq() {
        Singleton<ClientSocket>.instance.SendMessage(23000, 128);
    }

    public static void OnMatchPlanAck(Message msg) {
        msg.Clear();
        int errorCode = 0;
        byte matchNum = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0) {
            msg.Pop(ref matchNum);
            SuperTeamShowPlanData data = DataShortcut.M_SuperTeamShowPlanData;
            data.Clear();
            for (int i = 0; i < matchNum; ++i) {
                string groupName = string.Empty;
                int time = 0;
                byte screen = 0, tNo = 0;
                // Each plan row is group name, time in seconds, screen byte and tNo byte; rows are
                // then sorted by screen and tNo.
                msg.Pop(ref groupName).Pop(ref time).Pop(ref screen).Pop(ref tNo);
                data.AddInformation(groupName, screen, tNo, time);
            }
            data.Sort();
            data.AcceptChange();
        }
        else {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), "Notice");
        }
    }

    public static void OnHelpRankReq() {
        Singleton<ClientSocket>.instance.SendMessage(23000, 130);
    }

    public static void OnHelpRankAck(Message msg) {
        int errorCode = 0;
        msg.Pop(ref errorCode);
        if (errorCode == 0) {
            int pushTimes = 0;
            byte helperCount = 0;
            // The success body starts with the push count, which the refresh event carries, and a
            // byte helper count.
            msg.Pop(ref pushTimes).Pop(ref helperCount);
            SuperTeamShowHelpData data = DataShortcut.M_SuperTeamShowHelpData;
            data.Clear();
            for (int i = 0; i < helperCount; ++i) {
                int userindex = 0;
                string name = string.Empty;
                int pushnum = 0;
                string iconUrl = string.Empty;
                // Each helper is user index, name, push count and icon url.
                msg.Pop(ref userindex).Pop(ref name).Pop(ref pushnum).Pop(ref iconUrl);
                data.AddInformation(new SuperTeamShowHelpItem(userindex, name, pushnum, iconUrl));
            }
            data.Sort();
            data.AcceptChange();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWHELP_REFRESH_ACK, pushTimes);
        }
        else {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(errorCode), "Notice");
        }
    }
}
