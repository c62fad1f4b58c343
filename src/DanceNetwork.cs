using System;
using System.Collections.Generic;
using MyJSON;
using UnityEngine;

/// <summary>
/// Online dance driver on the dance scene's DanceControl object: it sends the round's requests
/// (GX_BASE, major 1200) when the dance events fire and turns the server's replies into dance
/// events and danceData. ClubNetwork builds on it for club rounds.
/// Replies reach the dance scene through OnDanceMessage, which calls the handler of that name on
/// the DanceControl object (this class's, or ClubNetwork's and RiftNetwork's own).
/// </summary>
public class DanceNetwork : SingletonBehaviour<DanceNetwork>
{
    /// <summary>Handler names of the replies that the dance scene's network components answer.</summary>
    private static readonly Dictionary<int, string> s_Handlers = new Dictionary<int, string>
    {
        { (int)MESSAGE_PROTOCOL.MSG_GX_FINISHLOADING_ACK, "OnGXFinishLoadingAck" },
        { (int)MESSAGE_PROTOCOL.MSG_GX_DANCE_START_ACK, "OnGXDanceStartAck" },
        { (int)MESSAGE_PROTOCOL.MSG_GX_PLAYING_ACK, "OnGXPlayingAck" },
        { (int)MESSAGE_PROTOCOL.MSG_GX_EXPRESSION_ACK, "OnGXExpressionAck" },
        { (int)MESSAGE_PROTOCOL.MSG_GX_ALLEND_ACK, "OnGXAllEndAck" },
        { (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_PLAYING_ACK, "OnGXClubDancePlayingACK" },
        { (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_OVERTRUE_ACK, "OnGXClubDanceOvertrueACK" },
        { (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_ACP_LOVE_ACK, "OnGXClubDanceACPLoveAck" },
        { (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_ALLEND_ACK, "OnGXClubDanceAllEndAck" },
        { (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_REWARD_ACK, "OnGXClubDanceRewardAck" },
        { (int)MESSAGE_PROTOCOL.MSG_TUITU_FINISHLOADING_ACK, "OnTuiTuFinishLoadingAck" },
        { (int)MESSAGE_PROTOCOL.MSG_TUITU_START_ACK, "OnTuiTuStartAck" },
        { (int)MESSAGE_PROTOCOL.MSG_TUITU_END_ACK, "OnTuiTuEndAck" },
    };

    /// <summary>
    /// Hands a dance reply to the network components of the running dance (those on the
    /// DanceControl object, and the DanceNetwork wherever it stands); without a dance it is
    /// dropped, but for the rift's start reply.
    /// </summary>
    public static void OnDanceMessage(Message msg)
    {
        DanceControl control = EventControl<DanceControl, int>.instance;
        DanceNetwork network = instance;
        string handler;
        if (!s_Handlers.TryGetValue(msg.protocol, out handler))
        {
            return;
        }
        // The rift's start reply comes where no round runs (the ladder room) and enters the rift.
        if (control == null && msg.protocol == (int)MESSAGE_PROTOCOL.MSG_TUITU_START_ACK)
        {
            if (Singleton<RiftManager>.instance.OnTuiTuStartAck(msg) == 0)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateRiftGame);
            }
            return;
        }
        if (control != null)
        {
            control.SendMessage(handler, msg, SendMessageOptions.DontRequireReceiver);
        }
        if (network != null && (control == null || network.gameObject != control.gameObject))
        {
            network.SendMessage(handler, msg, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>Partners of a new-player room, as the room keeps them.</summary>
    public static IFakeRoleDataSource fakeRoleDataSource
    {
        get { return DataShortcut.M_RoomData.M_FakeRoleData; }
    }

    protected override void OnAwake()
    {
        InitEventHandler();
        GlobleEventController.instance.AddEventHandler(GlobleEvent.LeaveScene, LeaveScene);
    }

    /// <summary>The round's network, kept as a singleton, goes with its round scene.</summary>
    private void LeaveScene(params object[] args)
    {
        GlobleEventController.instance.RemoveEventHandler(GlobleEvent.LeaveScene, LeaveScene);
        Destroy(gameObject);
    }

    protected void SendMessage(GX_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.GX_BASE, (int)minor, args);
    }

    protected virtual void InitEventHandler()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitDance, InitDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.CheckStartTime, CheckStartTime);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, JudgeResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.DanceSendExpression, SendExpression);
    }

    /// <summary>
    /// Everything is loaded: the server answers with the round's roles.
    /// </summary>
    protected virtual void InitDance(params object[] args)
    {
        SendMessage(GX_BASE.GX_FINISHLOADING_REQ);
    }

    /// <summary>
    /// All roles stand; the server starts the round for everyone at once.
    /// </summary>
    protected virtual void CheckStartTime(params object[] args)
    {
        SendMessage(GX_BASE.GX_DANCE_START_REQ);
    }

    protected virtual void JudgeResult(params object[] args)
    {
        JsonData danceJsonData = JsonMapper.ToObject((string)args[0]);
        byte grade = danceJsonData["grade"].ToByte();
        int combo = danceJsonData["combo"].ToInt();
        int notesLevel = danceJsonData["notesLevel"].ToInt();
        int baseScore = danceJsonData["baseScore"].ToInt();
        string pasName = danceJsonData["PasName"].ToString();
        SendMessage(GX_BASE.GX_PLAYING_REQ, grade, combo, baseScore, notesLevel, pasName);
    }

    protected virtual void EndDance(params object[] args)
    {
        SendMessage(GX_BASE.GX_END_REQ);
    }

    private void SendExpression(params object[] args)
    {
        JsonData data = JsonMapper.ToObject((string)args[0]);
        SendMessage(GX_BASE.GX_EXPRESSION_REQ, data["expression"].ToString());
    }

    /// <summary>
    /// int note sequence seed, byte role count, then per role byte slot, string name, string world
    /// name, int gsCode, byte diamond vip, byte vip level, byte sex, string head, int head frame,
    /// and 30 ints each of parts, part effects and effect items. The roles go to InitData, with
    /// their room state and default parts from the room; danceData gets the role count, their
    /// slots, scores and heads, this player's room slot as "my_slot", and in a battle room or the
    /// ladder game the slots of each team (team 0 red, 1 blue).
    /// </summary>
    private void OnGXFinishLoadingAck(Message message)
    {
        message.Clear();
        int seed = 0;
        byte roleCount = 0;
        message.Pop(ref seed).Pop(ref roleCount);

        JsonData initData = new JsonData();
        JsonData playersData = new JsonData();
        JsonData slotDef = new JsonData();
        JsonData rolesDef = new JsonData();
        JsonData redTeam = JsonMapper.ToObject("[]");
        JsonData blueTeam = JsonMapper.ToObject("[]");
        RoomData room = DataShortcut.M_RoomData;
        // The ladder game's teams come with its match (LM_PK_BATTLESTART_ACK), not from a room.
        bool ladder = Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateLadderGame;
        initData["sequenceSeed"] = seed;
        for (int i = 0; i < roleCount; i++)
        {
            byte slot = 0;
            string name = string.Empty;
            string worldName = string.Empty;
            int gsCode = 0;
            byte diamondVip = 0;
            byte vipLevel = 0;
            byte sex = 0;
            string head = string.Empty;
            int headFrame = 0;
            message.Pop(ref slot).Pop(ref name).Pop(ref worldName).Pop(ref gsCode).Pop(ref diamondVip).Pop(ref vipLevel).Pop(ref sex).Pop(ref head).Pop(ref headFrame);

            JsonData playerData = new JsonData();
            playerData["name"] = name;
            playerData["worldName"] = worldName;
            playerData["gsCode"] = gsCode;
            playerData["diamondvip"] = (int)diamondVip;
            playerData["vip_level"] = (int)vipLevel;
            playerData["sex"] = (int)sex;
            playerData["parts"] = PopParts(message);
            playerData["partsEft"] = PopParts(message);
            playerData["effectItems"] = PopParts(message);
            playerData["curState"] = (int)room.GetRoomUserState(slot);
            playerData["defaultParts"] = JsonMapper.ToObject(JsonMapper.ToJson(room.GetUserDetailBySlot(slot).GetAvatarInfo().GetDefaultParts()));
            playersData[slot.ToString()] = playerData;

            JsonData role = new JsonData();
            role["name"] = name;
            role["worldName"] = worldName;
            role["score"] = 0;
            role["head"] = head;
            role["headframe"] = headFrame;
            rolesDef[slot.ToString()] = role;
            slotDef[worldName] = (int)slot;
            int team = ladder ? DataShortcut.M_LadderData.GetTeam(worldName) : room.GetTeam(slot);
            if (team == 0) redTeam.Add((int)slot);
            if (team == 1) blueTeam.Add((int)slot);
        }
        initData["roles"] = playersData;

        JsonData danceJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        danceJsonData["slots"] = slotDef;
        danceJsonData["roles"] = rolesDef;
        danceJsonData["my_slot"] = room.GetMySlot();
        danceJsonData["roleCount"] = (int)roleCount;
        if (room.M_DanceMode == DANCE_MODE.DANCEMODE_BATTLE || ladder)
        {
            danceJsonData["red_team"] = redTeam;
            danceJsonData["blue_team"] = blueTeam;
        }
        // danceData is stored before InitData fires, so its handlers read the new roles.
        EventControl<DanceControl, int>.instance.danceData = danceJsonData.ToJson();
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.InitData, initData.ToJson());
        HideSceneLoad.ShowScene = true;
    }

    private static JsonData PopParts(Message message)
    {
        JsonData parts = new JsonData();
        for (int i = 0; i != 30; ++i)
        {
            int part = 0;
            message.Pop(ref part);
            parts.Add(part);
        }
        return parts;
    }

    private void OnGXDanceStartAck(Message message)
    {
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StartDance);
    }

    /// <summary>
    /// byte slot, string world name, byte grade, int combo, int score now, int notes level,
    /// string step name: one role's judged hit. Its score goes to danceData.
    /// </summary>
    private void OnGXPlayingAck(Message message)
    {
        message.Clear();
        byte userSlot = 0;
        string roleName = string.Empty;
        byte grade = 0;
        int combo = 0;
        int nowScore = 0;
        int notesLevel = 0;
        string pasName = string.Empty;
        message.Pop(ref userSlot).Pop(ref roleName).Pop(ref grade).Pop(ref combo).Pop(ref nowScore).Pop(ref notesLevel).Pop(ref pasName);

        JsonData danceJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        string slot = userSlot.ToString();
        int lastScore = 0;
        if (danceJsonData.ContainsKey("roles") && danceJsonData["roles"].ContainsKey(slot))
        {
            lastScore = danceJsonData["roles"][slot]["score"].ToInt();
            danceJsonData["roles"][slot]["score"] = nowScore;
            EventControl<DanceControl, int>.instance.danceData = danceJsonData.ToJson();
        }

        JsonData json = new JsonData();
        json["grade"] = (int)grade;
        json["combo"] = combo;
        json["notesLevel"] = notesLevel;
        json["baseScore"] = nowScore - lastScore;
        json["unitScore"] = nowScore - lastScore;
        json["nowScore"] = nowScore;
        json["PasName"] = pasName;
        json["UserName"] = roleName;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleState, json.ToJson());
    }

    /// <summary>
    /// The round's results, for the result screen (DanceEvent.StatisDance). byte role count, then
    /// per role: byte slot, string world name, string server name, int gsCode, int member id,
    /// string head, int head frame, byte grade, int combo, int score, byte rank (from 0); int exp,
    /// int extra exp, int vip exp, int base exp, string extra exp text, int gold, int extra gold,
    /// int vip gold, int base gold, string extra gold text, int hearts, int energy, byte marriage
    /// state, byte stars, int innings, int diamonds earned, int diamonds; int reward count and per
    /// reward int item, int times, int days. Earnings and rewards are kept for this player only;
    /// each role gets its team from the room.
    /// </summary>
    private void OnGXAllEndAck(Message message)
    {
        message.Clear();
        byte roleCount = 0;
        message.Pop(ref roleCount);
        JsonData jsonData = new JsonData();
        JsonData rolesData = new JsonData();
        string myName = DataShortcut.GetMyDatail().M_WorldNickName;
        for (int i = 0; i < roleCount; i++)
        {
            byte slot = 0, grade = 0, rank = 0, marriageState = 0, nowStars = 0;
            string nickname = string.Empty, serverName = string.Empty, head = string.Empty;
            string extraExpInfo = string.Empty, extraGoldInfo = string.Empty;
            int gsCode = 0, memId = 0, headFrame = 0, combo = 0, score = 0;
            int earnExp = 0, extraExp = 0, vipExp = 0, baseExp = 0, earnGold = 0, extraGold = 0, vipGold = 0, baseGold = 0;
            int heart = 0, energy = 0, innings = 0, earnDiamond = 0, diamond = 0, rewardCount = 0;
            message.Pop(ref slot).Pop(ref nickname).Pop(ref serverName).Pop(ref gsCode).Pop(ref memId).Pop(ref head).Pop(ref headFrame)
                .Pop(ref grade).Pop(ref combo).Pop(ref score).Pop(ref rank);
            message.Pop(ref earnExp).Pop(ref extraExp).Pop(ref vipExp).Pop(ref baseExp).Pop(ref extraExpInfo)
                .Pop(ref earnGold).Pop(ref extraGold).Pop(ref vipGold).Pop(ref baseGold).Pop(ref extraGoldInfo)
                .Pop(ref heart).Pop(ref energy).Pop(ref marriageState).Pop(ref nowStars).Pop(ref innings).Pop(ref earnDiamond).Pop(ref diamond)
                .Pop(ref rewardCount);
            bool mine = nickname == myName;
            JsonData rewardsData = new JsonData();
            // Every reward is read to stay in step with the stream; only this player's are kept.
            for (int j = 0; j < rewardCount; j++)
            {
                int rewardID = 0, times = 0, days = 0;
                message.Pop(ref rewardID).Pop(ref times).Pop(ref days);
                JsonData reward = new JsonData();
                reward["rewardID"] = rewardID;
                reward["times"] = times;
                reward["days"] = days;
                rewardsData.Add(reward);
            }
            if (mine)
            {
                JsonData info = new JsonData();
                info["playerCount"] = (int)roleCount;
                info["userSlot"] = (int)slot;
                info["earnExp"] = earnExp;
                info["extraExp"] = extraExp;
                info["vipExtraExp2"] = vipExp;
                info["BaseExp"] = baseExp;
                info["extraExpInfo"] = extraExpInfo;
                info["earnGold"] = earnGold;
                info["extraGold"] = extraGold;
                info["vipExtraGold2"] = vipGold;
                info["BaseGold"] = baseGold;
                info["extraGoldInfo"] = extraGoldInfo;
                info["heart"] = heart;
                info["energy"] = energy;
                info["marriageState"] = (int)marriageState;
                info["nowStars"] = (int)nowStars;
                info["innings"] = innings;
                info["earnDiamond"] = earnDiamond;
                info["diamond"] = diamond;
                jsonData["info"] = info;
                if (rewardCount > 0)
                    jsonData["rewards"] = rewardsData;
            }
            JsonData role = new JsonData();
            role["userSlot"] = (int)slot;
            role["nickname"] = nickname;
            role["serverName"] = serverName;
            role["gsCode"] = gsCode;
            role["memId"] = memId;
            role["head"] = head;
            role["headframe"] = headFrame;
            role["grade"] = (int)grade;
            role["combo"] = combo;
            role["score"] = score;
            role["rank"] = (int)rank;
            role["team"] = DataShortcut.M_RoomData.GetTeam(slot);
            rolesData.Add(role);
        }
        jsonData["roles"] = rolesData;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StatisDance, jsonData.ToJson());
    }

    /// <summary>
    /// byte slot, string expression: a role shows an expression.
    /// </summary>
    private void OnGXExpressionAck(Message message)
    {
        message.Clear();
        byte slot = 0;
        string expression = string.Empty;
        message.Pop(ref slot).Pop(ref expression);
        JsonData data = new JsonData();
        data["slot"] = (int)slot;
        data["expression"] = expression;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.DanceGetExpression, data.ToJson());
    }

    /// <summary>
    /// int team, int property, int user index, string nickname, byte rank size, then per rank
    /// int user index and int score. The best score of the ranks becomes the round's target.
    /// </summary>
    public void OnTargetScoreRefreshNTF(Message message)
    {
        message.Clear();
        int teamId = 0;
        int property = 0;
        int userIndex = 0;
        string nickname = string.Empty;
        byte rankSize = 0;
        message.Pop(ref teamId).Pop(ref property).Pop(ref userIndex).Pop(ref nickname).Pop(ref rankSize);
        int targetScore = 0;
        for (int i = 0; i < rankSize; i++)
        {
            int rankUserIndex = 0;
            int score = 0;
            message.Pop(ref rankUserIndex).Pop(ref score);
            targetScore = Math.Max(targetScore, score);
        }
        EventControl<DanceControl, int>.instance.SetDanceData("TargetScore", targetScore);
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.GetTargetScore);
    }
}
