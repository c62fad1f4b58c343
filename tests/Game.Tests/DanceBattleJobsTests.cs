using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The team battle round: its start panel, the provoke beats of its mode and its result panels.
    /// </summary>
    [Collection("Engine")]
    public class DanceBattleJobsTests
    {
        /// <summary>Widgets of a placed view, as children of it, so that they go with it.</summary>
        internal static T[] Parts<T>(Component view, string name, int count) where T : Component
        {
            T[] parts = new T[count];
            for (int i = 0; i < count; i++)
            {
                GameObject part = new GameObject(name + i);
                part.transform.parent = view.transform;
                parts[i] = part.AddComponent<T>();
            }
            return parts;
        }

        internal static GameObject[] Objects(Component view, string name, int count)
        {
            return System.Array.ConvertAll(Parts<Transform>(view, name, count), t => t.gameObject);
        }

        /// <summary>
        /// The round's dancers of slots 0 up, as its scene holds them.
        /// </summary>
        internal static DanceRole[] Dancers(int count)
        {
            DanceRole[] roles = new DanceRole[count];
            for (int i = 0; i < count; i++)
            {
                string slot = i.ToString();
                roles[i] = EngineLoop.Place<DanceRole>(v => v.flags = new[] { slot });
            }
            return roles;
        }

        static string Player(string name, int team, int score, int grade)
        {
            return "{\"team\":" + team + ",\"score\":" + score + ",\"nickname\":\"" + name + "\",\"head\":\"head" + name + "\",\"headframe\":2,"
                + "\"combo\":3,\"grade\":" + grade + ",\"gsCode\":0,\"memId\":9}";
        }

        /// <summary>
        /// The round's results for four dancers open the two-a-side panel: the team with the higher
        /// total (blue, 320 to 150) fills the winner's slots, its total shows as the winning score,
        /// this player can't be added as a friend and a rival's button asks to add them.
        /// </summary>
        [Fact]
        public void BattleStatisOpensTheTwoASidePanelWithTheWinnersFirst()
        {
            StartSession();
            string me = DataShortcut.GetMyDatail().M_NickName;
            GameObject room = new GameObject("BattleRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            BattleScoreStatis solo = EngineLoop.Place<BattleScoreStatis>();
            BattleScoreStatis pairs = Program.ScorePanel<BattleScoreStatis>(4);
            BattleStatis view = EngineLoop.Place<BattleStatis>(v => SetField(v, "m_BattleScoreStatis", new[] { solo, pairs }));
            try
            {
                string roles = "[" + Player(me, 0, 100, 1) + "," + Player("Bob", 1, 300, 0) + "," + Player("Cid", 0, 50, 1) + "," + Player("Dan", 1, 20, 1) + "]";
                dance.TriggerEvent(DanceEvent.StatisDance, "{\"roles\":" + roles + "}");

                Assert.True(pairs.gameObject.activeSelf);
                UILabel[] nicknames = Field<UILabel[]>(pairs, "m_Nicknames");
                Assert.Equal(new[] { "Bob", me, "Dan", "Cid" }, System.Array.ConvertAll(nicknames, l => l.text));
                Assert.Equal("300", Field<UILabel[]>(pairs, "m_Scores")[0].text);
                Assert.Equal("320", Field<UILabel[]>(pairs, "m_WinScores")[0].text);
                Assert.Equal("150", Field<UILabel>(pairs, "m_LoseScore").text);
                Assert.Equal(0f, Field<UISprite[]>(pairs, "m_Grades")[0].alpha);
                Assert.Equal("S", Field<UISprite[]>(pairs, "m_Grades")[1].spriteName);
                Assert.True(Field<GameObject[]>(pairs, "m_FirstObjs")[0].activeSelf);
                Assert.False(Field<GameObject[]>(pairs, "m_FirstObjs")[1].activeSelf);

                UIButton[] buttons = Field<UIButton[]>(pairs, "m_AddFriendBtns");
                Assert.False(buttons[1].isEnabled);
                List<object[]> added = Listen(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, () => buttons[0].gameObject.SendMessage("OnClick"));
                Assert.Equal("Bob", Assert.Single(added)[0]);
                Assert.False(buttons[0].gameObject.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
                Object.DestroyImmediate(pairs.gameObject);
                Object.DestroyImmediate(solo.gameObject);
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// In the ladder's score mode the results go to the score mode's panel, whatever the number
        /// of dancers, with each score shown against the target; the team nearer the target wins:
        /// 50 against a target of 60 beats 80.
        /// </summary>
        [Fact]
        public void BattleStatisInScoreModeOpensTheScorePanel()
        {
            StartSession();
            GameObject room = new GameObject("BattleRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            dance.danceData = "{\"TargetScore\":60}";
            BattleScoreStatis solo = Program.ScorePanel<BattleScoreStatis>(2);
            BattleScoreModeStatis score = Program.ScorePanel<BattleScoreModeStatis>(2);
            BattleStatis view = EngineLoop.Place<BattleStatis>(v =>
            {
                SetField(v, "m_BattleScoreStatis", new[] { solo });
                SetField(v, "m_ScoreModeStatis", score);
            });
            DataShortcut.M_LadderData.SetLadderScoreMode(true);
            try
            {
                dance.TriggerEvent(DanceEvent.StatisDance, "{\"roles\":[" + Player("Ann", 0, 50, 1) + "," + Player("Bob", 1, 80, 1) + "]}");

                Assert.True(score.gameObject.activeSelf);
                Assert.False(solo.gameObject.activeSelf);
                Assert.Equal("50/60", Field<UILabel[]>(score, "m_Scores")[0].text);
                Assert.True(Field<GameObject[]>(score, "m_FirstObjs")[0].activeSelf);
                Assert.False(Field<GameObject[]>(score, "m_FirstObjs")[1].activeSelf);
            }
            finally
            {
                DataShortcut.M_LadderData.SetLadderScoreMode(false);
                Object.DestroyImmediate(view.gameObject);
                Object.DestroyImmediate(score.gameObject);
                Object.DestroyImmediate(solo.gameObject);
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// Two a side in the ladder's score mode on the two-place score panel: the results open
        /// with the first of each team in its place, and the winner's and loser's labels show how
        /// far each team's total (70 and 80 against a target of 60) ended from the target.
        /// </summary>
        [Fact]
        public void ScoreModeTwoASideShowsEachTeamsTotalOffTheTarget()
        {
            StartSession();
            GameObject room = new GameObject("BattleRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            dance.danceData = "{\"TargetScore\":60}";
            BattleScoreModeStatis score = Program.ScorePanel<BattleScoreModeStatis>(2);
            BattleStatis view = EngineLoop.Place<BattleStatis>(v => SetField(v, "m_ScoreModeStatis", score));
            DataShortcut.M_LadderData.SetLadderScoreMode(true);
            try
            {
                string roles = "[" + Player("Ann", 0, 50, 1) + "," + Player("Bob", 1, 40, 1) + "," + Player("Cid", 0, 20, 1) + "," + Player("Dan", 1, 40, 1) + "]";
                dance.TriggerEvent(DanceEvent.StatisDance, "{\"roles\":" + roles + "}");

                Assert.True(score.gameObject.activeSelf);
                Assert.Equal(new[] { "50/60", "40/60" }, System.Array.ConvertAll(Field<UILabel[]>(score, "m_Scores"), l => l.text));
                Assert.Equal("10 off", Field<UILabel[]>(score, "m_WinScores")[0].text);
                Assert.Equal("20 off", Field<UILabel>(score, "m_LoseScore").text);
            }
            finally
            {
                DataShortcut.M_LadderData.SetLadderScoreMode(false);
                Object.DestroyImmediate(view.gameObject);
                Object.DestroyImmediate(score.gameObject);
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// A drawn two-dancer round shows the draw's objects, and a side with one dancer hides the
        /// second dancer's place on each side.
        /// </summary>
        [Fact]
        public void BattleScoreStatisShowsADrawAndHidesTheEmptyPlaces()
        {
            StartSession();
            BattleScoreStatis panel = Program.ScorePanel<BattleScoreStatis>(2);
            try
            {
                panel.StatisDance(MyJSON.JsonMapper.ToObject("[" + Player("Ann", 0, 200, 1) + "," + Player("Bob", 1, 200, 1) + "]"));

                GameObject[] first = Field<GameObject[]>(panel, "m_FirstObjs");
                GameObject[] second = Field<GameObject[]>(panel, "m_SecondObjs");
                Assert.Equal(new[] { false, true, false, true }, new[] { first[0].activeSelf, first[1].activeSelf, second[0].activeSelf, second[1].activeSelf });
                Assert.Equal(new[] { "Ann", "Bob" }, System.Array.ConvertAll(Field<UILabel[]>(panel, "m_Nicknames"), l => l.text));
                GameObject[] players = Field<GameObject[]>(panel, "m_Players");
                Assert.Equal(new[] { true, true, false, false }, System.Array.ConvertAll(players, p => p.activeSelf));
            }
            finally
            {
                Object.DestroyImmediate(panel.gameObject);
            }
        }

        /// <summary>
        /// The round's data opens the start panel (the two-dancer one for two roles), which shows
        /// the red dancer left and the blue right over the mask, and closes itself, taking the mask
        /// away, once its tweens have played.
        /// </summary>
        [Fact]
        public void BattleStartShowsTheTwoTeamsAndClosesAfterItsTweens()
        {
            StartSession();
            GameObject room = new GameObject("BattleRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            dance.danceData = "{\"roleCount\":2,\"roles\":{\"0\":{\"name\":\"Ann\",\"head\":\"h0\",\"headframe\":3},\"1\":{\"name\":\"Bob\",\"head\":\"h1\",\"headframe\":4}},\"red_team\":[0],\"blue_team\":[1]}";
            BattleStartUI start = EngineLoop.Place<BattleStartUI>(v =>
            {
                v.gameObject.SetActive(false);
                SetField(v, "m_Heads", Parts<UIPhoto>(v, "head", 2));
                SetField(v, "m_Headframe", Parts<UISprite>(v, "frame", 2));
                SetField(v, "m_Nicknames", Parts<UILabel>(v, "nickname", 2));
                Parts<TweenScale>(v, "tween", 1)[0].duration = 0.5f;
            });
            GameObject four = new GameObject("start4");
            four.SetActive(false);
            BattleGameUI game = EngineLoop.Place<BattleGameUI>(v => SetField(v, "m_StartUI", new[] { start.gameObject, four }));
            try
            {
                dance.TriggerEvent(DanceEvent.InitData, dance.danceData);

                Assert.True(start.gameObject.activeSelf);
                Assert.False(four.activeSelf);
                Assert.Equal(new[] { "Ann", "Bob" }, System.Array.ConvertAll(Field<UILabel[]>(start, "m_Nicknames"), l => l.text));
                Assert.Equal("4", Field<UISprite[]>(start, "m_Headframe")[1].spriteName);
                Assert.Same(start.transform, PopupMask.instance.top);

                for (int i = 0; i < 6; i++)
                {
                    EngineLoop.Step(0.25f);
                }
                Assert.False(start.gameObject.activeSelf);
                Assert.NotSame(start.transform, PopupMask.instance.top);
            }
            finally
            {
                Object.DestroyImmediate(game.gameObject);
                Object.DestroyImmediate(start.gameObject);
                Object.DestroyImmediate(four);
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// A battle round on the frame loop: the note that the battle table names as a provoke note
        /// (the path's first) switches the notes off, three quarters into that beat the teams are
        /// told to provoke, once, and the next note switches the notes back on.
        /// </summary>
        [Fact]
        public void BattleModeProvokesOnTheTablesNoteAndThenPlaysOn()
        {
            // The start's battle table: the round's songs (type 4) provoke on the path's first note.
            WithServer(stream =>
            {
                DataShortcut.M_RoomData.ResetToGeneralType();

                GameObject room = new GameObject("BattleRoom");
                DanceControl dance = room.AddComponent<DanceControl>();
                MyJSON.JsonData data = MyJSON.JsonMapper.ToObject("{\"songBPM\":240,\"songStartTime\":6,\"songEndTime\":30,\"songDifficulty\":2,\"slots\":{},\"red_team\":[0],\"blue_team\":[1]}");
                data["slots"][DataShortcut.GetMyDatail().M_WorldNickName] = 0;
                dance.danceData = data.ToJson();
                if (SingletonBehaviour<DanceNetwork>.instance == null)
                {
                    room.AddComponent<DanceNetwork>();
                }
                room.AddComponent<DanceBattleMode>();
                // The note bar's answer to each build: a one-note step.
                dance.AddEventHanlder(DanceEvent.BuildNotes, args => dance.TriggerEvent(DanceEvent.BuildNotesDone,
                    "{\"level\":1,\"pasName\":\"p\",\"punishmentCount\":1,\"perfectTime\":1}"));
                List<string> seen = new List<string>();
                dance.AddEventHanlder(DanceEvent.SwitchNotes, args => seen.Add(MyJSON.JsonMapper.ToObject((string)args[0])["show"].ToBoolean() ? "on" : "off"));
                // BattleEvent is internal to the game: its ProvokeDance, by name.
                object provoke = System.Enum.Parse(typeof(DanceControl).Assembly.GetType("BattleEvent"), "ProvokeDance");
                dance.AddEventHanlder(provoke, args => seen.Add("provoke:" + (dance.passTime - 6f)));
                try
                {
                    EngineLoop.Step();
                    Reply(MESSAGE_PROTOCOL.MSG_GX_DANCE_START_ACK);
                    // Up to the next note: no note bar here judges a beat that nobody played.
                    for (int i = 0; i < 40 && seen.Count < 3; i++)
                    {
                        EngineLoop.Step(0.25f);
                    }

                    Assert.Equal(3, seen.Count);
                    Assert.Equal("off", seen[0]);
                    Assert.StartsWith("provoke:0.7", seen[1]);
                    Assert.Equal("on", seen[2]);
                }
                finally
                {
                    Object.DestroyImmediate(room);
                }
            });
        }

        internal static string Dancer(string name, int sex)
        {
            return "{\"name\":\"" + name + "\",\"worldName\":\"S-" + name + "\",\"sex\":" + sex + ",\"gsCode\":0,\"diamondvip\":0,\"vip_level\":0,"
                + "\"defaultParts\":[],\"parts\":[],\"partsEft\":[],\"effectItems\":[],\"curState\":0}";
        }

        /// <summary>
        /// A two-against-one round: the dancers stand on their team's places, the provoke gives the
        /// team ahead (red, 300 to 100) the winner's icon and the other the loser's, and at the
        /// notes' end the winning pair moves to the front places, in turned order, the loser behind;
        /// in the ladder's score mode the team nearer the target score wins.
        /// </summary>
        [Fact]
        public void BattleRolesStandProvokeAndEndOnTheirSidesPlaces()
        {
            StartSession();
            // The start's battle table: the win and lose motions of the round's songs (type 4).
            GameObject room = new GameObject("BattleRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            dance.danceData = "{\"songDifficulty\":1,\"roles\":{\"0\":{\"score\":0},\"1\":{\"score\":0},\"2\":{\"score\":0}},\"red_team\":[0,1],\"blue_team\":[2]}";
            Transform[] danceSlots = null, endSlots = null;
            BattleRoleControl control = EngineLoop.Place<BattleRoleControl>(v =>
            {
                SetField(v, "m_MaleMotions", new[] { "win", "lose", "end1", "end2" });
                SetField(v, "m_FemaleMotions", new[] { "win", "lose", "end1", "end2" });
                SetField(v, "m_WinIcon", "winIcon");
                SetField(v, "m_LoseIcon", "loseIcon");
                danceSlots = Parts<Transform>(v, "danceSlot", 6);
                endSlots = Parts<Transform>(v, "endSlot", 8);
                for (int i = 0; i < 8; i++)
                {
                    endSlots[i].position = new Vector3(0, 0, i + 1);
                    if (i < 6) danceSlots[i].position = new Vector3(i + 1, 0, 0);
                }
                SetField(v, "m_DanceSlots", danceSlots);
                SetField(v, "m_EndSlots", endSlots);
            });
            DanceRole[] roles = Dancers(3);
            try
            {
                // The dancers sign up as they start.
                EngineLoop.Step();
                dance.TriggerEvent(DanceEvent.InitData, "{\"roles\":{\"0\":" + Dancer("Ann", 0) + ",\"1\":" + Dancer("Bea", 0) + ",\"2\":" + Dancer("Cid", 1) + "}}");
                Assert.Equal(danceSlots[2].position, roles[0].transform.position);
                Assert.Equal(danceSlots[3].position, roles[1].transform.position);
                Assert.Equal(danceSlots[1].position, roles[2].transform.position);

                dance.danceData = dance.danceData.Replace("\"0\":{\"score\":0}", "\"0\":{\"score\":300}").Replace("\"2\":{\"score\":0}", "\"2\":{\"score\":100}");
                List<string> icons = new List<string>();
                dance.AddEventHanlder(DanceEvent.DanceGetExpression, args =>
                {
                    MyJSON.JsonData icon = MyJSON.JsonMapper.ToObject((string)args[0]);
                    icons.Add(icon["slot"].ToInt() + ":" + icon["expression"]);
                });
                dance.TriggerEvent(System.Enum.Parse(typeof(DanceControl).Assembly.GetType("BattleEvent"), "ProvokeDance"));
                Assert.Equal(new[] { "2:loseIcon", "0:winIcon", "1:winIcon" }, icons);

                dance.TriggerEvent(DanceEvent.EndNotes);
                Assert.Equal(endSlots[6].position, roles[0].transform.position);
                Assert.Equal(endSlots[4].position, roles[1].transform.position);
                Assert.Equal(endSlots[1].position, roles[2].transform.position);

                // In the ladder's score mode the team nearer the target wins: blue, 100 against 120.
                DataShortcut.M_LadderData.SetLadderScoreMode(true);
                dance.danceData = dance.danceData.Replace("\"songDifficulty\":1", "\"songDifficulty\":1,\"TargetScore\":120");
                dance.TriggerEvent(DanceEvent.EndNotes);
                Assert.Equal(endSlots[2].position, roles[0].transform.position);
                Assert.Equal(endSlots[0].position, roles[1].transform.position);
            }
            finally
            {
                DataShortcut.M_LadderData.SetLadderScoreMode(false);
                foreach (DanceRole role in roles)
                {
                    Object.DestroyImmediate(role.gameObject);
                }
                Object.DestroyImmediate(control.gameObject);
                Object.DestroyImmediate(room);
            }
        }
    }
}
