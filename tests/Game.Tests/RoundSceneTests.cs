using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Each dance round from the start, as a player enters it: into the room (12) from the
    /// community, the master's start, the round's scene as the start fills it, keys pressed through
    /// the keyboard's buttons and the result; the replies are the start's reply lines.
    /// </summary>
    [Collection("Engine")]
    public class RoundSceneTests
    {
        // This player's world name (server name, '-', nickname: the start's server list names his server 1 "Local").
        const string Me = "Local-Tester";
        const Major RM = Major.RM_BASE, GX = Major.GX_BASE;

        static string Rule(Major major, int request, int reply, string fields = "")
        {
            return StartTests.Rule(major, request, reply, fields);
        }

        // A reply file line whose reply is of another major than its request.
        static string Rule(Major major, int request, Major replyMajor, int reply, string fields)
        {
            return (int)major + " " + request + " => " + (int)replyMajor + " " + reply + " " + fields;
        }

        /// <summary>The room as the server sends it, in the mode, the master in slot 0 and the others
        /// after it, ready but for this player: slot, ready flag, nickname, sex, level, server (this
        /// player's 1, the others' 0), user index, no member or VIP level, nothing worn.</summary>
        static string Room(DANCE_MODE mode, params string[] users)
        {
            string room = "byte:0 int:12 string:Battle byte:" + (int)mode + " byte:0 int:1 byte:0 int:11 byte:0 byte:2 "
                + string.Concat(Enumerable.Repeat("byte:0 ", 9)) + "byte:" + users.Length;
            for (int i = 0; i < users.Length; i++)
                room += " byte:" + i + " byte:" + (i == 0 || users[i] == "Tester" ? 0 : 1) + " string:" + users[i] + " byte:" + (i + 1) % 2 + " ushort:5 int:" + (users[i] == "Tester" ? 1 : 0) + " int:" + (1001 + i) + " byte:0 byte:0 byte:0";
            return room;
        }

        /// <summary>The roles reply: a note seed, then each dancer in its slot: nickname, world name,
        /// server, VIP, sex, head and frame, and its parts, effects and effect items (none).</summary>
        static string Roles(params string[] users)
        {
            string roles = "int:7 byte:" + users.Length;
            for (int i = 0; i < users.Length; i++)
                roles += " byte:" + i + " string:" + users[i] + " string:" + (users[i] == "Tester" ? Me : "S-" + users[i])
                    + " int:0 byte:0 byte:0 byte:" + (i + 1) % 2 + " string:h int:30" + string.Concat(Enumerable.Repeat(" int:0", 90));
            return roles;
        }

        /// <summary>The all-end reply: each dancer's slot, world name and score (300, 200, ...), ranked
        /// in the order given, with this player's earnings (2 stars).</summary>
        static string Results(params (int slot, string user)[] ranked)
        {
            string results = "byte:" + ranked.Length;
            for (int i = 0; i < ranked.Length; i++)
            {
                results += " byte:" + ranked[i].slot + " string:" + (ranked[i].user == "Tester" ? Me : "S-" + ranked[i].user) + " string:S int:0 int:9 string:head int:0 byte:0 int:4 int:" + (300 - 100 * i) + " byte:" + i
                    + " int:10 int:1 int:2 int:7 string:x int:20 int:1 int:2 int:17 string:x int:0 int:-5 byte:0 byte:2 int:3 int:0 int:0 int:0";
            }
            return results;
        }

        // What every round from the room is answered: the master's start and the song's start.
        static readonly string[] s_Round =
        {
            Rule(GX, (int)GX_BASE.GX_START_REQ, (int)GX_BASE.GX_START_ACK, "int:0"),
            Rule(GX, (int)GX_BASE.GX_DANCE_START_REQ, (int)GX_BASE.GX_DANCE_START_ACK),
        };

        /// <summary>
        /// The start into the community with these replies, then the job. The start reads the
        /// round's tables afresh; a round that another test left (its hub kept, as its network keeps
        /// it) goes first, this one's after.
        /// </summary>
        static void FromTheCommunity(Action<Func<string>> job, params string[] replies)
        {
            // A table that other tests filled is not read again.
            Singleton<GlobalManager>.instance.Clear();
            Singleton<MusicInfoManager>.instance.Clear();
            Singleton<DancePathManager>.instance.Clear();
            Singleton<DanceListManager>.instance.Clear();
            Singleton<DanceBattleCSVManager>.instance.Clear();
            StartTests.InTheCommunity(log =>
            {
                try
                {
                    if (DanceControl.instance != null) Object.DestroyImmediate(DanceControl.instance.gameObject);
                    job(log);
                    Assert.DoesNotContain("Exception", log());
                    Assert.DoesNotContain("has no receiver", log());
                }
                finally
                {
                    if (DanceControl.instance != null) Object.DestroyImmediate(DanceControl.instance.gameObject);
                    DataShortcut.M_RoomData.Reset();
                    DataShortcut.M_LadderData.Reset();
                }
            }, replies);
        }

        /// <summary>Into room 12 from the community, as the room's enter reply has it, then the job.</summary>
        static void InTheRoom(string room, Action<Func<string>> job, params string[] replies)
        {
            FromTheCommunity(log =>
            {
                SceneEnterParams enter = new SceneEnterParams();
                enter.EnterRoom(12, "");
                Trigger(GameEvent.ROOM_GOTO, State.StateRoom, enter);
                Assert.True(StartTests.RunUntil("StateRoom", 10f), "did not reach the room: " + Application.loadedLevelName);
                Program.Run(0.2f);
                job(log);
            }, replies.Concat(s_Round).Concat(new[] { Rule(RM, (int)RM_BASE.RM_INTO_REQ, (int)RM_BASE.RM_INTO_ACK, "int:0 " + room) }).ToArray());
        }

        /// <summary>Presses the room's button (m_BtnStart, m_BtnReady) and waits for the round's scene.</summary>
        static void Press(string button, string scene)
        {
            Field<GameObject>(Object.FindObjectOfType<RoomView>(), button).SendMessage("OnClick");
            Assert.True(StartTests.RunUntil(scene, 10f), "the round did not reach " + scene + ": " + Application.loadedLevelName);
        }

        /// <summary>Steps frames, faster than the clock on the wall, until the condition holds.</summary>
        static void Until(Func<bool> done, float seconds = 90f)
        {
            for (float end = Time.time + seconds; Time.time < end && !done(); )
            {
                EngineLoop.Step();
                System.Threading.Thread.Sleep(1);
            }
            Assert.True(done(), "not reached in " + seconds + " s of the round");
        }

        /// <summary>Once the note bar shows the first step, presses a wrong key (left: the bar starts
        /// again, its mask fading in), the step's key (up) and the space key.</summary>
        static void Keys()
        {
            DanceNotes notes = Object.FindObjectOfType<DanceNotes>();
            Until(() => notes.items[1].transform.childCount > 0);
            DanceKeyboard keyboard = Object.FindObjectOfType<DanceKeyboard>();
            foreach (int key in new[] { 1, 0, 4 }) keyboard.keys[key].SendMessage("OnClick");
        }

        /// <summary>
        /// A free room's round: the master's start button enters it, the roles reply seats both
        /// dancers and the round starts; the up key and the space key are judged (the hit goes to the
        /// server); at the song's end the all-end reply opens the result with its stars. The result's
        /// back button asks for the room, whose reply leads back to it, and the start button enters a
        /// second round, whose roles come again.
        /// </summary>
        [Fact]
        public void FreeRoom_BackToTheRoomAndASecondRound()
        {
            InTheRoom(Room(DANCE_MODE.DANCEMODE_FREE, "Tester", "Bob"), log =>
            {
                Press("m_BtnStart", "StateGame");
                Keys();
                Until(() => log().Contains("request 1200 8 "));
                Assert.Equal(1, DanceControl.instance.GetDanceSlot("S-Bob"));

                DanceStatis statis = Object.FindObjectOfType<DanceStatis>();
                Until(() => statis.transform.GetChild(0).gameObject.activeSelf);
                Assert.True(statis.stars[1].activeSelf);
                statis.transform.GetChild(0).Find("back0").gameObject.SendMessage("OnClick");
                Assert.True(StartTests.RunUntil("StateRoom", 10f), "did not go back to the room: " + Application.loadedLevelName);

                Program.Run(0.2f);
                Press("m_BtnStart", "StateGame");
                Until(() => DanceControl.instance.startDance);
                Assert.Equal(2, log().Split("request 1200 13 ").Length - 1);
            },
                Rule(RM, (int)RM_BASE.RM_ALLINFO_REQ, (int)RM_BASE.RM_ALLINFO_ACK, Room(DANCE_MODE.DANCEMODE_FREE, "Tester", "Bob")),
                Rule(GX, (int)GX_BASE.GX_FINISHLOADING_REQ, (int)GX_BASE.GX_FINISHLOADING_ACK, Roles("Tester", "Bob")),
                Rule(GX, (int)GX_BASE.GX_END_REQ, (int)GX_BASE.GX_ALLEND_ACK, Results((1, "Bob"), (0, "Tester"))));
        }

        /// <summary>
        /// A battle room that this player follows its master Bob into (slots 0 and 2 red, 1 blue):
        /// the ready button readies it and the master starts; the roles reply opens the start panel
        /// of four, red left and blue right; the all-end reply the result panel of four with red,
        /// ahead 500 to 100, on the winner's side (its first and third places).
        /// </summary>
        [Fact]
        public void BattleRoom_TheMastersStartShowsTheTeamsAndEndsOnTheWinners()
        {
            InTheRoom(Room(DANCE_MODE.DANCEMODE_BATTLE, "Bob", "Tester", "Cid"), log =>
            {
                Press("m_BtnReady", "StateBattleGame");
                Keys();
                Until(() => DanceControl.instance.GetDanceData("roleCount") != null);
                BattleStartUI start = Field<GameObject[]>(Object.FindObjectOfType<BattleGameUI>(), "m_StartUI")[1].GetComponent<BattleStartUI>();
                Assert.Equal(new[] { "Bob", "Tester", "Cid", "" }, Array.ConvertAll(Field<UILabel[]>(start, "m_Nicknames"), l => l.text ?? ""));

                BattleScoreStatis pairs = Field<BattleScoreStatis[]>(Object.FindObjectOfType<BattleStatis>(), "m_BattleScoreStatis")[1];
                Until(() => pairs.gameObject.activeSelf);
                Assert.Equal(new[] { "S-Bob", Me, "S-Cid", "" }, Array.ConvertAll(Field<UILabel[]>(pairs, "m_Nicknames"), l => l.text ?? ""));
                Assert.Equal("100", Field<UILabel>(pairs, "m_LoseScore").text);
            },
                // ready, then the master's start
                Rule(GX, (int)GX_BASE.GX_READY_REQ, (int)GX_BASE.GX_READY_ACK, "byte:1 byte:1"),
                Rule(GX, (int)GX_BASE.GX_READY_REQ, (int)GX_BASE.GX_START_ACK, "int:0"),
                Rule(GX, (int)GX_BASE.GX_FINISHLOADING_REQ, (int)GX_BASE.GX_FINISHLOADING_ACK, Roles("Bob", "Tester", "Cid")),
                Rule(GX, (int)GX_BASE.GX_END_REQ, (int)GX_BASE.GX_ALLEND_ACK, Results((0, "Bob"), (2, "Cid"), (1, "Tester"))));
        }

        /// <summary>
        /// A score room's round: the mode's start gives the round its target (0 with no ranks yet),
        /// and the result shows each score against it.
        /// </summary>
        [Fact]
        public void ScoreRoom_ShowsTheScoresAgainstTheTarget()
        {
            InTheRoom(Room(DANCE_MODE.DANCEMODE_SCORE, "Tester", "Bob"), log =>
            {
                Press("m_BtnStart", "StateScoreGame");
                Keys();
                Assert.Equal(0, DanceControl.instance.GetDanceData("TargetScore").ToInt());
                UILabel[] left = Field<UILabel[]>(Object.FindObjectOfType<DanceScoreStatic>(), "m_leftScore");
                Until(() => !string.IsNullOrEmpty(left[1].text));
            },
                Rule(GX, (int)GX_BASE.GX_FINISHLOADING_REQ, (int)GX_BASE.GX_FINISHLOADING_ACK, Roles("Tester", "Bob")),
                Rule(GX, (int)GX_BASE.GX_END_REQ, (int)GX_BASE.GX_ALLEND_ACK, Results((1, "Bob"), (0, "Tester"))));
        }

        /// <summary>Presses the note's key (up) early in the beat from the notes' start (2 s, a beat a
        /// second) and the space key at the beat's hit time, which is judged a perfect.</summary>
        static void Hit(int beat)
        {
            DanceKeyboard keyboard = Object.FindObjectOfType<DanceKeyboard>();
            Until(() => DanceControl.instance.passTime >= 2.1f + beat);
            keyboard.keys[0].SendMessage("OnClick");
            Until(() => DanceControl.instance.passTime >= 2.77f + beat);
            keyboard.keys[4].SendMessage("OnClick");
        }

        /// <summary>
        /// A heartbeat room's round with Bob, turns of 3 show, 3 match and 1 result beats: a perfect
        /// in this player's show scores its 4 points; Bob's choice, come before the match, gets an
        /// approve button, which goes when the match's choosers are cleared; in Bob's show Bob is a
        /// mine, and a perfect costs its points twice over (-8). The end's replies open the reward
        /// cards.
        /// </summary>
        [Fact]
        public void HeartbeatRoom_APerfectOnAMineCostsItsPoints()
        {
            const int Playing = (int)GX_BASE.GX_CLUBDANCE_PLAYING_REQ;
            InTheRoom(Room(DANCE_MODE.DANCEMODE_HEARTBEAT, "Tester", "Bob"), log =>
            {
                Press("m_BtnStart", "StateClubGame");
                ClubGameUI ui = Object.FindObjectOfType<ClubGameUI>();
                Hit(1);
                // grade 0 (perfect), combo 0, 4 points
                Until(() => log().Contains("request 1200 " + Playing + " (1318) fields: 00-00-00-00-00-04-00-00-00"));
                Until(() => ui.items[1].activeSelf);
                Until(() => DanceControl.instance.passTime > 5.1f);
                Assert.False(ui.items[1].activeSelf);

                Hit(8);
                Until(() => log().Contains("request 1200 " + Playing + " (1318) fields: 00-00-00-00-00-F8-FF-FF-FF"));
                Until(() => Object.FindObjectOfType<ClubStatis>().transform.GetChild(0).gameObject.activeSelf);
            },
                Rule(GX, (int)GX_BASE.GX_FINISHLOADING_REQ, (int)GX_BASE.GX_FINISHLOADING_ACK, Roles("Tester", "Bob")),
                // at the first hit's request (its first arrival), Bob (slot 1) chooses this player
                (int)GX + " " + Playing + " 1 => " + (int)GX + " " + (int)GX_BASE.GX_CLUBDANCE_OVERTRUE_ACK + " byte:1 string:S-Bob string:" + Me,
                // the results (head, frame, slot, name, score, earnings, no rewards, stars, innings, diamonds) and the cards
                Rule(GX, (int)GX_BASE.GX_END_REQ, (int)GX_BASE.GX_CLUBDANCE_ALLEND_ACK, "int:1 int:0 string:h int:0 byte:0 string:" + Me
                    + " int:-4 int:10 int:20 int:0 int:0 int:0 int:0 int:7 string:x int:0 int:0 int:0 int:17 string:x int:0 byte:0 byte:2 int:3 int:0 int:0"),
                Rule(GX, (int)GX_BASE.GX_END_REQ, (int)GX_BASE.GX_CLUBDANCE_REWARD_ACK, string.Concat(Enumerable.Repeat("int:501 int:1 int:-1 ", 4)).Trim()));
        }

        // The new player's room name in the start's global table.
        const string NewPlayersRoom = "Newcomers";

        /// <summary>
        /// The new player's room, made under its name (as the lobby's create button asks), has the
        /// guide's partner ready beside the player; the start button enters the guide round with no
        /// request, where the partner dances too; after the round's end the guide goes back to the
        /// room, which is then a room again.
        /// </summary>
        [Fact]
        public void NewPlayersRoom_StartsTheGuideRoundWithItsPartner()
        {
            FromTheCommunity(log =>
            {
                SceneEnterParams create = new SceneEnterParams();
                create.CreateBaseRoom(NewPlayersRoom, "", ROOM_TYPE.GENERAL);
                Trigger(GameEvent.ROOM_GOTO, State.StateRoom, create);
                Assert.True(StartTests.RunUntil("StateRoom", 10f), "did not reach the room: " + Application.loadedLevelName);
                Assert.Equal(RoomUserState.IsReady, DataShortcut.M_RoomData.GetRoomUserState(1));

                Press("m_BtnStart", "StateGuideGame");
                Until(() => DanceControl.instance.startDance);
                Assert.Equal("[\"Local-Partner0\"]", DanceControl.instance.GetDanceData("npc").ToJson());
                Assert.All(Object.FindObjectsOfType<DanceRole>(), role => Assert.NotNull(Field<RoleGroup>(role, "roleGroup")));
                Keys();
                Until(() => Application.loadedLevelName != "StateGuideGame");
                Assert.True(StartTests.RunUntil("StateRoom", 10f), "the guide did not go back: " + Application.loadedLevelName);
                Assert.False(ModelLocator.getInstance.byIsNewPlayerRoom);
                Assert.DoesNotContain("request 1200 6 ", log());
            },
                // made (the creation's reply, 60120): the room, under the new player's room name, this player its master
                Rule(Major.XG_BASE, 4, 0, (int)MESSAGE_PROTOCOL.MSG_ROOMCREATEOK_ACK, "int:0 " + Room(DANCE_MODE.DANCEMODE_FREE, "Tester").Replace("Battle", NewPlayersRoom)));
        }

        /// <summary>
        /// The start into the ladder room from the community with these replies; its start button (the identity check first) goes on as the replies have it.
        /// </summary>
        static void FromTheLadderRoom(Action<Func<string>> job, params string[] replies)
        {
            FromTheCommunity(log =>
            {
                Trigger(GameEvent.ROOM_GOTO, State.StateLadder);
                Assert.True(StartTests.RunUntil("StateLadder", 10f), "did not reach the ladder: " + Application.loadedLevelName);
                Program.Run(0.2f);
                Object.FindObjectOfType<StateLadder>().gameObject.SendMessage("ClickStartMatch");
                job(log);
            }, StartTests.LadderRoom.Concat(replies).ToArray());
        }

        // The identity check of the ladder room's start: result 0, for the ladder (0) or the rift (1), nothing to check.
        static string Identity(int use)
        {
            return Rule(Major.IDENTIFY_CODE_BASE, (int)IDENTIFY_CODE_BASE.IDENTIFY_CODE_LIST_REQ, (int)IDENTIFY_CODE_BASE.IDENTIFY_CODE_LIST_ACK, "int:0 byte:" + use + " byte:0");
        }

        /// <summary>
        /// The ladder game from the ladder room: the matching finds Bob and the match's room, the
        /// match's teams (this player red, Bob blue) go to the round and its start panel; at the song's
        /// end the ladder's end notice opens the ladder's result with the level reached.
        /// </summary>
        [Fact]
        public void Ladder_TheMatchsRoundEndsOnTheLevelReached()
        {
            FromTheLadderRoom(log =>
            {
                Assert.True(StartTests.RunUntil("StateLadderGame", 10f), "the match did not start: " + Application.loadedLevelName);
                Keys();
                Assert.Equal("[0]", DanceControl.instance.GetDanceData("red_team").ToJson());
                Assert.Equal("[1]", DanceControl.instance.GetDanceData("blue_team").ToJson());
                BattleStartUI start = Field<GameObject[]>(Object.FindObjectOfType<BattleGameUI>(), "m_StartUI")[0].GetComponent<BattleStartUI>();
                Assert.Equal(new[] { "Tester", "Bob" }, Array.ConvertAll(Field<UILabel[]>(start, "m_Nicknames"), l => l.text ?? ""));

                LadderStatis statis = Object.FindObjectOfType<LadderStatis>();
                Until(() => statis.transform.GetChild(0).gameObject.activeSelf);
                Assert.Contains(Field<LadderLevelStatis[]>(statis, "m_LadderLevelStatis"), level => level.gameObject.activeSelf);
            },
                Identity(0),
                // the match: found, its room (a score room with Bob), this player red (score 10, rank 1), Bob blue
                Rule(Major.LM_BASE, (int)LM_BASE.LM_START_MATCH_REQ, (int)LM_BASE.LM_START_MATC_ACK, "int:0"),
                Rule(Major.LM_BASE, (int)LM_BASE.LM_START_MATCH_REQ, RM, (int)RM_BASE.RM_ALLINFO_ACK, Room(DANCE_MODE.DANCEMODE_SCORE, "Tester", "Bob")),
                Rule(Major.LM_BASE, (int)LM_BASE.LM_START_MATCH_REQ, (int)LM_BASE.LM_BATTLE_START_ACK, "int:0 byte:0 byte:2 string:" + Me + " int:10 int:1 int:0 int:1 string:S-Bob int:12 int:2 int:1 int:1"),
                Rule(GX, (int)GX_BASE.GX_FINISHLOADING_REQ, (int)GX_BASE.GX_FINISHLOADING_ACK, Roles("Tester", "Bob")),
                s_Round[1],
                // won, 5 gold and 6 exp more, the score from 1200 (rank 3) to 1250 (rank 2)
                Rule(GX, (int)GX_BASE.GX_END_REQ, Major.LM_BASE, (int)LM_BASE.LM_BATTLE_END_NTF_ACK, "byte:1 int:5 int:6 int:1200 int:3 int:1250 int:2"));
        }

        /// <summary>
        /// The rift from the ladder room: the rift's start reply, where no round runs, enters the
        /// rift round; its finish-loading reply seats this player and the rival, whose roles both
        /// build, and the round starts; the keys are judged on the client, and at the song's end the
        /// end reply opens the success panel.
        /// </summary>
        [Fact]
        public void Rift_EnteredFromTheLadderRoomEndsOnTheSuccess()
        {
            FromTheLadderRoom(log =>
            {
                Assert.True(StartTests.RunUntil("StateRiftGame", 10f), "the rift did not start: " + Application.loadedLevelName);
                Until(() => DanceControl.instance.startDance);
                Assert.All(Object.FindObjectsOfType<DanceRole>(), role => Assert.NotNull(Field<RoleGroup>(role, "roleGroup")));
                Keys();
                RiftStatis statis = Object.FindObjectOfType<RiftStatis>();
                Until(() => statis.items[0].activeSelf);
            },
                Identity(1),
                // the rift's room (its song), then mission 2 against Rival (head7, female, 4 stars): 8000
                // to pass, 1000 to start with and 300 bonus, rebirth for 50, 2 rebirths left
                Rule(Major.TUITU_BASE, 0, RM, (int)RM_BASE.RM_ALLINFO_ACK, Room(DANCE_MODE.DANCEMODE_FREE, "Tester")),
                Rule(Major.TUITU_BASE, 0, 1, "int:0 int:2 string:Rival string:head7 byte:1 int:4 int:8000 int:1000 int:300 int:50 int:2"),
                // the rival's parts, effects, default parts and effect items, none worn
                Rule(Major.TUITU_BASE, 2, 3, "int:0 byte:2 int:1 int:0 int:1 int:0 int:1 int:0 int:1 int:0"),
                // passed: 120 gold, 45 exp
                Rule(Major.TUITU_BASE, 4, 5, "int:0 int:120 int:45"));
        }
    }
}
