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
    /// Hands a dance reply to the network components of the running dance; without a dance scene
    /// it is dropped.
    /// </summary>
    public static void OnDanceMessage(Message msg)
    {
        DanceControl control = EventControl<DanceControl, int>.instance;
        string handler;
        if (control != null && s_Handlers.TryGetValue(msg.protocol, out handler))
        {
            control.SendMessage(handler, msg, SendMessageOptions.DontRequireReceiver);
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
    /// name, int gsCode, byte diamond vip, byte vip level, byte sex, and 30 ints each of parts,
    /// part effects and effect items. The roles go to InitData; danceData gets their slots and
    /// scores.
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
            message.Pop(ref slot).Pop(ref name).Pop(ref worldName).Pop(ref gsCode).Pop(ref diamondVip).Pop(ref vipLevel).Pop(ref sex);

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
            playersData[slot.ToString()] = playerData;

            JsonData role = new JsonData();
            role["name"] = name;
            role["worldName"] = worldName;
            role["score"] = 0;
            rolesDef[slot.ToString()] = role;
            slotDef[worldName] = (int)slot;
        }
        initData["roles"] = playersData;

        JsonData danceJsonData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        danceJsonData["slots"] = slotDef;
        danceJsonData["roles"] = rolesDef;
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
