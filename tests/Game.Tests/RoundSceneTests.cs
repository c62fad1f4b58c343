using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// Each dance round entered as the game enters it: the room the server sent, the start ack that
    /// BaseRoomControl.StartAck turns into the round's scene, the scene's content as the start places
    /// it, the round's replies in and its result out.
    /// </summary>
    [Collection("Engine")]
    public class RoundSceneTests
    {
        /// <summary>
        /// The room as the server sends it (RM_ALLINFO_ACK) in the given mode: this player in slot 0
        /// as its master, the others in the next slots, ready.
        /// </summary>
        internal static void Room(DANCE_MODE mode, params string[] others)
        {
            UserDetail me = DataShortcut.GetMyDatail();
            List<object> room = new List<object> { (byte)ROOM_TYPE.GENERAL, 12, "Battle", (byte)mode, (byte)0, 1, (byte)0, 11, (byte)0, (byte)2 };
            for (int i = 0; i < 9; i++) room.Add((byte)0);
            // users: slot, ready, nickname, sex, level, server, user index, member, VIP, items worn
            room.AddRange(new object[] { (byte)(others.Length + 1), (byte)0, (byte)0, me.M_NickName, (byte)1, (ushort)5, me.M_GSCode, 100, (byte)0, (byte)0, (byte)0 });
            for (int i = 0; i < others.Length; i++)
            {
                room.AddRange(new object[] { (byte)(i + 1), (byte)1, others[i], (byte)(i % 2), (ushort)5, me.M_GSCode, 101 + i, (byte)0, (byte)0, (byte)0 });
            }
            Reply(MESSAGE_PROTOCOL.MSG_RM_ALLINFO_ACK, room.ToArray());
        }

        internal static object[] Loaded(byte slot, string name, string worldName)
        {
            List<object> fields = new List<object> { slot, name, worldName, 3, (byte)0, (byte)0, (byte)(slot % 2), "h" + name, 30 + slot };
            for (int i = 0; i < 90; i++) fields.Add(0);
            return fields.ToArray();
        }

        internal static object[] Result(byte slot, string worldName, int score, byte rank)
        {
            return new object[] { slot, worldName, "S", 3, 9, "head", 0, (byte)0, 4, score, rank,
                10, 1, 2, 7, "", 20, 1, 2, 17, "", 0, -5, (byte)0, (byte)2, 3, 0, 0, 0 };
        }

        /// <summary>
        /// Runs the start into the community, then enters the round as the room's replies take it
        /// (by default the start ack of the room that enter sends), the start filling its scene;
        /// the round's hub (kept, as its network is) goes afterwards.
        /// </summary>
        internal static void InRound(string scene, System.Action enter, System.Action run)
        {
            TestSetup.WithFreshStart(() =>
            {
                using (Program.StartServers(TestSetup.Example("lobby.replies"), TestSetup.Example("data")))
                {
                    // The start reads afresh the tables that a round reads: a table that other tests
                    // filled is not read again.
                    Singleton<GlobalManager>.instance.Clear();
                    Singleton<MusicInfoManager>.instance.Clear();
                    Singleton<DancePathManager>.instance.Clear();
                    Singleton<DanceListManager>.instance.Clear();
                    Singleton<DanceBattleCSVManager>.instance.Clear();
                    Program.Boot();
                    Assert.True(StartTests.RunUntil("StateInterActiveCommunity", 30f), "login did not reach the community: " + Application.loadedLevelName);
                    if (SingletonBehaviour<DanceNetwork>.instance != null) Object.DestroyImmediate(SingletonBehaviour<DanceNetwork>.instance.gameObject);
                    try
                    {
                        enter();
                        Assert.True(StartTests.RunUntil(scene, 20f), "the round did not reach " + scene + ": " + Application.loadedLevelName);
                        run();
                    }
                    finally
                    {
                        if (DanceControl.instance != null) Object.DestroyImmediate(DanceControl.instance.gameObject);
                        }
                }
            });
        }

        /// <summary>A room in the given mode with others beside this player, and its start ack.</summary>
        static System.Action Started(DANCE_MODE mode, params string[] others)
        {
            return () =>
            {
                Room(mode, others);
                Reply(MESSAGE_PROTOCOL.MSG_GX_START_ACK, 0);
            };
        }

        /// <summary>
        /// A free room's round: the loaded scene asks for the roles, the reply builds them, the start
        /// starts the music's clock, the notes show, and the all-end reply opens the result panel with
        /// its stars.
        /// </summary>
        [Fact]
        public void FreeRoomRoundRunsFromTheStartAckToTheResults()
        {
            InRound("StateGame", Started(DANCE_MODE.DANCEMODE_FREE, "Bob"), () =>
            {
                string me = DataShortcut.GetMyDatail().M_WorldNickName;
                Program.Run(1f);
                Reply(MESSAGE_PROTOCOL.MSG_GX_FINISHLOADING_ACK, Concat(new object[] { 7, (byte)2 }, Loaded(0, "Me", me), Loaded(1, "Bob", "S-Bob")));
                Assert.Equal(1, DanceControl.instance.GetDanceSlot("S-Bob"));
                Reply(MESSAGE_PROTOCOL.MSG_GX_DANCE_START_ACK);
                Assert.True(DanceControl.instance.startDance);
                // At the song's notes time the bar builds the first step of the start's note path.
                Program.Run(3f);
                Assert.NotEqual(0, Object.FindObjectOfType<DanceNotes>().items[1].transform.childCount);

                Reply(MESSAGE_PROTOCOL.MSG_GX_ALLEND_ACK, Concat(new object[] { (byte)2 }, Result(1, "S-Bob", 300, 0), Result(0, me, 100, 1)));
                DanceStatis statis = Object.FindObjectOfType<DanceStatis>();
                Assert.True(statis.transform.GetChild(0).gameObject.activeSelf);
                Assert.True(statis.stars[1].activeSelf);
            });
        }

        /// <summary>
        /// A battle room's round with three players (slots 0 and 2 red, 1 blue): the roles reply
        /// opens the start panel of four with red left and blue right, and the all-end reply the
        /// result panel of four with blue, ahead 300 to 150, on the winner's side.
        /// </summary>
        [Fact]
        public void BattleRoomRoundShowsTheTeamsAndEndsOnTheWinners()
        {
            InRound("StateBattleGame", Started(DANCE_MODE.DANCEMODE_BATTLE, "Bob", "Cid"), () =>
            {
                string me = DataShortcut.GetMyDatail().M_WorldNickName;
                Program.Run(1f);
                Reply(MESSAGE_PROTOCOL.MSG_GX_FINISHLOADING_ACK, Concat(new object[] { 7, (byte)3 },
                    Loaded(0, "Me", me), Loaded(1, "Bob", "S-Bob"), Loaded(2, "Cid", "S-Cid")));
                BattleStartUI start = Field<GameObject[]>(Object.FindObjectOfType<BattleGameUI>(), "m_StartUI")[1].GetComponent<BattleStartUI>();
                Assert.Equal(new[] { "Me", "Bob", "Cid", "" }, System.Array.ConvertAll(Field<UILabel[]>(start, "m_Nicknames"), l => l.text ?? ""));

                Reply(MESSAGE_PROTOCOL.MSG_GX_ALLEND_ACK, Concat(new object[] { (byte)3 },
                    Result(1, "S-Bob", 300, 0), Result(0, me, 100, 1), Result(2, "S-Cid", 50, 2)));
                BattleScoreStatis pairs = Field<BattleScoreStatis[]>(Object.FindObjectOfType<BattleStatis>(), "m_BattleScoreStatis")[1];
                Assert.True(pairs.gameObject.activeSelf);
                Assert.Equal(new[] { "S-Bob", me, "", "S-Cid" }, System.Array.ConvertAll(Field<UILabel[]>(pairs, "m_Nicknames"), l => l.text ?? ""));
                Assert.Equal("150", Field<UILabel>(pairs, "m_LoseScore").text);
            });
        }

        /// <summary>
        /// A score room's round: the mode's start gives the round its target (0 with no ranks yet),
        /// and the result panel shows each score against it.
        /// </summary>
        [Fact]
        public void ScoreRoomRoundShowsTheScoresAgainstTheTarget()
        {
            InRound("StateScoreGame", Started(DANCE_MODE.DANCEMODE_SCORE, "Bob"), () =>
            {
                string me = DataShortcut.GetMyDatail().M_WorldNickName;
                Program.Run(1f);
                Assert.Equal(0, DanceControl.instance.GetDanceData("TargetScore").ToInt());
                Reply(MESSAGE_PROTOCOL.MSG_GX_FINISHLOADING_ACK, Concat(new object[] { 7, (byte)2 }, Loaded(0, "Me", me), Loaded(1, "Bob", "S-Bob")));
                Reply(MESSAGE_PROTOCOL.MSG_GX_ALLEND_ACK, Concat(new object[] { (byte)2 }, Result(1, "S-Bob", 300, 0), Result(0, me, 100, 1)));
                UILabel[] left = Field<UILabel[]>(Object.FindObjectOfType<DanceScoreStatic>(), "m_leftScore");
                Assert.NotNull(left[1].text);
            });
        }

        /// <summary>
        /// The ladder game after a score room: the match's teams (this player red, the rival blue)
        /// come from the ladder's start reply, the start panel shows them, and the all-end reply
        /// opens the result panel of two.
        /// </summary>
        [Fact]
        public void LadderRoundTakesTheMatchsTeamsAfterAScoreRoom()
        {
            string me = null;
            InRound("StateLadderGame", () =>
            {
                Room(DANCE_MODE.DANCEMODE_SCORE, "Bob");
                me = DataShortcut.GetMyDatail().M_WorldNickName;
                Reply(MESSAGE_PROTOCOL.MSG_LM_PK_BATTLESTART_ACK, 0, (byte)0, (byte)2, me, 10, 1, 0, 1, "S-Bob", 12, 2, 1, 1);
                // What LadderControl does with the start in the ladder's own scene.
                Trigger(GameEvent.ROOM_GOTO, State.StateLadderGame);
            }, () =>
            {
                Program.Run(1f);
                Reply(MESSAGE_PROTOCOL.MSG_GX_FINISHLOADING_ACK, Concat(new object[] { 7, (byte)2 }, Loaded(0, "Me", me), Loaded(1, "Bob", "S-Bob")));
                Assert.Equal("[0]", DanceControl.instance.GetDanceData("red_team").ToJson());
                Assert.Equal("[1]", DanceControl.instance.GetDanceData("blue_team").ToJson());
                BattleStartUI start = Field<GameObject[]>(Object.FindObjectOfType<BattleGameUI>(), "m_StartUI")[0].GetComponent<BattleStartUI>();
                Assert.Equal(new[] { "Me", "Bob" }, System.Array.ConvertAll(Field<UILabel[]>(start, "m_Nicknames"), l => l.text ?? ""));

                Reply(MESSAGE_PROTOCOL.MSG_GX_ALLEND_ACK, Concat(new object[] { (byte)2 }, Result(1, "S-Bob", 300, 0), Result(0, me, 100, 1)));
                Assert.True(Field<BattleScoreStatis[]>(Object.FindObjectOfType<BattleStatis>(), "m_BattleScoreStatis")[0].gameObject.activeSelf);
            });
        }

        /// <summary>
        /// A rift round: the mission's start reply enters it, the finish-loading reply seats this
        /// player and the rival, whose roles both build, so the round starts; the end reply opens
        /// the success panel.
        /// </summary>
        [Fact]
        public void RiftRoundSeatsBothRolesAndShowsTheSuccess()
        {
            InRound("StateRiftGame", () =>
            {
                Room(DANCE_MODE.DANCEMODE_FREE);
                Assert.Equal(0, Singleton<RiftManager>.instance.OnTuiTuStartAck(DanceTests.Frame(MESSAGE_PROTOCOL.MSG_TUITU_START_ACK, 0, 2, "Rival", "head7", (byte)1, 4, 8000, 1000, 300, 50, 2)));
                Trigger(GameEvent.ROOM_GOTO, State.StateRiftGame);
            }, () =>
            {
                Program.Run(1f);
                // The rival's parts, effects, default parts and effect items, none worn.
                Reply(MESSAGE_PROTOCOL.MSG_TUITU_FINISHLOADING_ACK, 0, (byte)2, 1, 0, 1, 0, 1, 0, 1, 0);
                Assert.All(Object.FindObjectsOfType<DanceRole>(), role => Assert.NotNull(Field<RoleGroup>(role, "roleGroup")));
                Assert.True(DanceControl.instance.startDance);

                Reply(MESSAGE_PROTOCOL.MSG_TUITU_END_ACK, 0, 120, 45);
                Assert.True(Object.FindObjectOfType<RiftStatis>().items[0].activeSelf);
            });
        }

        /// <summary>
        /// The new player's guide round, entered from its room: the guide seats this player
        /// locally, the role builds and the round starts on its own; its end goes back.
        /// </summary>
        [Fact]
        public void GuideRoundSeatsThePlayerAndStarts()
        {
            InRound("StateGuideGame", () =>
            {
                Room(DANCE_MODE.DANCEMODE_FREE);
                Trigger(GameEvent.ROOM_GOTO, State.StateGuideGame);
            }, () =>
            {
                Program.Run(1f);
                Assert.NotNull(Field<RoleGroup>(Object.FindObjectOfType<DanceRole>(), "roleGroup"));
                Assert.True(DanceControl.instance.startDance);

                // The round's end (the mode's, at the song's end) reports it and goes back.
                DanceControl.instance.TriggerEvent(DanceEvent.EndDance);
                Assert.True(StartTests.RunUntil("StateInterActiveCommunity", 10f), "the guide did not go back: " + Application.loadedLevelName);
            });
        }

        // The club's events (internal to the game): ClubStart 300, ChooseRequest 306, ApproveRequest
        // 309, ApproveFailure 311; ClubUIEvent.AddHearts 600.
        const int ClubStart = 300, ChooseRequest = 306, ApproveRequest = 309, ApproveFailure = 311, AddHearts = 600;

        static void RunTo(float passTime)
        {
            while (DanceControl.instance.passTime < passTime) Program.Run(1f / 30f);
        }

        /// <summary>
        /// A heartbeat room's round with two players, on its beat clock (a beat a second, the notes
        /// from 2 s; turns of 3 show, 3 match and 1 result beats): this player shows first, Bob
        /// chooses this player, whose approve asks for Bob and the reply pairs them (hearts); then
        /// Bob shows, this player chooses him, he does not approve in time and the choose fails;
        /// the club phase follows, and the reward reply opens the result's cards.
        /// </summary>
        [Fact]
        public void HeartbeatRoomRoundChoosesApprovesAndEndsOnTheRewards()
        {
            InRound("StateClubGame", () =>
            {
                // The approve reply names this player by the server's name; the login's character
                // info leaves the player's server unset (a gap of the login), so it is set here.
                DataShortcut.GetMyDatail().SetGSInfo(Singleton<ServerManager>.instance.M_MyGSCode);
                Started(DANCE_MODE.DANCEMODE_HEARTBEAT, "Bob")();
            }, () =>
            {
                string me = DataShortcut.GetMyDatail().M_WorldNickName;
                DanceControl dance = DanceControl.instance;
                List<string> raised = new List<string>();
                foreach (int club in new[] { ClubStart, ChooseRequest, ApproveRequest, ApproveFailure, AddHearts })
                {
                    int flag = club;
                    dance.AddEventHanlder(flag, args => raised.Add(flag + (args.Length > 0 ? (string)args[0] : "")));
                }
                Program.Run(1f);
                Reply(MESSAGE_PROTOCOL.MSG_GX_FINISHLOADING_ACK, Concat(new object[] { 7, (byte)2 }, Loaded(0, "Me", me), Loaded(1, "Bob", "S-Bob")));
                Reply(MESSAGE_PROTOCOL.MSG_GX_DANCE_START_ACK);
                ClubGameUI ui = Object.FindObjectOfType<ClubGameUI>();

                RunTo(5.5f);
                Reply(MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_OVERTRUE_ACK, (byte)1, "Bob", me);
                Assert.True(ui.items[1].activeSelf);
                Click(ui, "OnApproveClick", ui.items[1]);
                Reply(MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_ACP_LOVE_ACK, (byte)1, "Bob", 0, DataShortcut.GetMyDatail().M_NickName, 1, 1);
                Assert.Equal("[[1,0]]", dance.GetDanceData("club_group").ToJson());

                RunTo(12.5f);
                Assert.True(ui.items[0].activeSelf);
                Click(ui, "OnChooseClick");
                Reply(MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_OVERTRUE_ACK, (byte)0, "Me", "S-Bob");
                RunTo(16.5f);
                Assert.Equal(new[] { ApproveRequest + "{\"roleName\":\"S-Bob\"}", AddHearts.ToString(), ChooseRequest + "{\"roleName\":\"S-Bob\"}",
                    ApproveFailure + "{\"slot\":0}", ClubStart.ToString() }, raised.ConvertAll(r => r.StartsWith(AddHearts.ToString()) ? AddHearts.ToString() : r));

                Reply(MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_REWARD_ACK, 501, 1, -1, 502, 1, -1, 503, 1, -1, 504, 1, -1);
                Assert.True(Object.FindObjectOfType<ClubStatis>().transform.GetChild(0).gameObject.activeSelf);
            });
        }
    }
}
