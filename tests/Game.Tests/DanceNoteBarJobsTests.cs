using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The dance round's note bar: the notes built from the note asset, the keys pressed on them,
    /// the hit judged by the dance mode, the reversed notes and their chooser.
    /// </summary>
    [Collection("Engine")]
    public class DanceNoteBarJobsTests
    {
        const string NoteAsset = "Tradition (Dark_Ball)";
        const string NoteKey = NoteAsset + "+" + NoteAsset;
        // The arrows in the order of the keys (up, left, down, right), then their reversed ones.
        static readonly string[] ArrowNames = { "up", "left", "down", "right", "upR", "leftR", "downR", "rightR" };

        /// <summary>
        /// A dance room with the note bar as the dance scene holds it (its panels, the ball's
        /// progress tween, the heartbeat animation), the note tables of the plain difficulty (a
        /// level-3 step "up left down", then a level -4 finish move, looped from the second) and
        /// the note asset (an arrow sprite and a hit animation) as its loaded bundle holds it.
        /// </summary>
        sealed class NoteBar : System.IDisposable
        {
            public readonly GameObject room = new GameObject("DanceRoom");
            public readonly DanceControl dance;
            public readonly GameObject[] items = new GameObject[11];
            public readonly DanceNotes notes;
            readonly GameObject asset;
            readonly Dictionary<string, AssetManager<GameObject>.Asset> assets;
            readonly List<System.Action> restore = new List<System.Action>();

            public NoteBar(int counterkey = 0)
            {
                dance = room.AddComponent<DanceControl>();
                // The song as the round's music gives it: a beat of 1 s, the notes from 1 s on.
                dance.danceData = "{\"danceMode\":0,\"songBPM\":240,\"songStartTime\":1,\"songEndTime\":60,\"songDifficulty\":1,\"songNotes\":100}";
                Swap(Field<Dictionary<int, List<int>>>(DancePathManager.instance, "m_notePath"), 1, new List<int> { 3, -4 });
                DancePathManager.DancePathModel path = DancePathManager.instance[1];
                DancePathManager.instance.AddInformation(1, new DancePathManager.DancePathModel { id = 1, loopPoint = 2 });
                restore.Add(() => { DancePathManager.instance.Remove(1); if (path != null) DancePathManager.instance.AddInformation(1, path); });
                Dictionary<int, List<DanceListManager.Pas>> pas = Field<Dictionary<int, List<DanceListManager.Pas>>>(DanceListManager.instance, "m_notePas");
                Swap(pas, 3, new List<DanceListManager.Pas> { new DanceListManager.Pas { pasLvl = 3, pasName = "Step3", notes = new[] { 0, 1, 2 }, counterkey = counterkey } });
                Swap(pas, -4, new List<DanceListManager.Pas> { new DanceListManager.Pas { pasLvl = -4, pasName = "Show", notes = new[] { 3, 3, 0, 1 } } });

                // The stand-in's bundles give blank assets, without the note's two children: the
                // asset is held as AssetManager holds a bundle already loaded.
                asset = EngineLoop.Prefab<Transform>(NoteAsset).gameObject;
                EngineLoop.Prefab<UISprite>("arrow").transform.SetParent(asset.transform, false);
                EngineLoop.Prefab<UISpriteAnimation>("hit").transform.SetParent(asset.transform, false);
                assets = Field<Dictionary<string, AssetManager<GameObject>.Asset>>(AssetManager<GameObject>.instance, "_assets");
                assets[NoteKey] = new AssetManager<GameObject>.Asset { name = NoteKey, asset = asset, isDone = true };

                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = new GameObject("item" + i);
                    if (i >= 2 && i <= 9)
                    {
                        items[i].AddComponent<UISprite>();
                    }
                }
                items[1].AddComponent<UIGrid>();
                items[4].AddComponent<TweenScale>();
                items[5].AddComponent<Animation>().clip = new AnimationClip { name = "HeartBeat", length = 1f };
                notes = EngineLoop.Place<DanceNotes>(v =>
                {
                    v.items = items;
                    v.noteSpriteNames = ArrowNames;
                });
            }

            void Swap<K, V>(Dictionary<K, V> table, K key, V value)
            {
                bool had = table.TryGetValue(key, out V old);
                table[key] = value;
                restore.Add(() => { if (had) table[key] = old; else table.Remove(key); });
            }

            /// <summary>The arrow sprite of each note built, in the grid's order.</summary>
            public string[] Arrows()
            {
                Transform grid = items[1].transform;
                string[] names = new string[grid.childCount];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = grid.GetChild(i).GetChild(0).GetComponent<UISprite>().spriteName;
                }
                return names;
            }

            public void Dispose()
            {
                Object.DestroyImmediate(notes.gameObject);
                assets.Remove(NoteKey);
                Object.DestroyImmediate(asset);
                foreach (GameObject item in items)
                {
                    Object.DestroyImmediate(item);
                }
                Object.DestroyImmediate(room);
                restore.ForEach(a => a());
            }
        }

        internal static T Keyboard<T>() where T : DanceKeyboard
        {
            return EngineLoop.Place<T>(v =>
            {
                v.keys = new GameObject[5];
                for (int i = 0; i < 5; i++)
                {
                    v.keys[i] = new GameObject("key" + i);
                }
                v.keys[4].AddComponent<BoxCollider>();
            });
        }

        internal static void Remove(DanceKeyboard keyboard)
        {
            foreach (GameObject key in keyboard.keys)
            {
                Object.DestroyImmediate(key);
            }
            Object.DestroyImmediate(keyboard.gameObject);
        }

        /// <summary>
        /// The round's notes are made from the note table when the round's data comes, and the
        /// build puts one note of the note asset a step in the bar, each with its key's arrow;
        /// the level shows, the heartbeat runs at the beat, and the mode is told the step's
        /// level, keys and its beats (the finish move next gives four beats of punishment). The
        /// click-mode switch to three fingers turns the notes a quarter.
        /// </summary>
        [Fact]
        public void DanceNotesBuildsTheRoundsNotesFromTheNoteAsset()
        {
            StartSession();
            using (NoteBar bar = new NoteBar())
            {
                string done = null;
                bar.dance.AddEventHanlder(DanceEvent.BuildNotesDone, args => done = (string)args[0]);

                bar.dance.TriggerEvent(DanceEvent.InitData, "{\"sequenceSeed\":7}");
                bar.dance.TriggerEvent(DanceEvent.StartNotes, "{\"oneBeatTime\":0.5}");
                bar.dance.TriggerEvent(DanceEvent.BuildNotes);

                Assert.Equal(new[] { "up", "left", "down" }, bar.Arrows());
                Assert.True(bar.items[0].activeSelf);
                Assert.Equal("3", bar.items[8].GetComponent<UISprite>().spriteName);
                Assert.Equal(20f, bar.items[5].GetComponent<Animation>()["HeartBeat"].speed);
                MyJSON.JsonData built = MyJSON.JsonMapper.ToObject(done);
                Assert.Equal(3, built["level"].ToInt());
                Assert.Equal("0;1;2", built["notes"].ToString());
                Assert.Equal(1, built["perfectTime"].ToInt());
                Assert.Equal(4, built["punishmentCount"].ToInt());

                bar.dance.TriggerEvent(DanceEvent.ChangeClickMode, DanceUI.ClickMode.ThreeFingers);
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(270f, bar.items[1].transform.GetChild(i).localEulerAngles.z, 2);
                }
            }
        }

        /// <summary>
        /// A round on the frame loop: the mode builds the notes at the song's notes time, the
        /// keyboard's keys light the notes they match, and the space pressed just after the
        /// beat's hitting point is judged a perfect with its combo and score (what the round's
        /// network sends on); the bar puts the notes away showing the next step's level.
        /// </summary>
        [Fact]
        public void KeyPressesHitTheNotesAndTheModeJudgesTheHit()
        {
            StartSession();
            DataShortcut.M_RoomData.ResetToGeneralType();
            using (NoteBar bar = new NoteBar())
            {
                MyJSON.JsonData data = MyJSON.JsonMapper.ToObject(bar.dance.danceData);
                data["slots"] = MyJSON.JsonMapper.ToObject("{}");
                data["slots"][DataShortcut.GetMyDatail().M_WorldNickName] = 0;
                bar.dance.danceData = data.ToJson();
                bar.room.AddComponent<DanceMode>();
                DanceKeyboard keyboard = Keyboard<DanceKeyboard>();
                try
                {
                    string judged = null;
                    bar.dance.AddEventHanlder(DanceEvent.JudgeResult, args => judged = (string)args[0]);
                    bar.dance.TriggerEvent(DanceEvent.InitData, "{\"sequenceSeed\":7}");
                    // As the round's network raises it on the server's start.
                    bar.dance.TriggerEvent(DanceEvent.StartDance);
                    for (int i = 0; i < 20 && bar.Arrows().Length == 0; i++)
                    {
                        EngineLoop.Step(0.25f);
                    }

                    Click(keyboard, "OnNoteClickUP");
                    Click(keyboard, "OnNoteClickLEFT");
                    Assert.Equal(new[] { "up1", "left1", "down" }, bar.Arrows());
                    Click(keyboard, "OnNoteClickDOWN");
                    // The beat's hitting point is at 0.75 of it.
                    bar.dance.passTime = 1.8f;
                    Click(keyboard, "OnSpaceClick", keyboard.keys[4]);

                    MyJSON.JsonData result = MyJSON.JsonMapper.ToObject(judged);
                    Assert.Equal(0, result["grade"].ToInt());
                    Assert.Equal(1, result["combo"].ToInt());
                    Assert.Equal((int)(100f * (2f + GlobalManager.instance.getAntibond(0)) * 1.5f), result["baseScore"].ToInt());
                    Assert.Equal(3, result["notesLevel"].ToInt());
                    Assert.Equal("Step3", result["PasName"].ToString());
                    Assert.False(bar.items[1].activeSelf);
                    Assert.Equal("4", bar.items[8].GetComponent<UISprite>().spriteName);
                }
                finally
                {
                    Remove(keyboard);
                }
            }
        }

        static GlobalManager.GlobalData SetGlobal(string key, string value)
        {
            GlobalManager.GlobalData old = GlobalManager.instance[key];
            GlobalManager.instance.AddInformation(key, new GlobalManager.GlobalData { key = key, value = value });
            return old;
        }

        static void RestoreGlobal(string key, GlobalManager.GlobalData old)
        {
            GlobalManager.instance.Remove(key);
            if (old != null)
            {
                GlobalManager.instance.AddInformation(key, old);
            }
        }

        /// <summary>
        /// Runs the job in a plain room for a player at the reverse-notes level of the global table
        /// with the given reverse pick, then puts the pick and the level back.
        /// </summary>
        static void WithReverseNotes(byte diff, System.Action run)
        {
            StartSession();
            DataShortcut.M_RoomData.ResetToGeneralType();
            byte saved = DataShortcut.M_DanceData.M_RevertModeDiff;
            DataShortcut.M_DanceData.SetRevertModeDiff(diff);
            UserDetail me = DataShortcut.GetMyDatail();
            ushort level = me.M_Level;
            me.SetLevel((ushort)GlobalManager.instance.opposite_notes_open);
            try
            {
                run();
            }
            finally
            {
                DataShortcut.M_DanceData.SetRevertModeDiff(saved);
                me.SetLevel(level);
            }
        }

        /// <summary>
        /// The reverse-difficulty chooser shows when the notes start for a player at the
        /// reverse-notes level; a pick in it is kept for the next notes and told to the round; the
        /// round's end hides it.
        /// </summary>
        [Fact]
        public void RevertChooserShowsAtTheNotesAndKeepsThePick()
        {
            WithReverseNotes(0, () =>
            {
                GameObject room = new GameObject("DanceRoom");
                DanceControl dance = room.AddComponent<DanceControl>();
                PanelRevertMode panel = EngineLoop.Place<PanelRevertMode>(p =>
                {
                    p.revertGameObject = DanceBattleJobsTests.Objects(p, "mode", 3);
                    p.revertGameObject[0].AddComponent<UIButtonTween>();
                    p.pngList = DanceBattleJobsTests.Parts<UISprite>(p, "word", 3);
                    p.iconList = DanceBattleJobsTests.Parts<UISprite>(p, "icon", 3);
                    p.bg = DanceBattleJobsTests.Parts<UISprite>(p, "bg", 3);
                });
                DanceRevertDiff view = EngineLoop.Place<DanceRevertDiff>(v => v.panelChoose = panel);
                try
                {
                    string selected = null;
                    dance.AddEventHanlder(DanceEvent.SelectDiff, args => selected = (string)args[0]);
                    Assert.False(panel.gameObject.activeSelf);

                    dance.TriggerEvent(DanceEvent.StartNotes, "{\"oneBeatTime\":1}");
                    Assert.True(panel.gameObject.activeSelf);
                    panel.selectDialog(panel.revertGameObject[0]);
                    panel.selectDialog(panel.revertGameObject[2]);
                    Assert.Equal(2, DataShortcut.M_DanceData.M_RevertModeDiff);
                    Assert.Equal(2, MyJSON.JsonMapper.ToObject(selected)["selectDiff"].ToInt());
                    Assert.Equal("revert2", panel.iconList[0].spriteName);

                    dance.TriggerEvent(DanceEvent.EndDance);
                    Assert.False(panel.gameObject.activeSelf);
                }
                finally
                {
                    Object.DestroyImmediate(view.gameObject);
                    Object.DestroyImmediate(panel.gameObject);
                    Object.DestroyImmediate(room);
                }
            });
        }

        static void Press(NoteBar bar, int key)
        {
            bar.dance.TriggerEvent(DanceEvent.NoteClick, "{\"key_down\":" + key + "}", null);
        }

        /// <summary>
        /// Reversed notes: at the reverse-notes level the bar takes the partly reversed pattern;
        /// with the "same count" pick a step shows its counter-key count of arrows reversed while
        /// its keys stay its own; a wrong key puts the reversed arrows back and starts again; the
        /// space tells the judge the hits and how many were reversed.
        /// </summary>
        [Fact]
        public void ReversedNotesKeepTheStepsKeysAndTellTheJudgeTheirCount()
        {
            WithReverseNotes(1, () =>
            {
                using (NoteBar bar = new NoteBar(2))
                {
                    string judged = null;
                    bar.dance.AddEventHanlder(DanceEvent.NotesJudge, args => judged = (string)args[0]);
                    bar.dance.TriggerEvent(DanceEvent.InitData, "{\"sequenceSeed\":7}");
                    bar.dance.TriggerEvent(DanceEvent.StartNotes, "{\"oneBeatTime\":1}");
                    bar.dance.TriggerEvent(DanceEvent.BuildNotes);
                    string[] shown = bar.Arrows();
                    Assert.Equal(2, shown.Count(a => a.EndsWith("R")));
                    Assert.Equal(new[] { "up", "left", "down" }, shown.Select(a => a.TrimEnd('R')));

                    Press(bar, 0);
                    Press(bar, 3);
                    Assert.Equal(shown, bar.Arrows());
                    Press(bar, 0);
                    Press(bar, 1);
                    Press(bar, 2);
                    Assert.All(bar.Arrows(), a => Assert.EndsWith("1", a));

                    bar.dance.TriggerEvent(DanceEvent.SpaceClick);
                    MyJSON.JsonData judge = MyJSON.JsonMapper.ToObject(judged);
                    Assert.Equal(new[] { 3, 3, 2 }, new[] { judge["notesHit"].ToInt(), judge["notesLevel"].ToInt(), judge["revertKeysNum"].ToInt() });
                }
            });
        }

        /// <summary>
        /// The judge grades the space by its offset from the beat's hitting point (0.75 of the
        /// beat): perfect up to 0.1 s after it, great from 0.1 s before to 0.23 s after, then cool
        /// and bad, and a miss beyond; only perfects run the combo on; a step not wholly hit is a
        /// miss however timed; reversed keys add their antibond to the step's value.
        /// </summary>
        [Fact]
        public void TheJudgeGradesTheSpaceByItsOffsetFromTheHittingPoint()
        {
            StartSession();
            DataShortcut.M_RoomData.ResetToGeneralType();
            GlobalManager.GlobalData antibond = SetGlobal("antibond_2", "0.5");
            GameObject room = new GameObject("DanceRoom");
            DanceControl dance = room.AddComponent<DanceControl>();
            // Beats of 2 s from 1 s on: the first one's hitting point is at 2.5 s.
            dance.danceData = "{\"songBPM\":120,\"songStartTime\":1,\"songEndTime\":60,\"songDifficulty\":1}";
            room.AddComponent<DanceMode>();
            try
            {
                EngineLoop.Step();
                List<string> judged = new List<string>();
                dance.AddEventHanlder(DanceEvent.JudgeResult, args =>
                {
                    MyJSON.JsonData result = MyJSON.JsonMapper.ToObject((string)args[0]);
                    judged.Add(result["grade"].ToInt() + "/" + result["combo"].ToInt() + "/" + result["baseScore"].ToInt());
                });
                foreach (float offset in new[] { 0.05f, 0.05f, -0.05f, 0.3f, 0.45f, -0.45f })
                {
                    dance.passTime = 2.5f + offset;
                    dance.TriggerEvent(DanceEvent.NotesJudge, "{\"notesHit\":3,\"notesLevel\":3,\"revertKeysNum\":0}");
                }
                dance.passTime = 2.55f;
                dance.TriggerEvent(DanceEvent.NotesJudge, "{\"notesHit\":2,\"notesLevel\":3,\"revertKeysNum\":0}");
                dance.TriggerEvent(DanceEvent.NotesJudge, "{\"notesHit\":3,\"notesLevel\":3,\"revertKeysNum\":2}");

                Assert.Equal(new[] { "0/1/300", "0/2/300", "1/0/200", "2/0/140", "3/0/60", "4/0/0", "4/0/0", "0/1/375" }, judged);
            }
            finally
            {
                Object.DestroyImmediate(room);
                RestoreGlobal("antibond_2", antibond);
            }
        }
    }
}
