using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.JobHelpers;

namespace Game.Tests
{
    /// <summary>
    /// The system controllers that GameMainControl keeps for the whole run (number input, buy
    /// panel, sounds and music), and the update asking for a patch that the version answer names.
    /// </summary>
    [Collection("Engine")]
    public class SystemJobsTests
    {
        static GameMainControl Main()
        {
            if (GameMainControl.instance == null) new GameObject("GameMainControl").AddComponent<GameMainControl>();
            if (SingletonBehaviour<AssetUpdate>.instance == null) EngineLoop.Fill(new GameObject("AssetUpdate").AddComponent<AssetUpdate>());
            return GameMainControl.instance;
        }

        internal static T[] Widgets<T>(int count) where T : MonoBehaviour
        {
            T[] widgets = new T[count];
            for (int i = 0; i < count; i++) widgets[i] = EngineLoop.Place<T>();
            return widgets;
        }

        /// <summary>The keypad opens on a caller's value; digits and delete change it and OK hands it back.</summary>
        [Fact]
        public void NumberInputChangesTheValueAndOkHandsItBack()
        {
            GameObject prompt = new GameObject("prompt");
            prompt.tag = "Prompt";
            UIButtonMessage[] digits = Widgets<UIButtonMessage>(10);
            string value = "3";
            int confirmed = -1;
            try
            {
                Main().GetNumberInputDlg().PopNumberInputDlg(Vector3.zero, () => confirmed = int.Parse(value),
                    () => value = value.Substring(0, value.Length - 1), digit => value += digit);
                NumberInputView view = EngineLoop.Place<NumberInputView>(v => SetField(v, "numberTriggerGroup", digits));

                digits[4].SendMessage("OnClick");
                digits[7].SendMessage("OnClick");
                view.SendMessage("OnDeleteClick");
                digits[2].SendMessage("OnClick");
                view.SendMessage("OnOkClick");

                Assert.Equal(342, confirmed);
                Assert.True(view == null);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(prompt);
                foreach (UIButtonMessage digit in digits) UnityEngine.Object.DestroyImmediate(digit.gameObject);
            }
        }

        /// <summary>The buy panel opened for an item sends the buy request of its product on confirm.</summary>
        [Fact]
        public void BuyPanelSendsTheBuyRequestOfTheItemsProduct()
        {
            // The start's shop sells its red coat (product 301001) for 50 gold.
            StartSession();
            Main();
            GameObject popup = new GameObject("popup");
            popup.tag = "PopupNode";
            try
            {
                WithServer(stream =>
                {
                    GameMainControl.instance.GetPanelBuySystem().ShowPanelBuy(201001, ShopType.Normal);
                    PanelbuySingleView view = EngineLoop.Place<PanelbuySingleView>(v =>
                    {
                        SetField(v, "btnProductTypes", Widgets<UICheckbox>(4));
                        SetField(v, "labelProductNames", Widgets<UILabel>(4));
                    });
                    Trigger(GameEvent.SHOP_SINGLEBUYCONFIRM_CLICK);

                    Message msg = Expect(stream, (int)Major.SH_BASE + (int)SH_BASE.SH_BUYITEM_REQ);
                    int productId = 0;
                    msg.Pop(ref productId);
                    Assert.Equal(301001, productId);
                    Assert.True(view == null);
                }, session: false);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(popup);
            }
        }

        /// <summary>
        /// A sound asked for plays on its own source. The music starts on a table track as login
        /// asks, and the mahjong scene switches it to that scene's track (5000).
        /// </summary>
        [Fact]
        public void SoundPlaysOnASourceAndTheMusicSwitchesForTheMahjongScene()
        {
            Main().GetSoundSystem().Play("ButtonClick", 0.5f);
            EngineLoop.Step();
            EngineLoop.Step();
            AudioSource sound = Array.Find(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "ButtonClick");
            Assert.NotNull(sound);
            Assert.Equal(0.5f, sound.volume);

            // The start's song table: its background song 1. The community scene's music bar.
            StartSession();
            MusicPlayView bar = EngineLoop.Place<MusicPlayView>();
            try
            {
                // A track of the table's background songs (the queue is made once, from the table).
                System.Collections.Generic.List<string> lobby = Played(() => Trigger(GameEvent.MUSICPLAY_PLAY_CLICK, 0));
                Assert.NotEmpty(lobby);
                Assert.DoesNotContain("5000", lobby);
                // The stand-in's blank clips end at once, so the player moves on by itself: what the
                // mahjong scene's request switches is the track being played.
                Trigger(GameEvent.MUSICPLAY_PLAY_CLICK, 2);
                Assert.Equal(5000, DataShortcut.M_MusicPlayData.PlayingMusicId);
            }
            finally
            {
                Trigger(GameEvent.MUSICPLAY_STOP_CLICK);
                UnityEngine.Object.DestroyImmediate(bar.gameObject);
            }
        }

        /// <summary>Music muted before its first track has loaded plays that track silent, and unmuting gives its volume back.</summary>
        [Fact]
        public void MusicMutedBeforeItsFirstTrackLoadsPlaysItSilent()
        {
            StartSession();
            Main();
            // The music object as its bundle holds it: its AudioSource.
            Resources.Bundled["music"] = EngineLoop.Prefab<AudioSource>("music").gameObject;
            Singleton<AssetManager<GameObject>>.instance["music"]?.UnloadImmediately();
            BGMusicControl music = new BGMusicControl();
            music.SetVolume(80);
            music.Mute(true);
            try
            {
                music.Play();
                EngineLoop.RunFor(1.5f);
                Assert.Equal(BGMusicState.Playing, music.M_MusicState);
                Assert.Equal(0f, music.GetVolume());
                music.Mute(false);
                Assert.Equal(0.8f, music.GetVolume());
            }
            finally
            {
                music.Stop();
                AudioSource source = Field<AudioSource>(music, "m_AudioSource");
                if (source != null) UnityEngine.Object.DestroyImmediate(source.gameObject);
                Singleton<AssetManager<GameObject>>.instance["music"]?.UnloadImmediately();
                Resources.Bundled.Remove("music");
            }
        }

        /// <summary>The tracks that the music source is seen playing in the frames after the action.</summary>
        static System.Collections.Generic.List<string> Played(Action action)
        {
            System.Collections.Generic.List<string> played = new System.Collections.Generic.List<string>();
            action();
            for (int i = 0; i < 5; i++)
            {
                EngineLoop.Step();
                GameObject music = GameObject.Find("music");
                AudioSource source = music == null ? null : music.GetComponent<AudioSource>();
                if (source != null && source.clip != null && !played.Contains(source.clip.name)) played.Add(source.clip.name);
            }
            return played;
        }

        /// <summary>
        /// A version answer whose patch list names a patch newer than the resources here: the
        /// update asks the patch server for that file and brings it down.
        /// </summary>
        [Fact]
        public void UpdateAsksForThePatchTheVersionAnswerNames()
        {
            string example = TestSetup.Example("");
            string served = Path.Combine(Path.GetTempPath(), "systemjobs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(served, "c"));
            File.Copy(Path.Combine(example, "data", "tables.zip"), Path.Combine(served, "tables.zip"));
            byte[] patch = { 1, 2, 3, 4, 5, 6, 7, 8 };
            File.WriteAllBytes(Path.Combine(served, "patch1.zip"), patch);
            // The example's version answer, with resource version 1 and its patch.
            MyJSON.JsonData answer;
            using (GZipStream unzip = new GZipStream(File.OpenRead(Path.Combine(example, "data", "c", "v501")), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(unzip))
            {
                answer = MyJSON.JsonMapper.ToObject(reader.ReadToEnd());
            }
            answer["ResVer"] = 1;
            answer["ResURL"] = "http://127.0.0.1:" + Program.HttpPort + "/";
            answer["ResPatches"] = MyJSON.JsonMapper.ToObject("{\"1\":{\"ResPatchFileName\":\"patch1.zip\",\"CheckCode\":[{\"startPos\":0,\"endPos\":7,\"sum\":36,\"xor\":8}]}}");
            using (GZipStream zip = new GZipStream(File.Create(Path.Combine(served, "c", "v501")), CompressionMode.Compress))
            using (StreamWriter writer = new StreamWriter(zip))
            {
                writer.Write(answer.ToJson());
            }

            try
            {
                TestSetup.WithFreshStart(() =>
                {
                    using (Program.StartServers(Path.Combine(example, "lobby.replies"), served))
                    {
                        Program.Boot();
                        string landed = Path.Combine(VersionConfig.GetBigDataAssetRoot(), "patch1.zip");
                        StartTests.RunUntil("StateLogin", 20f);
                        Assert.Equal(patch, File.ReadAllBytes(landed));
                    }
                });
            }
            finally
            {
                Directory.Delete(served, true);
            }
        }
    }
}
