using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The dance part's jobs that no other test ran: the score mode's judge, result and help, the
    /// leader's spot changing hands, the ladder room's matching, level result and start screen,
    /// the rift and team shops' lists, and the tutorial's guide steps and round.
    /// </summary>
    [Collection("Engine")]
    public class DanceScoreLadderAndGuideJobsTests
    {
        // ---------------------------------------------------------------- score mode

        /// <summary>
        /// In score mode a note hit in the perfect window is judged perfect but keeps no combo; the
        /// judge goes to the task cards and the first note moves the cards to step 2.
        /// </summary>
        [Fact]
        public void ScoreModeJudgesAHitWithoutComboAndStepsTheTaskCards()
        {
            StartSession();
            DataShortcut.M_RoomData.ResetToGeneralType();
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            // 240 BPM: one beat a second, notes from the song's start.
            dance.danceData = "{\"songBPM\":240,\"songStartTime\":0,\"songEndTime\":60,\"songDifficulty\":1,\"slots\":{},\"ScoreTaskCount\":2}";
            room.AddComponent<DanceScoreMode>();
            try
            {
                EngineLoop.Step();
                List<string> judged = new List<string>();
                List<string> cards = new List<string>();
                List<object> steps = new List<object>();
                dance.AddEventHanlder(DanceEvent.JudgeResult, args => judged.Add((string)args[0]));
                dance.AddEventHanlder(DanceEvent.RefreshScoreStringData, args => cards.Add((string)args[0]));
                dance.AddEventHanlder(DanceEvent.CheckSetScoreString, args => steps.Add(args[0]));

                // 0.8 s into the song: 0.05 s past the beat's judging point, the perfect window.
                dance.passTime = 0.8f;
                dance.TriggerEvent(DanceEvent.NotesJudge, "{\"notesHit\":2,\"notesLevel\":2,\"revertKeysNum\":0}");

                MyJSON.JsonData result = MyJSON.JsonMapper.ToObject(judged[0]);
                Assert.Equal(0, result["grade"].ToInt());
                Assert.Equal(0, result["combo"].ToInt());
                // 100 x (level 2's group value 1.5 + the first antibond) x perfect's 1.5
                float baseScore = 100f * (1.5f + Singleton<GlobalManager>.instance.getAntibond(0)) * 1.5f;
                Assert.Equal((int)baseScore, result["baseScore"].ToInt());
                Assert.Equal((int)(baseScore + Singleton<ComboScoreManager>.instance.GetScore(0)), result["unitScore"].ToInt());
                Assert.Equal(DataShortcut.GetMyDatail().M_WorldNickName, result["UserName"].ToString());
                Assert.Equal(judged, cards);
                Assert.Equal(new object[] { 2 }, steps);
            }
            finally
            {
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// The score round's result shows each dancer's score against the target and how far from
        /// the target it ended, above or below.
        /// </summary>
        [Fact]
        public void ScoreStatisShowsEachScoreAgainstTheTarget()
        {
            // The start's texts: DANCESCORETIP2 "{0}/{1}", DANCESCORETIP1 "{0} off".
            StartSession();
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            DanceScoreStatic view = EngineLoop.Place<DanceScoreStatic>(v =>
            {
                SetField(v, "m_nowScore", DanceBattleJobsTests.Parts<UILabel>(v, "now", 2));
                SetField(v, "m_leftScore", DanceBattleJobsTests.Parts<UILabel>(v, "left", 2));
            });
            try
            {
                dance.danceData = "{\"TargetScore\":500}";
                dance.TriggerEvent(DanceEvent.StatisDance, "{\"roles\":[{\"score\":420},{\"score\":530}]}");

                UILabel[] now = Field<UILabel[]>(view, "m_nowScore");
                UILabel[] left = Field<UILabel[]>(view, "m_leftScore");
                Assert.Equal(new[] { "420/500", "530/500" }, new[] { now[0].text, now[1].text });
                Assert.Equal(new[] { "80 off", "30 off" }, new[] { left[0].text, left[1].text });
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// The target score's help shows the round's target; ticking "don't show again" is kept
        /// when it closes, so the next round's bar opens no help.
        /// </summary>
        [Fact]
        public void ScoreHelpShowsTheTargetAndKeepsTheTick()
        {
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            dance.danceData = "{\"TargetScore\":790}";
            bool had = PlayerPrefs.HasKey("NeedTargetScoreHelp");
            int saved = PlayerPrefs.GetInt("NeedTargetScoreHelp");
            PlayerPrefs.SetInt("NeedTargetScoreHelp", 0);
            DanceScoreHelp help = EngineLoop.Place<DanceScoreHelp>();
            try
            {
                EngineLoop.Step();
                Assert.Equal("790", Field<UILabel>(help, "m_targetScoreLabel").text);

                help.gameObject.SendMessage("OnSelect", true);
                help.gameObject.SendMessage("CloseView");
                Assert.Equal(1, PlayerPrefs.GetInt("NeedTargetScoreHelp"));
            }
            finally
            {
                Object.DestroyImmediate(help.gameObject);
                Object.DestroyImmediate(room);
                if (had) PlayerPrefs.SetInt("NeedTargetScoreHelp", saved);
                else PlayerPrefs.DeleteKey("NeedTargetScoreHelp");
            }
        }

        /// <summary>
        /// In a round the dancer with the highest score takes the leader's spot: once another
        /// dancer's score passes the leader's, the two glide on the frame loop into each other's
        /// places.
        /// </summary>
        [Fact]
        public void RoleManagerGlidesTheTopScorerIntoTheLeadersSpot()
        {
            StartSession();
            DataShortcut.M_RoomData.ResetToGeneralType();
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            GameObject[] roles = System.Array.ConvertAll(DanceBattleJobsTests.Dancers(4), r => r.gameObject);
            for (int i = 0; i < roles.Length; i++)
            {
                roles[i].transform.localPosition = new Vector3(i, 0, 0);
            }
            DanceRoleManager manager = EngineLoop.Place<DanceRoleManager>(v => v.roles = roles);
            try
            {
                string me = DataShortcut.GetMyDatail().M_WorldNickName;
                dance.danceData = "{\"danceType\":0,\"slots\":{\"" + me + "\":0,\"S-Bob\":1},\"roles\":{\"0\":{\"score\":0},\"1\":{\"score\":0}}}";
                EngineLoop.Step();
                dance.TriggerEvent(DanceEvent.InitData, "{\"roles\":{\"0\":{\"name\":\"Me\",\"worldName\":\"" + me + "\",\"curState\":{}},\"1\":" + DanceBattleJobsTests.Dancer("Bob", 1) + "}}");

                dance.danceData = "{\"danceType\":0,\"slots\":{\"" + me + "\":0,\"S-Bob\":1},\"roles\":{\"0\":{\"score\":100},\"1\":{\"score\":300}}}";
                dance.TriggerEvent(DanceEvent.RoleState, "{\"UserName\":\"S-Bob\",\"grade\":0,\"combo\":1,\"notesLevel\":1,\"PasName\":\"p\"}");
                for (int i = 0; i < 30; i++)
                {
                    EngineLoop.Step();
                }

                Assert.Equal(0f, roles[1].transform.localPosition.x, 3);
                Assert.Equal(1f, roles[0].transform.localPosition.x, 3);
                Assert.Equal(2f, roles[2].transform.localPosition.x, 3);
            }
            finally
            {
                Object.DestroyImmediate(manager.gameObject);
                foreach (GameObject role in roles)
                {
                    Object.DestroyImmediate(role);
                }
                Object.DestroyImmediate(room);
            }
        }

        // ---------------------------------------------------------------- ladder

        /// <summary>
        /// The ladder round's end reply opens the level result of a win within the level: the win
        /// mark, the level's icon, the star already held shown lit, the stars won left to appear,
        /// the stars past them hidden, and the extra gold.
        /// </summary>
        [Fact]
        public void LadderRoundEndShowsTheStarsWonWithinTheLevel()
        {
            StartSession();
            GameObject room = new GameObject("DanceRoom");
            room.AddComponent<DanceControl>();
            LadderLevelStatis[] panels = new LadderLevelStatis[6];
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i] = EngineLoop.Place<LadderLevelStatis>(v =>
                {
                    SetField(v, "m_CurStars", DanceBattleJobsTests.Objects(v, "star", 5));
                    SetField(v, "m_CurMaxStars", DanceBattleJobsTests.Objects(v, "outline", 5));
                    foreach (GameObject outline in Field<GameObject[]>(v, "m_CurMaxStars"))
                    {
                        outline.AddComponent<UISprite>();
                    }
                });
                panels[i].gameObject.SetActive(false);
            }
            GameObject result = new GameObject("result");
            result.SetActive(false);
            LadderStatis view = EngineLoop.Place<LadderStatis>(v =>
            {
                result.transform.SetParent(v.transform, false);
                SetField(v, "m_LadderLevelStatis", panels);
            });
            try
            {
                int trans = Singleton<GlobalManager>.instance.Ladder_trans;
                // win, extra gold, extra exp, score and rank before, score and rank now: one star to three
                Reply(MESSAGE_PROTOCOL.MSG_LM_BATTLE_END_NTF_ACK, (byte)0, 10, 0, trans, 5, 3 * trans, 4);

                Assert.True(result.activeSelf);
                LadderLevelStatis win = panels[0];
                Assert.True(win.gameObject.activeSelf);
                Assert.False(panels[1].gameObject.activeSelf);
                Assert.Equal("Shenli", Field<UISprite>(win, "m_WinFlag").spriteName);
                Assert.Equal("level1", Field<UISprite>(win, "m_CurIcon").spriteName);
                GameObject[] stars = Field<GameObject[]>(win, "m_CurStars");
                Assert.Equal(new[] { false, true, true, false, false }, System.Array.ConvertAll(stars, s => s.activeSelf));
                Assert.Equal("Icon_Star", Field<GameObject[]>(win, "m_CurMaxStars")[0].GetComponent<UISprite>().spriteName);
                Assert.True(Field<GameObject>(win, "m_ExtGet").activeSelf);
                Assert.True(Field<GameObject>(win, "m_extGold").activeSelf);
                Assert.Equal("+10", Field<UILabel>(win, "m_extTitel").text);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
                foreach (LadderLevelStatis panel in panels)
                {
                    Object.DestroyImmediate(panel.gameObject);
                }
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// Once a match is found, the ladder game's start screen shows each team's level from the
        /// start reply, and the team's server name where the player's server shows them.
        /// </summary>
        [Fact]
        public void LadderStartScreenShowsEachTeamsLevelAndServer()
        {
            StartSession();
            bool showServers = DataShortcut.M_UserData.HasLadderGSState();
            ServerInfo server = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID);
            int code = server.GSCode;
            string name = server.ShowServerName;
            server.GSCode = 77;
            server.ShowServerName = "North";
            DataShortcut.M_UserData.SetLadderGSState(1);
            LadderStartUI view = null;
            try
            {
                // error, score mode, count; per player: nickname, score, rank, team, server code
                Reply(MESSAGE_PROTOCOL.MSG_LM_PK_BATTLESTART_ACK, 0, (byte)0, (byte)2, "Ann", 40, 3, 0, 77, "Bob", 120, 9, 1, 78);
                view = EngineLoop.Place<LadderStartUI>(v =>
                {
                    UILadderLevel[] pads = { EngineLoop.Place<UILadderLevel>(), EngineLoop.Place<UILadderLevel>() };
                    foreach (UILadderLevel pad in pads)
                    {
                        pad.transform.SetParent(v.transform, false);
                    }
                    SetField(v, "m_LadderLevel", pads);
                    SetField(v, "m_LadderGS", DanceBattleJobsTests.Objects(v, "server", 2));
                    SetField(v, "m_LadderServerName", DanceBattleJobsTests.Parts<UILabel>(v, "serverName", 2));
                });

                UILadderLevel[] levels = Field<UILadderLevel[]>(view, "m_LadderLevel");
                Assert.Equal("level1", Field<UISprite>(levels[0], "m_Icon").spriteName);
                Assert.Equal("level2", Field<UISprite>(levels[1], "m_Icon").spriteName);
                Assert.True(Field<GameObject[]>(view, "m_LadderGS")[0].activeSelf);
                UILabel[] names = Field<UILabel[]>(view, "m_LadderServerName");
                Assert.Equal(new[] { "North", "" }, new[] { names[0].text, names[1].text });
            }
            finally
            {
                DataShortcut.M_UserData.SetLadderGSState((byte)(showServers ? 1 : 0));
                server.GSCode = code;
                server.ShowServerName = name;
                if (view != null)
                {
                    Object.DestroyImmediate(view.gameObject);
                }
            }
        }

        // ---------------------------------------------------------------- shops

        /// <summary>
        /// The rift shop's list, once its filter bar shows all items, has a cell for each product:
        /// the item's name and rift price; the item the player picks, not yet owned, shows its buy
        /// button in place of its name.
        /// </summary>
        [Fact]
        public void RiftShopCellsShowThePriceAndThePickedItemsBuyButton()
        {
            // the start's rift shop: its rift charm for 30 rift coins
            const int item = 225001;
            WithServer(stream =>
            {
                RiftShopListCell template = EngineLoop.Prefab<RiftShopListCell>("RiftShopListCell");
                RiftShopView view = EngineLoop.Place<RiftShopView>(v =>
                {
                    GameObject list = Field<GameObject>(v, "objShopList");
                    list.AddComponent<UIPanel>();
                    list.AddComponent<UIResourceGrid>();
                    list.AddComponent<GridIntContents>();
                    list.AddComponent<Resource>().resource = template.gameObject;
                });
                try
                {
                    // The shop's filter bar, its "All" tab pressed.
                    Trigger(GameEvent.SHOPFILTERITEMTYPEALL_CLICK);
                    Trigger(GameEvent.FILTER_CONFIRM);
                    GameObject list = Field<GameObject>(view, "objShopList");
                    int index = list.GetComponent<GridIntContents>().intContents.IndexOf(item);
                    RiftShopListCell cell = list.transform.Find(index.ToString()).GetComponent<RiftShopListCell>();
                    Assert.Equal("Rift Charm", Field<UILabel>(cell, "m_LabelItemName").text);
                    Assert.Equal("30", Field<UILabel>(cell, "m_LabelRiftCoin").text);
                    Assert.False(Field<GameObject>(cell, "m_ObjButtonBuy").activeSelf);

                    Trigger(GameEvent.SHOP_LISTCELLCONTENT_CLICK, item);
                    Assert.True(Field<GameObject>(cell, "m_ObjButtonBuy").activeSelf);
                    Assert.Equal(0f, Field<UILabel>(cell, "m_LabelItemName").alpha);
                }
                finally
                {
                    DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(template.gameObject);
                }
            });
        }

        /// <summary>
        /// In the team shop (the start's: a scene and a man's walk) the scene category previews its
        /// scene with the dancer hidden, a picked scene is the one chosen, and a motion category
        /// lists its items for the player's gender (a man's) with the dancer and the gender switch
        /// shown.
        /// </summary>
        [Fact]
        public void TeamShopCategoriesPreviewTheSceneOrShowTheDancer()
        {
            WithServer(stream =>
            {
                Assert.Equal(Gender.Male, DataShortcut.GetMyDetail().M_Gender);
                SuperTeamShopView view = EngineLoop.Place<SuperTeamShopView>();
                try
                {
                    Trigger(GameEvent.SUPERTEAMSHOP_TYPE_SELECT, (int)SuperTeamShopType.Scene);
                    Assert.True(Field<GameObject>(view, "m_ScenePreviewObj").activeSelf);
                    Assert.Equal("213001", Field<UISprite>(view, "m_ScenePreview").spriteName);
                    Assert.False(Field<GameObject>(view, "m_Gender").activeSelf);
                    Assert.Equal(new List<int> { 213001 }, Field<GridIntContents>(view, "m_GridIntContents").intContents);

                    Trigger(GameEvent.SUPERTEAMSHOP_ITEM_SELECT, 213001);
                    Assert.Equal(213001, DataShortcut.M_ShopData.m_ItemCodeSelected);

                    Trigger(GameEvent.SUPERTEAMSHOP_TYPE_SELECT, (int)SuperTeamShopType.Walk);
                    Assert.False(Field<GameObject>(view, "m_ScenePreviewObj").activeSelf);
                    Assert.True(Field<GameObject>(view, "m_Gender").activeSelf);
                    Assert.True(Field<UITexture>(view, "m_RenderShowTexture").enabled);
                    Assert.Equal(new List<int> { 213002 }, Field<GridIntContents>(view, "m_GridIntContents").intContents);
                }
                finally
                {
                    DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
                    Object.DestroyImmediate(view.gameObject);
                }
            });
        }

        // ---------------------------------------------------------------- the guide

        /// <summary>A chain of blank objects, as the scene holds it under its root; returns the last.</summary>
        static GameObject Path(GameObject root, params string[] names)
        {
            GameObject at = root;
            foreach (string name in names)
            {
                GameObject child = new GameObject(name);
                child.transform.SetParent(at.transform, false);
                at = child;
            }
            return at;
        }

        /// <summary>
        /// Runs the job with the player in the tutorial's game and the scene's guide manager on,
        /// started, and placed by the server's reply at the start's guide step with this id; then
        /// ends the guide as the return to the login does and puts all back.
        /// </summary>
        static void WithGuide(int firstStep, System.Action<System.Net.Sockets.NetworkStream, NewPlayerGuideManager, DanceControl> run)
        {
            WithServer(stream =>
            {
                GameObject room = new GameObject("DanceRoom");
                DanceControl dance = room.AddComponent<DanceControl>();
                State scene = SwitchSceneManager.instance.GetCurState();
                SetField(SwitchSceneManager.instance, "m_CurState", State.StateGuideGame);
                System.Reflection.FieldInfo single = typeof(SingletonBehaviour<NewPlayerGuideManager>)
                    .GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                object kept = single.GetValue(null);
                single.SetValue(null, null);
                NewPlayerGuideManager guide = EngineLoop.Place<NewPlayerGuideManager>(v => v.isGuide = true);
                try
                {
                    guide.StartGuide();
                    Expect(stream, (int)Major.GUIDE_BASE + (int)GUIDE_BASE.GUIDE_GET_STEP_ID_REQ);
                    Reply(MESSAGE_PROTOCOL.MSG_GUIDE_GET_STEP_ID_ACK, firstStep);
                    run(stream, guide, dance);
                }
                finally
                {
                    // Back at the login the guide ends: its steps stop listening.
                    Click(guide, "OnSceneChange", new object[] { new object[] { "StateLogin", "StateLogin" } });
                    Object.DestroyImmediate(guide.gameObject);
                    single.SetValue(null, kept);
                    SetField(SwitchSceneManager.instance, "m_CurState", scene);
                    NewGuideData.instance.ReSetData();
                    Object.DestroyImmediate(room);
                }
            });
        }

        const int StoredStep = (int)Major.GUIDE_BASE + (int)GUIDE_BASE.GUIDE_GET_SET_ID_REQ;

        /// <summary>
        /// The tutorial's beat steps as the start's guide gives them (2 to 6): the judge starts
        /// watching, the guide points at each ball of the built notes in turn and, once the player
        /// has clicked them, the notes pass; a perfect beat makes the judge jump to its step for a
        /// perfect (6, past the one for another try). Each step reached is stored on the server.
        /// </summary>
        [Fact]
        public void GuideLeadsTheBeatsBallsAndJumpsOnAPerfect()
        {
            WithGuide(2, (stream, guide, dance) =>
            {
                // The tutorial game's keyboard, as its scene holds it.
                GameObject game = new GameObject("StateGame");
                GameObject balls = Path(game, "DanceKeyboard", "Anchor - Right", "PanelBall");
                GameObject down = Path(balls, "Blue", "BlueBall");
                GameObject up = Path(balls, "Pink", "PinkBall");
                try
                {
                    Assert.Equal(3, Pop<int>(Expect(stream, StoredStep)));
                    Assert.Equal("BeatClick", guide.excutingInstruction);

                    int passed = 0;
                    dance.AddEventHanlder(DanceEvent.IsPass, args => passed++);
                    dance.TriggerEvent(DanceEvent.BuildNotesDone, "{\"level\":2,\"pasName\":\"p\",\"notes\":\"0;1\",\"perfectTime\":1,\"punishmentCount\":1}");
                    Assert.NotNull(down.GetComponent<OnGuideObj>());
                    Assert.Null(up.GetComponent<OnGuideObj>());
                    down.SendMessage("OnClick");
                    Assert.NotNull(up.GetComponent<OnGuideObj>());
                    dance.TriggerEvent(DanceEvent.JudgeResult, "{\"grade\":0,\"combo\":1}");
                    up.SendMessage("OnClick");

                    Assert.Equal(1, passed);
                    Assert.Equal(4, Pop<int>(Expect(stream, StoredStep)));
                    Assert.Equal(6, Pop<int>(Expect(stream, StoredStep)));
                    Assert.Equal("Click", guide.excutingInstruction);
                }
                finally
                {
                    Object.DestroyImmediate(game);
                }
            });
        }

        /// <summary>
        /// The start's guide begins on a task's state: it asks the server for the task list and
        /// waits; only once the list has come does it go on, through the judge's start, to the
        /// beat.
        /// </summary>
        [Fact]
        public void GuideTaskConditionWaitsForTheTaskList()
        {
            WithGuide(1, (stream, guide, dance) =>
            {
                Expect(stream, (int)Major.TASK_BASE);
                Assert.Equal("ConditionJudge", guide.excutingInstruction);

                Trigger(GameEvent.NORMALTASK_GETLIST_ACK);
                Assert.Equal(2, Pop<int>(Expect(stream, StoredStep)));
                Assert.Equal("BeatClick", guide.excutingInstruction);
            });
        }

    }
}
