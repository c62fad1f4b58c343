using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The dance round's own widgets on its hub: the keyboard, the score mode's bar and task cards,
    /// and the stage scene switch.
    /// </summary>
    [Collection("Engine")]
    public class DanceRoundWidgetsJobsTests
    {
        /// <summary>
        /// A note key pressed tells the round which key it was and the anti-cheat channel too; the
        /// round's switch hides the keys and its beat flag turns the beat key's collider off.
        /// </summary>
        [Fact]
        public void KeyboardReportsTheNoteKeyAndFollowsTheRoundsSwitches()
        {
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            DanceKeyboard keyboard = DanceNoteBarJobsTests.Keyboard<DanceKeyboard>();
            try
            {
                string pressed = null;
                object pressedKey = null;
                dance.AddEventHanlder(DanceEvent.NoteClick, args => { pressed = (string)args[0]; pressedKey = args[1]; });
                List<object[]> reported = Listen(GameEvent.ANTIPLUG_KEYBOARD, () => Click(keyboard, "OnNoteClickLEFT"));

                Assert.Equal(1, MyJSON.JsonMapper.ToObject(pressed)["key_down"].ToInt());
                Assert.Same(keyboard.keys[1], pressedKey);
                Assert.Single(reported);
                Assert.Equal(1, (int)reported[0][0]);

                dance.TriggerEvent(DanceEvent.SwitchKeyboard, "{\"show\":false}");
                Assert.All(keyboard.keys, key => Assert.False(key.activeSelf));

                dance.TriggerEvent(DanceEvent.BeatCanClick, "{\"canBeat\":false}");
                Assert.False(keyboard.keys[4].GetComponent<BoxCollider>().enabled);
            }
            finally
            {
                DanceNoteBarJobsTests.Remove(keyboard);
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>A keyboard that is gone no longer follows the round's switch: its keys stay shown.</summary>
        [Fact]
        public void AGoneKeyboardNoLongerFollowsTheRoundsSwitch()
        {
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            DanceKeyboard keyboard = DanceNoteBarJobsTests.Keyboard<DanceKeyboard>();
            try
            {
                Object.DestroyImmediate(keyboard.gameObject);
                dance.TriggerEvent(DanceEvent.SwitchKeyboard, "{\"show\":false}");
                Assert.All(keyboard.keys, key => Assert.True(key.activeSelf));
            }
            finally
            {
                DanceNoteBarJobsTests.Remove(keyboard);
                Object.DestroyImmediate(room);
            }
        }

        static string Tasks(int a, int b, int c)
        {
            return "[{\"taskId\":" + a + ",\"score\":100},{\"taskId\":" + b + ",\"score\":-50},{\"taskId\":" + c + ",\"score\":30}]";
        }

        /// <summary>
        /// A score-mode round: the target score shows on the bar, the first step's task cards are
        /// set, this player's judged grades tick the first card, and once the card's beats are all
        /// in, its score is added and the bar runs to it on the frame loop.
        /// </summary>
        [Fact]
        public void ScoreModeTicksTheTaskCardAndAddsItsScoreToTheBar()
        {
            // The start's task cards 1 to 3 (their arranges "01", "22" and "4").
            StartSession();
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            PlayerPrefs.SetInt("NeedTargetScoreHelp", 1);
            DanceSingleScore[] cards = new DanceSingleScore[3];
            DanceScore bar = EngineLoop.Place<DanceScore>(v =>
            {
                for (int i = 0; i < cards.Length; i++)
                {
                    cards[i] = EngineLoop.Place<DanceSingleScore>(card => SetField(card, "m_target", new[] { new GameObject("t0").AddComponent<UISprite>(), new GameObject("t1").AddComponent<UISprite>() }));
                }
                SetField(v, "m_singleScore", cards);
                SetField(v, "m_targetTip", new GameObject("targetTip").AddComponent<TweenPosition>());
                // The number as the prefab shows it before the round.
                Field<UILabel>(v, "m_nowProgressLabel").text = "0";
            });
            try
            {
                string me = DataShortcut.GetMyDatail().M_WorldNickName;
                dance.SetDanceData("TargetScore", 790);
                dance.TriggerEvent(DanceEvent.GetTargetScore);
                Assert.Equal("790", Field<UILabel>(bar, "m_targetScoreLabel").text);
                Assert.Equal("/790", Field<UILabel>(bar, "m_targetProgressLabel").text);

                dance.TriggerEvent(DanceEvent.SetScoreStringData,
                    "{\"step\":2,\"index\":{\"0\":" + Tasks(2, 3, 1) + "}}",
                    "{\"step\":1,\"index\":" + Tasks(1, 2, 3) + "}");
                Assert.Equal("P", Field<UISprite[]>(cards[0], "m_target")[0].spriteName);
                Assert.Equal("+100", Field<UILabel>(cards[0], "m_retLabel").text);
                Assert.Equal(2, dance.GetDanceData("ScoreTaskCount").ToInt());

                dance.TriggerEvent(DanceEvent.RefreshScoreStringData, "{\"grade\":0,\"UserName\":\"" + me + "\"}");
                dance.TriggerEvent(DanceEvent.RefreshScoreStringData, "{\"grade\":1,\"UserName\":\"" + me + "\"}");
                Assert.True(cards[0].GetComplete());
                Assert.False(cards[1].GetComplete());
                Assert.Equal("hui", Field<UISprite>(cards[1], "m_DiBan").spriteName);

                dance.TriggerEvent(DanceEvent.RefreshScoreStringScoreData, "{\"nowScore\":200,\"UserName\":\"" + me + "\"}");
                Assert.Equal(200, Singleton<DanceScoreMgr>.instance.GetNowScore());
                dance.TriggerEvent(DanceEvent.CompleteScoreStringData);
                for (int i = 0; i < 4; i++)
                {
                    EngineLoop.Step(0.25f);
                }
                Assert.Equal("300", Field<UILabel>(bar, "m_nowProgressLabel").text);
                Assert.Equal(0.3f, Field<UISlider>(bar, "m_scoreSlider").sliderValue, 3);
                Assert.Equal("jindulan", Field<UISprite>(bar, "m_foreground").spriteName);

                dance.TriggerEvent(DanceEvent.CheckSetScoreString, 2);
                Assert.Equal(2, cards[0].GetTaskId());
            }
            finally
            {
                Object.DestroyImmediate(bar.gameObject);
                Object.DestroyImmediate(Field<UITweener>(bar, "m_targetTip").gameObject);
                foreach (DanceSingleScore card in cards)
                {
                    if (card != null)
                    {
                        foreach (UISprite target in Field<UISprite[]>(card, "m_target"))
                        {
                            Object.DestroyImmediate(target.gameObject);
                        }
                        Object.DestroyImmediate(card.gameObject);
                    }
                }
                Object.DestroyImmediate(room);
                PlayerPrefs.DeleteKey("NeedTargetScoreHelp");
            }
        }

        /// <summary>
        /// The stage scene placed in a round publishes the saved hide flag; the player's switch to
        /// hide it is published and saved back to the settings when the round's scene closes; a
        /// scene that is gone no longer follows the switch.
        /// </summary>
        [Fact]
        public void StageSceneSwitchIsPublishedAndSavedOnClose()
        {
            StartSession();
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            int saved = DataShortcut.M_GetGameSettingData.M_HideSceneFlag;
            DataShortcut.M_GetGameSettingData.SetHideSceneFlag(0);
            DanceScene scene = EngineLoop.Place<DanceScene>();
            try
            {
                Assert.Equal(0, dance.GetDanceData("scene_flag").ToInt());
                EngineLoop.Step();
                dance.TriggerEvent(DanceEvent.SwitchScene, "{\"show\":false}");
                Assert.Equal(1, dance.GetDanceData("scene_flag").ToInt());
                Object.DestroyImmediate(scene.gameObject);
                Assert.Equal(1, DataShortcut.M_GetGameSettingData.M_HideSceneFlag);
                // A scene that is gone no longer follows the switch.
                dance.TriggerEvent(DanceEvent.SwitchScene, "{\"show\":true}");
                Assert.Equal(1, dance.GetDanceData("scene_flag").ToInt());
            }
            finally
            {
                if (scene != null)
                {
                    Object.DestroyImmediate(scene.gameObject);
                }
                DataShortcut.M_GetGameSettingData.SetHideSceneFlag(saved);
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// A team battle round: the start panel for two players shows on the round's data, the
        /// bar on the notes' start, and the players' scores from the server's playing replies add
        /// up per team on the labels and the bar's split on the frame loop.
        /// </summary>
        [Fact]
        public void BattleBarSharesTheTeamsScoresFromThePlayingReplies()
        {
            StartSession();
            string me = DataShortcut.GetMyDatail().M_WorldNickName;
            GameObject room = new GameObject("BattleRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            if (SingletonBehaviour<DanceNetwork>.instance == null)
            {
                room.AddComponent<DanceNetwork>();
            }
            MyJSON.JsonData data = MyJSON.JsonMapper.ToObject("{\"roleCount\":2,\"roles\":{\"0\":{\"score\":0},\"1\":{\"worldName\":\"S-Bob\",\"score\":0}},\"red_team\":[0],\"blue_team\":[1]}");
            data["roles"]["0"]["worldName"] = me;
            dance.danceData = data.ToJson();
            BattleGameUI view = EngineLoop.Place<BattleGameUI>(v =>
            {
                SetField(v, "m_StartUI", new[] { new GameObject("start2"), new GameObject("start4") });
                Field<UILabel>(v, "m_RedScore").text = "0";
                Field<UILabel>(v, "m_BlueScore").text = "0";
            });
            GameObject[] starts = Field<GameObject[]>(view, "m_StartUI");
            foreach (GameObject start in starts)
            {
                start.SetActive(false);
            }
            try
            {
                dance.TriggerEvent(DanceEvent.InitData, dance.danceData);
                Assert.True(starts[0].activeSelf);
                Assert.False(starts[1].activeSelf);
                GameObject blood = Field<GameObject>(view, "m_BloodUI");
                blood.SetActive(false);
                dance.TriggerEvent(DanceEvent.StartNotes);
                Assert.True(blood.activeSelf);

                Reply(MESSAGE_PROTOCOL.MSG_GX_PLAYING_ACK, (byte)0, me, (byte)0, 1, 300, 1, "pas");
                Reply(MESSAGE_PROTOCOL.MSG_GX_PLAYING_ACK, (byte)1, "S-Bob", (byte)0, 1, 100, 1, "pas");
                for (int i = 0; i < 4; i++)
                {
                    EngineLoop.Step(0.25f);
                }
                Assert.Equal("300", Field<UILabel>(view, "m_RedScore").text);
                Assert.Equal("100", Field<UILabel>(view, "m_BlueScore").text);
                Assert.Equal(0.75f, Field<UISlider>(view, "m_BloodProgressBar").sliderValue, 3);

                dance.TriggerEvent(DanceEvent.EndDance);
                Assert.False(blood.activeSelf);
            }
            finally
            {
                foreach (GameObject start in starts)
                {
                    Object.DestroyImmediate(start);
                }
                Object.DestroyImmediate(view.gameObject);
                Object.DestroyImmediate(room);
            }
        }

        /// <summary>
        /// A team battle's score bars: the target shows on both sides, and a player's score goes
        /// to the side of that player's team, its sprite picked by the tenths of the way to the
        /// target.
        /// </summary>
        [Fact]
        public void BattleScoreBarsShowEachTeamsPlayerAgainstTheTarget()
        {
            StartSession();
            GameObject room = new GameObject("BattleRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            dance.danceData = "{\"TargetScore\":1000,\"roles\":{\"0\":{\"worldName\":\"S-Ann\"},\"1\":{\"worldName\":\"S-Bob\"}},\"red_team\":[0],\"blue_team\":[1]}";
            PlayerPrefs.SetInt("NeedTargetScoreHelp", 1);
            DanceBattleScore bars = EngineLoop.Place<DanceBattleScore>(v =>
            {
                SetField(v, "m_targetTip", new GameObject("targetTip").AddComponent<TweenPosition>());
                SetField(v, "m_nowProgressLabel", DanceBattleJobsTests.Parts<UILabel>(v, "now", 2));
                SetField(v, "m_targetProgressLabel", DanceBattleJobsTests.Parts<UILabel>(v, "target", 2));
                SetField(v, "m_scoreSlider", DanceBattleJobsTests.Parts<UISlider>(v, "slider", 2));
                SetField(v, "m_foreground", DanceBattleJobsTests.Parts<UISprite>(v, "foreground", 2));
                SetField(v, "m_particles", DanceBattleJobsTests.Parts<ParticleSystem>(v, "particle", 2));
                SetField(v, "m_masterZone", DanceBattleJobsTests.Objects(v, "zone", 2));
            });
            try
            {
                dance.TriggerEvent(DanceEvent.GetTargetScore);
                UILabel[] now = Field<UILabel[]>(bars, "m_nowProgressLabel");
                Assert.Equal("/1000", Field<UILabel[]>(bars, "m_targetProgressLabel")[1].text);
                Assert.Equal("0", now[1].text);

                dance.TriggerEvent(DanceEvent.RefreshScoreStringScoreData, "{\"nowScore\":800,\"UserName\":\"S-Bob\"}");
                for (int i = 0; i < 4; i++)
                {
                    EngineLoop.Step(0.25f);
                }
                Assert.Equal("0", now[0].text);
                Assert.Equal("800", now[1].text);
                Assert.Equal("8", Field<UISprite[]>(bars, "m_foreground")[1].spriteName);
                Assert.Equal(0.8f, Field<UISlider[]>(bars, "m_scoreSlider")[1].sliderValue, 3);
            }
            finally
            {
                Object.DestroyImmediate(Field<UITweener>(bars, "m_targetTip").gameObject);
                Object.DestroyImmediate(bars.gameObject);
                Object.DestroyImmediate(room);
                PlayerPrefs.DeleteKey("NeedTargetScoreHelp");
            }
        }
    }
}
