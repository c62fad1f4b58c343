/*
 * Passes club dance traffic between the local event hub and the game server. Outgoing handlers
 * read JSON from event args and send minor protocol requests through ClientSocket; these are the
 * ones registered in InitEventHandler plus the JudgeResult and EndDance overrides. Incoming ACK
 * handlers pop fields from a Message in fixed wire order and update the shared danceData JSON held
 * by the event hub where needed, such as scores and club pairs. They write it back as a string and
 * then raise events for listeners such as ClubGameUI. That danceData string is the state these
 * handlers share, and each reparses it on use.
 */
using System;
using System.Collections.Generic;
using MyJSON;
using UnityEngine;

public class ClubNetwork : DanceNetwork
{
    private class ClubNetworkData
    {
    }

    private ClubNetworkData _clubNetworkData = new ClubNetworkData();

    /// <summary>
    /// Every request is sent with the same first code and the minor protocol cast to int. The args
    /// keep their order, which must match the server's layout.
    /// </summary>
    private void SendMessage(GX_BASE minor_protocol, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(1200, (int)minor_protocol, args);
    }

    /// <summary>
    /// Keeps the base class handlers and adds the two club requests.
    /// </summary>
    protected override void InitEventHandler()
    {
        base.InitEventHandler();
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ChooseRequest, ChooseRequest);
        EventControl<DanceControl, int>.instance.AddEventHanlder(ClubEvent.ApproveRequest, ApproveRequest);
    }

    /// <summary>
    /// Forwards one judged note, sending grade, combo, baseScore, notesLevel and PasName in that
    /// order.
    /// </summary>
    protected override void JudgeResult(params object[] args)
    {
        string jsonStr = (string)args[0];
        JsonData danceJsonData = JsonMapper.ToObject(jsonStr);
        byte grade = danceJsonData["grade"].ToByte();
        int combo = danceJsonData["combo"].ToInt();
        int notesLevel = danceJsonData["notesLevel"].ToInt();
        int baseScore = danceJsonData["baseScore"].ToInt();
        int unitScore = danceJsonData["unitScore"].ToInt();
        string pasName = danceJsonData["PasName"].ToString();
        SendMessage(GX_BASE.GX_CLUBDANCE_PLAYING_REQ, grade, combo, baseScore, notesLevel, pasName);
    }

    protected override void EndDance(params object[] args)
    {
        SendMessage(GX_BASE.GX_END_REQ);
    }

    /// <summary>
    /// Sends the roleName from the event JSON as the choose request; ApproveRequest below does the
    /// same for approval.
    /// </summary>
    private void ChooseRequest(params object[] args)
    {
        string jsonStr = (string)args[0];
        JsonData danceJsonData = JsonMapper.ToObject(jsonStr);
        string roleName = danceJsonData["roleName"].ToString();
        Singleton<LogManager>.instance.DebugLog("ChooseRequest to roleName=" + roleName);
        SendMessage(GX_BASE.GX_CLUBDANCE_OVERTRUE_REQ, roleName);
    }

    private void ApproveRequest(params object[] args)
    {
        string jsonStr = (string)args[0];
        JsonData danceJsonData = JsonMapper.ToObject(jsonStr);
        string roleName = danceJsonData["roleName"].ToString();
        Singleton<LogManager>.instance.DebugLog("ApproveRequest to roleName=" + roleName);
        SendMessage(GX_BASE.GX_CLUBDANCE_ACP_LOVE_REQ, roleName);
    }

    /// <summary>
    /// The order of the Pop chain must match the server's field layout; a field popped out of order
    /// shifts every later value. The single nowScore fills baseScore, unitScore and nowScore in the
    /// RoleState JSON.
    /// </summary>
    private void OnGXClubDancePlayingACK(Message message)
    {
        message.Clear();
        string roleName = string.Empty;
        byte grade = 0;
        byte userSlot = 0;
        int nowScore = 0;
        int combo = 0;
        int notesLevel = 0;
        string pasName = string.Empty;
        message.Pop(ref userSlot).Pop(ref roleName).Pop(ref grade).Pop(ref combo).Pop(ref nowScore).Pop(ref notesLevel).Pop(ref pasName);

        JsonData json = new JsonData();
        json["grade"] = (int)grade;
        json["combo"] = combo;
        json["notesLevel"] = notesLevel;
        json["baseScore"] = nowScore;
        json["unitScore"] = nowScore;
        json["nowScore"] = nowScore;
        json["PasName"] = pasName;

        string slot = userSlot.ToString();

        // The display name comes from roles keyed by the slot number as a string; for example,
        // slot 3 reads roles["3"].worldName.
        JsonData danceJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        json["UserName"] = danceJsonData["roles"][slot]["worldName"];

        JsonData rolesJsonData = danceJsonData["roles"];
        rolesJsonData[userSlot.ToString()]["score"] = nowScore;

        // Both players in a club pair get the same score. Example: with club_group [[1,3]],
        // userSlot 3 scoring 500 sets the score of both roles["3"] and roles["1"] to 500. Only the
        // first pair that contains the slot is used.
        if (danceJsonData.ContainsKey("club_group"))
        {
            JsonData clubGroupJsonData = danceJsonData["club_group"];
            for (int i = 0; i != clubGroupJsonData.Count; ++i)
            {
                int groupSlot1 = clubGroupJsonData[i][0].ToInt();
                int groupSlot2 = clubGroupJsonData[i][1].ToInt();
                if (groupSlot1 == userSlot || groupSlot2 == userSlot)
                {
                    string groupSlot = (groupSlot1 == userSlot ? groupSlot2 : groupSlot1).ToString();
                    if (rolesJsonData.ContainsKey(groupSlot))
                        rolesJsonData[groupSlot]["score"] = nowScore;
                    break;
                }
            }
        }

        danceJsonData["roles"] = rolesJsonData;
        // The updated state is written back before RoleState fires, so listeners that reparse
        // danceData see the new scores.
        EventControl<DanceControl, int>.instance.danceData = danceJsonData.ToJson();
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleState, json.ToJson());
    }

    /// <summary>
    /// Turns the chosen role name into its slot through the slots map and reports both slots as
    /// ChooseResult.
    /// </summary>
    private void OnGXClubDanceOvertrueACK(Message message)
    {
        message.Clear();
        string roleName = string.Empty;
        string choosenRoleName = string.Empty;
        byte userSlot = 0;
        message.Pop(ref userSlot).Pop(ref roleName).Pop(ref choosenRoleName);
        JsonData danceJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        JsonData resultJsonData = new JsonData();
        resultJsonData["slot"] = (int)userSlot;
        resultJsonData["choose_slot"] = danceJsonData["slots"][choosenRoleName];
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ChooseResult, resultJsonData.ToJson());
    }

    /// <summary>
    /// The approver's key in slots is the server name, a dash and the nickname. For example, server
    /// name S1 and nickname Ann give S1-Ann.
    /// </summary>
    private void OnGXClubDanceACPLoveAck(Message message)
    {
        message.Clear();
        byte slot1 = 0;
        string roleName = string.Empty;
        int serverCode = 0;
        string nickName = string.Empty;
        int success = 0;
        int createClub = 0;
        message.Pop(ref slot1).Pop(ref roleName).Pop(ref serverCode).Pop(ref nickName).Pop(ref success).Pop(ref createClub);
        JsonData danceJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        int slot2 = slot1;
        string fullNickName = Singleton<ServerManager>.instance.GetServerNameByGSCode(serverCode) + "-" + nickName;
        int myApproveSlot = danceJsonData["slots"][fullNickName].ToInt();
        // A createClub of 1 appends the pair [requesting slot, approver slot] to club_group,
        // creating the list when it is absent. Later score updates and the final ranking read
        // these pairs.
        if (createClub == 1)
        {
            JsonData clubGroupJsonData = danceJsonData.ContainsKey("club_group") ? danceJsonData["club_group"] : new JsonData();
            JsonData newGroupJsonData = new JsonData();
            newGroupJsonData.Add(slot2);
            newGroupJsonData.Add(myApproveSlot);
            clubGroupJsonData.Add(newGroupJsonData);
            danceJsonData["club_group"] = clubGroupJsonData;
        }
        // Stored before ApproveResult fires, so handlers that reparse danceData, such as
        // ClubGameUI's MatchResult, see the new pair.
        EventControl<DanceControl, int>.instance.danceData = danceJsonData.ToJson();
        JsonData resultJsonData = new JsonData();
        resultJsonData["slot"] = myApproveSlot;
        resultJsonData["choose_slot"] = slot2;
        resultJsonData["success"] = (createClub == 1);
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubEvent.ApproveResult, resultJsonData.ToJson());
    }

    /// <summary>
    /// Builds the end-of-dance statistics from roleCount per-role records. Every field, including
    /// each reward triple, is popped for every role to keep the message aligned. Rewards are kept
    /// only for the local slot, and the info block only for the role whose name equals the player's
    /// world nickname.
    /// </summary>
    private void OnGXClubDanceAllEndAck(Message message)
    {
        message.Clear();
        int roleCount = 0;
        message.Pop(ref roleCount);
        JsonData jsonData = new JsonData();
        RoomData roomData = DataShortcut.M_RoomData;
        List<JsonData> roleRankList = new List<JsonData>();
        for (int i = 0; i != roleCount; ++i)
        {
            byte userSlot = 0;
            int headCode = 0;
            string headBoxMD5 = string.Empty;
            string roleName = string.Empty;
            int nowScore = 0;
            int levelAddedExp = 0;
            int earnMoney = 0;
            int energy = 0;
            int vipPrivilegeExp = 0;
            int onlineAddedExp1 = 0;
            int onlineAddedExp2 = 0;
            string onlineAddedExpString = string.Empty;
            int vipPrivilegeMoney = 0;
            int vipFPrivilegetMoney2 = 0;
            int onlineAddedMoney = 0;
            string onlineAddedMoneyString = string.Empty;
            int headFrame = 0;
            int rewardCount = 0;
            byte originalStar = 0;
            byte nowStar = 0;
            int itemNum = 0;
            int times = 0;
            int diamond = 0;
            int baseExp = 0;
            int baseMoney = 0;
            message.Pop(ref headCode).Pop(ref headBoxMD5).Pop(ref headFrame).Pop(ref userSlot).Pop(ref roleName).Pop(ref nowScore).Pop(ref levelAddedExp).Pop(ref earnMoney).Pop(ref energy).Pop(ref vipPrivilegeExp).Pop(ref onlineAddedExp1).Pop(ref onlineAddedExp2).Pop(ref baseExp).Pop(ref onlineAddedExpString).Pop(ref vipPrivilegeMoney).Pop(ref vipFPrivilegetMoney2).Pop(ref onlineAddedMoney).Pop(ref baseMoney).Pop(ref onlineAddedMoneyString).Pop(ref rewardCount);
            JsonData rewardJsonData = new JsonData();
            for (int j = 0; j != rewardCount; ++j)
            {
                int rewardID = 0;
                int needTimes = 0;
                int days = 0;
                message.Pop(ref rewardID).Pop(ref needTimes).Pop(ref days);
                if (userSlot == roomData.GetMySlot())
                {
                    JsonData oneReward = new JsonData();
                    oneReward["rewardID"] = rewardID;
                    oneReward["times"] = needTimes;
                    oneReward["days"] = days;
                    rewardJsonData.Add(oneReward);
                }
            }
            if (rewardCount > 0 && userSlot == roomData.GetMySlot())
                jsonData["rewards"] = rewardJsonData;
            message.Pop(ref originalStar).Pop(ref nowStar).Pop(ref times).Pop(ref diamond).Pop(ref itemNum);
            if (roleName == DataShortcut.GetMyDatail().M_WorldNickName)
            {
                JsonData infoJsonData = new JsonData();
                infoJsonData["playerCount"] = roleCount;
                infoJsonData["earnExp"] = levelAddedExp;
                infoJsonData["earnGold"] = earnMoney;
                infoJsonData["heart"] = 0;
                infoJsonData["energy"] = energy;
                infoJsonData["vipExtraExp1"] = vipPrivilegeExp;
                infoJsonData["vipExtraExp2"] = onlineAddedExp1;
                infoJsonData["extraExp"] = onlineAddedExp2;
                infoJsonData["BaseExp"] = baseExp;
                infoJsonData["extraExpInfo"] = onlineAddedExpString;
                infoJsonData["vipExtraGold1"] = vipPrivilegeMoney;
                infoJsonData["vipExtraGold2"] = vipFPrivilegetMoney2;
                infoJsonData["extraGold"] = onlineAddedMoney;
                infoJsonData["BaseGold"] = baseMoney;
                infoJsonData["extraGoldInfo"] = onlineAddedMoneyString;
                infoJsonData["orignalStars"] = originalStar;
                infoJsonData["nowStars"] = nowStar;
                infoJsonData["innings"] = times;
                infoJsonData["earnDiamond"] = diamond;
                infoJsonData["diamond"] = itemNum;
                infoJsonData["userSlot"] = (int)userSlot;
                jsonData["info"] = infoJsonData;
            }
            JsonData rankJsonData = new JsonData();
            rankJsonData["head"] = headBoxMD5;
            rankJsonData["headframe"] = headFrame;
            rankJsonData["nickname"] = roleName;
            rankJsonData["score"] = nowScore;
            rankJsonData["grade"] = 0;
            rankJsonData["combo"] = 0;
            rankJsonData["userSlot"] = (int)userSlot;
            roleRankList.Add(rankJsonData);
        }
        if (jsonData.ContainsKey("info"))
            jsonData["info"]["marriageState"] = 0;
        JsonData sortedJsonData = new JsonData();
        // Sorts by score, highest first; Math.Sign turns the difference into the -1, 0 or 1 that
        // the comparer expects.
        roleRankList.Sort((x, y) => Math.Sign(y["score"].ToInt() - x["score"].ToInt()));
        Dictionary<int, int> rankMap = new Dictionary<int, int>();
        JsonData myJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        int rank = 0;
        // Ranks are dense and zero-based, and a club partner takes the rank of the higher-scoring
        // member. Example: slot1 900, slot2 800 and slot3 700 with club_group [[1,3]]. Slot1 gets
        // 0 and pre-assigns 0 to slot3, slot2 gets 1, and slot3 then reads 0 from rankMap. The
        // rank counter advances only for roles that are ranked fresh.
        for (int i = 0; i != roleRankList.Count; ++i)
        {
            JsonData roleRankJsonData = roleRankList[i];
            int userSlot = roleRankJsonData["userSlot"].ToInt();
            if (rankMap.ContainsKey(userSlot))
            {
                roleRankJsonData["rank"] = rankMap[userSlot];
            }
            else
            {
                if (myJsonData.ContainsKey("club_group"))
                {
                    // need to consider club
                    JsonData clubGroupJsonData = myJsonData["club_group"];
                    for (int j = 0; j != clubGroupJsonData.Count; ++j)
                    {
                        int u1 = clubGroupJsonData[j][0].ToInt();
                        int u2 = clubGroupJsonData[j][1].ToInt();
                        if (u1 == userSlot || u2 == userSlot)
                        {
                            int u = u1 == userSlot ? u2 : u1;
                            // The partner is pre-ranked only when it has an entry in roles.
                            if (myJsonData["roles"].ContainsKey(u.ToString()))
                                rankMap[u] = rank;
                            break;
                        }
                    }
                }
                rankMap[userSlot] = rank;
                roleRankJsonData["rank"] = rank;
                ++rank;
            }
            sortedJsonData.Add(roleRankJsonData);
        }
        jsonData["roles"] = sortedJsonData;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StatisDance, jsonData.ToJson());
    }

    /// <summary>
    /// Reads exactly clubRewardCount reward triples, a count taken from GlobalManager because none
    /// is popped from the message, and raises them as ClubStatisEvent.StatisDance.
    /// </summary>
    private void OnGXClubDanceRewardAck(Message message)
    {
        message.Clear();
        JsonData jsonData = new JsonData();
        JsonData rewardJsonData = new JsonData();
        for (int i = 0; i != Singleton<GlobalManager>.instance.clubRewardCount; ++i)
        {
            int rewardid = 0;
            int needtimes = 0;
            int days = 0;
            message.Pop(ref rewardid).Pop(ref needtimes).Pop(ref days);
            JsonData oneReward = new JsonData();
            oneReward["rewardID"] = rewardid;
            oneReward["times"] = needtimes;
            oneReward["days"] = days;
            rewardJsonData.Add(oneReward);
        }
        jsonData["rewards"] = rewardJsonData;
        EventControl<DanceControl, int>.instance.TriggerEvent(ClubStatisEvent.StatisDance, jsonData.ToJson());
    }
}
