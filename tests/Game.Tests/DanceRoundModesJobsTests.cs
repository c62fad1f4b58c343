using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The dance round's smaller screens: the ladder's mode switch, the tutorial keyboard and the
    /// club round's choose and approve buttons.
    /// </summary>
    [Collection("Engine")]
    public class DanceRoundModesJobsTests
    {
        /// <summary>
        /// A ladder round started in score mode shows the score widgets and hides the normal ones.
        /// </summary>
        [Fact]
        public void LadderUIShowsTheScoreWidgetsInScoreMode()
        {
            StartSession();
            GameObject normal = new GameObject("normal");
            GameObject score = new GameObject("score");
            score.SetActive(false);
            DataShortcut.M_LadderData.SetLadderScoreMode(true);
            LadderUI view = null;
            try
            {
                view = EngineLoop.Place<LadderUI>(v =>
                {
                    SetField(v, "m_NormalUIs", new[] { normal });
                    SetField(v, "m_ScoreUIs", new[] { score });
                });

                Assert.True(score.activeSelf);
                Assert.False(normal.activeSelf);
            }
            finally
            {
                DataShortcut.M_LadderData.SetLadderScoreMode(false);
                if (view != null)
                {
                    Object.DestroyImmediate(view.gameObject);
                }
                Object.DestroyImmediate(normal);
                Object.DestroyImmediate(score);
            }
        }

        /// <summary>
        /// In the tutorial, the space key is reported as usual and then tells the guide the step is
        /// passed.
        /// </summary>
        [Fact]
        public void GuideKeyboardSpaceAlsoPassesTheStep()
        {
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            DanceGuidekeyboard keyboard = DanceNoteBarJobsTests.Keyboard<DanceGuidekeyboard>();
            try
            {
                List<string> raised = new List<string>();
                dance.AddEventHanlder(DanceEvent.SpaceClick, args => raised.Add("space " + MyJSON.JsonMapper.ToObject((string)args[0])["key_down"].ToInt()));
                dance.AddEventHanlder(DanceEvent.IsPass, args => raised.Add("pass"));

                Click(keyboard, "OnSpaceClick", keyboard.keys[4]);

                Assert.Equal(new[] { "space 4", "pass" }, raised);
            }
            finally
            {
                DanceNoteBarJobsTests.Remove(keyboard);
                Object.DestroyImmediate(room);
            }
        }

        // ClubEvent is internal to the game: ChooseSwitch 305, ApproveSwitch 308, MatchChoose 302,
        // MatchApprove 303.
        const int ChooseSwitch = 305, ApproveSwitch = 308, MatchChoose = 302, MatchApprove = 303;

        /// <summary>
        /// The club round's result as its scene holds it: its panel, hidden, and the reward cards.
        /// </summary>
        internal static ClubStatis ClubResult(int cards)
        {
            return EngineLoop.Place<ClubStatis>(v =>
            {
                DanceBattleJobsTests.Objects(v, "panel", 1)[0].SetActive(false);
                foreach (UIButtonTween card in DanceBattleJobsTests.Parts<UIButtonTween>(v, "card", cards))
                {
                    card.gameObject.AddComponent<BoxCollider>();
                    v.rewardItems.Add(card.gameObject);
                }
            });
        }

            /// <summary>
        /// The club round's result: the rewards arrive, the panel opens, and the card picked gets
        /// the first reward while the others fill the other cards in order; then no card can be
        /// clicked while the reveal plays.
        /// </summary>
        [Fact]
        public void ClubStatisGivesThePickedCardTheFirstReward()
        {
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            ClubStatis view = ClubResult(3);
            GameObject panel = view.transform.GetChild(0).gameObject;
            List<GameObject> cards = view.rewardItems;
            try
            {
                // ClubStatisEvent.StatisDance, internal to the game: 500.
                dance.TriggerEvent(500, "{\"rewards\":[{\"rewardID\":11,\"times\":1,\"days\":0},{\"rewardID\":12,\"times\":2,\"days\":0},{\"rewardID\":13,\"times\":3,\"days\":7}]}");
                Assert.True(panel.activeSelf);

                Click(view, "OnRewardClick", cards[2]);

                ClubRewardsManager rewards = Singleton<ClubRewardsManager>.instance;
                Assert.Equal(new[] { 12, 13, 11 }, new[] { rewards.GetDataValueAt(0).itemCode, rewards.GetDataValueAt(1).itemCode, rewards.GetDataValueAt(2).itemCode });
                Assert.All(cards, card => Assert.False(card.GetComponent<Collider>().enabled));
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
                Object.DestroyImmediate(room);
                Singleton<ClubRewardsManager>.instance.Clear();
            }
        }
            /// <summary>
        /// The challenge round's bar: a new score of this player runs the bar on the frame loop to
        /// its share of the passing score (0.78 is the mark), and the round's end hides the panel.
        /// </summary>
        [Fact]
        public void RiftGameUIRunsTheBarToTheScoreAndHidesAtTheEnd()
        {
            StartSession();
            RiftManager rift = Singleton<RiftManager>.instance;
            rift.passingScore = 1000;
            rift.score = 0;
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            GameObject[] items = { new GameObject("head"), new GameObject("panel"), new GameObject("progress"), new GameObject("bonus") };
            UISlider slider = items[2].AddComponent<UISlider>();
            // The bar as the prefab shows it before the round.
            slider.sliderValue = 0;
            items[3].AddComponent<TweenRoll>();
            RiftGameUI view = EngineLoop.Place<RiftGameUI>(v => v.items = items);
            try
            {
                string me = DataShortcut.GetMyDatail().M_WorldNickName;
                dance.danceData = "{\"slots\":{\"" + me + "\":0},\"roles\":{\"0\":{\"score\":500}}}";
                dance.TriggerEvent(DanceEvent.RoleState, "{}");
                for (int i = 0; i < 4; i++)
                {
                    EngineLoop.Step(0.25f);
                }
                Assert.Equal(0.39f, slider.sliderValue, 3);

                dance.TriggerEvent(DanceEvent.EndDance);
                Assert.False(items[1].activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
                foreach (GameObject item in items)
                {
                    Object.DestroyImmediate(item);
                }
                Object.DestroyImmediate(room);
                rift.passingScore = 0;
            }
        }
            /// <summary>
        /// At the round's start the player's own dancer takes the leader's spot at once, trading
        /// places with the dancer that stood there; a manager that is gone moves no dancer.
        /// </summary>
        [Fact]
        public void DanceRoleManagerPutsThePlayerInTheLeadersSpot()
        {
            StartSession();
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            GameObject[] roles = new GameObject[4];
            for (int i = 0; i < roles.Length; i++)
            {
                roles[i] = new GameObject("role" + i);
                roles[i].transform.localPosition = new Vector3(i, 0, 0);
            }
            DanceRoleManager manager = EngineLoop.Place<DanceRoleManager>(v => v.roles = roles);
            try
            {
                string me = DataShortcut.GetMyDatail().M_WorldNickName;
                dance.danceData = "{\"danceType\":0,\"slots\":{\"" + me + "\":2}}";
                dance.TriggerEvent(DanceEvent.InitData);

                Assert.Equal(0f, roles[2].transform.localPosition.x);
                Assert.Equal(2f, roles[0].transform.localPosition.x);
                Assert.Equal(1f, roles[1].transform.localPosition.x);

                // A manager that is gone no longer follows the next round's start.
                Object.DestroyImmediate(manager.gameObject);
                dance.danceData = "{\"danceType\":0,\"slots\":{\"" + me + "\":3}}";
                dance.TriggerEvent(DanceEvent.InitData);
                Assert.Equal(new[] { 2f, 1f, 0f, 3f }, System.Array.ConvertAll(roles, r => r.transform.localPosition.x));
            }
            finally
            {
                if (manager != null)
                {
                    Object.DestroyImmediate(manager.gameObject);
                }
                foreach (GameObject role in roles)
                {
                    Object.DestroyImmediate(role);
                }
                Object.DestroyImmediate(room);
            }
        }
            /// <summary>
        /// A lost challenge shows the failure panel and, while resurrections remain, the retry
        /// button; retry spends one and asks the server to start again.
        /// </summary>
        [Fact]
        public void RiftStatisRetryAfterAFailureStartsAgain()
        {
            WithServer(stream =>
            {
                RiftManager rift = Singleton<RiftManager>.instance;
                rift.resurrectTimes = 1;
                GameObject room = new GameObject("DanceRoom");
                DanceControl dance = room.AddComponent<DanceControl>();
                GameObject[] items = { new GameObject("success"), new GameObject("failure"), new GameObject("again") };
                foreach (GameObject item in items)
                {
                    item.SetActive(false);
                }
                RiftStatis view = EngineLoop.Place<RiftStatis>(v => v.items = items);
                try
                {
                    dance.TriggerEvent(DanceEvent.StatisDance, "{\"result\":1}");
                    Assert.True(items[1].activeSelf);
                    Assert.True(items[2].activeSelf);
                    Assert.False(items[0].activeSelf);

                    Click(view, "OnAgainClick");
                    Expect(stream, (int)Major.TUITU_BASE);
                    Assert.Equal(0, rift.resurrectTimes);
                }
                finally
                {
                    PopupMask.instance.Remove(items[1].transform);
                    Object.DestroyImmediate(view.gameObject);
                    foreach (GameObject item in items)
                    {
                        Object.DestroyImmediate(item);
                    }
                    Object.DestroyImmediate(room);
                }
            });
        }
            /// <summary>
        /// The tutorial scores a judged hit itself: the hit's unit score is added to the player's
        /// role and the hit goes on as the player's role state.
        /// </summary>
        [Fact]
        public void GuideNetworkScoresTheHitLocally()
        {
            StartSession();
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            DanceGuideNetwork network = EngineLoop.Place<DanceGuideNetwork>();
            try
            {
                string me = DataShortcut.GetMyDatail().M_WorldNickName;
                dance.danceData = "{\"slots\":{\"" + me + "\":0},\"roles\":{\"0\":{\"score\":120}}}";
                string state = null;
                dance.AddEventHanlder(DanceEvent.RoleState, args => state = (string)args[0]);

                dance.TriggerEvent(DanceEvent.JudgeResult, "{\"grade\":0,\"combo\":3,\"notesLevel\":1,\"baseScore\":10,\"unitScore\":30,\"PasName\":\"p\"}");

                Assert.Equal(150, MyJSON.JsonMapper.ToObject(dance.danceData)["roles"]["0"]["score"].ToInt());
                Assert.Equal(me, MyJSON.JsonMapper.ToObject(state)["UserName"].ToString());
            }
            finally
            {
                Object.DestroyImmediate(network.gameObject);
                Object.DestroyImmediate(room);
            }
        }
            /// <summary>
        /// The ladder round's result opens the panel, and once the ladder's result time has passed
        /// the screen goes back to the ladder by itself.
        /// </summary>
        [Fact]
        public void LadderStatisOpensAndGoesBackToTheLadder()
        {
            StartSession();
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            GameObject panel = new GameObject("panel");
            panel.SetActive(false);
            LadderStatis view = EngineLoop.Place<LadderStatis>(v => panel.transform.parent = v.transform);
            try
            {
                List<object[]> scenes = null;
                GroupsFamilyTasksAndWeddingJobsTests.WithoutSceneChange(() => scenes = Listen(GameEvent.ROOM_GOTO, () =>
                {
                    // The round has run a while when its result comes.
                    EngineLoop.Step(1f);
                    dance.TriggerEvent(DanceEvent.StatisDance, "{\"win_flag\":1,\"ext_gold\":0,\"ext_exp\":0}");
                    Assert.True(panel.activeSelf);
                    EngineLoop.Step(10f);
                    EngineLoop.Step(10f);
                    EngineLoop.Step(10f);
                    EngineLoop.Step(10f);
                }));

                Assert.Single(scenes);
                Assert.Equal(State.StateLadder, (State)scenes[0][0]);
            }
            finally
            {
                Object.DestroyImmediate(view.gameObject);
                Object.DestroyImmediate(room);
            }
        }
    }
}
