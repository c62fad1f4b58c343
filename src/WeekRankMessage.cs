/*
 * Builds the client requests for the weekly ranking lists and parses their replies into
 * DataShortcut.M_StateRankData, or into DataShortcut.M_ServerRankShowData for the server-wide
 * first-place reply. The request methods only send fixed numbers through the ClientSocket
 * singleton. The paged request also sends a list type byte and a page, and the server-wide request
 * sends a list type byte. Each list-reply handler reads a row count and then one record per row,
 * adds every row as rank data, also adds it as self data when it is the player's, and finally
 * fires STATERANK_REFRESH_ACK. Server-wide replies pass through OnServerWeekRankInfoAck, which
 * checks a result code, reads the list type and calls the same handlers in RankSort.ServerWeek
 * mode, where each row starts with a server code.
 */
using UnityEngine;

/// <summary>
/// Holds no state of its own; every member is static and all parsed results are written to the
/// shared data objects reached through DataShortcut.
/// </summary>
public class WeekRankMessage {
    /// <summary>
    /// The eight parameterless requests below differ only in the second number sent; none carries a
    /// page or a list type.
    /// </summary>
    public static void OnWeekFirstReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 24);
    }

    public static void OnWeekConsumeReq() {
        Singleton<ClientSocket>.instance.SendMessage(2000, 20);
    }

    public static void OnWeekLvReq() {
        Singleton<ClientSocket>.instance.SendMessage(2000, 14);
    }

    public static void OnWeekFamilyReq() {
        Singleton<ClientSocket>.instance.SendMessage(2000, 22);
    }

    public static void OnWeekCharmReq() {
        Singleton<ClientSocket>.instance.SendMessage(2000, 16);
    }

    public static void OnWeekCoupleReq() {
        Singleton<ClientSocket>.instance.SendMessage(2000, 18);
    }

    public static void OnWeekWeedingReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 30);
    }
    public static void OnWeekSpeakReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 36);
    }
     public static void OnWeekNewRankInfoReq(StateRankData.RankListType type, int page) {
        // The enum is narrowed to a byte before sending, so the list type value must fit in 0–255;
        // the page goes out as an int.
        Singleton<ClientSocket>.instance.SendMessage(2000, 40, (byte)type, page);
    }
    public static void OnServerWeekRankInfoReq(StateRankData.RankListType type) {
        // Server-wide request: only the list type byte is sent, with no page.
        Singleton<ClientSocket>.instance.SendMessage(26700, 1, (byte)type);
    }
    public static void OnServerWeekFirstInfoReq() {
        Singleton<ClientSocket>.instance.SendMessage(26700, 3);
    }

    /// <summary>
    /// Parses the first-place entry of every list. The groups are read in a fixed order: level,
    /// charm, consumption, family, couple, wedding, speak. Each group must be popped in full even
    /// when its name is empty, or every later field would be read from the wrong position.
    /// </summary>
    public static void OnWeekFirstAck(Message msg, StateRankData.RankSort rankSort = StateRankData.RankSort.Week)
    {
        msg.Clear();

        // Ids start at the local M_MyGSCode and only the server-wide loop overwrites them, so in
        // the weekly branch every stored first-place id is this code.
        int myGSCode = Singleton<ServerManager>.instance.M_MyGSCode;

        int lvRoleId = myGSCode;
        int lvRoleLv = 0;
        string lvRoleName = string.Empty;
        // heroId is popped in most groups but never stored; it only moves the read position
        // forward.
        byte heroId = 0;

        int charmRoleId = myGSCode;
        int charmRoleLv = 0;
        string charmRoleName = string.Empty;

        int consumptionId = myGSCode;
        int consumptionLv = 0;
        string consumptionName = string.Empty;

        int familyId = myGSCode;
        int familyLv = 0;
        string familyName = string.Empty;

        int coupleId = myGSCode;
        int coupleLv1 = 0;
        string coupleName1 = string.Empty;
        int coupleLv2 = 0;
        string coupleName2 = string.Empty;

        int weddingId = myGSCode;
        int weddingLv = 0;
        string weddingName = string.Empty;
        int weddingStatus = 0;
        string weddingInfo = string.Empty;

        int speakRoleId = myGSCode;
        int speakRoleLv = 0;
        string speakRoleName = string.Empty;

        int serverId = 0;
        // 这里的数据处理是与后台协议约定好的所以不在过多考虑代码的复用性
        bool serverRank = rankSort == StateRankData.RankSort.ServerWeek;
        // In server-wide mode the reply starts with a server code. A non-zero code means nothing
        // else is read, nothing is cleared and no event fires.
        if (serverRank) {
            msg.Pop(out serverId);
        }

        if (serverId == 0) {
            if (serverRank) {
                // serverType is a byte count, so there are at most 255 iterations. Each iteration
                // reads a full set of the seven groups, ids included, and adds an entry for each
                // group whose name is non-empty.
                byte serverType;
                msg.Pop(out serverType);

                // Existing server-wide entries are cleared before the loop, so a count of zero
                // leaves the list empty while still firing the event below.
                DataShortcut.M_ServerRankShowData.ClearShowRankData();
                for (int i = 0; i < serverType; ++i) {
                    // 等级
                    msg.Pop(out lvRoleId).Pop(out lvRoleLv).Pop(out lvRoleName).Pop(out heroId);
                    if (!string.IsNullOrEmpty(lvRoleName)) {
                        DataShortcut.M_ServerRankShowData.AddShowRankInfo(ServerRankShowData.RankListType.LV, lvRoleLv, lvRoleName, lvRoleId);
                    }

                    // 魅力
                    msg.Pop(out charmRoleId).Pop(out charmRoleLv).Pop(out charmRoleName).Pop(out heroId);
                    if (!string.IsNullOrEmpty(charmRoleName)) {
                        DataShortcut.M_ServerRankShowData.AddShowRankInfo(ServerRankShowData.RankListType.Charm, charmRoleLv, charmRoleName, charmRoleId);
                    }

                    // 消费
                    msg.Pop(out consumptionId).Pop(out consumptionLv).Pop(out consumptionName).Pop(out heroId);
                    if (!string.IsNullOrEmpty(consumptionName)) {
                        DataShortcut.M_ServerRankShowData.AddShowRankInfo(ServerRankShowData.RankListType.Consumption, consumptionLv, consumptionName, consumptionId);
                    }

                    // 家族
                    msg.Pop(out familyId).Pop(out familyLv).Pop(out familyName).Pop(out heroId);
                    if (!string.IsNullOrEmpty(familyName)) {
                        DataShortcut.M_ServerRankShowData.AddShowRankInfo(ServerRankShowData.RankListType.Family, familyLv, familyName, familyId);
                    }

                    // 夫妻
                    msg.Pop(out coupleId).Pop(out coupleLv1).Pop(out coupleName1).Pop(out heroId).Pop(out coupleLv2).Pop(out coupleName2).Pop(out heroId);
                    // The couple group has two level/name/hero triples after its id; both hero
                    // bytes are discarded and only the first name decides whether the entry is
                    // added.
                    if (!string.IsNullOrEmpty(coupleName1)) {
                        DataShortcut.M_ServerRankShowData.AddShowRankInfo(ServerRankShowData.RankListType.Couple, coupleLv1, coupleName1, coupleId, coupleLv2, coupleName2);
                    }

                    // 婚恋
                    msg.Pop(out weddingId).Pop(out weddingLv).Pop(out weddingName).Pop(out weddingStatus).Pop(out weddingInfo);
                    // The wedding group has no hero byte; it ends with a status int and an info
                    // string, and both are passed on.
                    if (!string.IsNullOrEmpty(weddingName)) {
                        DataShortcut.M_ServerRankShowData.AddShowRankInfo(ServerRankShowData.RankListType.Wedding, weddingLv, weddingName, weddingId, weddingStatus, weddingInfo);
                    }

                    // 口才
                    msg.Pop(out speakRoleId).Pop(out speakRoleLv).Pop(out speakRoleName).Pop(out heroId);
                    if (!string.IsNullOrEmpty(speakRoleName)) {
                        DataShortcut.M_ServerRankShowData.AddShowRankInfo(ServerRankShowData.RankListType.Speak, speakRoleLv, speakRoleName, speakRoleId);
                    }
                }
            } else {
                // Weekly mode clears the stored first names, reads all seven groups without ids,
                // and adds entries only after the whole reply has been read.
                DataShortcut.M_StateRankData.ClearFirstName();

                // 等级
                msg.Pop(out lvRoleLv).Pop(out lvRoleName).Pop(out heroId);
                // 魅力
                msg.Pop(out charmRoleLv).Pop(out charmRoleName).Pop(out heroId);
                // 消费
                msg.Pop(out consumptionLv).Pop(out consumptionName).Pop(out heroId);
                // 家族
                msg.Pop(out familyLv).Pop(out familyName).Pop(out heroId);
                // 夫妻
                msg.Pop(out coupleLv1).Pop(out coupleName1).Pop(out heroId).Pop(out coupleLv2).Pop(out coupleName2).Pop(out heroId);
                // 婚恋
                msg.Pop(out weddingLv).Pop(out weddingName).Pop(out weddingStatus).Pop(out weddingInfo);
                // 口才
                msg.Pop(out speakRoleLv).Pop(out speakRoleName).Pop(out heroId);

                // Levels read above are not passed to AddFirstName in this mode. Only the list
                // type, the id and the name are stored, plus a second string for couple and
                // wedding.
                if (!string.IsNullOrEmpty(lvRoleName)) {
                    DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.LV, lvRoleId, lvRoleName);
                }

                if (!string.IsNullOrEmpty(charmRoleName)) {
                    DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Charm, charmRoleId, charmRoleName);
                }

                if (!string.IsNullOrEmpty(consumptionName)) {
                    DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Consumption, consumptionId, consumptionName);
                }

                if (!string.IsNullOrEmpty(familyName)) {
                    DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Family, familyId, familyName);
                }

                // Only the first partner's name decides, but both names are stored.
                if (!string.IsNullOrEmpty(coupleName1)) {
                    DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Couple, coupleId, coupleName1, coupleName2);
                }

                if (!string.IsNullOrEmpty(weddingName)) {
                    // The wedding info string is stored as the extra value; weddingStatus is read
                    // here but not kept.
                    DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Wedding, weddingId, weddingName, weddingInfo);
                }

                if (!string.IsNullOrEmpty(speakRoleName)) {
                    DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Speak, speakRoleId, speakRoleName);
                }
            }

            // Fires in both modes once parsing is done, but only when serverId is 0.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_ALLFIRSTROLE_ACK);
        }
    }

    /// <summary>
    /// Parses one page of the speak list. The level, charm and consumption handlers use the same
    /// layout and differ only in list type and icon constant.
    /// </summary>
    public static void OnWeekSpeakAck(Message msg, StateRankData.RankSort rankSort = StateRankData.RankSort.Week)
    {
        int rowCount = 0;
        // Defaults to the local code, so weekly rows, which carry no server code, belong to this
        // server and always pass the server check below.
        int serverId = Singleton<ServerManager>.instance.M_MyGSCode;
        int uid = 0;
        string nick = string.Empty;
        byte heroId = 0, iSex = 0;
        int grey = 0;
        string sameNameDesc = string.Empty;
        int value = 0;

        // ServerWeek calls come from OnServerWeekRankInfoAck, which has already cleared the
        // message and popped the result code and list type. Skipping Clear here lets reading go on
        // after those two values.
        if (rankSort != StateRankData.RankSort.ServerWeek) {
            msg.Clear();
        }

        msg.Pop(out rowCount);

        // The current type is switched to this list before rows are added; RefreshDataview in the
        // view uses it to pick which grid to show.
        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Speak;
        DataShortcut.M_StateRankData.SetPage(0, 1, rankSort);
        // A zero or negative rowCount adds no rows, but the refresh event still fires.
        for (int i = 0; i < rowCount; i++) {
            if (rankSort == StateRankData.RankSort.ServerWeek) {
                // In server-wide mode each row is prefixed by its server code, which replaces
                // serverId for that row and every later one.
                msg.Pop(out serverId);
            }

            msg.Pop(out uid).
                Pop(out nick).
                Pop(out heroId).
                Pop(out iSex).
                Pop(out grey).
                Pop(out sameNameDesc).
                Pop(out value);

            DataShortcut.M_StateRankData.AddRankData(rankSort, iSex, heroId, nick, serverId, grey, sameNameDesc, value, StateRankData.ICON_HORN, serverId);

            bool isSelfServerId = (serverId == Singleton<ServerManager>.instance.M_MyGSCode);
            // A row is the player's when its server code equals M_MyGSCode and the nickname
            // matches exactly; i is passed as the zero-based position within this page.
            if (isSelfServerId && nick == DataShortcut.GetMyDatail().M_NickName) {
                DataShortcut.M_StateRankData.AddSelfData(rankSort, i, iSex, heroId, nick, serverId, grey, sameNameDesc, value, StateRankData.ICON_HORN, serverId);
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    /// <summary>
    /// Same layout and flow as OnWeekSpeakAck, stored under the consumption type with ICON_CONSUME.
    /// </summary>
    public static void OnWeekConsumeAck(Message msg, StateRankData.RankSort rankSort = StateRankData.RankSort.Week) {

        int rowCount = 0, serverId = Singleton<ServerManager>.instance.M_MyGSCode, uid = 0;
        string nick = string.Empty;
        byte heroId = 0, iSex = 0;
        int grey = 0;
        string sameNameDesc = string.Empty;
        int value = 0;

        if (rankSort != StateRankData.RankSort.ServerWeek) {
            msg.Clear();
        }

        msg.Pop(out rowCount);

        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Consumption;
        DataShortcut.M_StateRankData.SetPage(0, 1, rankSort);
        for (int i = 0; i < rowCount; i++) {
            if (rankSort == StateRankData.RankSort.ServerWeek) {
                msg.Pop(out serverId);
            }

            msg.Pop(out uid).
                Pop(out nick).
                Pop(out heroId).
                Pop(out iSex).
                Pop(out grey).
                Pop(out sameNameDesc).
                Pop(out value);

            DataShortcut.M_StateRankData.AddRankData(rankSort, iSex, heroId, nick, serverId, grey, sameNameDesc, value, StateRankData.ICON_CONSUME, serverId);

            bool isSelfServerId = (serverId == Singleton<ServerManager>.instance.M_MyGSCode);
            if (isSelfServerId && nick == DataShortcut.GetMyDatail().M_NickName) {
                DataShortcut.M_StateRankData.AddSelfData(rankSort, i, iSex, heroId, nick, serverId, grey, sameNameDesc, value, StateRankData.ICON_CONSUME, serverId);
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    /// <summary>
    /// Same layout and flow as OnWeekSpeakAck, stored under the level type with ICON_EXP.
    /// </summary>
    public static void OnWeekLvAck(Message msg, StateRankData.RankSort rankSort = StateRankData.RankSort.Week) {

        int rowCount = 0, serverId = Singleton<ServerManager>.instance.M_MyGSCode, uid = 0;
        string nick = string.Empty;
        byte heroId = 0, iSex = 0;
        int grey = 0;
        string sameNameDesc = string.Empty;
        int value = 0;

        if (rankSort != StateRankData.RankSort.ServerWeek) {
            msg.Clear();
        }

        msg.Pop(out rowCount);

        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.LV;
        DataShortcut.M_StateRankData.SetPage(0, 1, rankSort);
        for (int i = 0; i < rowCount; i++) {
            // 60000095 收到的数据没有多加一个服务器id故在此添加判断
            if (rankSort == StateRankData.RankSort.ServerWeek) {
                msg.Pop(out serverId);
            }

            msg.Pop(out uid).
                Pop(out nick).
                Pop(out heroId).
                Pop(out iSex).
                Pop(out grey).
                Pop(out sameNameDesc).
                Pop(out value);

            DataShortcut.M_StateRankData.AddRankData(rankSort, iSex, heroId, nick, serverId, grey, sameNameDesc, value, StateRankData.ICON_EXP, serverId);

            bool isSelfServerId = (serverId == Singleton<ServerManager>.instance.M_MyGSCode);
            if (isSelfServerId && nick == DataShortcut.GetMyDatail().M_NickName) {
                DataShortcut.M_StateRankData.AddSelfData(rankSort, i, iSex, heroId, nick, serverId, grey, sameNameDesc, value, StateRankData.ICON_EXP, serverId);
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    /// <summary>
    /// Same layout and flow as OnWeekSpeakAck, stored under the charm type with ICON_CHARM.
    /// </summary>
    public static void OnWeekCharmAck(Message msg, StateRankData.RankSort rankSort = StateRankData.RankSort.Week) {

        int rowCount = 0, serverId = Singleton<ServerManager>.instance.M_MyGSCode, uid = 0;
        string nick = string.Empty;
        byte heroId = 0, iSex = 0;
        int grey = 0;
        string sameNameDesc = string.Empty;
        int value = 0;

        if (rankSort != StateRankData.RankSort.ServerWeek) {
            msg.Clear();
        }

        msg.Pop(out rowCount);

        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Charm;
        DataShortcut.M_StateRankData.SetPage(0, 1, rankSort);
        for (int i = 0; i < rowCount; i++) {
            if (rankSort == StateRankData.RankSort.ServerWeek) {
                msg.Pop(out serverId);
            }

            msg.Pop(out uid).
                Pop(out nick).
                Pop(out heroId).
                Pop(out iSex).
                Pop(out grey).
                Pop(out sameNameDesc).
                Pop(out value);

            DataShortcut.M_StateRankData.AddRankData(rankSort, iSex, heroId, nick, serverId, grey, sameNameDesc, value, StateRankData.ICON_CHARM, serverId);

            bool isSelfServerId = (serverId == Singleton<ServerManager>.instance.M_MyGSCode);
            if (isSelfServerId && nick == DataShortcut.GetMyDatail().M_NickName) {
                DataShortcut.M_StateRankData.AddSelfData(rankSort, i, iSex, heroId, nick, serverId, grey, sameNameDesc, value, StateRankData.ICON_CHARM, serverId);
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    /// <summary>
    /// Each row holds two partners: uid, nick, hero, sex, grey and nickFamily, then hero, sex, grey
    /// and nickFamily2, followed by the description, value and uid2.
    /// </summary>
    public static void OnWeekCoupleAck(Message msg, StateRankData.RankSort rankSort = StateRankData.RankSort.Week) {
        int rowCount = 0, serverId = Singleton<ServerManager>.instance.M_MyGSCode, uid = 0;
        string nick = string.Empty;
        byte heroId = 0, iSex = 0;
        int grey = 0;
        string nickFamily = string.Empty;
        byte heroId2 = 0, iSex2 = 0;

        int grey2 = 0;
        string nickFamily2 = string.Empty;
        string sameNameDesc = string.Empty;
        int value = 0;
        int uid2 = 0;

        if (rankSort != StateRankData.RankSort.ServerWeek) {
            msg.Clear();
        }

        msg.Pop(out rowCount);

        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Couple;
        DataShortcut.M_StateRankData.SetPage(0, 1, rankSort);
        for (int i = 0; i < rowCount; i++) {
            if (rankSort == StateRankData.RankSort.ServerWeek) {
                msg.Pop(out serverId);
            }

            // 这里有70协议多加一个参数 uid2
            msg.Pop(out uid).
                Pop(out nick).
                Pop(out heroId).
                Pop(out iSex).
                Pop(out grey).
                Pop(out nickFamily).
                Pop(out heroId2).
                Pop(out iSex2).
                Pop(out grey2).
                Pop(out nickFamily2).
                Pop(out sameNameDesc).
                Pop(out value).
                Pop(out uid2);

            // heroId2, iSex2, grey and uid are popped only to keep the read position; they are not
            // passed on.
            DataShortcut.M_StateRankData.AddRankData(rankSort, iSex, heroId, nick, serverId, nickFamily, grey2, nickFamily2, value, sameNameDesc, uid2, serverId);

            bool isSelfServerId = (serverId == Singleton<ServerManager>.instance.M_MyGSCode);
            if (isSelfServerId) {
                // The row is the player's when either nick or nickFamily equals the player's
                // nickname, so the couple is flagged from either partner's side.
                if (nick == DataShortcut.GetMyDatail().M_NickName || nickFamily == DataShortcut.GetMyDatail().M_NickName) {
                    DataShortcut.M_StateRankData.AddSelfData(rankSort, i, iSex, heroId, nick, serverId, nickFamily, grey2, nickFamily2, value, sameNameDesc, uid2, serverId);
                }
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    /// <summary>
    /// Family rows are read as uid, nick, heroId, lv, grey2, nickFamily2, heroId2, iSex2, grey,
    /// nickFamily, familyRank. When editing, check these against the argument order of AddRankData
    /// rather than trusting the names.
    /// </summary>
    public static void OnWeekFamilyAck(Message msg, StateRankData.RankSort rankSort = StateRankData.RankSort.Week) {
        int rowCount = 0, serverId = Singleton<ServerManager>.instance.M_MyGSCode, uid = 0;
        string nick = string.Empty;
        byte heroId = 0, heroId2 = 0, iSex2 = 0;
        int grey = 0;
        int lv = 0;
        int grey2 = 0;
        string nickFamily2 = string.Empty;
        int familyRank = 0;
        string nickFamily = string.Empty;

        if (rankSort != StateRankData.RankSort.ServerWeek) {
            msg.Clear();
        }

        msg.Pop(out rowCount);

        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Family;
        DataShortcut.M_StateRankData.SetPage(0, 1, rankSort);
        for (int i = 0; i < rowCount; i++) {
            if (rankSort == StateRankData.RankSort.ServerWeek) {
                msg.Pop(out serverId);
            }

            msg.Pop(out uid).
                Pop(out nick).
                Pop(out heroId).
                Pop(out lv).
                Pop(out grey2).
                Pop(out nickFamily2).
                Pop(out heroId2).
                Pop(out iSex2).
                Pop(out grey).
                Pop(out nickFamily).
                Pop(out familyRank);

            // Integer division by 5, capped at 4: grey 12 gives 2, and grey 30 gives 6, which is
            // capped to 4; a negative grey such as -7 gives -1.
            int starLv = grey / 5 > 4 ? 4 : grey / 5;
            // heroId is padded to two digits and starLv appended, so heroId 7 with starLv 2 gives
            // "072"; a heroId of 100 or more stays three digits.
            string familyRankName = heroId.ToString().PadLeft(2, '0') + starLv;
            DataShortcut.M_StateRankData.AddRankData(rankSort, iSex2, heroId2, nickFamily2, serverId, nick, familyRankName, lv, nickFamily, familyRank);

            bool isSelfServerId = (serverId == Singleton<ServerManager>.instance.M_MyGSCode);
            // Here the self check compares uid with the player's family ID instead of a nickname.
            if (isSelfServerId && uid == DataShortcut.GetMyDatail().GetFamilyID()) {
                DataShortcut.M_StateRankData.AddSelfData(rankSort, i, iSex2, heroId2, nickFamily2, serverId, nick, familyRankName, lv, nickFamily, familyRank);
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    /// <summary>
    /// Wedding rows start directly with the two nicknames and have no sex or hero field at the
    /// front; sex and hero are passed to the data as 0.
    /// </summary>
    public static void OnWeekWeddingAck(Message message, StateRankData.RankSort rankSort = StateRankData.RankSort.Week)
    {
        int rowCount = 0;
        int serverId = Singleton<ServerManager>.instance.M_MyGSCode;

        string nick = string.Empty;
        string mrNick = string.Empty;
        int lv = 0;
        string mrFamilyName = string.Empty;
        byte heroId1 = 0;
        string nickFamily = string.Empty;
        string mrFamilyName2 = string.Empty;
        int familyRank = 0;
        int uid = 0;

        if (rankSort != StateRankData.RankSort.ServerWeek) {
            message.Clear();
        }

        message.Pop(out rowCount);

        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Wedding;
        DataShortcut.M_StateRankData.SetPage(0, 1, rankSort);
        for (int i = 0; i < rowCount; i++) {
            if (rankSort == StateRankData.RankSort.ServerWeek) {
                message.Pop(out serverId);
            }

            message.Pop(out nick)
                .Pop(out mrNick)
                .Pop(out lv)
                .Pop(out mrFamilyName)
                .Pop(out heroId1)
                .Pop(out nickFamily)
                .Pop(out mrFamilyName2)
                .Pop(out familyRank)
                .Pop(out uid);

            // Single-digit values get a leading zero: 5 becomes "05", 9 becomes "09", and 12 stays
            // "12".
            string heroId = heroId1 > 9 ? heroId1.ToString() : "0" + heroId1;
            DataShortcut.M_StateRankData.AddRankData(rankSort, 0, 0, nick, serverId, mrNick, lv, heroId, mrFamilyName, nickFamily, familyRank, mrFamilyName2, uid);

            bool isSelfServerId = (serverId == Singleton<ServerManager>.instance.M_MyGSCode);
            if (isSelfServerId) {
                // Either partner's nickname matching the player's marks the row as self.
                if (nick == DataShortcut.GetMyDatail().M_NickName || mrNick == DataShortcut.GetMyDatail().M_NickName) {
                    DataShortcut.M_StateRankData.AddSelfData(rankSort, i, 0, 0, nick, serverId, mrNick, lv, heroId, mrFamilyName, nickFamily, familyRank, mrFamilyName2, uid);
                }
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    /// <summary>
    /// Paged weekly list reply. The first byte is cast straight to RankListType, so it must match
    /// the enum values; rows are always stored as Week with the local server code.
    /// </summary>
    public static void OnWeekNewRankInfoAck(Message msg) {
        msg.Clear();
        byte rankType = 0;
        msg.Pop(out rankType);

        DataShortcut.M_StateRankData.CurRankType = (StateRankData.RankListType)rankType;
        DataShortcut.M_StateRankData.SetPage(0, 1, StateRankData.RankSort.Week);

        string nickname = string.Empty;
        byte heroId = 0, sex = 0;
        ushort grey = 0; string desc = string.Empty;
        int lv = 0, exp = 0;

        int rankCount;
        string myName = DataShortcut.GetMyDetail().M_NickName;
        msg.Pop(out rankCount);

        // i starts at 1, so the self index passed below is i - 1, the same zero-based position the
        // other handlers use.
        for (int i = 1; i <= rankCount; i++) {
            // The row order here is nickname, sex, hero, grey (ushort), desc, lv, exp, unlike the
            // uid-first layout of the other handlers.
            msg.Pop(out nickname).Pop(out sex).Pop(out heroId).Pop(out grey).Pop(out desc).Pop(out lv).Pop(out exp);

            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, sex, heroId, nickname, Singleton<ServerManager>.instance.M_MyGSCode, exp, grey, desc, lv);

            // Self rows are matched by nickname only; myName is read once before the loop.
            if (myName == nickname) {
                DataShortcut.M_StateRankData.AddSelfData(StateRankData.RankSort.Week, i - 1, sex, heroId, nickname, Singleton<ServerManager>.instance.M_MyGSCode, exp, grey, desc, lv);
            }
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    public static void OnServerWeekRankInfoAck(Message msg) {

        msg.Clear();

        int value;
        msg.Pop(out value);
        // A result of 0 means success. Any other value is turned into an error string and shown in
        // a prompt, and no list data is read.
        if (value == 0) {
            byte rankType = 0;
            msg.Pop(out rankType);

            StateRankData.RankListType type = (StateRankData.RankListType)rankType;
            StateRankData.RankSort rankSort = StateRankData.RankSort.ServerWeek;

            // Each handler gets the same Message and keeps reading it in ServerWeek mode. For
            // SongStar, or any type without a case, nothing more is read and no refresh event
            // fires.
            switch (type) {
                case StateRankData.RankListType.LV:
                    OnWeekLvAck(msg, rankSort);
                    break;
                case StateRankData.RankListType.Charm:
                    OnWeekCharmAck(msg, rankSort);
                    break;
                case StateRankData.RankListType.Couple:
                    OnWeekCoupleAck(msg, rankSort);
                    break;
                case StateRankData.RankListType.SongStar:
                    break;
                case StateRankData.RankListType.Consumption:
                    OnWeekConsumeAck(msg, rankSort);
                    break;
                case StateRankData.RankListType.Wedding:
                    OnWeekWeddingAck(msg, rankSort);
                    break;
                case StateRankData.RankListType.Speak:
                    OnWeekSpeakAck(msg, rankSort);
                    break;
                case StateRankData.RankListType.Family:
                    OnWeekFamilyAck(msg, rankSort);
                    break;
            }
        } else {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(value), "Notice");
        }
    }

    public static void OnServerWeekFirstAck(Message msg) {
        // Reuses OnWeekFirstAck in ServerWeek mode, which then expects a leading server code.
        OnWeekFirstAck(msg, StateRankData.RankSort.ServerWeek);
    }
}
