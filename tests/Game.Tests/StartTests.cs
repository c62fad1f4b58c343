using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The start against the server stand-ins (example/): the update (version answered, nothing to
    /// patch, config tables downloaded and read), the login handshake into the community scene, a
    /// new player's role creation on the way in, and the scenes entered from the community with what
    /// the start places there.
    /// </summary>
    [Collection("Engine")]
    public class StartTests
    {
        // Steps the start a frame at a time until the scene is loaded and its load has ended (the next
        // start then begins with no load half done), or the game time is up.
        internal static bool RunUntil(string scene, float seconds)
        {
            Func<bool> there = () => Application.loadedLevelName == scene && Singleton<SwitchSceneManager>.instance.IsIdle();
            for (float end = Time.time + seconds; Time.time < end && !there(); ) Program.Run(1f / 30f);
            return there();
        }

        // Enters the wedding room 5 from the community, as its entrance does, and waits for its scene.
        internal static void EnterWedding()
        {
            SceneEnterParams enter = new SceneEnterParams();
            enter.EnterRoom(5, "");
            Trigger(GameEvent.ROOM_GOTO, State.StateWedding, enter);
            Assert.True(RunUntil("StateWedding", 10f), "did not reach the wedding: " + Application.loadedLevelName);
        }

        // A reply file line: the request MAJOR MINOR answered with the reply minor and its fields.
        internal static string Rule(Major major, int request, int reply, string fields)
        {
            return (int)major + " " + request + " => " + (int)major + " " + reply + " " + fields;
        }

        // The start with the lobby's replies (or the named example reply file's) and these more, stepped into the
        // community; then the job, which can read the start's log (the requests the server read); the log is handed on.
        internal static string InTheCommunity(Action<Func<string>> job, params string[] replies)
        {
            return InTheCommunity("lobby.replies", job, replies);
        }

        internal static string InTheCommunity(string replyFile, Action<Func<string>> job, params string[] replies)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, File.ReadAllLines(TestSetup.Example(replyFile)).Concat(replies));
            try
            {
                return WithLog(log => TestSetup.WithFreshStart(() =>
                {
                    using (Program.StartServers(file, TestSetup.Example("data")))
                    {
                        Program.Boot();
                        Assert.True(RunUntil("StateInterActiveCommunity", 40f), "did not reach the community: " + Application.loadedLevelName);
                        job(log);
                    }
                }));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // Runs the job with the start's console output (the game's log and the stand-ins') kept, which the
        // job can read as it goes; the whole is handed on.
        internal static string WithLog(Action<Func<string>> run)
        {
            TextWriter error = Console.Error, output = Console.Out;
            StringWriter log = new StringWriter();
            TextWriter both = TextWriter.Synchronized(log);
            Console.SetError(both);
            Console.SetOut(both);
            try
            {
                run(() => { lock (both) return log.ToString(); });
            }
            finally
            {
                Console.SetError(error);
                Console.SetOut(output);
            }
            return log.ToString();
        }

        [Fact]
        public void UpdateThenLogin_EnterTheCommunity()
        {
            string log = WithLog(_ => TestSetup.WithFreshStart(() =>
            {
                using (Program.StartServers(TestSetup.Example("lobby.replies"), TestSetup.Example("data")))
                {
                    Program.Boot();

                    Assert.True(RunUntil("StateLogin", 20f), "update did not reach the login: " + Application.loadedLevelName);
                    Assert.True(File.Exists(VersionConfig.GetServerListFileName()));
                    Assert.Equal("Loading...", GameMainControl.instance.M_DiscreteTips[1]);

                    Assert.True(RunUntil("StateInterActiveCommunity", 20f), "login did not reach the community: " + Application.loadedLevelName);
                    Program.Run(1f);
                    Assert.Equal("Tester", DataShortcut.GetMyDatail().M_NickName);
                    Assert.Equal(1, Msg.serverID);
                    // The own role is built to the end: it takes over the scene's audio listener.
                    var roles = Field<System.Collections.Generic.Dictionary<uint, RoleActionBase>>(Object.FindObjectOfType<InterActiveCreateFactoryView>(), "m_PlayerBases");
                    Assert.NotNull(roles[1001].GetComponent<AudioListener>());
                    Assert.False(GameMainControl.instance.GetComponent<AudioListener>().enabled);
                }
            }));
            Assert.DoesNotContain("Exception", log);
        }

        /// <summary>A report goes to the report server that the start's server list names.</summary>
        [Fact]
        public void ReportFromTheCommunity_ReachesTheServerListsReportServer()
        {
            string log = InTheCommunity(_ =>
            {
                Trigger(GameEvent.REPORT_VIEW_CREATE, ReportType.HeadPhoto, "Ann", 42, "hello all", "1700000000", "a;b;");
                ReportView view = EngineLoop.Place<ReportView>();
                view.gameObject.SendMessage("OnReportClick");
                Program.Run(1f);
            });
            Assert.Contains("[http] POST /report (", log);
        }

        [Fact]
        public void LevelThreePlayer_GetsTheWorldUid_ThenEntersTheCommunity()
        {
            string log = InTheCommunity("level3.replies", readLog =>
            {
                // A mahjong room (server 1, room 77, the start's stake channel 3) seats the player; its ready
                // request carries the world uid.
                Reply(MESSAGE_PROTOCOL.MSG_MAHJONG_FAST_OPEN_ACK, Concat(new object[] { 0, (short)1, 3, 1, 77, "", (byte)0, (byte)1 },
                    MahjongTests.Seat(0, 0, 1, 0u, "Tester", Gender.Male)));
                // The scene change that the room's reply goes on with ends (no room scene is placed).
                for (float end = Time.time + 10f; Time.time < end && !Singleton<SwitchSceneManager>.instance.IsIdle(); ) Program.Run(1f / 30f);
                MahjongRoomData room = DataShortcut.M_MahjongRoomData;
                MahjongRoomMsg.OnRoomReadyReq(room.M_ServerId, room.M_RoomId, room.M_MyUid, 1);
                for (int i = 0; i < 100 && !readLog().Contains("request 25000 101"); i++) System.Threading.Thread.Sleep(20);
            });
            // server 1, room 77, uid 7001 (as the world-init reply gave it), ready
            Assert.Contains("fields: 01-00-00-00-4D-00-00-00-59-1B-00-00-01", log);
        }

        /// <summary>The new player, given a name from the start's name table at each press of the random-name
        /// button, types his own, creates the role and enters the community.</summary>
        [Fact]
        public void NewPlayer_GetsRandomNames_CreatesTheRole_ThenEntersTheCommunity()
        {
            TestSetup.WithFreshStart(() =>
            {
                using (Program.StartServers(TestSetup.Example("newplayer.replies"), TestSetup.Example("data")))
                {
                    Program.Boot();

                    Assert.True(RunUntil("StateNewPlayerNew", 40f), "login did not reach the role creation: " + Application.loadedLevelName);
                    Program.Run(0.5f);
                    NewPlayerNewView view = Object.FindObjectOfType<NewPlayerNewView>();
                    Assert.Equal(Gender.Female, Field<RoleGroup>(view, "m_RoleGroupFemale").GetMainGender());
                    UIInput name = Field<UIInput>(view, "m_InputName");
                    // Each press joins a prefix and a name of the table's rows (the joining symbol is empty).
                    for (int press = 0; press < 2; press++)
                    {
                        Field<UIEventListener>(view, "m_ButtonRandomName").SendMessage("OnClick");
                        Assert.Matches("^(Sunny|Lucky)?(Max|Leo|Lily|Mia)(Sunny|Lucky)?$", name.text);
                    }

                    Field<UIInput>(view, "m_InputName").SendMessage("OnInput", "Tester\n");
                    Field<UIEventListener>(view, "m_ButtonFemale").SendMessage("OnClick");
                    Program.Run(1f);
                    Assert.Equal(Gender.Female, Field<RoleGroup>(view, "m_RoleGroupSelected").GetMainGender());
                    Field<UIEventListener>(view, "m_ButtonConfirmGender").SendMessage("OnClick");

                    Assert.True(RunUntil("StateInterActiveCommunity", 20f), "role creation did not reach the community: " + Application.loadedLevelName);
                    Assert.Equal(Gender.Female, DataShortcut.GetMyDatail().M_Gender);
                }
            });
        }

        /// <summary>The community's camera rig follows the player's own role, its pivot at the camera's
        /// distance from it.</summary>
        [Fact]
        public void Community_CameraFollowsTheOwnRole()
        {
            InTheCommunity(log =>
            {
                CameraSetting camera = Object.FindObjectOfType<CameraSetting>();
                Program.Run(2f);
                Transform role = Field<System.Collections.Generic.Dictionary<uint, RoleActionBase>>(Object.FindObjectOfType<InterActiveCreateFactoryView>(), "m_PlayerBases")[1001].transform;
                // The pivot stands back from the role by the camera's distance, raised by its offset.
                Vector3 back = new Vector3(camera.offset.x, camera.offset.y, camera.offset.z - camera.distance);
                Assert.Equal(back.magnitude, Vector3.Distance(camera.transform.GetChild(0).position, role.position), 3);
            });
        }

        /// <summary>Entered from the community, the hall asks for the private talk path (794).</summary>
        [Fact]
        public void CommunityHall_AsksForTheTalkPath()
        {
            InTheCommunity(log =>
            {
                Trigger(GameEvent.ROOM_GOTO, State.StateCommunityHall);
                Assert.True(RunUntil("StateCommunityHall", 10f), "did not reach the hall: " + Application.loadedLevelName);
                Program.Run(0.5f);
                Assert.Contains("[server] request 700 94 ", log());
                Assert.DoesNotContain("Exception", log());
            });
        }

        /// <summary>Entered from the community, the wedding room 5 seats the couple (the player hosting in
        /// seat 0, Bob in seat 1) on the seats that the start gives the scene, the master icon over the host's.</summary>
        [Fact]
        public void Wedding_SeatsTheCoupleOnTheScenesSeats()
        {
            // RM_INTO_ACK: result, a wedding room (type 1) "Hall", mode, master slot, map and song with their
            // flags, its 50 slot states (the global table's default), then two users: slot, ready, nickname,
            // sex, level, server code, user index, member and vip level, no worn items.
            string room = "int:0 byte:1 int:5 string:Hall byte:0 byte:0 int:0 byte:0 int:0 byte:0 byte:0 "
                + string.Concat(Enumerable.Repeat("byte:0 ", 50)) + "byte:2 "
                + "byte:0 byte:0 string:Tester byte:1 ushort:1 int:0 int:1001 byte:0 byte:0 byte:0 "
                + "byte:1 byte:0 string:Bob byte:0 ushort:1 int:0 int:1002 byte:0 byte:0 byte:0";
            InTheCommunity(log =>
            {
                try
                {
                    EnterWedding();
                    Program.Run(0.5f);
                    StateWedding wedding = Object.FindObjectOfType<StateWedding>();
                    Assert.Same(wedding.transform, Field<Transform[]>(wedding, "m_SlotNodes")[1].parent);
                    Assert.NotNull(Field<RoleGroup[]>(wedding, "m_RoleGroups")[1]);
                    Assert.True(Field<Transform>(wedding, "m_MasterIcon").gameObject.activeSelf);
                }
                finally
                {
                    DataShortcut.M_RoomData.Reset();
                    DataShortcut.M_WeddingData.Reset();
                }
            }, Rule(Major.RM_BASE, (int)RM_BASE.RM_INTO_REQ, (int)RM_BASE.RM_INTO_ACK, room));
        }

        /// <summary>Entered from the community, the ladder room asks for its tasks and the season and shows
        /// the player's level from the start's ladder levels; the team's master starts the matching (the
        /// identity check asks nothing) and cancels it.</summary>
        [Fact]
        public void Ladder_AsksForTheTasks_TheMasterStartsAndCancelsTheMatching()
        {
            Major lm = Major.LM_BASE;
            InTheCommunity(log =>
            {
                try
                {
                    Trigger(GameEvent.ROOM_GOTO, State.StateLadder);
                    Assert.True(RunUntil("StateLadder", 10f), "did not reach the ladder: " + Application.loadedLevelName);
                    Program.Run(0.5f);
                    StateLadder room = Object.FindObjectOfType<StateLadder>();
                    Assert.Equal(1200, DataShortcut.M_LadderTaskData.GetLadderScore());
                    Assert.Equal("Icon_Qinglvsai", room.m_gameTitleSprite.spriteName);
                    // The level pad shows the start's first ladder level, which a score of 50 is in.
                    Assert.Equal("level1", Field<UISprite>(Field<UILadderLevel>(room, "m_LadderLevel"), "m_Icon").spriteName);
                    Assert.True(DataShortcut.M_LadderData.IsSelfMaster());

                    room.gameObject.SendMessage("ClickStartMatch");
                    Program.Run(0.5f);
                    Assert.True(room.m_pipeiing.activeSelf);
                    Assert.False(room.m_startPipei.activeSelf);

                    room.gameObject.SendMessage("OnCancelMatchClicked");
                    Program.Run(0.5f);
                    Assert.False(room.m_pipeiing.activeSelf);
                    Assert.True(room.m_startPipei.activeSelf);
                }
                finally
                {
                    DataShortcut.M_LadderData.Reset();
                }
            }, LadderRoom.Concat(new[] {
                // the identity check: result 0, the ladder's, nothing to check
                Rule(Major.IDENTIFY_CODE_BASE, (int)IDENTIFY_CODE_BASE.IDENTIFY_CODE_LIST_REQ, (int)IDENTIFY_CODE_BASE.IDENTIFY_CODE_LIST_ACK, "int:0 byte:0 byte:0"),
                Rule(lm, (int)LM_BASE.LM_START_MATCH_REQ, (int)LM_BASE.LM_START_MATC_ACK, "int:0"),
                Rule(lm, (int)LM_BASE.LM_STOP_MATCH_REQ, (int)LM_BASE.LM_STOP_MATCH_ACK, "int:0") }).ToArray());
        }

        // The ladder room's replies, left from the community: the tasks, the season and the team.
        internal static readonly string[] LadderRoom =
        {
            // ladder score, refreshes left, no tasks
            Rule(Major.LM_BASE, (int)LM_BASE.LM_TASK_INTO_SCREEN_REQ, (int)LM_BASE.LM_TASK_INTO_SCREEN_ACK, "int:1200 int:3 byte:0"),
            // season 5 (next 5), the couples' season, started, an hour left, score 50, rank 3
            Rule(Major.LM_BASE, (int)LM_BASE.LM_STARTVIEW_REQ, (int)LM_BASE.LM_STARTVIEW_ACK, "int:5 int:5 byte:" + (int)SeasonType.ETTKirin_SEASON_COUPLE + " byte:1 int:3600 int:50 int:3"),
            // the team: master slot 0, one member, the player (server code 0, gender 0, no parts)
            Rule(Major.LM_BASE, (int)LM_BASE.LM_STARTVIEW_REQ, (int)LM_BASE.LM_TEAM_ENTER_ACK, "byte:0 byte:1 string:Tester int:0 byte:0 byte:0"),
        };
    }
}
