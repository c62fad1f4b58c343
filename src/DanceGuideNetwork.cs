/*
 * Runs the dance guide as a local game: it registers handlers on the dance event bus, marks the
 * dance control as not online, and answers each step of the dance flow itself. InitDance builds
 * the init payload for the local player, adding partner entries when the player is room master in
 * a new-player room with field data available. It then rewrites the slots and roles in the shared
 * danceData and raises InitData. CheckStartTime raises StartDance at once, and each JudgeResult
 * adds the unit score to the player's role in danceData and forwards a RoleState message. EndDance
 * sends one socket message and returns to the previous scene five seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyJSON;
using System;

public class DanceGuideNetwork : EventBehaviour
{
    private void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitDance, InitDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.CheckStartTime, CheckStartTime);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, JudgeResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
        EventControl<DanceControl, int>.instance.onlineGame = false;
    }

    /// <summary>
    /// No start time is agreed with anyone; the dance starts as soon as the check is requested.
    /// </summary>
    void CheckStartTime(object[] args)
    {
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.StartDance);
    }

    void OnDestroy()
    {
        Singleton<RewardsManager>.instance.Clear();
    }
    void InitDance(object[] args)
    {
        DanceLoadFinish();
    }
    void EndDance(object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(5000, 92);
        // The scene switch is handed to the back coroutine so this handler returns at once.
        StartCoroutine(back());
    }
    IEnumerator back()
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at zero the return never
        // happens.
        yield return new WaitForSeconds(5f);
        // The guide is done: the new player's room is a room again.
        ModelLocator.getInstance.byIsNewPlayerRoom = false;
        Singleton<SwitchSceneManager>.instance.BackToLastScene();
    }
    void JudgeResult(object[] args)
    {
        // args[0] is expected to be a JSON string carrying grade, combo, notesLevel, baseScore,
        // unitScore and PasName.
        string jsonStr = (string)args[0];
        MyJSON.JsonData data = MyJSON.JsonMapper.ToObject(jsonStr);
        int grade = data["grade"].ToInt();
        int combo = data["combo"].ToInt();
        int notesLevel = data["notesLevel"].ToInt();
        int baseScore = data["baseScore"].ToInt();
        int unitScore = data["unitScore"].ToInt();
        string pasName = data["PasName"].ToString();

        // The outgoing message holds only the six read values plus the player's world nickname.
        MyJSON.JsonData sendData = new JsonData();
        sendData["grade"] = grade;
        sendData["combo"] = combo;
        sendData["notesLevel"] = notesLevel;
        sendData["baseScore"] = baseScore;
        sendData["unitScore"] = unitScore;
        sendData["PasName"] = pasName;
        sendData["UserName"] = DataShortcut.GetMyDatail().M_WorldNickName;

        // danceData is parsed again on every judge, so the slots and roles stored by
        // DanceLoadFinish must already be there. Slots map a world nickname to a role index.
        // Example: slot 0, role 0 score 120, unitScore 30 gives 150, which is written back.
        MyJSON.JsonData fileJsonData = MyJSON.JsonMapper.ToObject(EventControl<DanceControl,int>.instance.danceData);
        if (fileJsonData["slots"].ContainsKey(DataShortcut.GetMyDatail().M_WorldNickName))
        {
            int roleID = fileJsonData["slots"][DataShortcut.GetMyDatail().M_WorldNickName].ToInt();
            // A slot that points past the roles list leaves the score unchanged.
            if (roleID < fileJsonData["roles"].Count)
            {
                int roleScore = fileJsonData["roles"][roleID]["score"].ToInt();
                roleScore += unitScore;
                fileJsonData["roles"][roleID]["score"] = roleScore;
                // The whole document is stored back so the running total carries over to the next
                // judge.
                EventControl<DanceControl, int>.instance.danceData = fileJsonData.ToJson();
            }
        }
        // RoleState is raised even when no role score was updated.
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleState, sendData.ToJson());
    }

    /// <summary>
    /// Builds two documents. initData holds a sequence seed and a roles map keyed "0", "1" and so
    /// on. The stored danceData gets slots and roles for score tracking, plus npc names when
    /// partners are added.
    /// </summary>
    void DanceLoadFinish()
    {
        var fakeRoleDataSource = DanceNetwork.fakeRoleDataSource;
        MyJSON.JsonData initData = new JsonData();
        MyJSON.JsonData playersData = new JsonData();
        
        // The int overload of Random's range excludes the top, so the seed is 0 to Int32.MaxValue
        // - 1.
        initData["sequenceSeed"] = UnityEngine.Random.RandomRange(0, Int32.MaxValue);

        JsonData playerData = new JsonData();
        UserDetail userDetail = DataShortcut.GetMyDatail();

        playerData["name"] = userDetail.M_NickName;
        playerData["worldName"] = userDetail.M_WorldNickName;
        playerData["gsCode"] = userDetail.M_GSCode;
        playerData["diamondvip"] = userDetail.M_Membership;
        playerData["vip_level"] = userDetail.M_VIPLevel;
        // The gender goes through byte to int so the JSON holds a plain number.
        playerData["sex"] = (int)(byte)userDetail.M_Gender;
        var emptyJSONArray = new JsonData();
        var emptyJSONArray1 = new JsonData();
        var emptyJSONArray2 = new JsonData();
        // parts, partsEft and effectItems each hold 30 zeros for the local player.
        for (int i = 0; i != 30; ++i)
            emptyJSONArray.Add(0);
        for (int i = 0; i != 30; ++i)
            emptyJSONArray1.Add(0);
        for (int i = 0; i != 30; ++i)
            emptyJSONArray2.Add(0);
        playerData["parts"] = emptyJSONArray;
        playerData["partsEft"] = emptyJSONArray1;
        playerData["effectItems"] = emptyJSONArray2;
        playerData["curState"] = (int)DataShortcut.M_RoomData.M_SelfUserState();

        // The local player is always key "0"; partners start at "1".
        playersData["0"] = playerData;

        // Existing keys in danceData are kept; only slots, roles and possibly npc are replaced.
        MyJSON.JsonData fileJsonData = MyJSON.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        JsonData slotDef = new JsonData();
        JsonData rolesDef = new JsonData();
        JsonData role1 = new JsonData();
        role1["name"] = DataShortcut.GetMyDatail().M_NickName;
        role1["worldName"] = DataShortcut.GetMyDatail().M_WorldNickName;
        role1["score"] = 0;

        // Only the local player gets a slot, pointing at role 0, so JudgeResult tracks just this
        // player's score.
        slotDef[DataShortcut.GetMyDatail().M_WorldNickName] = 0;

        rolesDef["0"] = role1;

        fileJsonData["slots"] = slotDef;
        fileJsonData["roles"] = rolesDef;

        RoomData roomData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetRoomData();
        // Partners are added only when all three hold: a new-player room, field data from the
        // source, and this player as room master.
        if (ModelLocator.getInstance.byIsNewPlayerRoom && fakeRoleDataSource.GetFakePlayerField() != null && roomData.SelfIsRoomMaster())
        {
            var fakeRoleDataContext = fakeRoleDataSource.GetFakePlayerField();

            MyJSON.JsonData fakeNamesData = new JsonData();
            string[] names = new string[] { };
            byte[] genders = new byte[] { };
            int[][] fakePlayerParts = new int[][] { };
            int playerCount = 0;
            {
                playerCount = fakeRoleDataContext.Length;
                names = new string[playerCount];
                genders = new byte[playerCount];
                fakePlayerParts = new int[playerCount][];
                for (int i = 0; i < playerCount; ++i)
                {
                    PlayerField playerField = fakeRoleDataContext[i];
                    names[i] = playerField.PlayerName;
                    genders[i] = (byte)playerField.Gender;
                    fakePlayerParts[i] = playerField.parts;

                    JsonData addFakePlayerData = new JsonData();
                    // A null or empty name becomes "Partner0". worldName is the server name for
                    // the player's own GS code, a dash, then the name; server S with name N gives
                    // "S-N".
                    addFakePlayerData["name"] = string.IsNullOrEmpty(names[i]) ? "Partner" + 0 : names[i];
                    addFakePlayerData["worldName"] = Singleton<ServerManager>.instance.GetServerNameByGSCode(DataShortcut.GetMyDatail().M_GSCode) + "-" + (string.IsNullOrEmpty(names[i]) ? "Partner" + 0 : names[i]);
                    addFakePlayerData["gsCode"] = DataShortcut.GetMyDatail().M_GSCode;
                    addFakePlayerData["diamondvip"] = 0;
                    addFakePlayerData["vip_level"] = 0;
                    addFakePlayerData["sex"] = (int)genders[i];
                    var emptyJSONArray3 = new JsonData();
                    var emptyJSONArray4 = new JsonData();
                    var emptyJSONArray5 = new JsonData();
                    // Partner parts are copied up to 30 entries; 12 parts give 12 values then 18
                    // zeros, and more than 30 are cut at 30.
                    for (int j = 0; j != 30; ++j)
                        emptyJSONArray3.Add(j < fakePlayerParts[i].Length ? fakePlayerParts[i][j] : 0);
                    for (int j = 0; j != 30; ++j)
                        emptyJSONArray4.Add(0);
                    for (int j = 0; j != 30; ++j)
                        emptyJSONArray5.Add(0);
                    addFakePlayerData["parts"] = emptyJSONArray3;
                    addFakePlayerData["partsEft"] = emptyJSONArray4;
                    addFakePlayerData["effectItems"] = emptyJSONArray5;
                    // Partners stand ready in the default parts of their gender.
                    addFakePlayerData["curState"] = (int)RoomUserState.IsReady;
                    // A male gender byte picks the male list and any other value the female list.
                    // The array is round-tripped through JSON to become JsonData.
                    addFakePlayerData["defaultParts"] = JsonMapper.ToObject(JsonMapper.ToJson(CommonUtil.GetArrayByString(genders[i] == (byte)Gender.Male
                        ? Singleton<GlobalManager>.instance.defaultMaleAvatatParts : Singleton<GlobalManager>.instance.defaultFemaleAvatarParts)));
                    // Partner i is stored under key i + 1.
                    playersData[(i + 1).ToString()] = addFakePlayerData;
                    // The npc list collects each partner's worldName in order.
                    fakeNamesData.Add(addFakePlayerData["worldName"]);
                }
            }
            fileJsonData["npc"] = fakeNamesData;
        }

        initData["roles"] = playersData;
        // danceData is stored before InitData is raised, so handlers that read it see the new
        // slots and roles.
        EventControl<DanceControl, int>.instance.danceData = fileJsonData.ToJson();
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.InitData, initData.ToJson());
        HideSceneLoad.ShowScene = true;
    }
}
